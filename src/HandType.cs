/// <summary>
/// Hand counts None, One and Two, valued 0, 1 and 2.
/// </summary>
public enum HandType { None, One, Two }
