/*
 * Holds one enemy record built from sixteen string cells, keeping fifteen of them as typed fields.
 * The constructor parses the cells as it stores them. Plain int cells are parsed with the
 * invariant culture. Comma-separated cells become int lists, and pipe-separated cells become
 * trimmed string lists. Parse failures are logged with Debug.LogError instead of thrown, so
 * construction always finishes once the cells are non-null. GetStringDataByIndex, GetStringData,
 * the indexer and ToString turn the fields back into text, joining each list with the separator it
 * was split on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Google2u
{
		[System.Serializable] public class EnemyDataRow : IGoogle2uRow 
		{
			/// <summary>
			/// When a scalar cell fails to parse, the constructor only logs the error and skips the
			/// assignment, so the field keeps its default of 0.
			/// </summary>
			public int _index;
			public int _sprID;
			public string _enemyClass;
			/// <summary>
			/// Each list keeps one entry per item of its cell, in cell order. Int lists come from
			/// comma-separated cells and string lists from pipe-separated cells.
			/// </summary>
			public List<int> _classVal;
			public List<string> _name;
			public int _expRate;
			public List<string> _skl1;
			public List<string> _skl2;
			public string _meleeSkl;
			public List<string> _activeSkl;
			public List<int> _powOffset;
			public List<string> _pSklTag;
			public List<int> _pSklIndex;
			public List<int> _pSklTier;
			public List<int> _res;
			 
			
			
			

		/// <summary>
		/// The enemyClass, meleeSkl and all list cells must be non-null, because Trim and Split are
		/// called on them directly. A null scalar int cell just fails TryParse and is logged.
		/// </summary>
		public EnemyDataRow(string __ID, string __index, string __sprID, string __enemyClass, string __classVal, string __name, string __expRate, string __skl1, string __skl2, string __meleeSkl, string __activeSkl, string __powOffset, string __pSklTag, string __pSklIndex, string __pSklTier, string __res)
		{
			// Every list is created before any parsing, so none is ever null. An empty cell leaves
			// its list empty.
			_classVal = new List<int>();
			_name = new List<string>();
			_skl1 = new List<string>();
			_skl2 = new List<string>();
			_activeSkl = new List<string>();
			_powOffset = new List<int>();
			_pSklTag = new List<string>();
			_pSklIndex = new List<int>();
			_pSklTier = new List<int>();
			_res = new List<int>();
			
			int int_index;
			// NumberStyles.Any with the invariant culture accepts forms such as " 7 ", "+7" or
			// "(7)", and the last gives -7, so a cell need not be bare digits.
			if(int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out int_index)) 
			{
				_index = int_index;
			}
			else
			{
				Debug.LogError("Failed To Convert _index string: " + __index + " to int");
			}
			int int_sprID;
			if(int.TryParse(__sprID, NumberStyles.Any, CultureInfo.InvariantCulture, out int_sprID)) 
			{
				_sprID = int_sprID;
			}
			else
			{
				Debug.LogError("Failed To Convert _sprID string: " + __sprID + " to int");
			}
			_enemyClass = __enemyClass.Trim();
			
				int int_classVal;
				// RemoveEmptyEntries drops zero-length items, so "4,,9," gives [4, 9] rather than
				// a 0 for each gap.
				string[] classVal_s = __classVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int classVal_si=0; classVal_si < classVal_s.Length; classVal_si++)
				{
					if (int.TryParse(classVal_s[classVal_si], NumberStyles.Any, CultureInfo.InvariantCulture, out int_classVal))
					{
						_classVal.Add(int_classVal);
					}
					else
					{
						// A bad item still takes a slot as 0, so the positions of the other items
						// are kept. For example, "4,x,9" gives [4, 0, 9] plus one error log.
						_classVal.Add(0);
						Debug.LogError("Failed To Convert _classVal string: " + classVal_s[classVal_si] + " to int");
					}
				} 
				
				// Only zero-length items are dropped, and trimming happens afterwards, so "a| |b"
				// gives ["a", "", "b"]. The blank item survives as an empty string.
				string[] name_s = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int name_si=0; name_si < name_s.Length; name_si++)
				{
					_name.Add(name_s[name_si].Trim());
				} 
				
			int int_expRate;
			if(int.TryParse(__expRate, NumberStyles.Any, CultureInfo.InvariantCulture, out int_expRate)) 
			{
				_expRate = int_expRate;
			}
			else
			{
				Debug.LogError("Failed To Convert _expRate string: " + __expRate + " to int");
			}
				
				string[] skl1_s = __skl1.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int skl1_si=0; skl1_si < skl1_s.Length; skl1_si++)
				{
					_skl1.Add(skl1_s[skl1_si].Trim());
				} 
				
				string[] skl2_s = __skl2.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int skl2_si=0; skl2_si < skl2_s.Length; skl2_si++)
				{
					_skl2.Add(skl2_s[skl2_si].Trim());
				} 
				
			_meleeSkl = __meleeSkl.Trim();
			
				string[] activeSkl_s = __activeSkl.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int activeSkl_si=0; activeSkl_si < activeSkl_s.Length; activeSkl_si++)
				{
					_activeSkl.Add(activeSkl_s[activeSkl_si].Trim());
				} 
				
				
				int int_powOffset;
				// Same pattern as _classVal: empty items are skipped and unparsable items become
				// 0.
				string[] powOffset_s = __powOffset.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int powOffset_si=0; powOffset_si < powOffset_s.Length; powOffset_si++)
				{
					if (int.TryParse(powOffset_s[powOffset_si], NumberStyles.Any, CultureInfo.InvariantCulture, out int_powOffset))
					{
						_powOffset.Add(int_powOffset);
					}
					else
					{
						_powOffset.Add(0);
						Debug.LogError("Failed To Convert _powOffset string: " + powOffset_s[powOffset_si] + " to int");
					}
				} 
				
				string[] pSklTag_s = __pSklTag.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int pSklTag_si=0; pSklTag_si < pSklTag_s.Length; pSklTag_si++)
				{
					_pSklTag.Add(pSklTag_s[pSklTag_si].Trim());
				} 
				
				
				// _pSklIndex and _pSklTier are parsed separately from _pSklTag, and nothing here
				// checks that the three lists have the same count.
				int int_pSklIndex;
				string[] pSklIndex_s = __pSklIndex.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int pSklIndex_si=0; pSklIndex_si < pSklIndex_s.Length; pSklIndex_si++)
				{
					if (int.TryParse(pSklIndex_s[pSklIndex_si], NumberStyles.Any, CultureInfo.InvariantCulture, out int_pSklIndex))
					{
						_pSklIndex.Add(int_pSklIndex);
					}
					else
					{
						_pSklIndex.Add(0);
						Debug.LogError("Failed To Convert _pSklIndex string: " + pSklIndex_s[pSklIndex_si] + " to int");
					}
				} 
				
				int int_pSklTier;
				string[] pSklTier_s = __pSklTier.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int pSklTier_si=0; pSklTier_si < pSklTier_s.Length; pSklTier_si++)
				{
					if (int.TryParse(pSklTier_s[pSklTier_si], NumberStyles.Any, CultureInfo.InvariantCulture, out int_pSklTier))
					{
						_pSklTier.Add(int_pSklTier);
					}
					else
					{
						_pSklTier.Add(0);
						Debug.LogError("Failed To Convert _pSklTier string: " + pSklTier_s[pSklTier_si] + " to int");
					}
				} 
				
				int int_res;
				string[] res_s = __res.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for(int res_si=0; res_si < res_s.Length; res_si++)
				{
					if (int.TryParse(res_s[res_si], NumberStyles.Any, CultureInfo.InvariantCulture, out int_res))
					{
						_res.Add(int_res);
					}
					else
					{
						_res.Add(0);
						Debug.LogError("Failed To Convert _res string: " + res_s[res_si] + " to int");
					}
				}
		}
		
		
		/// <summary>
		/// The count matches cases 0 to 14 of GetStringDataByIndex. No ID column is stored or
		/// returned.
		/// </summary>
		public int Length {
			get {
				return 15;
			}
		}
		/// <summary>
		/// Read-only, and it delegates to GetStringDataByIndex, so it shares that method's column
		/// order and out-of-range result.
		/// </summary>
		public string this[int i] {
			get {
				return GetStringDataByIndex(i);
			}
		}
		
		
		 
		/// <summary>
		/// Column order follows the constructor's parameters after __ID. An index outside 0 to 14
		/// falls through the switch and returns an empty string instead of throwing. The text
		/// returned is not always the original cell: "a| |b" comes back as "a||b", and "4,,9" as
		/// "4,9".
		/// </summary>
		public string GetStringDataByIndex(int index) {

			string ret = string.Empty;
			switch (index) {
			case 0:
				ret = _index.ToString();
				break;
			case 1:
				ret = _sprID.ToString();
				break;
			case 2:
				ret = _enemyClass.ToString();
				break;
			case 3:
				// List fields are joined back with the separator their cell was split on.
				ret = string.Join(",", _classVal);
				break;
			case 4:
				ret = string.Join("|", _name);
				break;
			case 5:
				ret = _expRate.ToString();
				break;
			case 6:
				ret = string.Join("|", _skl1);
				break;
			case 7:
				ret = string.Join("|", _skl2);
				break;
			case 8:
				ret = _meleeSkl.ToString();
				break;
			case 9:
				ret = string.Join("|", _activeSkl);
				break;
			case 10:
				ret = string.Join(",", _powOffset);
				break;
			case 11:
				ret = string.Join("|", _pSklTag);
				break;
			case 12:
				ret = string.Join(",", _pSklIndex);
				break;
			case 13:
				ret = string.Join(",", _pSklTier);
				break;
			case 14:
				ret = string.Join(",", _res);
				break;

			}
			
			return ret;
		}
		private static Dictionary<string, int> columnLookup;
		/// <summary>
		/// Column names are matched case-sensitively, and an unknown name returns an empty string.
		/// Each case must stay in step with the matching index in GetStringDataByIndex so both
		/// lookups give the same text.
		/// </summary>
		public string GetStringData(string colID) {

			string ret = string.Empty;
			switch (colID) {
			case "index":
				ret = _index.ToString();
				break;
			case "sprID":
				ret = _sprID.ToString();
				break;
			case "enemyClass":
				ret = _enemyClass.ToString();
				break;
			case "classVal":
				ret = string.Join(",", _classVal);
				break;
			case "name":
				ret = string.Join("|", _name);
				break;
			case "expRate":
				ret = _expRate.ToString();
				break;
			case "skl1":
				ret = string.Join("|", _skl1);
				break;
			case "skl2":
				ret = string.Join("|", _skl2);
				break;
			case "meleeSkl":
				ret = _meleeSkl.ToString();
				break;
			case "activeSkl":
				ret = string.Join("|", _activeSkl);
				break;
			case "powOffset":
				ret = string.Join(",", _powOffset);
				break;
			case "pSklTag":
				ret = string.Join("|", _pSklTag);
				break;
			case "pSklIndex":
				ret = string.Join(",", _pSklIndex);
				break;
			case "pSklTier":
				ret = string.Join(",", _pSklTier);
				break;
			case "res":
				ret = string.Join(",", _res);
				break;

			}
			
			return ret;
		}


		/// <summary>
		/// Produces "{name : value} " pairs for logging; list columns show their joined
		/// elements here as well.
		/// </summary>
		public override string ToString() {
			string ret = string.Empty;
			// Each pair ends with a space, so the result carries a trailing space.
			ret += "{index : " + _index.ToString() + "} ";
			ret += "{sprID : " + _sprID.ToString() + "} ";
			ret += "{enemyClass : " + _enemyClass.ToString() + "} ";
			ret += "{classVal : " + string.Join(",", _classVal) + "} ";
			ret += "{name : " + string.Join("|", _name) + "} ";
			ret += "{expRate : " + _expRate.ToString() + "} ";
			ret += "{skl1 : " + string.Join("|", _skl1) + "} ";
			ret += "{skl2 : " + string.Join("|", _skl2) + "} ";
			ret += "{meleeSkl : " + _meleeSkl.ToString() + "} ";
			ret += "{activeSkl : " + string.Join("|", _activeSkl) + "} ";
			ret += "{powOffset : " + string.Join(",", _powOffset) + "} ";
			ret += "{pSklTag : " + string.Join("|", _pSklTag) + "} ";
			ret += "{pSklIndex : " + string.Join(",", _pSklIndex) + "} ";
			ret += "{pSklTier : " + string.Join(",", _pSklTier) + "} ";
			ret += "{res : " + string.Join(",", _res) + "} ";
			return ret;
		}
   }
}
