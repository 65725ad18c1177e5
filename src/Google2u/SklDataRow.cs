/*
 * Turns one row of text cells into typed skill fields and turns them back into text on request.
 * The constructor parses each cell: integers and one float with the invariant culture,
 * pipe-separated cells into string lists, and a comma-separated cell into an int list. A cell that
 * fails to parse is logged with Debug.LogError rather than thrown. Reads go by column position
 * through the indexer or GetStringDataByIndex (0 to 16), or by column name through GetStringData;
 * both join lists back with the separator they were split on.
 */
namespace Google2u
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;

	/// <summary>
	/// The Serializable attribute and the public fields let Unity serialize the parsed values
	/// directly.
	/// </summary>
	[System.Serializable]
	public class SklDataRow : IGoogle2uRow
	{
		public int	_sort;	// Sort
		public string	_uid;	// UID
		public List<string> _name;	// Name
		public List<string> _des;	// Des
		public int	_sprID;	// SprID
		public string	_actType;	// ActType
		public string	_statsType;	// StatsType
		public string	_rangeType;	// RangeType
		public string	_targetType;	// TargetType
		public List<string> _addFxType;	// AddFxType
		public List<int> _addFxVal;	// AddFxVal
		public string	_phyType;	// PhyType
		public string	_elmType;	// ElmType
		public float	_trigRate;	// TrigRate
		public int	_hitNum;	// HitNum
		public int	_sklVal;	// SklVal
		public int	_cooldown;	// Cooldown
		
		/// <summary>
		/// Every argument except __ID is trimmed, split or parsed, so a null in any of them throws
		/// NullReferenceException.
		/// </summary>
		public SklDataRow(string __ID, string __sort, string __uid, string __name, string __des, string __sprID, string __actType, string __statsType, string __rangeType, string __targetType, string __addFxType, string __addFxVal, string __phyType, string __elmType, string __trigRate, string __hitNum, string __sklVal, string __cooldown)
		{
			// The lists are created before any parsing, so they are empty rather than null when a
			// cell is blank.
			_name = new List<string>();
			_des = new List<string>();
			_addFxType = new List<string>();
			_addFxVal = new List<int>();
			
			// sort
			int sort;
			// On failure _sort keeps its default of 0 and construction continues, so one bad cell
			// does not abort the row. NumberStyles.Integer allows surrounding whitespace and a
			// sign, so " -3 " gives -3, but "1,000" fails.
			if (int.TryParse(__sort, NumberStyles.Integer, CultureInfo.InvariantCulture, out sort))
			{	
				this._sort = sort;
			}
			else
			{
				Debug.LogError("Failed To Convert _sort string: "+__sort+" to int");
			}
			
			// uid
			_uid = __uid.Trim();
			
			// name
			string[] namesplit0 = __name.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			// RemoveEmptyEntries runs before Trim, so "a||b" gives [a, b] while "a| |b" gives [a,
			// "", b], because " " only becomes empty after trimming.
			for (int i=0; i<namesplit0.Length; i++)
			{
				this._name.Add(namesplit0[i].Trim());
			}
			
			// des
			string[] dessplit1 = __des.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int j=0; j<dessplit1.Length; j++)
			{
				this._des.Add(dessplit1[j].Trim());
			}
			
			// sprID
			int sprID;
			if (int.TryParse(__sprID, NumberStyles.Integer, CultureInfo.InvariantCulture, out sprID))
			{	
				this._sprID = sprID;
			}
			else
			{
				Debug.LogError("Failed To Convert _sprID string: "+__sprID+" to int");
			}
			
			// actType
			_actType = __actType.Trim();
			
			// statsType
			_statsType = __statsType.Trim();
			
			// rangeType
			_rangeType = __rangeType.Trim();
			
			// targetType
			_targetType = __targetType.Trim();
			
			// addFxType
			string[] addFxTypesplit2 = __addFxType.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int k=0; k<addFxTypesplit2.Length; k++)
			{
				this._addFxType.Add(addFxTypesplit2[k].Trim());
			}
			
			// addFxVal
			int addFxVal;
			// This cell is split on commas, not pipes. For "5, 10,x" the piece " 10" still parses
			// because whitespace is allowed. The piece "x" adds 0 and logs, so the list holds one
			// entry per non-empty piece.
			string[] addFxValSplit3 = __addFxVal.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int l=0; l<addFxValSplit3.Length; l++)
			{
				if (int.TryParse(addFxValSplit3[l], NumberStyles.Integer, CultureInfo.InvariantCulture, out addFxVal))
				{	
					this._addFxVal.Add(addFxVal);
				}
				else
				{
					this._addFxVal.Add(0);
					Debug.LogError("Failed To Convert _addFxVal string: "+addFxValSplit3[l]+" to int");
				}
			}
			
			// phyType
			_phyType = __phyType.Trim();
			
			// elmType
			_elmType = __elmType.Trim();
			
			// trigRate
			float trigRate;
			// The invariant culture requires '.' as the decimal point. "0.25" gives 0.25, while
			// "0,25" fails, logs, and leaves _trigRate at 0.
			if (float.TryParse(__trigRate, NumberStyles.Float, CultureInfo.InvariantCulture, out trigRate))
			{	
				this._trigRate = trigRate;
			}
			else
			{
				Debug.LogError("Failed To Convert _trigRate string: "+__trigRate+" to float");
			}
			
			// hitNum
			int hitNum;
			if (int.TryParse(__hitNum, NumberStyles.Integer, CultureInfo.InvariantCulture, out hitNum))
			{	
				this._hitNum = hitNum;
			}
			else
			{
				Debug.LogError("Failed To Convert _hitNum string: "+__hitNum+" to int");
			}
			
			// sklVal
			int sklVal;
			if (int.TryParse(__sklVal, NumberStyles.Integer, CultureInfo.InvariantCulture, out sklVal))
			{	
				this._sklVal = sklVal;
			}
			else
			{
				Debug.LogError("Failed To Convert _sklVal string: "+__sklVal+" to int");
			}
			
			// cooldown
			int cooldown;
			if (int.TryParse(__cooldown, NumberStyles.Integer, CultureInfo.InvariantCulture, out cooldown))
			{	
				this._cooldown = cooldown;
			}
			else
			{
				Debug.LogError("Failed To Convert _cooldown string: "+__cooldown+" to int");
			}
			
			
		}
		
		/// <summary>
		/// The fixed count of 17 matches the cases 0 to 16 in GetStringDataByIndex.
		/// </summary>
		public int Length
		{
			get
			{
				return 17;
			}
		}
		
		/// <summary>
		/// The indexer is read-only and gives the same text as GetStringDataByIndex.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		
		public string GetStringDataByIndex(int index)
		{
			string val = string.Empty;
			// An index outside 0 to 16 matches no case, so the method returns an empty string
			// instead of throwing.
			switch(index)
			{
				case 0: // sort
				{
					val = _sort.ToString();
					break;
				}
				case 1: // uid
				{
					val = _uid.ToString();
					break;
				}
				case 2: // name
				{
					// The list is joined with "|", the separator the constructor split on. Because
					// empty pieces were dropped, the result can be shorter than the original cell.
					val = string.Join("|", _name);
					break;
				}
				case 3: // des
				{
					val = string.Join("|", _des);
					break;
				}
				case 4: // sprID
				{
					val = _sprID.ToString();
					break;
				}
				case 5: // actType
				{
					val = _actType.ToString();
					break;
				}
				case 6: // statsType
				{
					val = _statsType.ToString();
					break;
				}
				case 7: // rangeType
				{
					val = _rangeType.ToString();
					break;
				}
				case 8: // targetType
				{
					val = _targetType.ToString();
					break;
				}
				case 9: // addFxType
				{
					val = string.Join("|", _addFxType);
					break;
				}
				case 10: // addFxVal
				{
					// This list is joined with "," to mirror the comma split in the constructor.
					// Entries that failed to parse come back as "0".
					val = string.Join(",", _addFxVal);
					break;
				}
				case 11: // phyType
				{
					val = _phyType.ToString();
					break;
				}
				case 12: // elmType
				{
					val = _elmType.ToString();
					break;
				}
				case 13: // trigRate
				{
					// float.ToString uses the current culture, while the constructor parsed with
					// the invariant culture. Under a culture with a comma decimal separator, 0.25
					// is returned as "0,25".
					val = _trigRate.ToString();
					break;
				}
				case 14: // hitNum
				{
					val = _hitNum.ToString();
					break;
				}
				case 15: // sklVal
				{
					val = _sklVal.ToString();
					break;
				}
				case 16: // cooldown
				{
					val = _cooldown.ToString();
					break;
				}
			}
			return val;
		}
		
		public string GetStringData(string colID)
		{
			string val = string.Empty;
			// Matching is case-sensitive and uses the bare column name. "cooldown" matches, but
			// "Cooldown" or "_cooldown" fall through and return an empty string.
			switch(colID)
			{
				case "sort": // sort
				{
					val = _sort.ToString();
					break;
				}
				case "uid": // uid
				{
					val = _uid.ToString();
					break;
				}
				case "name": // name
				{
					val = string.Join("|", _name);
					break;
				}
				case "des": // des
				{
					val = string.Join("|", _des);
					break;
				}
				case "sprID": // sprID
				{
					val = _sprID.ToString();
					break;
				}
				case "actType": // actType
				{
					val = _actType.ToString();
					break;
				}
				case "statsType": // statsType
				{
					val = _statsType.ToString();
					break;
				}
				case "rangeType": // rangeType
				{
					val = _rangeType.ToString();
					break;
				}
				case "targetType": // targetType
				{
					val = _targetType.ToString();
					break;
				}
				case "addFxType": // addFxType
				{
					val = string.Join("|", _addFxType);
					break;
				}
				case "addFxVal": // addFxVal
				{
					val = string.Join(",", _addFxVal);
					break;
				}
				case "phyType": // phyType
				{
					val = _phyType.ToString();
					break;
				}
				case "elmType": // elmType
				{
					val = _elmType.ToString();
					break;
				}
				case "trigRate": // trigRate
				{
					val = _trigRate.ToString();
					break;
				}
				case "hitNum": // hitNum
				{
					val = _hitNum.ToString();
					break;
				}
				case "sklVal": // sklVal
				{
					val = _sklVal.ToString();
					break;
				}
				case "cooldown": // cooldown
				{
					val = _cooldown.ToString();
					break;
				}
			}
			return val;
		}
		
		/// <summary>
		/// Each field is written as "{name : value} " with a trailing space, so the result ends in
		/// a space. Lists use the same separators as the getters.
		/// </summary>
		public override string ToString()
		{
			string val = string.Empty;
			val = val + "{sort : " + this._sort.ToString() + "} ";
			val = val + "{uid : " + this._uid.ToString() + "} ";
			val = val + "{name : " + string.Join("|", this._name) + "} ";
			val = val + "{des : " + string.Join("|", this._des) + "} ";
			val = val + "{sprID : " + this._sprID.ToString() + "} ";
			val = val + "{actType : " + this._actType.ToString() + "} ";
			val = val + "{statsType : " + this._statsType.ToString() + "} ";
			val = val + "{rangeType : " + this._rangeType.ToString() + "} ";
			val = val + "{targetType : " + this._targetType.ToString() + "} ";
			val = val + "{addFxType : " + string.Join("|", this._addFxType) + "} ";
			val = val + "{addFxVal : " + string.Join(",", this._addFxVal) + "} ";
			val = val + "{phyType : " + this._phyType.ToString() + "} ";
			val = val + "{elmType : " + this._elmType.ToString() + "} ";
			val = val + "{trigRate : " + this._trigRate.ToString() + "} ";
			val = val + "{hitNum : " + this._hitNum.ToString() + "} ";
			val = val + "{sklVal : " + this._sklVal.ToString() + "} ";
			val = val + "{cooldown : " + this._cooldown.ToString() + "} ";
			return val;
		}
		
		/// <summary>
		/// Maps both the bare column name and the underscore-prefixed field name to the position
		/// used by GetStringDataByIndex. For example, "sklVal" and "_sklVal" both map to 15, and
		/// "sort" and "_sort" both map to 0.
		/// </summary>
		private static Dictionary<string, int> columnLookup = new Dictionary<string, int>()
		{{"_sort",0},{"sort",0},{"_uid",1},{"uid",1},{"_name",2},{"name",2},{"_des",3},{"des",3},{"_sprID",4},{"sprID",4},{"_actType",5},{"actType",5},{"_statsType",6},{"statsType",6},{"_rangeType",7},{"rangeType",7},{"_targetType",8},{"targetType",8},{"_addFxType",9},{"addFxType",9},{"_addFxVal",10},{"addFxVal",10},{"_phyType",11},{"phyType",11},{"_elmType",12},{"elmType",12},{"_trigRate",13},{"trigRate",13},{"_hitNum",14},{"hitNum",14},{"_sklVal",15},{"sklVal",15},{"_cooldown",16},{"cooldown",16}};
	}
}
