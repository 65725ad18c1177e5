/// <summary>
/// Three character selection modes: Stats is 0, Form is 1, Rebirth is 2.
/// </summary>
public enum CharSelMode {Stats, Form, Rebirth}
