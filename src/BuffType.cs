/// <summary>
/// Buff kinds, with None at zero, so a default-initialized field holds no effect.
/// </summary>
public enum BuffType { None,Stun, Poison, Paralysis, Silent, DmgUp, GuardUp, HitUp, EvaUp
    , DmgDown, GuardDown, HitDown, EvaDown, InstantKill, eqpHit, eqpAtkUp,armorPierce,hide, finishTarget, targetDeath}
