/*
 * Builds the passive-skill table once as a singleton of hard-coded rows, read through
 * PSklData.Instance. The private constructor adds skills in sheet order under the atk, mag, def,
 * sup and wpn headings. add files each row under the joined tag and index. Several skills share
 * one tag and differ only by index, so GetRow must be given the joined id; for example,
 * giveBadStatus with index 2 is found as giveBadStatus2. An unknown id makes GetRow log an error
 * and return null.
 */
namespace Google2u
{
	/// <summary>
	/// Passive skills. The row id is sklTag + sklIndex. _cat matches ClassDataRow._pSklCat
	/// (atk, mag, def, sup, wpn), _rarity runs 0 to 5, and _tier holds the value of each tier,
	/// shown through {0} in _des. mainStatsUp and resistUp indexes are MainStatsType and
	/// SubStatsType values; weapon skills are indexed by SubEqpType; giveBadStatus 0-3 and
	/// preventBadStatus / antiBadStatus 0-4 are Stun, Poison, Paralysis, Silent and all.
	/// </summary>
	public sealed class PSklData : Google2uTable<PSklDataRow>
	{
		/// <summary>
		/// Filled by the static initializer before Instance is first read. The private constructor
		/// keeps it the only PSklData.
		/// </summary>
		public static PSklData Instance { get; } = new PSklData();

		/// <summary>
		/// The heading comments are only for reading. A row's group is its cat cell, so a row moved
		/// under another heading keeps its old cat.
		/// </summary>
		PSklData()
		{
			//atk//
			add("meleeUp", "0", "atk", "0", "10,15,20,25,30,40", "近接強化|Melee Up", "通常攻撃の威力+{0}|Normal attack power +{0}");
			// Tier cells list one value per tier. meleeUp above climbs 10, 15, 20, 25, 30, 40, so
			// {0} in its des reads 25 at the fourth tier. incAtkNum repeats 1,1,1,2,2,3, so some
			// tier steps leave the value unchanged.
			add("incAtkNum", "0", "atk", "3", "1,1,1,2,2,3", "連撃|Extra Hits", "攻撃回数+{0}|Hits +{0}");
			add("phyConvert", "0", "atk", "2", "10,15,20,25,30,40", "魔力撃|Magic Edge", "物理攻撃に魔法攻撃の{0}%を加える|Physical attacks add {0}% of M.ATK");
			add("armorPierce", "0", "atk", "3", "10,15,20,25,30,40", "鎧通し|Armor Pierce", "敵の防御を{0}%無視|Ignores {0}% of defence");
			// The four giveBadStatus rows share cat, rarity and tiers and differ only in index and
			// text, which keeps their ids giveBadStatus0 to giveBadStatus3 distinct.
			add("giveBadStatus", "0", "atk", "1", "2,3,4,5,6,8", "気絶攻撃|Stun Strike", "25%で気絶{0}を与える|25% chance to stun for {0}");
			add("giveBadStatus", "1", "atk", "1", "2,3,4,5,6,8", "毒攻撃|Poison Strike", "25%で毒{0}を与える|25% chance to poison for {0}");
			add("giveBadStatus", "2", "atk", "1", "2,3,4,5,6,8", "麻痺攻撃|Paralysis Strike", "25%で麻痺{0}を与える|25% chance to paralyse for {0}");
			add("giveBadStatus", "3", "atk", "1", "2,3,4,5,6,8", "沈黙攻撃|Silence Strike", "25%で沈黙{0}を与える|25% chance to silence for {0}");
			// mainStatsUp rows appear in several groups with different indexes. Every
			// tag-and-index pair in this table is distinct, and GetRow would return only the first
			// of any repeated pair.
			add("mainStatsUp", "0", "atk", "0", "2,4,6,8,10,12", "腕力強化|STR Up", "腕力+{0}|STR +{0}");
			add("mainStatsUp", "8", "atk", "1", "3,6,9,12,15,20", "物理攻撃強化|P.ATK Up", "物理攻撃+{0}|P.ATK +{0}");
			//mag//
			add("magConvert", "0", "mag", "2", "10,15,20,25,30,40", "魔法剣術|Spell Force", "魔法攻撃に物理攻撃の{0}%を加える|Magic attacks add {0}% of P.ATK");
			add("mainStatsUp", "2", "mag", "0", "2,4,6,8,10,12", "魔力強化|MAG Up", "魔力+{0}|MAG +{0}");
			add("mainStatsUp", "3", "mag", "0", "2,4,6,8,10,12", "精神強化|RES Up", "精神+{0}|RES +{0}");
			add("mainStatsUp", "11", "mag", "1", "3,6,9,12,15,20", "魔法攻撃強化|M.ATK Up", "魔法攻撃+{0}|M.ATK +{0}");
			add("mainStatsUp", "12", "mag", "1", "3,6,9,12,15,20", "魔法防御強化|M.DEF Up", "魔法防御+{0}|M.DEF +{0}");
			//def//
			add("antiDeath", "0", "def", "2", "10,15,20,25,30,40", "不屈|Endurance", "{0}%で致命傷に耐える|{0}% chance to survive a lethal blow");
			// hide lists a single tier value and its des has no {0}, so the value never appears in
			// the text. The antiBadStatus rows below are built the same way.
			add("hide", "0", "def", "1", "1", "隠密|Stealth", "狙われにくくなる|Less likely to be targeted");
			add("mainStatsUp", "1", "def", "0", "2,4,6,8,10,12", "体力強化|VIT Up", "体力+{0}|VIT +{0}");
			add("mainStatsUp", "7", "def", "1", "10,20,30,40,50,60", "HP強化|HP Up", "最大HP+{0}|Max HP +{0}");
			add("mainStatsUp", "9", "def", "1", "3,6,9,12,15,20", "物理防御強化|P.DEF Up", "物理防御+{0}|P.DEF +{0}");
			add("preventBadStatus", "0", "def", "0", "10,15,20,25,30,40", "気絶防止|Stun Guard", "気絶抵抗+{0}|Stun resistance +{0}");
			add("preventBadStatus", "1", "def", "0", "10,15,20,25,30,40", "毒防止|Poison Guard", "毒抵抗+{0}|Poison resistance +{0}");
			add("preventBadStatus", "2", "def", "0", "10,15,20,25,30,40", "麻痺防止|Paralysis Guard", "麻痺抵抗+{0}|Paralysis resistance +{0}");
			add("preventBadStatus", "3", "def", "0", "10,15,20,25,30,40", "沈黙防止|Silence Guard", "沈黙抵抗+{0}|Silence resistance +{0}");
			// preventBadStatus index 4 has smaller steps, 5 to 30, and rarity 2, against rarity 0
			// for the single-status guards above it.
			add("preventBadStatus", "4", "def", "2", "5,10,15,20,25,30", "状態異常防止|Status Guard", "全状態異常抵抗+{0}|All status resistance +{0}");
			add("antiBadStatus", "0", "def", "3", "1", "気絶無効|Stun Immunity", "気絶しない|Never stunned");
			add("antiBadStatus", "1", "def", "3", "1", "毒無効|Poison Immunity", "毒を受けない|Never poisoned");
			add("antiBadStatus", "2", "def", "3", "1", "麻痺無効|Paralysis Immunity", "麻痺しない|Never paralysed");
			add("antiBadStatus", "3", "def", "3", "1", "沈黙無効|Silence Immunity", "沈黙しない|Never silenced");
			// antiBadStatus4 carries rarity 5, the highest in the table.
			add("antiBadStatus", "4", "def", "5", "1", "状態異常無効|Status Immunity", "状態異常にならない|Immune to every status");
			// resistUp indexes run from 8 to 18 without gaps, and rarity rises from 0 to 1 to 3
			// further down.
			add("resistUp", "8", "def", "0", "5,10,15,20,25,30", "斬撃耐性|Slash Resist", "斬撃耐性+{0}|Slash resistance +{0}");
			add("resistUp", "9", "def", "0", "5,10,15,20,25,30", "打撃耐性|Strike Resist", "打撃耐性+{0}|Strike resistance +{0}");
			add("resistUp", "10", "def", "0", "5,10,15,20,25,30", "刺突耐性|Thrust Resist", "刺突耐性+{0}|Thrust resistance +{0}");
			add("resistUp", "11", "def", "0", "5,10,15,20,25,30", "炎耐性|Fire Resist", "炎耐性+{0}|Fire resistance +{0}");
			add("resistUp", "12", "def", "0", "5,10,15,20,25,30", "水耐性|Water Resist", "水耐性+{0}|Water resistance +{0}");
			add("resistUp", "13", "def", "0", "5,10,15,20,25,30", "雷耐性|Volt Resist", "雷耐性+{0}|Volt resistance +{0}");
			add("resistUp", "14", "def", "1", "5,10,15,20,25,30", "気絶耐性|Stun Resist", "気絶耐性+{0}|Stun resistance +{0}");
			add("resistUp", "15", "def", "1", "5,10,15,20,25,30", "毒耐性|Poison Resist", "毒耐性+{0}|Poison resistance +{0}");
			add("resistUp", "16", "def", "1", "5,10,15,20,25,30", "麻痺耐性|Paralysis Resist", "麻痺耐性+{0}|Paralysis resistance +{0}");
			add("resistUp", "17", "def", "1", "5,10,15,20,25,30", "沈黙耐性|Silence Resist", "沈黙耐性+{0}|Silence resistance +{0}");
			add("resistUp", "18", "def", "3", "5,10,15,20,25,30", "即死耐性|Instakill Resist", "即死耐性+{0}|Instakill resistance +{0}");
			//sup//
			add("decCooldown", "0", "sup", "3", "1,1,2,2,3,3", "迅速|Haste", "待ち時間を最大{0}短縮|Cuts waiting by up to {0}");
			add("finishTarget", "0", "sup", "1", "5,10,15,20,25,30", "吸命|Life Steal", "敵を倒すとHPを{0}%回復|Heals {0}% HP on a kill");
			add("targetDeath", "0", "sup", "1", "5,10,15,20,25,30", "小休止|Second Wind", "階層突破でHPを{0}%回復|Heals {0}% HP after each floor");
			add("mainStatsUp", "4", "sup", "0", "2,4,6,8,10,12", "敏捷強化|AGI Up", "敏捷+{0}|AGI +{0}");
			add("mainStatsUp", "5", "sup", "0", "2,4,6,8,10,12", "器用強化|DEX Up", "器用+{0}|DEX +{0}");
			add("mainStatsUp", "6", "sup", "0", "2,4,6,8,10,12", "幸運強化|LUC Up", "幸運+{0}|LUC +{0}");
			//wpn//
			add("eqpAtkUp", "0", "wpn", "0", "10,15,20,25,30,40", "剣の威力|Sword Power", "剣装備時のダメージ+{0}%|+{0}% damage with a sword");
			// The wpn group has three tags, eqpAtkUp, eqpMastery and eqpHit. Each uses indexes 0
			// to 7 in the order EqpData lists its weapon subtypes, Sword through Book, and all
			// eight rows of a tag share cat, rarity and tiers.
			add("eqpAtkUp", "1", "wpn", "0", "10,15,20,25,30,40", "斧の威力|Axe Power", "斧装備時のダメージ+{0}%|+{0}% damage with an axe");
			add("eqpAtkUp", "2", "wpn", "0", "10,15,20,25,30,40", "槍の威力|Spear Power", "槍装備時のダメージ+{0}%|+{0}% damage with a spear");
			add("eqpAtkUp", "3", "wpn", "0", "10,15,20,25,30,40", "槌の威力|Hammer Power", "槌装備時のダメージ+{0}%|+{0}% damage with a hammer");
			add("eqpAtkUp", "4", "wpn", "0", "10,15,20,25,30,40", "弓の威力|Bow Power", "弓装備時のダメージ+{0}%|+{0}% damage with a bow");
			add("eqpAtkUp", "5", "wpn", "0", "10,15,20,25,30,40", "双剣の威力|Twinblade Power", "双剣装備時のダメージ+{0}%|+{0}% damage with twinblades");
			add("eqpAtkUp", "6", "wpn", "0", "10,15,20,25,30,40", "杖の威力|Staff Power", "杖装備時のダメージ+{0}%|+{0}% damage with a staff");
			add("eqpAtkUp", "7", "wpn", "0", "10,15,20,25,30,40", "本の威力|Book Power", "本装備時のダメージ+{0}%|+{0}% damage with a book");
			add("eqpMastery", "0", "wpn", "1", "1,2,3,4,5,6", "剣の心得|Sword Lore", "剣の熟練度+{0}|Sword mastery +{0}");
			add("eqpMastery", "1", "wpn", "1", "1,2,3,4,5,6", "斧の心得|Axe Lore", "斧の熟練度+{0}|Axe mastery +{0}");
			add("eqpMastery", "2", "wpn", "1", "1,2,3,4,5,6", "槍の心得|Spear Lore", "槍の熟練度+{0}|Spear mastery +{0}");
			add("eqpMastery", "3", "wpn", "1", "1,2,3,4,5,6", "槌の心得|Hammer Lore", "槌の熟練度+{0}|Hammer mastery +{0}");
			add("eqpMastery", "4", "wpn", "1", "1,2,3,4,5,6", "弓の心得|Bow Lore", "弓の熟練度+{0}|Bow mastery +{0}");
			add("eqpMastery", "5", "wpn", "1", "1,2,3,4,5,6", "双剣の心得|Twinblade Lore", "双剣の熟練度+{0}|Twinblade mastery +{0}");
			add("eqpMastery", "6", "wpn", "1", "1,2,3,4,5,6", "杖の心得|Staff Lore", "杖の熟練度+{0}|Staff mastery +{0}");
			add("eqpMastery", "7", "wpn", "1", "1,2,3,4,5,6", "本の心得|Book Lore", "本の熟練度+{0}|Book mastery +{0}");
			add("eqpHit", "0", "wpn", "2", "1,1,1,2,2,3", "剣の連撃|Sword Combo", "剣装備時の攻撃回数+{0}|+{0} hits with a sword");
			add("eqpHit", "1", "wpn", "2", "1,1,1,2,2,3", "斧の連撃|Axe Combo", "斧装備時の攻撃回数+{0}|+{0} hits with an axe");
			add("eqpHit", "2", "wpn", "2", "1,1,1,2,2,3", "槍の連撃|Spear Combo", "槍装備時の攻撃回数+{0}|+{0} hits with a spear");
			add("eqpHit", "3", "wpn", "2", "1,1,1,2,2,3", "槌の連撃|Hammer Combo", "槌装備時の攻撃回数+{0}|+{0} hits with a hammer");
			add("eqpHit", "4", "wpn", "2", "1,1,1,2,2,3", "弓の連撃|Bow Combo", "弓装備時の攻撃回数+{0}|+{0} hits with a bow");
			add("eqpHit", "5", "wpn", "2", "1,1,1,2,2,3", "双剣の連撃|Twinblade Combo", "双剣装備時の攻撃回数+{0}|+{0} hits with twinblades");
			add("eqpHit", "6", "wpn", "2", "1,1,1,2,2,3", "杖の連撃|Staff Combo", "杖装備時の攻撃回数+{0}|+{0} hits with a staff");
			add("eqpHit", "7", "wpn", "2", "1,1,1,2,2,3", "本の連撃|Book Combo", "本装備時の攻撃回数+{0}|+{0} hits with a book");
		}

		/// <summary>
		/// The id is built by plain concatenation with no separator. Tag and index are also passed
		/// on separately, so the row keeps both.
		/// </summary>
		void add(string sklTag, string sklIndex, string cat, string rarity, string tier, string name, string des)
		{
			addRow(sklTag + sklIndex, new PSklDataRow(sklTag + sklIndex, sklTag, sklIndex, cat, rarity, tier, name, des));
		}
	}
}
