/// <summary>
/// Nine sound effect kinds, numbered 0 to 8 from BtnClick to Cancel.
/// </summary>
public enum SfxType { BtnClick, MenuChange, GiveDamage, TakeDamage, PlayerSkill, EnemySkill, Equip, Select, Cancel }
