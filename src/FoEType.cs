/// <summary>
/// None is set to -1, so Black is 0 and Money is 4.
/// </summary>
public enum FoEType { None = -1, Black, Stone, EqpExp, Mat, Money}
