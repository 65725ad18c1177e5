/// <summary>
/// Class identifiers numbered from zero in declaration order, with the three novice classes first,
/// so NoviceWarrior is 0 and Swordsman is 3.
/// </summary>
public enum ClassID {
    NoviceWarrior, NoviceEngineer, NoviceMagician,
    Swordsman, Knight, DarkKnight, EliteKnight, SaintKnight,
    Guard, HeavyGuard, Executioner, EliteGuard, ImperialGuard,
    Rogue, Ninja, Assassin, EliteNinja, Hermit,
    Archer, Hunter, Gunner, Arbalest, Sniper,
    Wizard, Sage, Necromancer, EliteSage, Summoner,
    Cleric, Bishop, Monk, Saint, Oracle,
    Swordmaster,Ashura,Samurai, Mageblade, Guardian,
}
