/// <summary>
/// Panel modes View, Eqp and Unknown, with View as the zero default.
/// </summary>
public enum InvPnlMode { View, Eqp, Unknown}
