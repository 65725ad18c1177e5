/*
 * Builds the equipment table once as a singleton of hard-coded spreadsheet rows, read through
 * EqpData.Instance. The private constructor calls add once per row in sheet order. add turns the
 * cells into an EqpDataRow and files it under its eqpID through the inherited addRow. Lookups go
 * through Google2uTable.GetRow, which searches ids in insertion order, and logs an error and
 * returns null for an unknown id. Every cell is passed as a string, so the compiler does not check
 * whether a number cell holds a number.
 */
namespace Google2u
{
	/// <summary>
	/// Equipment, three tiers (dropType T0-T2) of each SubEqpType. The row id is also the eqpID
	/// cell. Cells: index, sprID, name, des, basePrice, dropType, mainType, subType, eqpPart, hand,
	/// phyType, elmType, reqName, reqVal, statsName, statsVal (the first is the main stat), modType,
	/// modVal, matType (MatType index), matQty, invLimit, craftCost, maxForgeLv.
	/// </summary>
	public sealed class EqpData : Google2uTable<EqpDataRow>
	{
		/// <summary>
		/// Filled by the static initializer before Instance is first read. Because the constructor
		/// is private, this is the only EqpData and its rows are added once.
		/// </summary>
		public static EqpData Instance { get; } = new EqpData();

		/// <summary>
		/// Rows come in three blocks, T0, T1 and T2, each with the same thirteen subtypes in the
		/// same order. index runs 0 to 38 in row order, so index and position in Rows agree as long
		/// as rows are added in index order.
		/// </summary>
		EqpData()
		{
			// After the index the cells read: sprID 72, name, empty des, basePrice 20, dropType
			// T0, mainType Weapon, subType Sword, eqpPart Main, hand One, phyType Slash, elmType
			// None, no requirement, PATK 8, no modifier, matType 0,1 with matQty 2,2, invLimit 10,
			// craftCost 100, maxForgeLv 10.
			add("Sword0", "0", "72", "銅の剣|Bronze Sword", "", "20", "T0", "Weapon", "Sword", "Main", "One", "Slash", "None", "", "", "PATK", "8", "", "", "0,1", "2,2", "10", "100", "10");
			add("Axe0", "1", "73", "銅の斧|Bronze Axe", "", "20", "T0", "Weapon", "Axe", "Main", "Two", "Slash", "None", "", "", "PATK", "10", "", "", "0,1", "2,2", "10", "100", "10");
			// statsName and statsVal line up by position, as PATK|HIT with 9,2. In every row the
			// number of |-separated names equals the number of comma-separated values, and adding
			// a stat means extending both cells.
			add("Spear0", "2", "74", "銅の槍|Bronze Spear", "", "20", "T0", "Weapon", "Spear", "Main", "Two", "Thrust", "None", "", "", "PATK|HIT", "9,2", "", "", "0,1", "2,2", "10", "100", "10");
			add("Hammer0", "3", "75", "銅の槌|Bronze Hammer", "", "20", "T0", "Weapon", "Hammer", "Main", "Two", "Strike", "None", "", "", "PATK", "11", "", "", "0,1", "2,2", "10", "100", "10");
			add("Bow0", "4", "76", "木の弓|Wooden Bow", "", "20", "T0", "Weapon", "Bow", "Main", "Two", "Thrust", "None", "", "", "PATK|HIT", "7,3", "", "", "0,1", "2,2", "10", "100", "10");
			add("Twinblades0", "5", "77", "双短剣|Twin Daggers", "", "20", "T0", "Weapon", "Twinblades", "Main", "One", "Slash", "None", "", "", "PATK|EVA", "6,2", "", "", "0,1", "2,2", "10", "100", "10");
			add("Staff0", "6", "78", "木の杖|Wooden Staff", "", "20", "T0", "Weapon", "Staff", "Main", "Two", "Strike", "None", "", "", "MATK", "8", "", "", "0,1", "2,2", "10", "100", "10");
			add("Book0", "7", "79", "入門書|Primer", "", "20", "T0", "Weapon", "Book", "Main", "One", "Strike", "None", "", "", "MATK|HEAL", "6,3", "", "", "0,1", "2,2", "10", "100", "10");
			// Armor rows set hand, phyType and elmType to None and use eqpPart Off, Head, Body,
			// Legs or Acc. Every weapon row uses eqpPart Main.
			add("Shield0", "8", "80", "木の盾|Wooden Shield", "", "20", "T0", "Armor", "Shield", "Off", "None", "None", "None", "", "", "PDEF", "4", "", "", "0,1", "2,2", "10", "100", "10");
			add("Helm0", "9", "81", "革の帽子|Leather Cap", "", "20", "T0", "Armor", "Helm", "Head", "None", "None", "None", "", "", "PDEF|MDEF", "2,2", "", "", "0,1", "2,2", "10", "100", "10");
			add("Plate0", "10", "82", "革の鎧|Leather Armor", "", "20", "T0", "Armor", "Plate", "Body", "None", "None", "None", "", "", "PDEF|MHP", "5,10", "", "", "0,1", "2,2", "10", "100", "10");
			add("Boots0", "11", "83", "革の靴|Leather Boots", "", "20", "T0", "Armor", "Boots", "Legs", "None", "None", "None", "", "", "PDEF|EVA", "2,1", "", "", "0,1", "2,2", "10", "100", "10");
			add("Ring0", "12", "84", "銅の指輪|Bronze Ring", "", "20", "T0", "Armor", "Ring", "Acc", "None", "None", "None", "", "", "MDEF|CRI", "2,2", "", "", "0,1", "2,2", "10", "100", "10");
			// From T1 on, weapon rows carry a requirement, such as reqName SwrLv with reqVal 2 (6
			// at T2), while armor rows leave both cells empty at every tier. T1 also raises
			// basePrice to 100, craftCost to 1000 and maxForgeLv to 20.
			add("Sword1", "13", "72", "鋼の剣|Steel Sword", "", "100", "T1", "Weapon", "Sword", "Main", "One", "Slash", "None", "SwrLv", "2", "PATK", "20", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Axe1", "14", "73", "鋼の斧|Steel Axe", "", "100", "T1", "Weapon", "Axe", "Main", "Two", "Slash", "None", "AxeLv", "2", "PATK", "24", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Spear1", "15", "74", "鋼の槍|Steel Spear", "", "100", "T1", "Weapon", "Spear", "Main", "Two", "Thrust", "None", "SprLv", "2", "PATK|HIT", "22,4", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Hammer1", "16", "75", "鋼の槌|Steel Hammer", "", "100", "T1", "Weapon", "Hammer", "Main", "Two", "Strike", "None", "HmrLv", "2", "PATK", "26", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Bow1", "17", "76", "長弓|Longbow", "", "100", "T1", "Weapon", "Bow", "Main", "Two", "Thrust", "None", "BowLv", "2", "PATK|HIT", "18,6", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Twinblades1", "18", "77", "鋼の双剣|Steel Twinblades", "", "100", "T1", "Weapon", "Twinblades", "Main", "One", "Slash", "None", "TwbLv", "2", "PATK|EVA", "16,4", "", "", "2,4", "3,3", "10", "1000", "20");
			// Staff and Book are the only subtypes with an elmType other than None: Staff goes
			// None, Fire, Volt across the tiers, and Book goes None, Water, Water.
			add("Staff1", "19", "78", "炎の杖|Fire Staff", "", "100", "T1", "Weapon", "Staff", "Main", "Two", "Strike", "Fire", "StfLv", "2", "MATK", "20", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Book1", "20", "79", "魔導書|Grimoire", "", "100", "T1", "Weapon", "Book", "Main", "One", "Strike", "Water", "BokLv", "2", "MATK|HEAL", "16,8", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Shield1", "21", "80", "鋼の盾|Steel Shield", "", "100", "T1", "Armor", "Shield", "Off", "None", "None", "None", "", "", "PDEF", "10", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Helm1", "22", "81", "鋼の兜|Steel Helm", "", "100", "T1", "Armor", "Helm", "Head", "None", "None", "None", "", "", "PDEF|MDEF", "5,5", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Plate1", "23", "82", "鋼の鎧|Steel Plate", "", "100", "T1", "Armor", "Plate", "Body", "None", "None", "None", "", "", "PDEF|MHP", "12,30", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Boots1", "24", "83", "鋼の具足|Steel Greaves", "", "100", "T1", "Armor", "Boots", "Legs", "None", "None", "None", "", "", "PDEF|EVA", "5,3", "", "", "2,4", "3,3", "10", "1000", "20");
			add("Ring1", "25", "84", "銀の指輪|Silver Ring", "", "100", "T1", "Armor", "Ring", "Acc", "None", "None", "None", "", "", "MDEF|CRI", "5,5", "", "", "2,4", "3,3", "10", "1000", "20");
			// Each tier reuses its subtype's sprID, so Sword0, Sword1 and Sword2 all use 72. T2
			// sets basePrice 500, craftCost 10000 and maxForgeLv 30, and every main stat value is
			// exactly double its T1 value; for example, Sword PATK goes 8, 20, 40.
			add("Sword2", "26", "72", "ミスリルの剣|Mithril Sword", "", "500", "T2", "Weapon", "Sword", "Main", "One", "Slash", "None", "SwrLv", "6", "PATK", "40", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Axe2", "27", "73", "ミスリルの斧|Mithril Axe", "", "500", "T2", "Weapon", "Axe", "Main", "Two", "Slash", "None", "AxeLv", "6", "PATK", "48", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Spear2", "28", "74", "ミスリルの槍|Mithril Spear", "", "500", "T2", "Weapon", "Spear", "Main", "Two", "Thrust", "None", "SprLv", "6", "PATK|HIT", "44,8", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Hammer2", "29", "75", "ミスリルの槌|Mithril Hammer", "", "500", "T2", "Weapon", "Hammer", "Main", "Two", "Strike", "None", "HmrLv", "6", "PATK", "52", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Bow2", "30", "76", "妖精の弓|Elven Bow", "", "500", "T2", "Weapon", "Bow", "Main", "Two", "Thrust", "None", "BowLv", "6", "PATK|HIT", "36,12", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Twinblades2", "31", "77", "ミスリルの双剣|Mithril Twinblades", "", "500", "T2", "Weapon", "Twinblades", "Main", "One", "Slash", "None", "TwbLv", "6", "PATK|EVA", "32,8", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Staff2", "32", "78", "雷の杖|Thunder Staff", "", "500", "T2", "Weapon", "Staff", "Main", "Two", "Strike", "Volt", "StfLv", "6", "MATK", "40", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Book2", "33", "79", "古の書|Ancient Tome", "", "500", "T2", "Weapon", "Book", "Main", "One", "Strike", "Water", "BokLv", "6", "MATK|HEAL", "32,16", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Shield2", "34", "80", "ミスリルの盾|Mithril Shield", "", "500", "T2", "Armor", "Shield", "Off", "None", "None", "None", "", "", "PDEF", "20", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Helm2", "35", "81", "ミスリルの兜|Mithril Helm", "", "500", "T2", "Armor", "Helm", "Head", "None", "None", "None", "", "", "PDEF|MDEF", "10,10", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Plate2", "36", "82", "ミスリルの鎧|Mithril Plate", "", "500", "T2", "Armor", "Plate", "Body", "None", "None", "None", "", "", "PDEF|MHP", "24,60", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Boots2", "37", "83", "ミスリルの具足|Mithril Greaves", "", "500", "T2", "Armor", "Boots", "Legs", "None", "None", "None", "", "", "PDEF|EVA", "10,6", "", "", "6,7", "3,2", "10", "10000", "30");
			add("Ring2", "38", "84", "金の指輪|Gold Ring", "", "500", "T2", "Armor", "Ring", "Acc", "None", "None", "None", "", "", "MDEF|CRI", "10,10", "", "", "6,7", "3,2", "10", "10000", "30");
		}

		/// <summary>
		/// There is no separate eqpID parameter: the row id fills that slot and is passed to
		/// EqpDataRow first and again right after index.
		/// </summary>
		void add(string eqpID, string index, string sprID, string name, string des, string basePrice, string dropType, string mainType, string subType, string eqpPart, string hand, string phyType, string elmType, string reqName, string reqVal, string statsName, string statsVal, string modType, string modVal, string matType, string matQty, string invLimit, string craftCost, string maxForgeLv)
		{
			// addRow keeps rowNames and Rows in step by position. GetRow returns the first
			// matching id, so a second row with an existing eqpID would be reachable only through
			// Rows.
			addRow(eqpID, new EqpDataRow(eqpID, index, eqpID, sprID, name, des, basePrice, dropType, mainType, subType, eqpPart, hand, phyType, elmType, reqName, reqVal, statsName, statsVal, modType, modVal, matType, matQty, invLimit, craftCost, maxForgeLv));
		}
	}
}
