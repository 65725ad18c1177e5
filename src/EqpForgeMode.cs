/// <summary>
/// Chooses between Forge and Enchant, with Forge as the zero default.
/// </summary>
public enum EqpForgeMode { Forge, Enchant }
