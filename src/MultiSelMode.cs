/// <summary>
/// Multi-selection modes SellEqp, BreakEqp and ExtractMana, numbered 0 to 2.
/// </summary>
public enum MultiSelMode { SellEqp, BreakEqp, ExtractMana}
