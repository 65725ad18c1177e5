/// <summary>
/// Eleven range types, numbered 0 to 10 from FaceRow to LowHP.
/// </summary>
public enum RangeType { 
    FaceRow, FaceRandom, AllRandom, RandomClm, 
    FrontRow, RearRow, All, MySelf, MyRow, MyClm, 
    LowHP}
