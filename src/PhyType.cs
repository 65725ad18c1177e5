/// <summary>
/// Physical kinds: None at zero, then Slash, Strike and Thrust.
/// </summary>
public enum PhyType { None, Slash, Strike, Thrust }
