/*
 * Holds one parsed row of stage data. The constructor takes every column as a string, reads
 * integer columns with the invariant culture, and splits list columns on commas or pipes. Values
 * that fail to parse are logged through Unity's console rather than thrown. The string getters
 * turn the fields back into text, either by column position through the indexer or by column name,
 * rejoining each list with the separator it was split on. ToString writes every column in the same
 * order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Globalization;

namespace Google2u
{
	#region StageDataRow
	[System.Serializable]
	public class StageDataRow : IGoogle2uRow
	{
		public int _dngnID;
		public int _stageID;
		public List<int> _unlockDngn;
		public List<int> _unlockStage;
		public List<string> _name;
		public int _stageLv;
		public int _floorNum;
		public int _enmNum;
		public List<string> _enemy;
		public List<string> _bossParty;
		public List<int> _bossPos;
		private static Dictionary<string, int> columnLookup = new Dictionary<string, int> ();
		
		/// <summary>
		/// Every string argument must be non-null, because the list columns call Split on them
		/// directly. A scalar integer that fails to parse keeps its default of 0 and is logged.
		/// NumberStyles.Any also accepts surrounding whitespace and thousands separators, so " 4 "
		/// parses as 4.
		/// </summary>
		public StageDataRow(string __ID, string __dngnID, string __stageID, string __unlockDngn, string __unlockStage, string __name, string __stageLv, string __floorNum, string __enmNum, string __enemy, string __bossParty, string __bossPos)
		{
			
			// All six lists are created before any parsing, so each list field is non-null even
			// when its source string is empty and yields no entries.
			this._unlockDngn = new List<int>();
			this._unlockStage = new List<int>();
			this._name = new List<string>();
			this._enemy = new List<string>();
			this._bossParty = new List<string>();
			this._bossPos = new List<int>();
			int parsedInt;
			if( int.TryParse( __dngnID ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
			{
				this._dngnID = parsedInt;
			} 
			else 
			{
				Debug.LogError("Failed To Convert _dngnID string: " + __dngnID + " to int" );
			}
			if( int.TryParse( __stageID ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
			{
				this._stageID = parsedInt;
			} 
			else 
			{
				Debug.LogError("Failed To Convert _stageID string: " + __stageID + " to int" );
			}
			// With RemoveEmptyEntries, consecutive or trailing commas add nothing, so "1,,2,"
			// gives two entries.
			var _unlockDngnStrList = __unlockDngn.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _unlockDngnStrList.Length; i++ )
			{
				if( int.TryParse( _unlockDngnStrList[i] ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
				{
					this._unlockDngn.Add(parsedInt);
				} 
				else 
				{
					// A bad element becomes 0 instead of being skipped, which keeps the later
					// elements at their positions. For example, "3,x,5" becomes [3,0,5] and logs
					// one error.
					this._unlockDngn.Add(0);
					Debug.LogError("Failed To Convert _unlockDngn string: " + _unlockDngnStrList[i] + " to int" );
				}
			}
			var _unlockStageStrList = __unlockStage.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _unlockStageStrList.Length; i++ )
			{
				if( int.TryParse( _unlockStageStrList[i] ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
				{
					this._unlockStage.Add(parsedInt);
				} 
				else 
				{
					this._unlockStage.Add(0);
					Debug.LogError("Failed To Convert _unlockStage string: " + _unlockStageStrList[i] + " to int" );
				}
			}
			// Pipe-separated text columns are trimmed after the split. Because emptiness is
			// checked before trimming, "a | | b" gives "a", an empty string and "b".
			var _nameStrList = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _nameStrList.Length; i++ )
			{
				this._name.Add(_nameStrList[i].Trim());
			}
			if( int.TryParse( __stageLv ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
			{
				this._stageLv = parsedInt;
			} 
			else 
			{
				Debug.LogError("Failed To Convert _stageLv string: " + __stageLv + " to int" );
			}
			if( int.TryParse( __floorNum ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
			{
				this._floorNum = parsedInt;
			} 
			else 
			{
				Debug.LogError("Failed To Convert _floorNum string: " + __floorNum + " to int" );
			}
			if( int.TryParse( __enmNum ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
			{
				this._enmNum = parsedInt;
			} 
			else 
			{
				Debug.LogError("Failed To Convert _enmNum string: " + __enmNum + " to int" );
			}
			var _enemyStrList = __enemy.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _enemyStrList.Length; i++ )
			{
				this._enemy.Add(_enemyStrList[i].Trim());
			}
			var _bossPartyStrList = __bossParty.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _bossPartyStrList.Length; i++ )
			{
				this._bossParty.Add(_bossPartyStrList[i].Trim());
			}
			// This is parsed like unlockDngn: comma-separated, empty entries dropped, and
			// unparsable elements stored as 0.
			var _bossPosStrList = __bossPos.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for( int i = 0; i < _bossPosStrList.Length; i++ )
			{
				if( int.TryParse( _bossPosStrList[i] ,NumberStyles.Any, CultureInfo.InvariantCulture, out parsedInt ) ) 
				{
					this._bossPos.Add(parsedInt);
				} 
				else 
				{
					this._bossPos.Add(0);
					Debug.LogError("Failed To Convert _bossPos string: " + _bossPosStrList[i] + " to int" );
				}
			}
			
		}
		
		/// <summary>
		/// The count matches the column indices 0 to 10 handled by GetStringDataByIndex.
		/// </summary>
		public int Length {
			get { return 11; }
		}
		
		public string this[int i]
		{
			get { return GetStringDataByIndex(i); }
		}
		
		/// <summary>
		/// Any index outside 0 to 10 returns an empty string rather than throwing. A list column's
		/// output can differ from its input, since dropped empties and zero-filled failures are
		/// what get rejoined: "1,,x" comes back as "1,0".
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string result = string.Empty;
			switch(index)
			{
				case 0:
					result = this._dngnID.ToString();
					break;
				case 1:
					result = this._stageID.ToString();
					break;
				case 2:
					result = string.Join(",", this._unlockDngn);
					break;
				case 3:
					result = string.Join(",", this._unlockStage);
					break;
				case 4:
					result = string.Join("|", this._name);
					break;
				case 5:
					result = this._stageLv.ToString();
					break;
				case 6:
					result = this._floorNum.ToString();
					break;
				case 7:
					result = this._enmNum.ToString();
					break;
				case 8:
					result = string.Join("|", this._enemy);
					break;
				case 9:
					result = string.Join("|", this._bossParty);
					break;
				case 10:
					result = string.Join(",", this._bossPos);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// The names are the field names without the leading underscore and must match exactly,
		/// including case. Any other name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			switch(colID)
			{
				case "dngnID" :
					result = this._dngnID.ToString();
					break;
				case "stageID" :
					result = this._stageID.ToString();
					break;
				case "unlockDngn" :
					result = string.Join(",", this._unlockDngn);
					break;
				case "unlockStage" :
					result = string.Join(",", this._unlockStage);
					break;
				case "name" :
					result = string.Join("|", this._name);
					break;
				case "stageLv" :
					result = this._stageLv.ToString();
					break;
				case "floorNum" :
					result = this._floorNum.ToString();
					break;
				case "enmNum" :
					result = this._enmNum.ToString();
					break;
				case "enemy" :
					result = string.Join("|", this._enemy);
					break;
				case "bossParty" :
					result = string.Join("|", this._bossParty);
					break;
				case "bossPos" :
					result = string.Join(",", this._bossPos);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Each column is written as "{name : value} " in index order, so the result ends with a
		/// trailing space.
		/// </summary>
		public override string ToString()
		{
			string result = string.Empty;
			result += "{dngnID : " + this._dngnID.ToString() + "} ";
			result += "{stageID : " + this._stageID.ToString() + "} ";
			result += "{unlockDngn : " + string.Join(",", this._unlockDngn) + "} ";
			result += "{unlockStage : " + string.Join(",", this._unlockStage) + "} ";
			result += "{name : " + string.Join("|", this._name) + "} ";
			result += "{stageLv : " + this._stageLv.ToString() + "} ";
			result += "{floorNum : " + this._floorNum.ToString() + "} ";
			result += "{enmNum : " + this._enmNum.ToString() + "} ";
			result += "{enemy : " + string.Join("|", this._enemy) + "} ";
			result += "{bossParty : " + string.Join("|", this._bossParty) + "} ";
			result += "{bossPos : " + string.Join(",", this._bossPos) + "} ";
			return result;
		}
	}
	#endregion //StageDataRow

}
