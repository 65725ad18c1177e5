using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// A spreadsheet table: its rows in sheet order, found by their row id.
	/// </summary>
	public abstract class Google2uTable<TRow> where TRow : class
	{
		public List<TRow> Rows = new List<TRow>();
		List<string> rowNames = new List<string>();

		protected void addRow(string id, TRow row)
		{
			rowNames.Add(id);
			Rows.Add(row);
		}

		public TRow GetRow(string id)
		{
			int i = rowNames.IndexOf(id);
			if (i < 0)
			{
				Debug.LogError(id + " is not a row of " + GetType().Name);
				return null;
			}
			return Rows[i];
		}
	}
}
