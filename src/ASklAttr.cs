/*
 * Holds one skill instance: the id and sprite taken from a SklDataRow, a level, and a random set
 * of paired modifiers, and builds rich-text name and description strings from them. setAttr, or
 * setSDR (which looks the row up by aSklID), must run before any method that reads sdr.
 * rerollSklMod then fills the modifiers, and their count is the Rarity. Clone gives a copy with
 * its own modifier lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Google2u;

[Serializable]
public class ASklAttr {
    // Unique
    public string aSklID;                           // alphabet description based id
    public int sprID;                               // sprite id in (Images/Iloot/skill)

    // Characteristic random
    public List<SklModType>    sklModList = new List<SklModType>();
    public List<int>           sklModVal = new List<int>();
    
    public int sklLv;

    /// <summary>
    /// Not public, so it is set only through setAttr or setSDR; the description, power, sort and
    /// reroll methods all read it.
    /// </summary>
    SklDataRow sdr;

    public ASklAttr() { }

    #region property
    public int Rarity { get{ return sklModList.Count; } }
    #endregion

    #region set
    public void setAttr(SklDataRow sdr, int lv){
        this.sdr = sdr;
        aSklID      = sdr._uid;
        sprID       = sdr._sprID;
        sklLv       = lv;
    }

    #endregion
    public string getASklName(){
        string s = "{0}";
        if(Rarity > 0) {
            s = "<gradient={1}>{0}</gradient>";
        }

        // GameMgr.rarityGrd is indexed by Rarity even when the plain format ignores the gradient,
        // so it needs an entry for every modifier count from 0 to 5.
        s = string.Format(s, SklData.Instance.GetRow(aSklID)._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()], GameMgr.rarityGrd[Rarity]);
        return s;
    }
    public string getLDesStr(){
        // power
        string s = string.Format("{0}\n<style=Label>{1}</style> <size=120%>{2}</size>\n{3}", getASklName(), SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr("Power"), getSklPower(), getSklDes());
        // Modifiers go on one line after the description, separated by spaces and each wrapped in
        // nobr so it is not split; two modifiers give "<style=Mod><nobr>A +3</nobr> <nobr>B
        // +7</nobr>".
        for(int i=0; i<sklModList.Count; i++){
            if(i==0) s += "\n<style=Mod>";
            if(i!=0) s += " ";
            s += string.Format("<nobr>{0} +{1}</nobr>", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(sklModList[i].ToString()), sklModVal[i]);
        }

        return s;
    }
    public string getRDesStr(){
        string s = string.Empty;
        s += string.Format("<style=Label>{0}</style> {1}\n<style=Label>{2}</style> {3}\n<style=Label>{4}</style> {5}\n<style=Label>{6}</style> {7}", 
                "Lv", sklLv,
                SingletonMonoBehaviour<GameMgr>.Instance.getLang("target"), SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(sdr._targetType)+"/"+SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(sdr._rangeType), 
                SingletonMonoBehaviour<GameMgr>.Instance.getLang("attribute"), getAllTypeIconStr(),
                "CD", sdr._cooldown
                );
        for(int i=0; i<sdr._addFxType.Count; i++){
            s += string.Format("\n{0} {1}", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(sdr._addFxType[i]), sdr._addFxVal[i]);
        }
        return s;
    }
    public string getSklDes(){
        return sdr._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
    }

    public int getSklPower(){
        return sdr._sklVal;
    }

    private string getAllTypeIconStr(){
        string cstr = string.Empty;
        PhyType pt = GameMgr.tStrToEnum<PhyType>(sdr._phyType);
        if(pt!=PhyType.None){
            cstr += SingletonMonoBehaviour<PlayerMgr>.Instance.tGetPhyTypeIconStr(pt);
        }
        ElmType et = GameMgr.tStrToEnum<ElmType>(sdr._elmType);
        if(et!=ElmType.None){
            cstr += SingletonMonoBehaviour<PlayerMgr>.Instance.tGetElmTypeIconStr(et);
        }
        return cstr;
    }

    public void rerollSklMod(){
        sklModList.Clear();
        sklModVal.Clear();

        // sklMod
        int sklModNum = UnityEngine.Random.Range(0,6);
        // Random.Range with int bounds excludes its maximum, so 0 to 5 modifiers are drawn, each
        // value is 1 to 9, and the same type can be drawn twice.
        for(int i=0; i<sklModNum; i++){
            // ally support or foe debuff
            if(sdr._targetType=="Foe"){
                sklModList.Add(GameMgr.tGetRandomEnum<SklModType>());
                sklModVal.Add(UnityEngine.Random.Range(1,10));
            }
            else{
                // Non-Foe skills draw only the first four SklModType values (indices 0 to 3),
                // while Foe skills may draw any value.
                sklModList.Add(GameMgr.tIntToEnum<SklModType>(UnityEngine.Random.Range(0,4)));
                sklModVal.Add(UnityEngine.Random.Range(1,10));
            }
        }
    }

    public void setSDR(){
        if(sdr==null){
            sdr = Google2u.SklData.Instance.GetRow(aSklID);        
        }
        
    }
    
    // pasw mtype sort
    public int getSortID(){
        if(sdr!=null)
            return sdr._sort;
        return 0;
    }
    
    public ASklAttr Clone(){
        // MemberwiseClone shares sdr and the strings; only the two modifier lists are rebuilt, so
        // rerolling the copy leaves the source unchanged.
        ASklAttr obj = (ASklAttr)this.MemberwiseClone();
        obj.sklModList = new List<SklModType>();
        obj.sklModVal = new List<int>();

        for(int i=0; i<sklModList.Count; i++){
            obj.sklModList.Add(sklModList[i]);
        }
        for(int i=0; i<sklModVal.Count; i++){
            obj.sklModVal.Add(sklModVal[i]);
        }
        return obj;
    }
}
