/// <summary>
/// Requirement kinds: eight Lv entries first, then the seven stats STR through LUC.
/// </summary>
public enum EqpRequirement { SwrLv, AxeLv, SprLv, HmrLv, BowLv, TwbLv, StfLv, BokLv, STR, VIT, MAG, RES, AGI, DEX, LUC}
