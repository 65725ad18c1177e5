using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/*
#! Auto-generated class --DO NOT EDIT--
*/

namespace Google2u
{
	/*
	///@ Row class definition
	*/
	[System.Serializable]
	public class DngnDataRow : global::IGoogle2uRow
	{

		/* data from column "sprID"*/
		public int _sprID;

		/* data from column "modLv"*/
		public int _modLv;

		/* data from column "eliteStage"*/
		public int _eliteStage;
		public List<string> _name;
		public List<string> _des;
		public List<string> _dropType;

		/* data from column "bsMoney"*/
		public int _bsMoney;

		/* data from column "bsExp"*/
		public int _bsExp;

		/* data from column "bsEqp"*/
		public float _bsEqp;

		/* data from column "bsMat"*/
		public float _bsMat;

		public DngnDataRow(
		string __ID,string __sprID,string __modLv,string __eliteStage,string __name,string __des,string __dropType,string __bsMoney,string __bsExp,string __bsEqp,string __bsMat
		)
		{
			this._name = new List<string>();
			this._des = new List<string>();
			this._dropType = new List<string>();
			int _sprID;
			if(int.TryParse(__sprID , NumberStyles.Any, CultureInfo.InvariantCulture, out _sprID)) {
				this._sprID = _sprID;
			} else {
				Debug.LogError("Failed To Convert _sprID string: " + __sprID + " to int");
			}
			int _modLv;
			if(int.TryParse(__modLv , NumberStyles.Any, CultureInfo.InvariantCulture, out _modLv)) {
				this._modLv = _modLv;
			} else {
				Debug.LogError("Failed To Convert _modLv string: " + __modLv + " to int");
			}
			int _eliteStage;
			if(int.TryParse(__eliteStage , NumberStyles.Any, CultureInfo.InvariantCulture, out _eliteStage)) {
				this._eliteStage = _eliteStage;
			} else {
				Debug.LogError("Failed To Convert _eliteStage string: " + __eliteStage + " to int");
			}
			string[] arr_name = __name.Split("|".ToCharArray (),System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr_name.Length; i++)
			{
				this._name.Add (arr_name[i].Trim());
			}
			string[] arr_des = __des.Split("|".ToCharArray (),System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr_des.Length; i++)
			{
				this._des.Add (arr_des[i].Trim());
			}
			string[] arr_dropType = __dropType.Split("|".ToCharArray (),System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr_dropType.Length; i++)
			{
				this._dropType.Add (arr_dropType[i].Trim());
			}
			int _bsMoney;
			if(int.TryParse(__bsMoney , NumberStyles.Any, CultureInfo.InvariantCulture, out _bsMoney)) {
				this._bsMoney = _bsMoney;
			} else {
				Debug.LogError("Failed To Convert _bsMoney string: " + __bsMoney + " to int");
			}
			int _bsExp;
			if(int.TryParse(__bsExp , NumberStyles.Any, CultureInfo.InvariantCulture, out _bsExp)) {
				this._bsExp = _bsExp;
			} else {
				Debug.LogError("Failed To Convert _bsExp string: " + __bsExp + " to int");
			}
				float _bsEqp;
			if(float.TryParse(__bsEqp , NumberStyles.Any, CultureInfo.InvariantCulture, out _bsEqp)) {
				this._bsEqp = _bsEqp;
			} else {
				Debug.LogError("Failed To Convert _bsEqp string: " + __bsEqp + " to float");
			}
				float _bsMat;
			if(float.TryParse(__bsMat , NumberStyles.Any, CultureInfo.InvariantCulture, out _bsMat)) {
				this._bsMat = _bsMat;
			} else {
				Debug.LogError("Failed To Convert _bsMat string: " + __bsMat + " to float");
			}

		}

		///@ Interface method

		public int Length
		{
			get
			{
				return 10;
			}
		}

		///@ Indexer

		public string this [int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		///@ Get string data by index
		public string GetStringDataByIndex(int index)
		{
			string strData = string.Empty;
			switch (index)
			{
			case 0:
				strData = this._sprID.ToString();
				break;
			case 1:
				strData = this._modLv.ToString();
				break;
			case 2:
				strData = this._eliteStage.ToString();
				break;
			case 3:
				strData = string.Join("|", this._name);
				break;
			case 4:
				strData = string.Join("|", this._des);
				break;
			case 5:
				strData = string.Join("|", this._dropType);
				break;
			case 6:
				strData = this._bsMoney.ToString();
				break;
			case 7:
				strData = this._bsExp.ToString();
				break;
			case 8:
				strData = this._bsEqp.ToString();
				break;
			case 9:
				strData = this._bsMat.ToString();
				break;
			}
			return strData;
		}

		///@ Get string data by column ID
		public string GetStringData(string colID)
		{
			string strData = string.Empty;
			switch (colID)
			{
			case "sprID":
				strData = this._sprID.ToString();
				break;
			case "modLv":
				strData = this._modLv.ToString();
				break;
			case "eliteStage":
				strData = this._eliteStage.ToString();
				break;
			case "name":
				strData = string.Join("|", this._name);
				break;
			case "des":
				strData = string.Join("|", this._des);
				break;
			case "dropType":
				strData = string.Join("|", this._dropType);
				break;
			case "bsMoney":
				strData = this._bsMoney.ToString();
				break;
			case "bsExp":
				strData = this._bsExp.ToString();
				break;
			case "bsEqp":
				strData = this._bsEqp.ToString();
				break;
			case "bsMat":
				strData = this._bsMat.ToString();
				break;
			}
			return strData;
		}

		///@ To string

		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{sprID : " + this._sprID.ToString() + "} ";
			ret += "{modLv : " + this._modLv.ToString() + "} ";
			ret += "{eliteStage : " + this._eliteStage.ToString() + "} ";
			ret += "{name : " + string.Join("|", this._name) + "} ";
			ret += "{des : " + string.Join("|", this._des) + "} ";
			ret += "{dropType : " + string.Join("|", this._dropType) + "} ";
			ret += "{bsMoney : " + this._bsMoney.ToString() + "} ";
			ret += "{bsExp : " + this._bsExp.ToString() + "} ";
			ret += "{bsEqp : " + this._bsEqp.ToString() + "} ";
			ret += "{bsMat : " + this._bsMat.ToString() + "} ";
			return ret;
		}
	}
    [System.Serializable]
	public class EnemyClassDataRow : global::IGoogle2uRow
	{
		public List<string> _name;
		public List<int> _growthRate;

		public EnemyClassDataRow(
		string __ID,string __name,string __growthRate
		)
		{
			this._name = new List<string>();
			this._growthRate = new List<int>();
			string[] arr_name = __name.Split("|".ToCharArray (),System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr_name.Length; i++)
			{
				this._name.Add (arr_name[i].Trim());
			}
			int _growthRate;
			string[] arr_growthRate = __growthRate.Split(",".ToCharArray (),System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < arr_growthRate.Length; i++)
			{
				if (int.TryParse(arr_growthRate[i] , NumberStyles.Any, CultureInfo.InvariantCulture, out _growthRate)) {
					this._growthRate.Add (_growthRate);
				} else {
					this._growthRate.Add (0);
					Debug.LogError("Failed To Convert _growthRate string: " + arr_growthRate[i] + " to int");
				}
			}
		}

		///@ Interface method

		public int Length
		{
			get
			{
				return 2;
			}
		}

		///@ Indexer

		public string this [int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		///@ Get string data by index
		public string GetStringDataByIndex(int index)
		{
			string strData = string.Empty;
			switch (index)
			{
			case 0:
				strData = string.Join("|", this._name);
				break;
			case 1:
				strData = string.Join(",", this._growthRate);
				break;
			}
			return strData;
		}

		///@ Get string data by column ID
		public string GetStringData(string colID)
		{
			string strData = string.Empty;
			switch (colID)
			{
			case "name":
				strData = string.Join("|", this._name);
				break;
			case "growthRate":
				strData = string.Join(",", this._growthRate);
				break;
			}
			return strData;
		}

		///@ To string

		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{name : " + string.Join("|", this._name) + "} ";
			ret += "{growthRate : " + string.Join(",", this._growthRate) + "} ";
			return ret;
		}
	}
}
