using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// Hireable characters char0..char17. The number is also the character's sprite index.
	/// Cells: name, initClass (a novice ClassID).
	/// </summary>
	public sealed class CharNameDB
	{
		public static CharNameDB Instance { get; } = new CharNameDB();
		public List<CharNameDBRow> Rows = new List<CharNameDBRow>();
		List<string> rowNames = new List<string>();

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
			rowNames.Add(id);
			Rows.Add(new CharNameDBRow(id, name, initClass));
		}

		public CharNameDBRow GetRow(string id)
		{
			int i = rowNames.IndexOf(id);
			if (i < 0)
			{
				Debug.LogError(id + " is not a row of CharNameDB");
				return null;
			}
			return Rows[i];
		}
	}
}
