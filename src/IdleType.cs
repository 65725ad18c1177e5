/// <summary>
/// Five idle types, numbered 0 to 4 from Loot to VideoAd.
/// </summary>
public enum IdleType { Loot, RareEqp, FoE, Mat, VideoAd}
