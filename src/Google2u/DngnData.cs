namespace Google2u
{
	/// <summary>
	/// Dungeons dngn0..dngn15 (ids 5 and 15 unlock Hard and Extreme). Cells: sprID, modLv,
	/// eliteStage, name, des, dropType (EqpDataRow._dropType values), bsMoney, bsExp (per minute),
	/// bsEqp, bsMat (items per minute).
	/// </summary>
	public sealed class DngnData : Google2uTable<DngnDataRow>
	{
		public static DngnData Instance { get; } = new DngnData();

		DngnData()
		{
			add("dngn0", "0", "5", "5", "始まりの草原|Starting Meadow", "スライムが跳ねる草原|A meadow of bouncing slimes", "T0", "20", "30", "0.05", "0.1");
			add("dngn1", "1", "10", "5", "静かな森|Quiet Forest", "獣の潜む森|A forest where beasts lurk", "T0", "40", "60", "0.05", "0.1");
			add("dngn2", "2", "15", "5", "古い坑道|Old Mine", "ゴブリンの住む坑道|A mine taken by goblins", "T0", "60", "90", "0.05", "0.1");
			add("dngn3", "3", "20", "5", "霧の沼|Misty Swamp", "毒を持つものの沼|A swamp full of venom", "T0", "80", "120", "0.05", "0.1");
			add("dngn4", "4", "25", "5", "ゴブリンの砦|Goblin Fort", "ゴブリン隊長の砦|The goblin chief's fort", "T0", "100", "150", "0.05", "0.1");
			add("dngn5", "5", "30", "5", "朽ちた墓地|Ruined Graveyard", "死者が眠らぬ墓地|A graveyard of restless dead", "T0|T1", "120", "180", "0.05", "0.1");
			add("dngn6", "6", "35", "5", "砂の遺跡|Sand Ruins", "砂に埋もれた遺跡|Ruins buried in sand", "T0|T1", "140", "210", "0.05", "0.1");
			add("dngn7", "7", "40", "5", "亡霊の館|Haunted Manor", "リッチの住む館|The manor of the lich", "T0|T1", "160", "240", "0.05", "0.1");
			add("dngn8", "8", "45", "5", "岩の砦|Stone Keep", "ゴーレムの守る砦|A keep guarded by golems", "T1", "180", "270", "0.1", "0.2");
			add("dngn9", "9", "50", "5", "魔女の塔|Witch Tower", "魔女の集う塔|A tower of witches", "T1", "200", "300", "0.1", "0.2");
			add("dngn10", "10", "55", "5", "沈んだ神殿|Sunken Temple", "水に沈んだ神殿|A temple under the water", "T1", "220", "330", "0.1", "0.2");
			add("dngn11", "11", "60", "5", "竜の谷|Dragon Valley", "飛竜の舞う谷|A valley of wyverns", "T1|T2", "240", "360", "0.1", "0.2");
			add("dngn12", "12", "65", "5", "雷の峰|Thunder Peak", "雷の落ちる峰|A peak struck by lightning", "T1|T2", "260", "390", "0.1", "0.2");
			add("dngn13", "13", "70", "5", "竜王の巣|Dragon Lair", "竜王の眠る巣|The lair of the dragon lord", "T1|T2", "280", "420", "0.1", "0.2");
			add("dngn14", "14", "75", "5", "魔界の門|Demon Gate", "魔界へ続く門|A gate to the demon world", "T2", "300", "450", "0.1", "0.2");
			add("dngn15", "15", "80", "5", "混沌の深淵|Abyss of Chaos", "魔王の待つ深淵|The abyss of the demon lord", "T2", "320", "480", "0.1", "0.2");
		}

		void add(string id, string sprID, string modLv, string eliteStage, string name, string des, string dropType, string bsMoney, string bsExp, string bsEqp, string bsMat)
		{
			addRow(id, new DngnDataRow(id, sprID, modLv, eliteStage, name, des, dropType, bsMoney, bsExp, bsEqp, bsMat));
		}
	}
}
