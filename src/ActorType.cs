/// <summary>
/// Player is 0: characters never get actorType assigned, and ActAttr reads 0 as the player.
/// </summary>
public enum ActorType { Player, Enemy }
