/*
 * Stores a passive skill's tag, index and tier, and builds its localized name and description from
 * the PSklData row keyed by sklUID, which setAttr forms by joining tag and index; setAttr must run
 * before the text getters.
 */
using UnityEngine;
using System;
using TMPro;
using DG.Tweening;
using Google2u;
using UnityEngine.UI;

[System.Serializable]
public class PSklAttr
{
    public string sklUID;
    /// <summary> Skill tag </summary>
    public string sklTag;
    /// <summary> Skill Index </summary>
    public int sklIndex;
    /// <summary> Skill tier </summary>
    public int sklTier;
    /// <summary> Skill MaxTier </summary>
    public int maxTier;

    public PSklAttr()
    {
    }
    public void setAttr(string tag, int index, int tier, int maxTier)
    {
        // Tag "x" with index 2 gives the row key "x2".
        this.sklUID = tag + index;
        this.sklTag = tag;
        this.sklIndex = index;
        this.sklTier = tier;
        this.maxTier = maxTier;
    }
    public void addSklTier(int num = 1)
    {
        this.sklTier += num;
        if (this.sklTier > this.maxTier) this.sklTier = this.maxTier;
    }
    /// <summary>get skill name</summary>
    public string getSklName()
    {
        PSklDataRow psdr = PSklData.Instance.GetRow(sklUID);
        string name = psdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        if (maxTier > 1)
        {
            // Tiers beyond the end of GameMgr.tierStr show "??" instead of throwing.
            if (sklTier < GameMgr.tierStr.Length)
            {
                name += " " + GameMgr.tierStr[sklTier];
            }
            else
            {
                name += " ??";
            }
        }
        return name;
    }

    /// <summary>get skill description</summary>
    public string getSklDes()
    {
        PSklDataRow psdr = PSklData.Instance.GetRow(sklUID);
        // The localized template is filled with this tier's value from the row's _tier list, so
        // sklTier must be a valid index there.
        string sklDes = string.Format(psdr._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()], psdr._tier[sklTier]);
        return string.Format("{0}\n{1}", getSklName(), sklDes);
    }

    /// <summary>
    ///  deep copy self.
    /// </summary>
    public PSklAttr Clone()
    {
        // A shallow copy is enough because every field is a string or an int.
        return (PSklAttr)this.MemberwiseClone();
    }
}
