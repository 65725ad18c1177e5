using System;
using System.Collections.Generic;

namespace Google2u
{
	/// <summary>
	/// A hireable character: its name per language and the ClassID name it starts as.
	/// </summary>
	[Serializable]
	public class CharNameDBRow : IGoogle2uRow
	{
		public List<string> _name;
		public string _initClass;

		public CharNameDBRow(string __ID, string __name, string __initClass)
		{
			_name = new List<string>();
			string[] name = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < name.Length; i++)
			{
				_name.Add(name[i].Trim());
			}
			_initClass = __initClass.Trim();
		}

		public int Length { get { return 2; } }

		public string this[int i] { get { return GetStringDataByIndex(i); } }

		public string GetStringDataByIndex(int index)
		{
			switch (index)
			{
				case 0: return string.Join("|", _name);
				case 1: return _initClass;
			}
			return string.Empty;
		}

		public string GetStringData(string colID)
		{
			switch (colID)
			{
				case "name": return GetStringDataByIndex(0);
				case "initClass": return GetStringDataByIndex(1);
			}
			return string.Empty;
		}
	}
}
