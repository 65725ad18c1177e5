/// <summary>
/// Eight entries in the same order as the Lv requirements, followed by Shield through Ring.
/// </summary>
public enum SubEqpType { Sword, Axe, Spear, Hammer, Bow, Twinblades, Staff, Book
    , Shield, Helm, Plate, Boots, Ring}
public enum EqpPart { Main, Off, Head, Body, Legs, Acc, None }
public enum MainEqpType { Weapon, Armor }
