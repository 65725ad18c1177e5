/// <summary>
/// Four actor animation cases, numbered 0 to 3 from Attack to Defeat.
/// </summary>
public enum ActorAnim { Attack, TakeDmg, Flash, Defeat }
