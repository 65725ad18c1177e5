/// <summary>
/// Kinds of action, with None as the zero, default-initialized value.
/// </summary>
public enum ActType { None, Damage, Heal, Buff}
