using UnityEngine;
using System.Collections.Generic;
using System;
using TMPro;
using DG.Tweening;
using Google2u;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Dungeon data. Static text and base rewards come from the DngnData sheet; the per-stage arrays
/// and completion count hold player progress.
/// </summary>
[System.Serializable]
public class DngnAttr
{
    /// <summary>Name of dungeon</summary>
    public string dngnName;
    /// <summary>Dungeon description</summary>
    [HideInInspector]
    public string dngnDes;
    /// <summary>Image index</summary>
    [HideInInspector]
    public int sprID;

    /// <summary>flag to know that it is completed or not. (num of all defeated stage)</summary>
    public int dngnCompFlg;
    /// <summary>base money of this dungeon</summary>
    [HideInInspector]
    public int bsMoney;
    /// <summary>base exp of this dungeon</summary>
    [HideInInspector]
    public int bsExp;
    /// <summary>base equipment of this dungeon (Per minute)</summary>
    [HideInInspector]
    public float bsEqp;
    /// <summary>base material prob of this</summary>
    [HideInInspector]
    public float bsMat;
    /// <summary>Stage index of the elite enemy</summary>
    public int eliteStage;

    /// <summary>Dungeon is unlocked or not.</summary>
    public bool isUnlocked;
    /// <summary>
    /// One entry per stage. A stage counts as holding a regular enemy while its value is at or
    /// below the current difficulty.
    /// </summary>
    public int[] stageUnlockFlg = new int[DngnMgr.stageNum];
    /// <summary>Enemy of each stage in this stage</summary>
    public int[] enemyFlg = new int[DngnMgr.stageNum];

    public DngnAttr()
    {
    }

    /// <summary>
    /// -1 means unassigned. setAttr keeps the first id it is given.
    /// </summary>
    [HideInInspector]
    public int dngnID = -1;
    /// <summary>
    /// set dungeon atrribute from resource
    /// </summary>
    public void setAttr(int dngnID)
    {
        // Only the first call assigns the id, so later calls with another id still reload the
        // first dungeon's row.
        if (this.dngnID == -1) this.dngnID = dngnID;
        DngnDataRow ddr = DngnData.Instance.GetRow("dngn" + this.dngnID);
        // Name and description are indexed by the current language, so calling setAttr again after
        // a language change refreshes them.
        dngnName = ddr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        dngnDes = ddr._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        sprID = ddr._sprID;
        eliteStage = ddr._eliteStage;
        bsMoney = ddr._bsMoney;
        bsExp = ddr._bsExp;
        bsEqp = ddr._bsEqp;
        bsMat = ddr._bsMat;

    }

    /// <summary>
    /// get Dungeon Description
    /// </summary>
    public string getDngnDes()
    {
        return string.Format("" +
            "<size=14>{0}</size>\n",
            dngnName);
    }

    public int getMoneyPerMinute(int minute)
    {
        // Linear in minutes. With bsMoney 12, 5 minutes gives 60.
        return bsMoney * minute;
    }
    public int getExpPerMinute(int minute)
    {
        return bsExp * minute;
    }
    public int getEqpPerMinute(int minute)
    {
        // bsEqp is fractional, so the result is floored. With bsEqp 0.3, 5 minutes gives
        // FloorToInt(1.5) = 1.
        return Mathf.FloorToInt(this.bsEqp * minute);
    }
    public int getMatPerMinute(int minute)
    {
        return Mathf.FloorToInt(this.bsMat * minute);
    }
    /// <summary>
    /// Get flag of enemy in Nth stage of this dungeon.
    /// </summary>
    public bool hasEnemy(int stage)
    {
        // An out-of-range stage reports no enemy instead of throwing.
        if (stage < 0 || this.stageUnlockFlg.Length <= stage) return false;

        // True if either a regular enemy is present at this difficulty or a foe has been placed in
        // the stage.
        return this.stageUnlockFlg[stage] <= SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty || this.enemyFlg[stage] > 0;
    }
    /// <summary>
    /// Get type of enemy in Nth stage of this dungeon.
    /// </summary>
    public FoEType getEnemyType(int stage)
    {
        if (stage < 0 || this.stageUnlockFlg.Length <= stage) return FoEType.None;

        // A regular enemy takes precedence over any placed foe in the same stage.
        if (this.stageUnlockFlg[stage] <= SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty)// enemy
        {
            return FoEType.Black;
        }
        else if (this.enemyFlg[stage] > 0)// foe
        {
            // enemyFlg stores the FoEType cast to int, as written by createRandomFOE.
            return GameMgr.tIntToEnum<FoEType>(this.enemyFlg[stage]);
        }
        else
        {// no foe
            return FoEType.None;
        }
    }
    /// <summary>
    /// Stage is empty or not.
    /// </summary>
    public bool isEmptyStage(int stage)
    {
        // An out-of-range stage is reported as not empty, so it is never chosen for a foe.
        if (stage < 0 || this.stageUnlockFlg.Length <= stage) return false;

        return this.stageUnlockFlg[stage] > SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty && this.enemyFlg[stage] == 0;
    }
    /// <summary>
    /// Check flag complete and add flag.
    /// </summary>
    public bool checkComplete()
    {
        // Progress is capped by the least advanced stage, so every stage must pass a level before
        // the dungeon count can reach it. Min throws if the array is empty.
        int useCompFlg = this.stageUnlockFlg.Min();

        if (this.dngnCompFlg < useCompFlg)
        {
            // Moves up by at most one per call even when several levels could be gained, so
            // callers must call repeatedly to catch up.
            this.dngnCompFlg += 1;
            return true;
        }
        return false;
    }
    public bool hasEmptyStage()
    {
        for (int i = 0; i < this.stageUnlockFlg.Length; i++)
        {
            if (isEmptyStage(i))
            {
                return true;
            }
        }
        return false;
    }
    public bool createRandomFOE(FoEType fType)
    {
        List<int> emptyStage = new List<int>();
        string debugStr = string.Empty;
        for (int i = 0; i < this.stageUnlockFlg.Length; i++)
        {
            if (isEmptyStage(i))
            {
                emptyStage.Add(i);
                debugStr += (i.ToString() + "/");
            }
        }

        if (emptyStage.Count == 0) return false;

        // Random.Range with int arguments excludes the upper bound, so every empty stage index can
        // be picked with equal chance.
        int randStageID = emptyStage[UnityEngine.Random.Range(0, emptyStage.Count)];

        // Overwrites only stages that are empty. An existing foe or enemy is never replaced.
        this.enemyFlg[randStageID] = (int)fType;

        return true;
    }

    /// <summary>get Search Rate of this dungeon</summary>
    public float getDngnSearchRate()
    {
        float rate = 0.0f;

        for (int i = 0; i < this.stageUnlockFlg.Length; i++)
        {
            // Negative stage values count as zero, so they cannot lower the rate.
            rate += this.stageUnlockFlg[i] < 0 ? 0 : this.stageUnlockFlg[i];
        }
        // Each stage is counted as worth at most 3. With 10 stages summing to 15, the rate is 15 /
        // 30, which gives 50 after scaling.
        rate = rate / (this.stageUnlockFlg.Length * 3);

        return rate * 100.0f;
    }

    #region Sprites
    /// <summary>get completion flag</summary>
    public string getCompFlagStr(bool withDes = false)
    {
        string str = string.Empty;

        // Dungeon 15 skips the boss mark.
        if (dngnID != 15)
        { // not final dnnn boss
            // The boss counts as defeated when the dungeon after this one is unlocked.
            str += ((SingletonMonoBehaviour<DngnMgr>.Instance.dngnIsUnlocked(dngnID + 1))) ? "<sprite=31>" : "<sprite=39>";
            if (withDes)
            {
                str += (SingletonMonoBehaviour<GameMgr>.Instance.getLang("defeatBoss")) + "\n";
            }
        }

        // Elite mark: the elite stage's value must be above the current difficulty. This indexes
        // with eliteStage unchecked.
        str += ((this.stageUnlockFlg[this.eliteStage] > SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty)) ? "<sprite=31>" : "<sprite=39>";
        if (withDes)
        {
            str += (string.Format("{0}({1})\n",
                SingletonMonoBehaviour<GameMgr>.Instance.getLang("defeatEltEnm"),
                SingletonMonoBehaviour<DngnMgr>.Instance.getDifficultyStr()));
        }
        
        // The stages mark needs dngnCompFlg to be above the current difficulty, the same threshold
        // the elite mark uses.
        str += ((this.dngnCompFlg) > SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty) ? "<sprite=31>" : "<sprite=39>";
        if (withDes)
        {
            str += (string.Format("{0}({1})\n",
                SingletonMonoBehaviour<GameMgr>.Instance.getLang("stageComp"),
                SingletonMonoBehaviour<DngnMgr>.Instance.getDifficultyStr()));
        }

        return str;
    }
    #endregion
}
