namespace Google2u
{
	/// <summary>
	/// One row per ClassID, in enum order, because callers read Rows[(int)classID].
	/// Cells: index, rarity, name, des, growthRate (STR..LUC), reqClass, reqLv, reqBalance,
	/// activeSkl, pSklCat, pSklVal (max passive rarity per category).
	/// Rebirth: every _reqClass[i] must have reached classLv _reqLv[i], and the balance must lie in
	/// [_reqBalance[0], _reqBalance[1]]. Novices have empty lists: no requirements.
	/// </summary>
	public sealed class ClassData : Google2uTable<ClassDataRow>
	{
		public static ClassData Instance { get; } = new ClassData();

		ClassData()
		{
			add("NoviceWarrior", "0", "0", "見習い戦士|Novice Warrior", "", "3,3,1,1,2,2,2", "", "", "", "PowerStrike", "atk|def", "1,1");
			add("NoviceEngineer", "1", "0", "見習い技師|Novice Engineer", "", "2,2,1,2,3,3,1", "", "", "", "QuickShot", "wpn|sup", "1,1");
			add("NoviceMagician", "2", "0", "見習い魔術師|Novice Magician", "", "1,2,3,3,2,2,1", "", "", "", "Spark", "mag|def", "1,1");
			add("Swordsman", "3", "1", "剣士|Swordsman", "", "4,3,1,2,3,3,1", "NoviceWarrior", "10", "0,10", "DoubleSlash", "atk|wpn", "2,2");
			add("Knight", "4", "2", "騎士|Knight", "", "4,4,1,3,2,3,2", "Swordsman", "20", "0,10", "ShieldBash", "atk|def", "3,3");
			add("DarkKnight", "5", "2", "暗黒騎士|Dark Knight", "", "5,3,3,1,3,3,1", "Swordsman", "20", "0,4", "DarkBlade", "atk|mag", "3,3");
			add("EliteKnight", "6", "3", "上級騎士|Elite Knight", "", "5,4,1,3,3,4,1", "Knight", "30", "0,10", "CrossSlash", "atk|wpn", "4,4");
			add("SaintKnight", "7", "4", "聖騎士|Saint Knight", "", "5,5,3,4,2,3,1", "EliteKnight", "40", "6,10", "HolyBlade", "atk|def", "5,5");
			add("Guard", "8", "1", "衛兵|Guard", "", "3,5,1,3,1,2,2", "NoviceWarrior", "10", "0,10", "Defend", "def|atk", "2,2");
			add("HeavyGuard", "9", "2", "重装兵|Heavy Guard", "", "4,6,1,3,1,2,2", "Guard", "20", "0,10", "IronWall", "def|sup", "3,3");
			add("Executioner", "10", "2", "処刑人|Executioner", "", "6,4,1,1,2,3,2", "Guard", "20", "0,4", "Execute", "atk|def", "3,3");
			add("EliteGuard", "11", "3", "近衛兵|Elite Guard", "", "4,6,2,4,1,3,1", "HeavyGuard", "30", "0,10", "Fortress", "def|sup", "4,4");
			add("ImperialGuard", "12", "4", "帝国守護兵|Imperial Guard", "", "5,7,2,4,1,3,1", "EliteGuard", "40", "6,10", "AegisStrike", "def|atk", "5,5");
			add("Rogue", "13", "1", "盗賊|Rogue", "", "3,2,1,2,5,3,1", "NoviceEngineer", "10", "0,10", "PoisonEdge", "sup|atk", "2,2");
			add("Ninja", "14", "2", "忍者|Ninja", "", "3,2,2,2,5,4,1", "Rogue", "20", "0,10", "ShadowStrike", "atk|sup", "3,3");
			add("Assassin", "15", "2", "暗殺者|Assassin", "", "4,2,1,1,5,4,2", "Rogue", "20", "0,4", "Assassinate", "atk|sup", "3,3");
			add("EliteNinja", "16", "3", "上忍|Elite Ninja", "", "4,2,2,2,6,4,1", "Ninja", "30", "0,10", "Shuriken", "atk|wpn", "4,4");
			add("Hermit", "17", "4", "隠者|Hermit", "", "3,3,4,4,4,3,2", "EliteNinja", "40", "6,10", "SmokeScreen", "sup|def", "5,5");
			add("Archer", "18", "1", "弓兵|Archer", "", "3,2,1,2,3,5,1", "NoviceEngineer", "10", "0,10", "AimedShot", "wpn|atk", "2,2");
			add("Hunter", "19", "2", "狩人|Hunter", "", "4,3,1,2,3,5,1", "Archer", "20", "0,10", "ArrowRain", "wpn|sup", "3,3");
			add("Gunner", "20", "2", "銃士|Gunner", "", "4,2,1,2,3,6,1", "Archer", "20", "0,4", "Blast", "wpn|atk", "3,3");
			add("Arbalest", "21", "3", "弩兵|Arbalest", "", "5,3,1,2,3,6,1", "Hunter", "30", "0,10", "PierceShot", "wpn|atk", "4,4");
			add("Sniper", "22", "4", "狙撃手|Sniper", "", "5,3,1,2,4,7,1", "Arbalest", "40", "6,10", "Headshot", "wpn|atk", "5,5");
			add("Wizard", "23", "1", "魔法使い|Wizard", "", "1,2,5,4,2,2,1", "NoviceMagician", "10", "0,10", "FireBall", "mag|sup", "2,2");
			add("Sage", "24", "2", "賢者|Sage", "", "1,2,6,5,2,2,1", "Wizard", "20", "0,10", "IceStorm", "mag|def", "3,3");
			add("Necromancer", "25", "2", "死霊術師|Necromancer", "", "1,3,6,3,2,2,2", "Wizard", "20", "0,4", "Curse", "mag|atk", "3,3");
			add("EliteSage", "26", "3", "大賢者|Elite Sage", "", "1,2,7,5,2,3,1", "Sage", "30", "0,10", "Thunder", "mag|sup", "4,4");
			add("Summoner", "27", "4", "召喚士|Summoner", "", "2,3,7,5,2,3,1", "EliteSage", "40", "6,10", "Meteor", "mag|def", "5,5");
			add("Cleric", "28", "1", "僧侶|Cleric", "", "1,3,4,5,2,1,1", "NoviceMagician", "10", "0,10", "Heal", "sup|def", "2,2");
			add("Bishop", "29", "2", "司教|Bishop", "", "1,3,5,6,2,1,1", "Cleric", "20", "0,10", "HealAll", "sup|mag", "3,3");
			add("Monk", "30", "2", "武僧|Monk", "", "4,4,2,3,3,2,1", "Cleric", "20", "0,4", "PalmStrike", "atk|sup", "3,3");
			add("Saint", "31", "3", "聖者|Saint", "", "1,4,5,6,2,2,1", "Bishop", "30", "0,10", "Blessing", "sup|def", "4,4");
			add("Oracle", "32", "4", "神託者|Oracle", "", "1,4,6,7,2,2,1", "Saint", "40", "6,10", "Sanctuary", "sup|mag", "5,5");
			add("Swordmaster", "33", "5", "剣聖|Swordmaster", "", "6,4,1,3,4,5,2", "EliteKnight|EliteNinja", "40,30", "0,10", "Flash", "atk|wpn", "5,5");
			add("Ashura", "34", "5", "修羅|Ashura", "", "7,4,2,2,4,4,2", "DarkKnight|Executioner", "40,40", "0,2", "Rampage", "atk|def", "5,5");
			add("Samurai", "35", "5", "侍|Samurai", "", "6,4,1,3,4,5,2", "Swordsman|Ninja", "50,40", "0,10", "Iaido", "atk|wpn", "5,5");
			add("Mageblade", "36", "5", "魔剣士|Mageblade", "", "4,3,5,4,3,4,2", "EliteKnight|EliteSage", "40,40", "0,10", "SpellBlade", "atk|mag", "5,5");
			add("Guardian", "37", "5", "守護者|Guardian", "", "4,7,3,6,2,2,1", "ImperialGuard|Oracle", "40,40", "8,10", "Aegis", "def|sup", "5,5");
		}

		void add(string id, string index, string rarity, string name, string des, string growthRate, string reqClass, string reqLv, string reqBalance, string activeSkl, string pSklCat, string pSklVal)
		{
			addRow(id, new ClassDataRow(id, index, rarity, name, des, growthRate, reqClass, reqLv, reqBalance, activeSkl, pSklCat, pSklVal));
		}
	}
}
