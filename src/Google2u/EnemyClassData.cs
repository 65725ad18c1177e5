namespace Google2u
{
	/// <summary>
	/// Enemy growth per class and difficulty: the id is EnemyDataRow._enemyClass + _classVal[d].
	/// growthRate holds STR, VIT, MAG, RES, AGI, DEX, LUC.
	/// </summary>
	public sealed class EnemyClassData : Google2uTable<EnemyClassDataRow>
	{
		public static EnemyClassData Instance { get; } = new EnemyClassData();

		EnemyClassData()
		{
			add("Weak0", "弱小|Weak", "0,0,0,0,0,0,0");
			add("Weak1", "弱小|Weak", "1,1,0,0,1,1,0");
			add("Weak2", "弱小|Weak", "1,1,1,1,1,1,1");
			add("Beast0", "獣|Beast", "1,1,0,0,2,1,1");
			add("Beast1", "獣|Beast", "2,1,0,0,2,2,1");
			add("Beast2", "獣|Beast", "2,2,1,1,2,2,1");
			add("Undead0", "不死|Undead", "1,2,0,1,0,1,0");
			add("Undead1", "不死|Undead", "2,2,0,1,0,1,1");
			add("Undead2", "不死|Undead", "2,3,1,1,1,1,1");
			add("Mage0", "魔|Mage", "0,1,2,2,1,1,1");
			add("Mage1", "魔|Mage", "0,1,3,2,1,1,1");
			add("Mage2", "魔|Mage", "1,1,3,3,1,2,1");
			add("Knight0", "兵|Soldier", "2,2,0,1,0,1,0");
			add("Knight1", "兵|Soldier", "2,2,0,1,1,1,1");
			add("Knight2", "兵|Soldier", "3,2,1,1,1,2,1");
			add("Dragon0", "竜|Dragon", "2,2,2,1,1,1,1");
			add("Dragon1", "竜|Dragon", "2,3,2,2,1,1,1");
			add("Dragon2", "竜|Dragon", "3,3,2,2,1,2,1");
			add("Boss0", "主|Boss", "2,3,2,2,1,2,1");
			add("Boss1", "主|Boss", "3,3,2,2,1,2,1");
			add("Boss2", "主|Boss", "3,4,3,2,2,2,1");
		}

		void add(string id, string name, string growthRate)
		{
			addRow(id, new EnemyClassDataRow(id, name, growthRate));
		}
	}
}
