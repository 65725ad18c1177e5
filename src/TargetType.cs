/// <summary>
/// Two target sides: Friend is zero and Foe is one.
/// </summary>
public enum TargetType { Friend, Foe }
