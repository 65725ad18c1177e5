namespace Google2u
{
	/// <summary>
	/// Hireable characters char0..char17. The number is also the character's sprite index.
	/// Cells: name, initClass (a novice ClassID).
	/// </summary>
	public sealed class CharNameDB : Google2uTable<CharNameDBRow>
	{
		public static CharNameDB Instance { get; } = new CharNameDB();

		CharNameDB()
		{
			add("char0", "アレン|Allen", "NoviceWarrior");
			add("char1", "ベラ|Bella", "NoviceMagician");
			add("char2", "カイ|Kai", "NoviceEngineer");
			add("char3", "ダナ|Dana", "NoviceWarrior");
			add("char4", "エミル|Emil", "NoviceMagician");
			add("char5", "フィン|Finn", "NoviceEngineer");
			add("char6", "グレタ|Greta", "NoviceWarrior");
			add("char7", "ハル|Hal", "NoviceMagician");
			add("char8", "イリス|Iris", "NoviceEngineer");
			add("char9", "ジン|Jin", "NoviceWarrior");
			add("char10", "ケイト|Kate", "NoviceMagician");
			add("char11", "レオ|Leo", "NoviceEngineer");
			add("char12", "ミラ|Mira", "NoviceWarrior");
			add("char13", "ノア|Noah", "NoviceMagician");
			add("char14", "オスカー|Oscar", "NoviceEngineer");
			add("char15", "ピア|Pia", "NoviceWarrior");
			add("char16", "ルカ|Luca", "NoviceMagician");
			add("char17", "サラ|Sara", "NoviceEngineer");
		}

		void add(string id, string name, string initClass)
		{
			addRow(id, new CharNameDBRow(id, name, initClass));
		}
	}
}
