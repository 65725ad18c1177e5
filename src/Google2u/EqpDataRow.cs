/*
 * Turns one row of string cells from an equipment table into typed fields, and turns those fields
 * back into strings by column position or by column name. The constructor parses each cell in
 * column order: whole numbers through invariant-culture TryParse, plain text cells by trimming,
 * text lists by splitting on "|" and number lists by splitting on ",". The getters join lists with
 * the same delimiter each was split on, so a value read back has the shape the constructor
 * accepts. ToString lists every column as a name and value pair for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

#region CONFIGS


namespace Google2u
{

#endregion

#region ENUMS
#endregion


#region GLOBAL DEFINITIONS
#endregion

#region CLASSES

    /// <summary>
    /// One instance holds one parsed row; after construction the fields are only read by the
    /// getters, which never change them.
    /// </summary>
    [Serializable]
    public class EqpDataRow : IGoogle2uRow{
#region COLUMNS
        public int _index;
        public string _eqpID;
        public int _sprID;
        /// <summary>
        /// Text-list columns such as this keep the order of the pieces in the cell; number-list
        /// columns below hold ints in cell order.
        /// </summary>
        public List<string> _name;
        public List<string> _des;
        public int _basePrice;
        public string _dropType;
        public string _mainType;
        public string _subType;
        public string _eqpPart;
        public string _hand;
        public string _phyType;
        public string _elmType;
        public List<string> _reqName;
        public List<int> _reqVal;
        public List<string> _statsName;
        public List<int> _statsVal;
        public List<string> _modType;
        public List<int> _modVal;
        public List<int> _matType;
        public List<int> _matQty;
        public int _invLimit;
        public int _craftCost;
        public int _maxForgeLv;
        #endregion

        private static Dictionary<string, int> columnLookup = null;
        public EqpDataRow(string __ID, string __index, string __eqpID, string __sprID, string __name, string __des, string __basePrice, string __dropType, string __mainType, string __subType, string __eqpPart, string __hand, string __phyType, string __elmType, string __reqName, string __reqVal, string __statsName, string __statsVal, string __modType, string __modVal, string __matType, string __matQty, string __invLimit, string __craftCost, string __maxForgeLv)
        {
            // Every list is created before any parsing, so each list field is non-null even when
            // its cell is empty: Split with RemoveEmptyEntries on "" yields zero pieces and the
            // list stays empty.
            _name = new List<string>();
            _des = new List<string>();
            _reqName = new List<string>();
            _reqVal = new List<int>();
            _statsName = new List<string>();
            _statsVal = new List<int>();
            _modType = new List<string>();
            _modVal = new List<int>();
            _matType = new List<int>();
            _matQty = new List<int>();
            // NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign,
            // thousands separators and a zero fraction, so "1,200" gives 1200 and "12.0" gives 12,
            // while "12.5" fails. On failure the field keeps its default of 0, an error is logged
            // and parsing goes on with the next column.
            if (int.TryParse(__index, NumberStyles.Any, CultureInfo.InvariantCulture, out var index)){
                _index = index;
            }else{
                Debug.LogError($"Failed To Convert _index string: {__index} to int");
            }
            // Trim removes surrounding whitespace from text cells; a null cell throws here, and no
            // later column is parsed.
            _eqpID = __eqpID.Trim();
            if (int.TryParse(__sprID, NumberStyles.Any, CultureInfo.InvariantCulture, out var sprID)){
                _sprID = sprID;
            }else{
                Debug.LogError($"Failed To Convert _sprID string: {__sprID} to int");
            }
            // RemoveEmptyEntries drops pieces that are empty before trimming only: "Sword||Blade"
            // gives ["Sword", "Blade"], but "Sword| |Blade" gives ["Sword", "", "Blade"] because
            // the single space survives the split and is trimmed afterwards.
            string[] _name_Array = __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _name_Array.Length; i++)
            {
                _name.Add(_name_Array[i].Trim());
            }
            string[] _des_Array = __des.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _des_Array.Length; i++)
            {
                _des.Add(_des_Array[i].Trim());
            }
            // Same rule as the index column: an unparsable price leaves 0 and logs an error.
            if (int.TryParse(__basePrice, NumberStyles.Any, CultureInfo.InvariantCulture, out var basePrice)){
                _basePrice = basePrice;
            }else{
                Debug.LogError($"Failed To Convert _basePrice string: {__basePrice} to int");
            }
            _dropType = __dropType.Trim();
            _mainType = __mainType.Trim();
            _subType = __subType.Trim();
            _eqpPart = __eqpPart.Trim();
            _hand = __hand.Trim();
            _phyType = __phyType.Trim();
            _elmType = __elmType.Trim();
            // Text-list cells use "|" as the separator, so a piece of text may hold commas.
            string[] _reqName_Array = __reqName.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _reqName_Array.Length; i++)
            {
                _reqName.Add(_reqName_Array[i].Trim());
            }
            // Number lists split on "," before parsing, so a thousands separator inside one entry
            // is read as a separator between entries. Pieces are not trimmed, but NumberStyles.Any
            // allows spaces around each number, so "5, 7" gives [5, 7].
            string[] _reqVal_Array = __reqVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _reqVal_Array.Length; i++)
            {
                if (int.TryParse(_reqVal_Array[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var reqVal)){
                    _reqVal.Add(reqVal);
                }else{
                    // A bad entry still adds 0 so the list keeps one slot per non-empty piece:
                    // "5,x,7" gives [5, 0, 7] and one logged error.
                    _reqVal.Add(0);
                    Debug.LogError($"Failed To Convert _reqVal string: {_reqVal_Array[i]} to int");
                }
            }
            // Same text-list handling as the name column.
            string[] _statsName_Array = __statsName.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _statsName_Array.Length; i++)
            {
                _statsName.Add(_statsName_Array[i].Trim());
            }
            // Same number-list handling as reqVal, including the 0 placeholder for a bad entry.
            string[] _statsVal_Array = __statsVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _statsVal_Array.Length; i++)
            {
                if (int.TryParse(_statsVal_Array[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var statsVal)){
                    _statsVal.Add(statsVal);
                }else{
                    _statsVal.Add(0);
                    Debug.LogError($"Failed To Convert _statsVal string: {_statsVal_Array[i]} to int");
                }
            }
            string[] _modType_Array = __modType.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _modType_Array.Length; i++)
            {
                _modType.Add(_modType_Array[i].Trim());
            }
            string[] _modVal_Array = __modVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _modVal_Array.Length; i++)
            {
                if (int.TryParse(_modVal_Array[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var modVal)){
                    _modVal.Add(modVal);
                }else{
                    _modVal.Add(0);
                    Debug.LogError($"Failed To Convert _modVal string: {_modVal_Array[i]} to int");
                }
            }
            // This column is split on "," and parsed as integers, unlike the text-list type
            // columns above it.
            string[] _matType_Array = __matType.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _matType_Array.Length; i++)
            {
                if (int.TryParse(_matType_Array[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var matType)){
                    _matType.Add(matType);
                }else{
                    _matType.Add(0);
                    Debug.LogError($"Failed To Convert _matType string: {_matType_Array[i]} to int");
                }
            }
            // Same number-list handling; a bad entry becomes 0 in its position.
            string[] _matQty_Array = __matQty.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _matQty_Array.Length; i++)
            {
                if (int.TryParse(_matQty_Array[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var matQty)){
                    _matQty.Add(matQty);
                }else{
                    _matQty.Add(0);
                    Debug.LogError($"Failed To Convert _matQty string: {_matQty_Array[i]} to int");
                }
            }
            // The last three scalar columns follow the index rule: default 0 plus a logged error
            // on failure.
            if (int.TryParse(__invLimit, NumberStyles.Any, CultureInfo.InvariantCulture, out var invLimit)){
                _invLimit = invLimit;
            }else{
                Debug.LogError($"Failed To Convert _invLimit string: {__invLimit} to int");
            }
            if (int.TryParse(__craftCost, NumberStyles.Any, CultureInfo.InvariantCulture, out var craftCost)){
                _craftCost = craftCost;
            }else{
                Debug.LogError($"Failed To Convert _craftCost string: {__craftCost} to int");
            }
            if (int.TryParse(__maxForgeLv, NumberStyles.Any, CultureInfo.InvariantCulture, out var maxForgeLv)){
                _maxForgeLv = maxForgeLv;
            }else{
                Debug.LogError($"Failed To Convert _maxForgeLv string: {__maxForgeLv} to int");
            }
        }
        #region GETTERS
        
        /// <summary>
        /// Returns 24, the number of positions 0 through 23 that GetStringDataByIndex maps to a
        /// column; a new column needs this count and the switch below changed together.
        /// </summary>
        public int Length{
            get{
                return 24;
            }
        }
        /// <summary>
        /// Read-only positional access that passes straight to GetStringDataByIndex, so it shares
        /// that method's out-of-range behaviour.
        /// </summary>
        public string this[int i]{
            get{
                return GetStringDataByIndex(i);
            }
        }
        
        /// <summary>
        /// Positions follow the constructor's column order, not counting the unused first argument.
        /// Lists are joined with the delimiter each was split on, so the result reflects parsing:
        /// "a||b" comes back as "a|b", "1,200" as "1200", and a bad list entry as "0". Any position
        /// outside 0 to 23, negative included, returns an empty string and does not throw.
        /// </summary>
        public string GetStringDataByIndex(int index){
            return index switch
            {
                0 => _index.ToString(),
                1 => _eqpID.ToString(),
                2 => _sprID.ToString(),
                3 => string.Join("|", _name),
                4 => string.Join("|", _des),
                5 => _basePrice.ToString(),
                6 => _dropType.ToString(),
                7 => _mainType.ToString(),
                8 => _subType.ToString(),
                9 => _eqpPart.ToString(),
                10 => _hand.ToString(),
                11 => _phyType.ToString(),
                12 => _elmType.ToString(),
                13 => string.Join("|", _reqName),
                14 => string.Join(",", _reqVal),
                15 => string.Join("|", _statsName),
                16 => string.Join(",", _statsVal),
                17 => string.Join("|", _modType),
                18 => string.Join(",", _modVal),
                19 => string.Join(",", _matType),
                20 => string.Join(",", _matQty),
                21 => _invLimit.ToString(),
                22 => _craftCost.ToString(),
                23 => _maxForgeLv.ToString(),
                _ => string.Empty
            };
        }
        
        /// <summary>
        /// Keys are the column names without the leading underscore and are matched
        /// case-sensitively, so "eqpid" does not find the eqpID column. An unknown name returns an
        /// empty string, the same as an empty cell, so the two cannot be told apart here.
        /// </summary>
        public string GetStringData(string colID){
            return colID switch
            {
                "index" => _index.ToString(),
                "eqpID" => _eqpID.ToString(),
                "sprID" => _sprID.ToString(),
                "name" => string.Join("|", _name),
                "des" => string.Join("|", _des),
                "basePrice" => _basePrice.ToString(),
                "dropType" => _dropType.ToString(),
                "mainType" => _mainType.ToString(),
                "subType" => _subType.ToString(),
                "eqpPart" => _eqpPart.ToString(),
                "hand" => _hand.ToString(),
                "phyType" => _phyType.ToString(),
                "elmType" => _elmType.ToString(),
                "reqName" => string.Join("|", _reqName),
                "reqVal" => string.Join(",", _reqVal),
                "statsName" => string.Join("|", _statsName),
                "statsVal" => string.Join(",", _statsVal),
                "modType" => string.Join("|", _modType),
                "modVal" => string.Join(",", _modVal),
                "matType" => string.Join(",", _matType),
                "matQty" => string.Join(",", _matQty),
                "invLimit" => _invLimit.ToString(),
                "craftCost" => _craftCost.ToString(),
                "maxForgeLv" => _maxForgeLv.ToString(),
                _ => string.Empty
            };
        }
        #endregion
        #region FOR DEBUG
                
        /// <summary>
        /// Builds the text by repeated concatenation, in the same column order as the getters, each
        /// column written as "{name : value} " with a trailing space. Lists use the getters' joins,
        /// so an empty list shows as "{name : } ".
        /// </summary>
        public override string ToString(){
            string content = string.Empty;
            content += ("{" + "index : " + _index.ToString() + "} ");
            content += ("{" + "eqpID : " + _eqpID.ToString() + "} ");
            content += ("{" + "sprID : " + _sprID.ToString() + "} ");
            content += ("{" + "name : " + string.Join("|", _name) + "} ");
            content += ("{" + "des : " + string.Join("|", _des) + "} ");
            content += ("{" + "basePrice : " + _basePrice.ToString() + "} ");
            content += ("{" + "dropType : " + _dropType.ToString() + "} ");
            content += ("{" + "mainType : " + _mainType.ToString() + "} ");
            content += ("{" + "subType : " + _subType.ToString() + "} ");
            content += ("{" + "eqpPart : " + _eqpPart.ToString() + "} ");
            content += ("{" + "hand : " + _hand.ToString() + "} ");
            content += ("{" + "phyType : " + _phyType.ToString() + "} ");
            content += ("{" + "elmType : " + _elmType.ToString() + "} ");
            content += ("{" + "reqName : " + string.Join("|", _reqName) + "} ");
            content += ("{" + "reqVal : " + string.Join(",", _reqVal) + "} ");
            content += ("{" + "statsName : " + string.Join("|", _statsName) + "} ");
            content += ("{" + "statsVal : " + string.Join(",", _statsVal) + "} ");
            content += ("{" + "modType : " + string.Join("|", _modType) + "} ");
            content += ("{" + "modVal : " + string.Join(",", _modVal) + "} ");
            content += ("{" + "matType : " + string.Join(",", _matType) + "} ");
            content += ("{" + "matQty : " + string.Join(",", _matQty) + "} ");
            content += ("{" + "invLimit : " + _invLimit.ToString() + "} ");
            content += ("{" + "craftCost : " + _craftCost.ToString() + "} ");
            content += ("{" + "maxForgeLv : " + _maxForgeLv.ToString() + "} ");
            return content;
        }
        #endregion
    }
#endregion
}
