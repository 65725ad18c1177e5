/*
 * Parses one passive-skill row from its seven string cells into typed fields and renders them back
 * as strings. Numbers are read with the invariant culture, tier is split on commas, and name and
 * des are split on |. GetStringData maps each column name to the matching index of
 * GetStringDataByIndex, which rejoins lists with the same separators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// One passive skill. The row id is sklTag + sklIndex, and _des is a format string whose {0}
	/// is the value of the current tier.
	/// </summary>
	[Serializable]
	public class PSklDataRow : IGoogle2uRow
	{
		public string _sklTag;
		public int _sklIndex;
		public string _cat;
		public int _rarity;
		public List<int> _tier;
		public List<string> _name;
		public List<string> _des;

		public PSklDataRow(string __ID, string __sklTag, string __sklIndex, string __cat, string __rarity, string __tier, string __name, string __des)
		{
			_tier = new List<int>();
			_name = new List<string>();
			_des = new List<string>();
			_sklTag = __sklTag.Trim();
			// On a failed parse, TryParse leaves the field 0; the error is logged and construction
			// goes on.
			if (!int.TryParse(__sklIndex, NumberStyles.Any, CultureInfo.InvariantCulture, out _sklIndex))
			{
				Debug.LogError("Failed To Convert _sklIndex string: " + __sklIndex + " to int");
			}
			_cat = __cat.Trim();
			if (!int.TryParse(__rarity, NumberStyles.Any, CultureInfo.InvariantCulture, out _rarity))
			{
				Debug.LogError("Failed To Convert _rarity string: " + __rarity + " to int");
			}
			// RemoveEmptyEntries drops blank pieces, so an empty cell gives no tiers. A piece that
			// fails to parse still adds 0, which keeps later tiers at their positions.
			string[] tier = __tier.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < tier.Length; i++)
			{
				int val;
				if (!int.TryParse(tier[i], NumberStyles.Any, CultureInfo.InvariantCulture, out val))
				{
					Debug.LogError("Failed To Convert _tier string: " + tier[i] + " to int");
				}
				_tier.Add(val);
			}
			string[] name = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < name.Length; i++)
			{
				_name.Add(name[i].Trim());
			}
			string[] des = __des.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < des.Length; i++)
			{
				_des.Add(des[i].Trim());
			}
		}

		public int Length { get { return 7; } }

		public string this[int i] { get { return GetStringDataByIndex(i); } }

		public string GetStringDataByIndex(int index)
		{
			switch (index)
			{
				case 0: return _sklTag;
				case 1: return _sklIndex.ToString();
				case 2: return _cat;
				case 3: return _rarity.ToString();
				// Joining drops the spaces that parsing tolerated, so " 10, 15" comes back as
				// "10,15".
				case 4: return string.Join(",", _tier);
				case 5: return string.Join("|", _name);
				case 6: return string.Join("|", _des);
			}
			// Indexes outside 0 to 6, the range Length reports, give an empty string rather than
			// an exception.
			return string.Empty;
		}

		public string GetStringData(string colID)
		{
			switch (colID)
			{
				case "sklTag": return GetStringDataByIndex(0);
				case "sklIndex": return GetStringDataByIndex(1);
				case "cat": return GetStringDataByIndex(2);
				case "rarity": return GetStringDataByIndex(3);
				case "tier": return GetStringDataByIndex(4);
				case "name": return GetStringDataByIndex(5);
				case "des": return GetStringDataByIndex(6);
			}
			// An unknown column name likewise gives an empty string.
			return string.Empty;
		}
	}
}
