/// <summary>
/// Element kinds, with None at zero as the default value.
/// </summary>
public enum ElmType { None, Fire, Water, Volt }
