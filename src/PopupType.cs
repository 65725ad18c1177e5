/// <summary>
/// Popup styles Normal, Jump and Upper, with Normal as the zero default.
/// </summary>
public enum PopupType { Normal, Jump, Upper}
