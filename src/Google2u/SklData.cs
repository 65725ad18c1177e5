/*
 * Builds the active-skill table once as a singleton of hard-coded rows, read through
 * SklData.Instance. The private constructor adds the player rows first and the enemy rows after
 * the Enemies heading. add files each row under its uid through the inherited addRow, so
 * GetRow("Heal") finds that row, and an unknown uid logs an error and yields null. Multi-value
 * cells use | between names and commas between numbers, as in addFxType GuardUp|EvaUp with
 * addFxVal 3,3.
 */
namespace Google2u
{
	/// <summary>
	/// Active skills. The row id is also the uid cell. Cells: sort, name, des, sprID, actType,
	/// statsType, rangeType, targetType, addFxType, addFxVal, phyType, elmType, trigRate, hitNum,
	/// sklVal (power %), cooldown. Common0 is the players' attack and Common1 the enemies'.
	/// </summary>
	public sealed class SklData : Google2uTable<SklDataRow>
	{
		/// <summary>
		/// Filled by the static initializer before Instance is first read. The private constructor
		/// keeps it the only SklData.
		/// </summary>
		public static SklData Instance { get; } = new SklData();

		/// <summary>
		/// In every row sort equals sprID. Both run from 0 at the two Common rows to 54 at EDoom in
		/// row order, and only the Common rows share a value.
		/// </summary>
		SklData()
		{
			// After the uid the cells read: sort 0, name, des, sprID 0, actType Damage, statsType
			// PATK, rangeType FaceRandom, targetType Foe, no added effect, phyType and elmType
			// None, trigRate 0, hitNum 1, sklVal 100, cooldown 6.
			add("Common0", "0", "攻撃|Attack", "通常攻撃|A normal attack", "0", "Damage", "PATK", "FaceRandom", "Foe", "", "", "None", "None", "0", "1", "100", "6");
			// Common1 differs from Common0 only in sklVal (40 against 100) and cooldown (8 against
			// 6).
			add("Common1", "0", "攻撃|Attack", "通常攻撃|A normal attack", "0", "Damage", "PATK", "FaceRandom", "Foe", "", "", "None", "None", "0", "1", "40", "8");
			//Classes//
			add("PowerStrike", "1", "強打|Power Strike", "力を込めた一撃|A heavy blow", "1", "Damage", "PATK", "FaceRandom", "Foe", "", "", "None", "None", "0", "1", "150", "8");
			// hitNum and sklVal are separate cells: QuickShot lists 2 hits at 120, while
			// PowerStrike lists 1 hit at 150.
			add("QuickShot", "2", "早撃ち|Quick Shot", "素早い連撃|Two quick hits", "2", "Damage", "PATK", "FaceRandom", "Foe", "", "", "None", "None", "0", "2", "120", "7");
			// A row may set elmType alone, as Spark does with Volt, or together with a phyType, as
			// Blast does with Strike and Fire.
			add("Spark", "3", "スパーク|Spark", "雷の魔法|A bolt of lightning", "3", "Damage", "MATK", "FaceRandom", "Foe", "", "", "None", "Volt", "0", "1", "150", "8");
			add("DoubleSlash", "4", "二段斬り|Double Slash", "二回斬りつける|Cuts twice", "4", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Slash", "None", "0", "2", "150", "8");
			// addFxType and addFxVal are filled together: ShieldBash gives Stun with 2, and rows
			// without an effect leave both cells empty.
			add("ShieldBash", "5", "シールドバッシュ|Shield Bash", "盾で殴り気絶させる|A stunning blow with the shield", "5", "Damage", "PATK", "FaceRandom", "Foe", "Stun", "2", "Strike", "None", "0", "1", "160", "9");
			add("DarkBlade", "6", "暗黒剣|Dark Blade", "縦一列を斬る|Cuts a whole column", "6", "Damage", "PATK", "RandomClm", "Foe", "", "", "Slash", "None", "0", "1", "170", "10");
			add("CrossSlash", "7", "十字斬り|Cross Slash", "三回斬りつける|Cuts three times", "7", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Slash", "None", "0", "3", "170", "9");
			add("HolyBlade", "8", "聖剣|Holy Blade", "正面の敵をまとめて斬る|Cuts every foe in reach", "8", "Damage", "PATK", "FaceRow", "Foe", "", "", "Slash", "None", "0", "1", "200", "10");
			// Buff rows use statsType BUFF and sklVal 0, Heal rows use HEAL, and Damage rows use
			// PATK or MATK. This pairing holds in every row here.
			add("Defend", "9", "防御|Defend", "自分の列の防御を上げる|Raises the guard of your row", "9", "Buff", "BUFF", "MyRow", "Friend", "GuardUp", "3", "None", "None", "0", "1", "0", "8");
			add("IronWall", "10", "鉄壁|Iron Wall", "味方全体の防御を上げる|Raises the guard of all allies", "10", "Buff", "BUFF", "All", "Friend", "GuardUp", "3", "None", "None", "0", "1", "0", "10");
			add("Execute", "11", "処刑|Execute", "弱った敵を即死させることがある|May slay a weakened foe", "11", "Damage", "PATK", "LowHP", "Foe", "InstantKill", "10", "Slash", "None", "0", "1", "150", "10");
			// When a row has several effects, the |-separated names and comma-separated values
			// line up by position, and in every row their counts match; Fortress lists
			// GuardUp|EvaUp with 3,3.
			add("Fortress", "12", "要塞|Fortress", "味方全体の防御と回避を上げる|Raises guard and evasion of all allies", "12", "Buff", "BUFF", "All", "Friend", "GuardUp|EvaUp", "3,3", "None", "None", "0", "1", "0", "12");
			add("AegisStrike", "13", "守護の一撃|Aegis Strike", "正面の敵を打ち気絶させる|Stuns every foe in reach", "13", "Damage", "PATK", "FaceRow", "Foe", "Stun", "2", "Strike", "None", "0", "1", "180", "10");
			add("PoisonEdge", "14", "毒刃|Poison Edge", "毒を与える|Poisons the foe", "14", "Damage", "PATK", "FaceRandom", "Foe", "Poison", "4", "Thrust", "None", "0", "1", "130", "8");
			add("ShadowStrike", "15", "影討ち|Shadow Strike", "どの敵にも三回斬りつける|Cuts any foe three times", "15", "Damage", "PATK", "AllRandom", "Foe", "", "", "Slash", "None", "0", "3", "150", "9");
			add("Assassinate", "16", "暗殺|Assassinate", "弱った敵を即死させることがある|May slay a weakened foe", "16", "Damage", "PATK", "LowHP", "Foe", "InstantKill", "15", "Thrust", "None", "0", "1", "160", "11");
			add("Shuriken", "17", "手裏剣|Shuriken", "どの敵にも三回投げる|Three throws at any foe", "17", "Damage", "PATK", "AllRandom", "Foe", "", "", "Thrust", "None", "0", "3", "100", "9");
			add("SmokeScreen", "18", "煙幕|Smoke Screen", "味方全体の回避を上げる|Raises the evasion of all allies", "18", "Buff", "BUFF", "All", "Friend", "EvaUp", "3", "None", "None", "0", "1", "0", "10");
			add("AimedShot", "19", "狙い撃ち|Aimed Shot", "どの敵でも狙える|Hits any foe", "19", "Damage", "PATK", "AllRandom", "Foe", "", "", "Thrust", "None", "0", "1", "170", "8");
			add("ArrowRain", "20", "矢の雨|Arrow Rain", "敵全体を射る|Hits all foes", "20", "Damage", "PATK", "All", "Foe", "", "", "Thrust", "None", "0", "1", "90", "10");
			add("Blast", "21", "爆撃|Blast", "縦一列を焼く|Burns a whole column", "21", "Damage", "PATK", "RandomClm", "Foe", "", "", "Strike", "Fire", "0", "1", "150", "10");
			add("PierceShot", "22", "貫通射撃|Pierce Shot", "縦一列を貫く|Pierces a whole column", "22", "Damage", "PATK", "RandomClm", "Foe", "", "", "Thrust", "None", "0", "1", "180", "10");
			add("Headshot", "23", "ヘッドショット|Headshot", "弱った敵を撃ち気絶させる|Stuns a weakened foe", "23", "Damage", "PATK", "LowHP", "Foe", "Stun", "2", "Thrust", "None", "0", "1", "220", "11");
			add("FireBall", "24", "ファイアボール|Fire Ball", "炎の魔法|A ball of fire", "24", "Damage", "MATK", "AllRandom", "Foe", "", "", "None", "Fire", "0", "1", "170", "8");
			add("IceStorm", "25", "アイスストーム|Ice Storm", "敵全体を凍らせる|Freezes all foes", "25", "Damage", "MATK", "All", "Foe", "", "", "None", "Water", "0", "1", "110", "11");
			// Curse puts two harmful effects, with values 3,2, on a Damage row aimed at all foes.
			add("Curse", "26", "呪い|Curse", "敵全体を毒と沈黙に|Poisons and silences all foes", "26", "Damage", "MATK", "All", "Foe", "Poison|Silent", "3,2", "None", "None", "0", "1", "90", "11");
			add("Thunder", "27", "サンダー|Thunder", "雷を三回落とす|Three bolts of lightning", "27", "Damage", "MATK", "AllRandom", "Foe", "Paralysis", "2", "None", "Volt", "0", "3", "100", "11");
			add("Meteor", "28", "メテオ|Meteor", "敵全体を焼き尽くす|Burns all foes", "28", "Damage", "MATK", "All", "Foe", "", "", "None", "Fire", "0", "1", "150", "12");
			add("Heal", "29", "ヒール|Heal", "弱った味方を回復|Heals the weakest ally", "29", "Heal", "HEAL", "LowHP", "Friend", "", "", "None", "None", "0", "1", "150", "8");
			add("HealAll", "30", "ヒールオール|Heal All", "味方全体を回復|Heals all allies", "30", "Heal", "HEAL", "All", "Friend", "", "", "None", "None", "0", "1", "100", "11");
			add("PalmStrike", "31", "掌底|Palm Strike", "二回打つ|Strikes twice", "31", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Strike", "None", "0", "2", "160", "8");
			add("Blessing", "32", "祝福|Blessing", "味方全体の攻撃と命中を上げる|Raises damage and hit of all allies", "32", "Buff", "BUFF", "All", "Friend", "DmgUp|HitUp", "3,3", "None", "None", "0", "1", "0", "12");
			add("Sanctuary", "33", "聖域|Sanctuary", "味方全体を大きく回復|Heals all allies greatly", "33", "Heal", "HEAL", "All", "Friend", "", "", "None", "None", "0", "1", "160", "12");
			add("Flash", "34", "一閃|Flash", "四回斬りつける|Cuts four times", "34", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Slash", "None", "0", "4", "200", "10");
			add("Rampage", "35", "乱舞|Rampage", "どの敵にも四回斬りつける|Cuts any foe four times", "35", "Damage", "PATK", "AllRandom", "Foe", "", "", "Slash", "None", "0", "4", "150", "11");
			add("Iaido", "36", "居合|Iaido", "即死させることがある|May slay the foe outright", "36", "Damage", "PATK", "FaceRandom", "Foe", "InstantKill", "20", "Slash", "None", "0", "1", "220", "12");
			add("SpellBlade", "37", "魔法剣|Spell Blade", "雷をまとって正面を斬る|Cuts every foe in reach with lightning", "37", "Damage", "PATK", "FaceRow", "Foe", "", "", "Slash", "Volt", "0", "1", "220", "10");
			add("Aegis", "38", "イージス|Aegis", "味方全体の防御と攻撃を上げる|Raises guard and damage of all allies", "38", "Buff", "BUFF", "All", "Friend", "GuardUp|DmgUp", "3,3", "None", "None", "0", "1", "0", "12");
			//Enemies//
			add("EBump", "39", "体当たり|Body Slam", "体当たり|A body slam", "39", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Strike", "None", "0", "1", "60", "8");
			// An enemy Buff can target Foe: EGoo and ECurse aim a Buff at Foe with HitDown or
			// Silent, so actType alone does not tell which side a row is aimed at.
			add("EGoo", "40", "粘液|Goo", "命中を下げる|Lowers hit", "40", "Buff", "BUFF", "FaceRandom", "Foe", "HitDown", "3", "None", "None", "0", "1", "0", "10");
			add("EBite", "41", "噛みつき|Bite", "噛みつく|A bite", "41", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Thrust", "None", "0", "1", "80", "8");
			add("EHowl", "42", "遠吠え|Howl", "仲間の攻撃を上げる|Raises the damage of its allies", "42", "Buff", "BUFF", "All", "Friend", "DmgUp", "3", "None", "None", "0", "1", "0", "12");
			add("ESlash", "43", "斬りつけ|Slash", "斬りつける|A cut", "43", "Damage", "PATK", "FaceRandom", "Foe", "", "", "Slash", "None", "0", "1", "90", "8");
			add("EPoison", "44", "毒の牙|Venom Fang", "毒を与える|Poisons", "44", "Damage", "PATK", "FaceRandom", "Foe", "Poison", "3", "Thrust", "None", "0", "1", "60", "9");
			add("EBash", "45", "殴打|Bash", "気絶させる|Stuns", "45", "Damage", "PATK", "FaceRandom", "Foe", "Stun", "2", "Strike", "None", "0", "1", "80", "10");
			add("EFire", "46", "火球|Fireball", "炎の魔法|Fire magic", "46", "Damage", "MATK", "AllRandom", "Foe", "", "", "None", "Fire", "0", "1", "90", "9");
			add("EIce", "47", "氷柱|Icicle", "縦一列を凍らせる|Freezes a column", "47", "Damage", "MATK", "RandomClm", "Foe", "", "", "None", "Water", "0", "1", "70", "10");
			add("EBolt", "48", "雷撃|Lightning", "麻痺させる|Paralyses", "48", "Damage", "MATK", "AllRandom", "Foe", "Paralysis", "2", "None", "Volt", "0", "1", "60", "11");
			add("EHeal", "49", "癒し|Mend", "弱った仲間を回復|Heals its weakest ally", "49", "Heal", "HEAL", "LowHP", "Friend", "", "", "None", "None", "0", "1", "100", "10");
			// EGuard is the only row with rangeType MySelf. MyRow, used by Defend, is a different
			// value.
			add("EGuard", "50", "身構え|Brace", "自分の防御を上げる|Raises its guard", "50", "Buff", "BUFF", "MySelf", "Friend", "GuardUp", "3", "None", "None", "0", "1", "0", "10");
			add("ECurse", "51", "呪詛|Hex", "沈黙させる|Silences", "51", "Buff", "BUFF", "AllRandom", "Foe", "Silent", "3", "None", "None", "0", "1", "0", "11");
			add("EBreath", "52", "ブレス|Breath", "全体を焼く|Burns everyone", "52", "Damage", "MATK", "All", "Foe", "", "", "None", "Fire", "0", "1", "70", "12");
			add("EQuake", "53", "地響き|Quake", "正面をまとめて打つ|Strikes everyone in reach", "53", "Damage", "PATK", "FaceRow", "Foe", "", "", "Strike", "None", "0", "1", "60", "12");
			// trigRate is 0 in every row of this table. EDoom's cooldown of 14 is the highest
			// listed.
			add("EDoom", "54", "死の宣告|Doom", "即死させることがある|May slay outright", "54", "Damage", "MATK", "AllRandom", "Foe", "InstantKill", "10", "None", "None", "0", "1", "50", "14");
		}

		/// <summary>
		/// There is no separate uid parameter: the uid given as row id is passed to SklDataRow
		/// again after sort.
		/// </summary>
		void add(string uid, string sort, string name, string des, string sprID, string actType, string statsType, string rangeType, string targetType, string addFxType, string addFxVal, string phyType, string elmType, string trigRate, string hitNum, string sklVal, string cooldown)
		{
			// addRow appends uid and row at the same position. Because GetRow takes the first
			// match, uids must stay unique, as every uid here is.
			addRow(uid, new SklDataRow(uid, sort, uid, name, des, sprID, actType, statsType, rangeType, targetType, addFxType, addFxVal, phyType, elmType, trigRate, hitNum, sklVal, cooldown));
		}
	}
}
