/*
 * Builds, once, a table of display labels keyed by an identifier string, each value holding two
 * texts separated by "|". The private constructor registers every row through add, which wraps the
 * pair in a StatsStrRow and stores it under its key with addRow. PlayerMgr.tGetStatsStr looks a
 * row up by key, picks the text at the current language index, and falls back to the key itself
 * when no row exists.
 */
namespace Google2u
{
	/// <summary>
	/// Labels by key: EqpPart, "Power", "Balance", "RebirthCount", and the names of MainStatsType,
	/// SubStatsType, ModType, SklModType, EqpRequirement, SubEqpType, TargetType, RangeType and
	/// the BuffType effects that skills add.
	/// </summary>
	public sealed class StatsStr : Google2uTable<StatsStrRow>
	{
		/// <summary>
		/// Created when the class is first used; the constructor is private, so this is the only
		/// instance.
		/// </summary>
		public static StatsStr Instance { get; } = new StatsStr();

		StatsStr()
		{
			//EqpPart//
			add("Main", "武器|Weapon");
			add("Off", "盾|Off-hand");
			add("Head", "頭|Head");
			add("Body", "胴|Body");
			add("Legs", "脚|Legs");
			add("Acc", "装飾|Accessory");
			//Other//
			add("Power", "威力|Power");
			add("Balance", "バランス|Balance");
			add("RebirthCount", "転生回数|Rebirths");
			//MainStatsType//
			add("STR", "腕力|STR");
			add("VIT", "体力|VIT");
			add("MAG", "魔力|MAG");
			add("RES", "精神|RES");
			add("AGI", "敏捷|AGI");
			add("DEX", "器用|DEX");
			add("LUC", "幸運|LUC");
			add("MHP", "最大HP|Max HP");
			add("PATK", "物理攻撃|P.ATK");
			add("PDEF", "物理防御|P.DEF");
			add("HEAL", "回復力|HEAL");
			add("MATK", "魔法攻撃|M.ATK");
			add("MDEF", "魔法防御|M.DEF");
			add("BUFF", "補助力|BUFF");
			add("HIT", "命中|HIT");
			add("EVA", "回避|EVA");
			add("CRI", "会心|CRI");
			add("CRD", "会心ダメージ|CRI DMG");
			//SubStatsType, EqpRequirement//
			add("SwrLv", "剣熟練|Sword Lv");
			add("AxeLv", "斧熟練|Axe Lv");
			add("SprLv", "槍熟練|Spear Lv");
			add("HmrLv", "槌熟練|Hammer Lv");
			add("BowLv", "弓熟練|Bow Lv");
			add("TwbLv", "双剣熟練|Twinblade Lv");
			add("StfLv", "杖熟練|Staff Lv");
			add("BokLv", "本熟練|Book Lv");
			add("rSlash", "斬撃耐性|Slash Res");
			add("rStrike", "打撃耐性|Strike Res");
			add("rThrust", "刺突耐性|Thrust Res");
			add("rFire", "炎耐性|Fire Res");
			add("rWater", "水耐性|Water Res");
			add("rVolt", "雷耐性|Volt Res");
			// Resistances carry an "r" prefix, so "rStun" here and the bare "Stun" effect key
			// below stay separate rows.
			add("rStun", "気絶耐性|Stun Res");
			add("rPoison", "毒耐性|Poison Res");
			add("rParalysis", "麻痺耐性|Paralysis Res");
			add("rSilent", "沈黙耐性|Silence Res");
			add("rInstantKill", "即死耐性|Instakill Res");
			add("HitNumUp", "攻撃回数|Extra Hits");
			add("LessCD", "待ち短縮|Less Wait");
			//SklModType, BuffType//
			add("PowUp", "威力上昇|Power Up");
			add("AllRange", "全体化|All Range");
			add("Stun", "気絶|Stun");
			add("Poison", "毒|Poison");
			add("Paralysis", "麻痺|Paralysis");
			add("Silent", "沈黙|Silence");
			add("InstantKill", "即死|Instakill");
			add("DmgUp", "攻撃上昇|Damage Up");
			add("GuardUp", "防御上昇|Guard Up");
			add("HitUp", "命中上昇|Hit Up");
			add("EvaUp", "回避上昇|Evasion Up");
			add("DmgDown", "攻撃低下|Damage Down");
			add("GuardDown", "防御低下|Guard Down");
			add("HitDown", "命中低下|Hit Down");
			add("EvaDown", "回避低下|Evasion Down");
			//SubEqpType//
			add("Sword", "剣|Sword");
			add("Axe", "斧|Axe");
			add("Spear", "槍|Spear");
			add("Hammer", "槌|Hammer");
			add("Bow", "弓|Bow");
			add("Twinblades", "双剣|Twinblades");
			add("Staff", "杖|Staff");
			add("Book", "本|Book");
			// "Shield" and "Off" are distinct keys, though both carry the same first text.
			add("Shield", "盾|Shield");
			add("Helm", "兜|Helm");
			add("Plate", "鎧|Plate");
			add("Boots", "靴|Boots");
			add("Ring", "指輪|Ring");
			//TargetType, RangeType//
			add("Friend", "味方|Ally");
			add("Foe", "敵|Foe");
			add("FaceRow", "正面|In reach");
			add("FaceRandom", "正面単体|One in reach");
			add("AllRandom", "ランダム単体|Anyone");
			add("RandomClm", "ランダム縦列|Random column");
			add("FrontRow", "前列|Front row");
			add("RearRow", "後列|Rear row");
			add("All", "全体|All");
			add("MySelf", "自分|Self");
			add("MyRow", "自分の列|Own row");
			add("MyClm", "自分の縦列|Own column");
			add("LowHP", "HP最低|Lowest HP");
		}

		/// <summary>
		/// Every name is a "first|second" pair; StatsStrRow splits it so that language index 0
		/// reads the text before the bar and index 1 the text after it.
		/// </summary>
		void add(string id, string name)
		{
			addRow(id, new StatsStrRow(id, name));
		}
	}
}
