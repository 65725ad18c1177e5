namespace Google2u
{
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Data row containing the value of index, rarity, name, des, growthRate, reqClass, reqLv, reqBalance, activeSkl, pSklCat, pSklVal for the file ClassData.
/// Automatically generated. Do not change the contents manually.
/// <description>
/// <item>_index is of type int.
/// <item>_rarity is of type int.
/// <item>_name is of type List[string].
/// <item>_des is of type List[string].
/// <item>_growthRate is of type List[int].
/// <item>_reqClass is of type List[string].
/// <item>_reqLv is of type List[int].
/// <item>_reqBalance is of type List[int].
/// <item>_activeSkl is of type List[string].
/// <item>_pSklCat is of type List[string].
/// <item>_pSklVal is of type List[int].
/// </description>
/// </summary>
[System.Serializable]
public class ClassDataRow : IGoogle2uRow
{
	public int _index;
	public int _rarity;
	public List<string> _name;
	public List<string> _des;
	public List<int> _growthRate;
	public List<string> _reqClass;
	public List<int> _reqLv;
	public List<int> _reqBalance;
	public List<string> _activeSkl;
	public List<string> _pSklCat;
	public List<int> _pSklVal;

	/// <summary>
	/// Constructor for the ClassDataRow objects.
	/// Performs initialization from string inputs which are read from the spreadsheet file.
	/// </summary>
	public ClassDataRow(string __ID, string __index, string __rarity, string __name, string __des, string __growthRate, string __reqClass, string __reqLv, string __reqBalance, string __activeSkl, string __pSklCat, string __pSklVal)
	{
		// Every list is created before parsing, so an empty cell leaves an empty list rather than
		// null.
		_name = new List<string>();
		_des = new List<string>();
		_growthRate = new List<int>();
		_reqClass = new List<string>();
		_reqLv = new List<int>();
		_reqBalance = new List<int>();
		_activeSkl = new List<string>();
		_pSklCat = new List<string>();
		_pSklVal = new List<int>();
		int __index_int32Val = 0;
		// A cell that fails to parse only logs an error. _index keeps its default of 0, and
		// construction carries on.
		if (int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out __index_int32Val))
		{
			_index =  __index_int32Val;
		}
		else
		{
			UnityEngine.Debug.LogError("Failed To Convert _index string: " + __index + " to int");
		}
		
		// As with _index, a bad rarity cell logs an error and leaves _rarity at 0.
		int __rarity_int32Val = 0;
		if (int.TryParse(__rarity, NumberStyles.Any, CultureInfo.InvariantCulture, out __rarity_int32Val))
		{
			_rarity =  __rarity_int32Val;
		}
		else
		{
			UnityEngine.Debug.LogError("Failed To Convert _rarity string: " + __rarity + " to int");
		}
		
		 //__name is a list in string
		char[] __name_listSeparator = "|".ToCharArray();
		// RemoveEmptyEntries drops empty segments before trimming. "a||b" gives two names, and an
		// empty cell gives none. A segment of only spaces survives the split and becomes an empty
		// string after Trim.
		string[] __name_splitStr = __name.Split(__name_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __name_index = 0; __name_index < __name_splitStr.Length; __name_index++)
		{
			_name.Add(__name_splitStr[__name_index].Trim());
		}
		
		 //__des is a list in string
		char[] __des_listSeparator = "|".ToCharArray();
		string[] __des_splitStr = __des.Split(__des_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __des_index = 0; __des_index < __des_splitStr.Length; __des_index++)
		{
			_des.Add(__des_splitStr[__des_index].Trim());
		}
		
		 //__growthRate is a list in int
		int   __growthRate_int32Val = 0;
		// Integer lists use a comma separator, while string lists use "|".
		char[] __growthRate_listSeparator = ",".ToCharArray();
		string[] __growthRate_splitStr = __growthRate.Split(__growthRate_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __growthRate_index = 0; __growthRate_index < __growthRate_splitStr.Length; __growthRate_index++)
		{
			// NumberStyles.Any accepts surrounding whitespace, so no Trim is needed here. It also
			// accepts signs, parentheses and a currency symbol. A thousands separator can never
			// reach this point, because the comma has already split the cell.
			if (int.TryParse(__growthRate_splitStr[__growthRate_index], NumberStyles.Any, CultureInfo.InvariantCulture, out __growthRate_int32Val))
			{
				_growthRate.Add(__growthRate_int32Val);
			}
			else
			{
				// A failed entry is stored as 0 instead of being skipped, so later positions keep
				// their place. For example, "5, 10,abc" gives [5, 10, 0] and logs one error.
				_growthRate.Add(0);
				UnityEngine.Debug.LogError("Failed To Convert _growthRate string: " + __growthRate_splitStr[__growthRate_index] + " to int");
			}
		}
		 //__reqClass is a list in string
		char[] __reqClass_listSeparator = "|".ToCharArray();
		string[] __reqClass_splitStr = __reqClass.Split(__reqClass_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __reqClass_index = 0; __reqClass_index < __reqClass_splitStr.Length; __reqClass_index++)
		{
			_reqClass.Add(__reqClass_splitStr[__reqClass_index].Trim());
		}
		
		 //__reqLv is a list in int
		int   __reqLv_int32Val = 0;
		char[] __reqLv_listSeparator = ",".ToCharArray();
		// The same parsing rules as _growthRate apply: comma separator, empty segments dropped,
		// and 0 stored for any entry that fails.
		string[] __reqLv_splitStr = __reqLv.Split(__reqLv_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __reqLv_index = 0; __reqLv_index < __reqLv_splitStr.Length; __reqLv_index++)
		{
			if (int.TryParse(__reqLv_splitStr[__reqLv_index], NumberStyles.Any, CultureInfo.InvariantCulture, out __reqLv_int32Val))
			{
				_reqLv.Add(__reqLv_int32Val);
			}
			else
			{
				// Storing 0 keeps each level at the same position as its entry in the other lists
				// of the row.
				_reqLv.Add(0);
				UnityEngine.Debug.LogError("Failed To Convert _reqLv string: " + __reqLv_splitStr[__reqLv_index] + " to int");
			}
		}
		 //__reqBalance is a list in int
		int   __reqBalance_int32Val = 0;
		char[] __reqBalance_listSeparator = ",".ToCharArray();
		// The same parsing rules as _growthRate apply.
		string[] __reqBalance_splitStr = __reqBalance.Split(__reqBalance_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __reqBalance_index = 0; __reqBalance_index < __reqBalance_splitStr.Length; __reqBalance_index++)
		{
			if (int.TryParse(__reqBalance_splitStr[__reqBalance_index], NumberStyles.Any, CultureInfo.InvariantCulture, out __reqBalance_int32Val))
			{
				_reqBalance.Add(__reqBalance_int32Val);
			}
			else
			{
				_reqBalance.Add(0);
				UnityEngine.Debug.LogError("Failed To Convert _reqBalance string: " + __reqBalance_splitStr[__reqBalance_index] + " to int");
			}
		}
		 //__activeSkl is a list in string
		char[] __activeSkl_listSeparator = "|".ToCharArray();
		string[] __activeSkl_splitStr = __activeSkl.Split(__activeSkl_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __activeSkl_index = 0; __activeSkl_index < __activeSkl_splitStr.Length; __activeSkl_index++)
		{
			_activeSkl.Add(__activeSkl_splitStr[__activeSkl_index].Trim());
		}
		
		 //__pSklCat is a list in string
		char[] __pSklCat_listSeparator = "|".ToCharArray();
		string[] __pSklCat_splitStr = __pSklCat.Split(__pSklCat_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __pSklCat_index = 0; __pSklCat_index < __pSklCat_splitStr.Length; __pSklCat_index++)
		{
			_pSklCat.Add(__pSklCat_splitStr[__pSklCat_index].Trim());
		}
		
		 //__pSklVal is a list in int
		int   __pSklVal_int32Val = 0;
		char[] __pSklVal_listSeparator = ",".ToCharArray();
		// The same parsing rules as _growthRate apply. Nothing here checks that this list has as
		// many entries as _pSklCat.
		string[] __pSklVal_splitStr = __pSklVal.Split(__pSklVal_listSeparator, StringSplitOptions.RemoveEmptyEntries);
		for(int __pSklVal_index = 0; __pSklVal_index < __pSklVal_splitStr.Length; __pSklVal_index++)
		{
			if (int.TryParse(__pSklVal_splitStr[__pSklVal_index], NumberStyles.Any, CultureInfo.InvariantCulture, out __pSklVal_int32Val))
			{
				_pSklVal.Add(__pSklVal_int32Val);
			}
			else
			{
				_pSklVal.Add(0);
				UnityEngine.Debug.LogError("Failed To Convert _pSklVal string: " + __pSklVal_splitStr[__pSklVal_index] + " to int");
			}
		}
	}
	
	/// <summary>
	/// Gets the number of columns in the file ClassData.
	/// </summary>
	/// <description>
	/// <returns>
	/// Total of 11 data columns.
	/// </returns>
	/// </summary>
	public int Length { get { return 11; } }
	
	/// <summary>
	/// See IGoogle2uRow.GetData(int).
	/// </summary>
	public string this[int i]
	{
		// The indexer has the same positions and fallback as GetStringDataByIndex.
		get { return GetStringDataByIndex(i); }
	}
	
	/// <summary>
	/// See IGoogle2uRow.GetStringDataByIndex(int).
	/// </summary>
	public string GetStringDataByIndex(int index)
	{
		string __outputStr = string.Empty;
		// Positions 0 to 10 follow the field declaration order. Any other index, negative or too
		// large, returns an empty string and does not throw.
		switch (index)
		{
		case 0:
			__outputStr = _index.ToString();
			break;
		case 1:
			__outputStr = _rarity.ToString();
			break;
		case 2:
			// A list column is joined back with the separator its cell was split on.
			__outputStr = string.Join("|", _name);
			break;
		case 3:
			__outputStr = string.Join("|", _des);
			break;
		case 4:
			__outputStr = string.Join(",", _growthRate);
			break;
		case 5:
			__outputStr = string.Join("|", _reqClass);
			break;
		case 6:
			__outputStr = string.Join(",", _reqLv);
			break;
		case 7:
			__outputStr = string.Join(",", _reqBalance);
			break;
		case 8:
			__outputStr = string.Join("|", _activeSkl);
			break;
		case 9:
			__outputStr = string.Join("|", _pSklCat);
			break;
		case 10:
			__outputStr = string.Join(",", _pSklVal);
			break;
		}
		return __outputStr;
	}
	
	/// <summary>
	/// See IGoogle2uRow.GetData(string).
	/// </summary>
	public string GetStringData(string colID)
	{
		string __outputStr = string.Empty;
		// The match is exact and case-sensitive. An unknown column name returns an empty string.
		switch (colID)
		{
		case "index":
			__outputStr = _index.ToString();
			break;
		case "rarity":
			__outputStr = _rarity.ToString();
			break;
		case "name":
			__outputStr = string.Join("|", _name);
			break;
		case "des":
			__outputStr = string.Join("|", _des);
			break;
		case "growthRate":
			__outputStr = string.Join(",", _growthRate);
			break;
		case "reqClass":
			__outputStr = string.Join("|", _reqClass);
			break;
		case "reqLv":
			__outputStr = string.Join(",", _reqLv);
			break;
		case "reqBalance":
			__outputStr = string.Join(",", _reqBalance);
			break;
		case "activeSkl":
			__outputStr = string.Join("|", _activeSkl);
			break;
		case "pSklCat":
			__outputStr = string.Join("|", _pSklCat);
			break;
		case "pSklVal":
			__outputStr = string.Join(",", _pSklVal);
			break;
		}
		return __outputStr;
	}
	
	/// <summary>
	/// Returns a string containing all the values of the data columns in the row.
	/// </summary>
	public override string ToString()
	{
		string __outputStr = string.Empty;
		// The fields are written in column order, each one wrapped in braces and followed by a
		// space.
		__outputStr += "{index : " +  _index.ToString() + "} ";
		__outputStr += "{rarity : " +  _rarity.ToString() + "} ";
		__outputStr += "{name : " +  string.Join("|", _name) + "} ";
		__outputStr += "{des : " +  string.Join("|", _des) + "} ";
		__outputStr += "{growthRate : " +  string.Join(",", _growthRate) + "} ";
		__outputStr += "{reqClass : " +  string.Join("|", _reqClass) + "} ";
		__outputStr += "{reqLv : " +  string.Join(",", _reqLv) + "} ";
		__outputStr += "{reqBalance : " +  string.Join(",", _reqBalance) + "} ";
		__outputStr += "{activeSkl : " +  string.Join("|", _activeSkl) + "} ";
		__outputStr += "{pSklCat : " +  string.Join("|", _pSklCat) + "} ";
		__outputStr += "{pSklVal : " +  string.Join(",", _pSklVal) + "} ";
		return __outputStr;
	}
}

} // namespace Google2u
