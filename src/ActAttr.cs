/*
 * Describes one battle action and resolves it. setAttr loads the type, power, cooldown, hit count
 * and additional effects from a SklDataRow, and setAtker and setTarget supply the acting CharAttr
 * and its targets. doAction then walks each living target through a damage, heal or buff branch
 * chosen by actType. It returns one rich-text result string per living target. Clone copies the
 * configuration without actor or targets, so a copy needs both before doAction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

using Google2u;

public class ActAttr {
    public string           actName;                // action name str
    public CharAttr         actor;                  // action actor(char attribute)
    public List<CharAttr>   target = new List<CharAttr>();                 // action target(char attribute)
    public ActType          actType;                // type of action
    public MainStatsType    statsType;    
    public TargetType       targetType;             // target of action
    public RangeType        rangeType;              // range type of action
    public PhyType          phyType;                // phical type of action
    public ElmType          elmType;                // elemental type of action
    public int              basePow;                // base power of action
    /// <summary>
    /// Added to basePow in tGetTotalPower; setAttr does not set it.
    /// </summary>
    public int              eqpMasteryPow;          // power from equipment action
    /// <summary>
    /// doAction draws the real hit count from minHitCount to hitCount inclusive; addHitCount raises
    /// only the upper bound.
    /// </summary>
    public int              hitCount = 1;           // actual hit count
    public int              minHitCount = 1;        // minimum hit count
    public int              cooldown;               // action cooldown turn
    /// <summary>
    /// addFxType and addFxVal are parallel lists, and addAddFx keeps at most one entry per
    /// BuffType.
    /// </summary>
    public List<BuffType>   addFxType = new List<BuffType>();    // additional effect
    public List<int>        addFxVal  = new List<int>();         // additional effect value
    public bool             isActiveSkl;            // is active or passive skill

    #region properties
    /// <summary>
    /// Requires actor to be set; true when the actor is alive and at least one target is alive.
    /// </summary>
    public bool IsValid { get{ return actor.IsAlive && target.Where(x=>x.IsAlive).Count()>0; } }
    public bool HasAddFx { get{ return addFxType.Count>0; } }
    #endregion

    // set action attribute
    public void setAttr(SklDataRow sdr){
        actName     = sdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        actType     = GameMgr.tStrToEnum<ActType>(sdr._actType);
        statsType   = GameMgr.tStrToEnum<MainStatsType>(sdr._statsType);
        targetType  = GameMgr.tStrToEnum<TargetType>(sdr._targetType);
        rangeType   = GameMgr.tStrToEnum<RangeType>(sdr._rangeType);
        phyType     = GameMgr.tStrToEnum<PhyType>(sdr._phyType);
        elmType     = GameMgr.tStrToEnum<ElmType>(sdr._elmType);
        basePow     = sdr._sklVal;
        cooldown    = sdr._cooldown;
        hitCount    = sdr._hitNum;
        // set additional effect
        if(addFxType.Count>0){
            // Clearing first makes a repeated setAttr replace the effects instead of summing them
            // into the old ones through addAddFx.
            addFxType.Clear();
            addFxVal.Clear();
        }
        for(int i=0; i<sdr._addFxType.Count; i++){
            addAddFx(GameMgr.tStrToEnum<BuffType>(sdr._addFxType[i]), sdr._addFxVal[i]);
        }
    }

    // set target
    public void setTarget(List<CharAttr> targetList){
        // Appends rather than replaces, so repeated calls accumulate targets, duplicates included.
        target.AddRange(targetList);
    }

    // set actor
    public void setAtker(CharAttr ca){
        actor = ca;
    }
    public void addAddFx(BuffType bType, int val){
        // A BuffType already present has its value added to the existing entry: Poison 3 then
        // Poison 2 leaves one Poison entry of 5.
        int indx = addFxType.FindIndex(x=>x==bType);
        if(indx==-1){
            addFxType.Add(bType);
            addFxVal.Add(val);
        }
        else{
            addFxVal[indx] += val;
        }
    }

    // action
    public string[] doAction(){
        // Dead targets are dropped from the field itself before the result array is sized, so
        // resStr has one slot per living target and the action keeps the filtered list.
        target = target.Where(x=>x.IsAlive).ToList();
        string[] resStr = new string[target.Count];
        string dev=string.Empty;
        for(int i=0; i<target.Count; i++){
            if(!target[i].IsAlive)
                continue;

            string btStr = string.Empty;
            switch(actType){
                case ActType.Damage:
                    // hit rate
                    int baseCoef = 12;
                    // The hit coefficient starts at 12 and is doubled or halved per buff in this
                    // order with integer division: HitDown then EvaUp gives 12, 6, 3, while HitUp
                    // with HitDown returns to 12. The clamp keeps it at least 1.
                    int coef = baseCoef;
                    if(actor.hasBuff(BuffType.HitUp)){
                        coef *= 2;
                        dev+="hitUp crntCoef:"+coef+"\n";
                    }
                    if(actor.hasBuff(BuffType.HitDown)){
                        coef /= 2;
                        dev+="hitDown crntCoef:"+coef+"\n";
                    }                    
                    if(target[i].hasBuff(BuffType.EvaUp)){
                        coef /= 2;
                        dev+="EvaUp crntCoef:"+coef+"\n";
                    }
                    if(target[i].hasBuff(BuffType.EvaDown)){
                        coef *= 2;
                        dev+="EvaDown crntCoef:"+coef+"\n";
                    }
                    if(coef <= 0) coef = 1;
                    
                    // The roll is over the actor's weighted HIT plus the target's EVA and hits
                    // when it lands within the actor's share: HIT 10 with coefficient 12 against
                    // EVA 30 gives a total of 150 and a hit on rolls up to 120.
                    int hitTotalPoint = actor.getStats(MainStatsType.HIT)*coef + target[i].getStats(MainStatsType.EVA);
                    bool isHit = GameMgr.tDice(hitTotalPoint) <= actor.getStats(MainStatsType.HIT)*coef;

                    // critical rate
                    int CRIvs = 19;
                    // The target's CRI counts 19 times against the actor's: CRI 5 on both sides
                    // gives a total of 100 and a critical only on rolls up to 5.
                    int criTotalPoint = actor.getStats(MainStatsType.CRI) + target[i].getStats(MainStatsType.CRI)*CRIvs;
                    bool isCritical = GameMgr.tDice(criTotalPoint) <= actor.getStats(MainStatsType.CRI);

                    // hit!
                    if(isHit){
                        btStr = string.Empty;
                        // Base damage is total power as a percent of the chosen stat: power 150
                        // with the stat at 40 gives 60.
                        int dval = Mathf.RoundToInt(tGetTotalPower()/100f*actor.getStats(statsType));
                        btStr += string.Format("{0}:{1} {2}:{3} dmg:{4}\n", "power", tGetTotalPower(), statsType, actor.getStats(statsType), dval);                   
                            
                        // extraDamage calc
                        int totalExtraDmg = 0;
                        // Every extra is taken from this same base dval rather than compounded:
                        // DmgUp adds 25% and DmgDown removes 25%, so both together cancel, and
                        // eqpAtkUp adds its summed value as a percent. With dval 60, DmgUp and
                        // eqpAtkUp 10 give 15 + 6 = 21 extra.
                        if(actor.hasBuff(BuffType.DmgUp)){
                            int extraDmg = Mathf.RoundToInt(dval*0.25f);
                            totalExtraDmg += extraDmg;
                            btStr += string.Format("{0} {1}:{2}\n", "DmgUp", "extraDmg", totalExtraDmg);                            
                        }
                        if(actor.hasBuff(BuffType.DmgDown)){
                            int extraDmg = Mathf.RoundToInt(dval*0.25f);
                            totalExtraDmg -= extraDmg;
                            btStr += string.Format("{0} {1}:{2}\n", "DmgDown", "extraDmg", totalExtraDmg);   
                        }
                        // about weapon
                        if(actor.hasBuff(BuffType.eqpAtkUp)){
                            int bVal = actor.getTotalBuffVal(BuffType.eqpAtkUp);
                            float mainDmgPlus = bVal*0.01f;
                            int extraDmg = Mathf.RoundToInt(dval*mainDmgPlus);
                            totalExtraDmg += extraDmg;
                            btStr += string.Format("{0} {1}:{2} {3}:{4}\n", "eqpAtkUp", "rate", mainDmgPlus, "extraDmg", totalExtraDmg);
                        }
                        // convert about physical/magical
                        if(statsType==MainStatsType.PATK && actor.hasPSkl("phyConvert")){
                            int convPow = actor.getTotalPsklTierVal("phyConvert0");
                            float mainDmgPlus = convPow*0.01f;
                            int convStats = actor.getStats(MainStatsType.MATK);
                            int extraDmg = Mathf.RoundToInt(convStats*mainDmgPlus);
                            totalExtraDmg += extraDmg;
                            btStr += string.Format("{0} {1}:{2} {3}:{4} {5}:{6}\n", "phyConvert", "rate", mainDmgPlus, "convDmg", convStats,  "extraDmg", totalExtraDmg);
                        }
                        if(statsType==MainStatsType.MATK && actor.hasPSkl("magConvert")){
                            int convPow = actor.getTotalPsklTierVal("magConvert0");
                            float mainDmgPlus = convPow*0.01f;
                            int convStats = actor.getStats(MainStatsType.PATK);
                            int extraDmg = Mathf.RoundToInt(convStats*mainDmgPlus);
                            totalExtraDmg += extraDmg;
                            btStr += string.Format("{0} {1}:{2} {3}:{4}  {5}:{6}\n", "magConvert", "rate", mainDmgPlus, "convDmg", convStats, "extraDmg", totalExtraDmg);
                        }

                        dval += totalExtraDmg;
                        // Clamped so that debuffs cannot make damage negative before defence is
                        // applied.
                        if(dval<0) dval = 0;
                        btStr += string.Format("{0}:{1} ({2}:{3})\n", "total dmg", dval, "extra", totalExtraDmg);

                        // resist of type
                        string hitIconStr = string.Empty;
                        // Magical hits show only the elemental icon followed by a colour tag;
                        // other hits show the physical and elemental icons that are not None.
                        if(statsType==MainStatsType.MATK){
                            hitIconStr = tGetElmTypeIconStr();
                            hitIconStr += "<#D6D>";
                        }
                        else{
                            hitIconStr = phyType != PhyType.None ? tGetPhyTypeIconStr():string.Empty;
                            hitIconStr += elmType != ElmType.None ? tGetElmTypeIconStr():string.Empty;
                        }

                        // Any statsType other than MATK is resisted by PDEF.
                        MainStatsType defStatsType = statsType==MainStatsType.MATK ? MainStatsType.MDEF:MainStatsType.PDEF;
                        int defVal = target[i].getStats(defStatsType);
                        btStr += string.Format("{0} {1}:{2}\n", "targetDef", defStatsType, defVal);
                        
                        // extraDef calc
                        int totalExtraDef = 0;
                        // Defence extras are also taken from the unmodified defVal: GuardUp adds
                        // 50%, GuardDown removes 50%, and armorPierce removes its tier total as a
                        // percent. defVal 40 with GuardUp and armorPierce 25 ends at 40 + 20 - 10
                        // = 50.
                        if(target[i].hasBuff(BuffType.GuardUp)){
                            int extraDef = Mathf.RoundToInt(defVal*0.5f);
                            totalExtraDef += extraDef;
                            btStr += string.Format("{0} {1}:{2}\n", "GuardUp", "extraDef", totalExtraDef);                            
                        }
                        if(target[i].hasBuff(BuffType.GuardDown)){
                            int extraDef = Mathf.RoundToInt(defVal*0.5f);
                            totalExtraDef -= extraDef;
                            btStr += string.Format("{0} {1}:{2}\n", "GuardDown", "extraDef", totalExtraDef);                            
                        }

                        // about pSkl
                        // actor의 psw의 armorPierce 중 tier0의 val 만큼 defVal를 깎는다.
                        if(actor.hasPSkl("armorPierce")) {
                            int psklTier = actor.getTotalPsklTierVal("armorPierce0");
                            float defPlusRate = psklTier*0.01f;
                            totalExtraDef -= Mathf.RoundToInt(defVal*defPlusRate);
                            btStr += string.Format("{0} {1}:{2} {3}:{4}\n", "armorPierce", "rate", defPlusRate, "extraDef", totalExtraDef);                            
                        }

                        defVal += totalExtraDef;
                        if(defVal<0) defVal = 0;
                        btStr += string.Format("{0}:{1} ({2}:{3})\n", "total def", defVal, "extra", totalExtraDef);

                        // The defence formula depends on the side: player actors go through
                        // GameMgr.calcDmg and all others through calcDmgForEnemy.
                        if(actor.actorType == ActorType.Player){
                            dval = GameMgr.calcDmg(dval, defVal);
                            btStr += string.Format("player calc dmg:{0}\n", dval); 
                        }
                        else{
                            dval = GameMgr.calcDmgForEnemy(dval, defVal);
                            btStr += string.Format("enemy calc dmg:{0}\n", dval); 
                        }

                        hitIconStr += "<line-height=45%>{0}";

                        // hitCount
                        if(hitCount>1){
                            // Each hit beyond the first adds 20% of the damage so far. The count
                            // is drawn inclusively because the int Random.Range excludes its
                            // maximum: dval 100 and 3 hits give 100 + 40 = 140.
                            int realCount = hitCount;
                            
                            realCount = UnityEngine.Random.Range(minHitCount, hitCount+1);

                            if(realCount>1){
                                dval += Mathf.RoundToInt(dval * (realCount-1) * 0.2f);
                                SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(
                                    target[i].actorType, target[i].partyPos, "<size=20><#F00>"+realCount+"<size=75%>HIT", PopupType.Upper, 0);
                            }

                            btStr += string.Format("{0}:{1} {2}:{3}\n", "hitCount", realCount, "dmg", dval);
                        }

                        if(isCritical){
                            // CRD is a percent multiplier: CRD 150 turns 140 into 210.
                            float criCoef = actor.getStats(MainStatsType.CRD) / 100f;
                            dval = Mathf.RoundToInt(dval * criCoef);
                            hitIconStr += "\n<#fd0><size=60%>Critical</size></color>";
                            btStr += string.Format("{0}! {1}:{2} {3}:{4}\n", "Critical", "rate", criCoef, "dmg", dval);
                        }
                        
                        // physical type
                        float typeEffectiveRate = target[i].getPhyResistRate(phyType);
                        dval = Mathf.RoundToInt(dval * typeEffectiveRate);
                        btStr += string.Format("{0} {1}:{2} {3}:{4}\n", "PhyResist", phyType, typeEffectiveRate, "dmg", dval);
                        
                        // elemental type
                        typeEffectiveRate = target[i].getElmResistRate(elmType);
                        dval = Mathf.RoundToInt(dval * typeEffectiveRate);
                        btStr += string.Format("{0} {1}:{2} {3}:{4}\n", "ElmResist", elmType, typeEffectiveRate, "dmg", dval);

                        // check type effective
                        typeEffectiveRate = target[i].getPhyResistRate(phyType) * target[i].getElmResistRate(elmType);
                        // The label uses the product of both rates, so 1.5 and 0.8 (product 1.2)
                        // shows Effective even though one type was resisted.
                        if(typeEffectiveRate>1.0f)
                            hitIconStr += "\n<#f80><size=60%>Effective</size></color>";
                        else if(typeEffectiveRate<1.0f)
                            hitIconStr += "\n<#5cd><size=60%>Resist</size></color>";

                        // totalDmg takes the computed damage before takeDmg, whatever HP the
                        // target had left.
                        actor.totalDmg += dval;
                        btStr = string.Format("<color=red>*** Final Dmg:{0}</color>\n", dval) + btStr; 

                        int rslt = target[i].takeDmg(dval);
                        if(!target[i].IsAlive){
                            // passive effect
                            if(actor.hasPSkl("finishTarget")){
                                // On a kill, the finishTarget0 tier total is used as a percent
                                // rate for healHPByRate on the actor, and the healed amount pops
                                // up over the actor.
                                int psklTier = actor.getTotalPsklTierVal("finishTarget0");
                                int recvHP = actor.healHPByRate(psklTier*0.01f);
                                SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actor.actorType, actor.partyPos, "<#0f0>"+recvHP, PopupType.Normal, 0);
                            }
                            
                            btStr += "Target killed!\n";
                        }
                        // When takeDmg returns -1 the target is announced as survived and
                        // resStr[i] stays null; otherwise the returned value fills the {0} placed
                        // in hitIconStr.
                        if(rslt == -1){
                            SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(
                                    target[i].actorType, target[i].partyPos, SingletonMonoBehaviour<GameMgr>.Instance.getLang("survived"), PopupType.Upper, 0);            
                            btStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("survived");            
                        }
                        else{
                            resStr[i] = string.Format(hitIconStr, rslt);
                        }
                                            
                        // additional Effect
                        if(HasAddFx){
                            // Additional effects follow only a hit. InstantKill succeeds on a
                            // tDice(100) roll at or below its value unless a second roll falls
                            // within the target's rInstantKill sub-stat. A success deals MHP as
                            // damage and overwrites resStr[i]. Every other effect goes to
                            // applyBuff together with the actor's BUFF stat.
                            for(int j=0; j<addFxType.Count; j++){
                                BuffType bTypeNow = addFxType[j];
                                if(bTypeNow==BuffType.InstantKill){
                                    if(GameMgr.tDice(100) <= addFxVal[j]){
                                        // check instant kill is dodge
                                        if(GameMgr.tDice(100) <= target[i].getSubStats(SubStatsType.rInstantKill)){
                                            resStr[i] = SingletonMonoBehaviour<GameMgr>.Instance.getLang("dodgeInstakill");
                                        }
                                        else{
                                            target[i].takeDmg(target[i].getStats(MainStatsType.MHP));
                                            resStr[i] = SingletonMonoBehaviour<GameMgr>.Instance.getLang("instakill");
                                        }
                                    }
                                }
                                else{
                                    target[i].applyBuff(addFxType[j], addFxVal[j], actor.getStats(MainStatsType.BUFF));
                                }
                            }                       
                        }
                    }
                    else{
                        resStr[i] = "<#888><size=60%>"+"Miss"+"</size>";
                    }
                    break;
                case ActType.Heal:
                    // Heal is total power as a percent of HEAL, rounded, then multiplied by 4:
                    // power 100 with HEAL 25 gives 25, then 100.
                    int hval = Mathf.RoundToInt(tGetTotalPower()/100f*actor.getStats(MainStatsType.HEAL));
                    // default coef
                    hval *= 4;

                    resStr[i] = "<#0f0>"+target[i].healHP(hval);     
                    break;
                case ActType.Buff:
                    // batch type
                    if(HasAddFx){
                        // Each effect's icon and value are appended to resStr[i]. It starts null,
                        // which C# concatenation treats as empty, and it stays null when there are
                        // no effects.
                        for(int j=0; j<addFxType.Count; j++){
                            target[i].applyBuff(addFxType[j], addFxVal[j], actor.getStats(MainStatsType.BUFF));
                            resStr[i] += string.Format("{0}{1}", tGetBuffIconStr(addFxType[j]), addFxVal[j]);
                        }
                    }
                    break;
            }
        }
        return resStr;
    }

    public void addHitCount(int num){
        hitCount += num;
    }

    private string tGetPhyTypeIconStr(){
        return "<voffset=1.8><size=80%>"+SingletonMonoBehaviour<PlayerMgr>.Instance.tGetPhyTypeIconStr(phyType)+"</size></voffset>";
    }
    private string tGetElmTypeIconStr(){
        return "<voffset=1.8><size=80%>"+SingletonMonoBehaviour<PlayerMgr>.Instance.tGetElmTypeIconStr(elmType)+"</size></voffset>";
    }
    private string tGetBuffIconStr(BuffType bType){
        // The icon string gets a {0} colour tag in front, which string.Format fills: four buff
        // types get fixed colours and every other type gets #FFF.
        string intermediateFmt = "<{0}>"+SingletonMonoBehaviour<PlayerMgr>.Instance.tGetBuffIconStr(bType);
        string color = string.Empty;
        switch(bType){
            case BuffType.Stun: color = "#f90"; break;
            case BuffType.Paralysis: color = "#e38"; break;
            case BuffType.Poison: color = "#2b3"; break;
            case BuffType.Silent: color = "#69d"; break;
            default: color = "#FFF"; break;
        }
        return string.Format(intermediateFmt, color);
    }
    
    public float tGetTotalPower(){
        // Damage and heal both scale from this sum, for example basePow 150 plus eqpMasteryPow 20
        // gives 170.
        float tPow = basePow;
        tPow += eqpMasteryPow;
        return tPow;
    }
    public ActAttr Clone(){
        // MemberwiseClone copies the value fields. actor is cleared, target starts empty and the
        // effect lists are rebuilt, so changes to the copy's effects do not reach the source.
        ActAttr act = (ActAttr)this.MemberwiseClone();
        act.actor       = null;
        act.target      = new List<CharAttr>();
        act.addFxType   = new List<BuffType>();
        act.addFxVal    = new List<int>();

        for(int i=0; i<addFxType.Count; i++){
            act.addFxType.Add(addFxType[i]);
            act.addFxVal.Add(addFxVal[i]);
        }

        return act;
    }
}
