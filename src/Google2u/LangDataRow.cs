//
//  LangDataRow.cs
//  AutoSheetDataGenerator
//
namespace Google2u
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Google2u;

	/// <summary>
	/// Holds one row with a single "lang" column: the constructor splits a pipe-separated string
	/// into a trimmed list, and every accessor joins that list back with "|". The ID argument is
	/// not stored.
	/// </summary>
	[Serializable]
	public class LangDataRow : IGoogle2uRow {
		public List<string> _lang;
		public LangDataRow(string __ID, string __lang) {
			_lang = new List<string>();
			
			// Empty pieces are dropped before trimming, so " en | |fr" yields "en", "", "fr".
			string[] tLang = __lang.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i=0; i<tLang.Length; i++) {
				_lang.Add(tLang[i].Trim());
			}
		}

		public int Length {
			get {
				return 1;
			}
		}
		
		public string this [int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		
		public string GetStringDataByIndex(int index)
		{
			string val = string.Empty;
			// Only index 0 maps to the column; any other index returns an empty string.
			switch (index)
			{
				case 0:val = string.Join("|", _lang);break;
			}
			return val;
		}

		public string GetStringData(string colID) {
			string val = string.Empty;
			switch (colID)
			{
				case "lang":val = string.Join("|", _lang);break;
			}
			return val;
		}

		
		public override string ToString()
		{
			string val = string.Empty;
			{
				val += "{"+"lang : "+string.Join("|", _lang)+"} ";
			}
			return val;
		}
	}



}
