/// <summary>
/// Sell modes Money, Mana and Mat, numbered 0 to 2.
/// </summary>
public enum EqpSellMode { Money, Mana, Mat }
