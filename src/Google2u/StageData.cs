namespace Google2u
{
	/// <summary>
	/// Stages dngn{d}_{s}, 12 per dungeon, built from one line per dungeon: its enemies, the party
	/// of its elite stage (5) and of its boss stage (11). Clearing a stage unlocks the next one, and
	/// the last stage unlocks stage 0 of the next dungeon (_unlockDngn/_unlockStage are parallel).
	/// </summary>
	public sealed class StageData : Google2uTable<StageDataRow>
	{
		public static StageData Instance { get; } = new StageData();

		StageData()
		{
			string[,] dngn = {
				{ "Slime|Rat|Bat", "Rat|Slime|Bat", "Slime|SlimeKing|Slime" },
				{ "Rat|Bat|Wolf", "Wolf|Wolf|Wolf", "Wolf|SlimeKing|Wolf" },
				{ "Wolf|Serpent|Goblin", "Goblin|Goblin|Goblin", "Goblin|GoblinChief|Goblin" },
				{ "Serpent|Goblin|Zombie", "Zombie|Serpent|Zombie", "Serpent|GoblinChief|Serpent" },
				{ "Goblin|Orc|Wolf", "Orc|Orc|Orc", "Orc|GoblinChief|Orc" },
				{ "Skeleton|Zombie|Ghost", "Skeleton|Ghost|Skeleton", "Zombie|Lich|Zombie" },
				{ "Skeleton|Serpent|Imp", "Imp|Skeleton|Imp", "Skeleton|Lich|Skeleton" },
				{ "Imp|Witch|Ghost", "Ghost|Witch|Ghost", "Ghost|Lich|Ghost" },
				{ "Orc|Golem|Skeleton", "Golem|Orc|Golem", "Golem|GolemKing|Golem" },
				{ "Witch|Imp|Golem", "Witch|Witch|Witch", "Witch|GolemKing|Witch" },
				{ "Ghost|Golem|Witch", "Golem|Ghost|Golem", "Ghost|GolemKing|Ghost" },
				{ "Wyvern|Orc|Golem", "Wyvern|Wyvern|Wyvern", "Wyvern|DragonLord|Wyvern" },
				{ "Wyvern|Demon|Witch", "Demon|Wyvern|Demon", "Demon|DragonLord|Demon" },
				{ "Wyvern|Dragon|Demon", "Dragon|Wyvern|Dragon", "Dragon|DragonLord|Dragon" },
				{ "Demon|Dragon|Ghost", "Demon|Demon|Demon", "Demon|DemonLord|Demon" },
				{ "Dragon|Demon|Wyvern", "Dragon|Demon|Dragon", "Dragon|DemonLord|Dragon" },
			};
			for (int d = 0; d < 16; d++)
			{
				for (int s = 0; s < 12; s++)
				{
					string name = string.Format("エリア{0}|Area {0}", s + 1);
					string boss = string.Empty;
					string bossPos = string.Empty;
					if (s == 5)
					{
						name = "精鋭の間|Elite Room";
						boss = dngn[d, 1];
						bossPos = "0,1,2";
					}
					else if (s == 11)
					{
						name = "主の間|Boss Room";
						boss = dngn[d, 2];
						bossPos = "0,1,2";
					}
					// The last stage opens the next dungeon; the very last one opens nothing.
					string unlockDngn = (s < 11 ? d : d + 1).ToString();
					string unlockStage = (s < 11 ? s + 1 : 0).ToString();
					if (d == 15 && s == 11)
					{
						unlockDngn = string.Empty;
						unlockStage = string.Empty;
					}
					string stageLv = (1 + d * 6 + s / 2).ToString();
					string floorNum = (1 + s / 4 + d / 8).ToString();
					string enmNum = (2 + s / 6 + d / 6).ToString();
					add(string.Format("dngn{0}_{1}", d, s), d.ToString(), s.ToString(), unlockDngn, unlockStage, name, stageLv, floorNum, enmNum, dngn[d, 0], boss, bossPos);
				}
			}
		}

		void add(string id, string dngnID, string stageID, string unlockDngn, string unlockStage, string name, string stageLv, string floorNum, string enmNum, string enemy, string bossParty, string bossPos)
		{
			addRow(id, new StageDataRow(id, dngnID, stageID, unlockDngn, unlockStage, name, stageLv, floorNum, enmNum, enemy, bossParty, bossPos));
		}
	}
}
