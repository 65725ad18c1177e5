/// <summary>
/// Six states, numbered 0 to 5 in declaration order from Wait through End.
/// </summary>
public enum State {
    Wait, Init, Assend, Elapse, Action, End
}
