/*
 * Keeps the sprite arrays assigned in the inspector and returns one sprite by index from a
 * category. Each category getter goes through tGetSpr, which returns the shared emptySpr when the
 * index is out of range.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
#pragma warning disable 0414

[System.Serializable]
public class SpriteList
{
	public string listName;
	public Sprite[] List;
	public SpriteList(string listName, Sprite[] list)
	{
		// The label gets the sprite count appended, so a list called "chars" with 3 sprites is
		// labelled "chars 3".
		this.listName = listName + " " + list.Length;
		this.List = list;
	}
}

public class DBMgr : SingletonMonoBehaviour<DBMgr>
{
	#region public
	public Sprite assetSprSheet;
	public Sprite[] assetSpr;
	public Sprite[] charSpr;
	public Sprite[] enemySpr;
	public Sprite[] bgSpr;
	public Sprite[] sklSpr;
	public Sprite emptySpr;

	#endregion

	#region sprite

	public Sprite getAssetSpr(int id)
	{
		return tGetSpr(assetSpr, id);
	}

	public Sprite getCharSpr(int id)
	{
		return tGetSpr(charSpr, id);
	}

	public Sprite getEnemySpr(int id)
	{
		return tGetSpr(enemySpr, id);
	}

	public Sprite getBgSpr(int id)
	{
		return tGetSpr(bgSpr, id);
	}

	public Sprite getSklSpr(int id)
	{
		return tGetSpr(sklSpr, id);
	}

	public static string getStr(string strID){
		return string.Empty;
	}

	//sprite list--------------//
	public Sprite tGetSpr(Sprite[] sprList, int index)
	{
		// The upper bound is exclusive. With a 4-sprite array, index 4 or -1 logs the index and
		// returns emptySpr instead of throwing.
		if(index < 0 || sprList.Length <= index){
			Debug.Log("wrong sprite index:" + index);
			return emptySpr;
		}
		return sprList[index];
	}
	#endregion
}
