/*
 * Holds one label row: the constructor splits the bar-separated name into trimmed parts in _name,
 * and the accessors join them back with "|" as the row's single column, "name".
 */
using System;
using System.Collections.Generic;

namespace Google2u
{
	/// <summary>
	/// The label of a stat, type or equipment slot, per language.
	/// </summary>
	[Serializable]
	public class StatsStrRow : IGoogle2uRow
	{
		public List<string> _name;

		public StatsStrRow(string __ID, string __name)
		{
			_name = new List<string>();
			// RemoveEmptyEntries drops empty parts, so "a||b" yields two entries.
			string[] name = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < name.Length; i++)
			{
				_name.Add(name[i].Trim());
			}
		}

		public int Length { get { return 1; } }

		public string this[int i] { get { return GetStringDataByIndex(i); } }

		public string GetStringDataByIndex(int index)
		{
			return index == 0 ? string.Join("|", _name) : string.Empty;
		}

		public string GetStringData(string colID)
		{
			return colID == "name" ? string.Join("|", _name) : string.Empty;
		}
	}
}
