/// <summary>
/// Eight material types, numbered 0 to 7 from Wood through Mithril.
/// </summary>
public enum MatType { Wood, Cloth, Stone, Scale, Steel, DragonBone, Adamant, Mithril }
