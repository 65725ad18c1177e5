/*
 * Tracks the dungeon list and each dungeon's per-stage unlock state. It also holds the selected
 * dungeon, stage and difficulty, and the idle dungeon whose elapsed time becomes offline rewards.
 * The list is built by initDngnList or refreshed by loadDngnList from DngnData rows; a won battle
 * then flows through endBattle into getReward and unlockNextStage, which read StageData rows keyed
 * "dngn{dungeon}_{stage}". Idle rewards follow an order: updateIdleInfo computes the counts from
 * saved idle time, createEqpLoot and createMatLoot roll the items, and collectIdleReward pays them
 * out, clears the totals and saves a new idle start time. A five-second timer refreshes the main
 * panel badges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Google2u;
using UniRx;

public class DngnMgr : SingletonMonoBehaviour<DngnMgr>
{
    /// <summary>
    /// The index into this list is the dungeon ID, because initDngnList adds one entry per DngnData
    /// row in order and passes the loop index to setAttr; every ID-based lookup in this class
    /// depends on that.
    /// </summary>
    public List<DngnAttr> dngnList = new List<DngnAttr>();
    /// <summary>
    /// Starts at -1 and is first given a real value when showDngnSelPnl copies the idle dungeon
    /// into it; referCrntDngn indexes with it unchecked, so it must be set before any stage method
    /// runs.
    /// </summary>
    public int crntDngnID = -1;
    /// <summary>
    /// Only changeIdleDngnID moves this, and only onto an unlocked dungeon; HasIdleDngn treats any
    /// negative value as having no idle dungeon.
    /// </summary>
    public int crntIdleDngnID;

    /// <summary>
    /// Reset to -1 each time the selection panel opens and set by mapBtnPressed; getReward,
    /// getFoEName and the loss path of endBattle all index stage data with it.
    /// </summary>
    public int crntStageID = -1;

    public bool HasIdleDngn { get { return crntIdleDngnID >= 0; } }
    public bool HasLoot { get { return idleEqpNum + idleMatNum > 0; } }
    /// <summary>
    /// idleTime is in seconds, so this turns true only after more than one minute, and only as
    /// fresh as the last updateIdleInfo call.
    /// </summary>
    public bool HasIdleTime { get { return idleTime > 60; } }

    public IdleInfoPnlCtrl idleInfoPnl;
    public MainPnlCtrl mainPnl;
    public int idleTime;
    /// <summary>
    /// Seconds that skipIdle pushed beyond the saved cap; they are added on top of the saved idle
    /// time so a skip past the cap is not lost, and initIdleReward clears them.
    /// </summary>
    public int exceedIdleTime;
    /// <summary>
    /// Grows by 900 per addExtraIdleTime call and drives getIdleLimitCost.
    /// </summary>
    public int extraIdleTime;
    public int idleMoney;
    public int idleExp;
    public int idleEqpNum;
    public int idleMatNum;
    public int idleEqpExp;
    public List<EqpAttr> idleEqpList = new List<EqpAttr>();
    /// <summary>
    /// One counter per MatType value, sized from the enum, so slot i is paid out as material i in
    /// collectIdleReward.
    /// </summary>
    public int[] idleMatList = new int[Enum.GetNames(typeof(MatType)).Length];


    public string idleRewardInfo;
    public DngnSelPnlCtrl dngnSelPnl;

    /// <summary>
    /// Base time for the interstitial ad button; checkBadges shows the button once the current time
    /// is more than 60 * 10 past it.
    /// </summary>
    public long interAdTime;
    /// <summary>
    /// Unlocking these two dungeons is what allows Hard and Extreme in changeDifficulty, and
    /// unlockStage refreshes the labo panel when either is first unlocked.
    /// </summary>
    public static int hardUnlockDngnID = 5;
    public static int extremeUnlockDngnID = 15;
    public static int stageNum = 12;
    /// <summary>
    /// 0 is Normal, 1 Hard and 2 Extreme; the getExtra helpers give zero bonuses and
    /// getDifficultyStr an empty name for any other value.
    /// </summary>
    public int crntDifficulty;

    private void Start()
    {
        // The filter is checked on every tick, so badges refresh only while the main panel is
        // active and the battle panel is not.
        Observable.Interval(TimeSpan.FromSeconds(5))
        .Where(x => mainPnl.gameObject.activeInHierarchy && !SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.gameObject.activeInHierarchy)
        .Subscribe(x =>
        {
            checkBadges();
        });
        // Setting the base 480 in the past means the 60 * 10 gap checked in checkBadges is reached
        // after 120 more units instead of the full 600.
        resetInterAdTime(-60 * 8);
    }

    public void initDngnList()
    {
        // Appends one entry per data row without clearing, which is why loadDngnList calls this
        // only when the list is empty.
        for (int i = 0; i < DngnData.Instance.Rows.Count; i++)
        {
            DngnAttr dngn = new DngnAttr();
            dngn.setAttr(i);
            //stageUnlockFlg
            for (int j = 0; j < DngnMgr.stageNum; j++)
            {
                // -1 marks a locked stage; unlockStage turns -1 into 0 (open, not cleared) and
                // unlockNextStage raises it to the cleared difficulty plus one.
                dngn.stageUnlockFlg[j] = -1;
            }

            dngnList.Add(dngn);
        }
        // Only the first dungeon and its first stage start open; every other unlock comes from
        // StageData rows through unlockNextStage.
        dngnList[0].isUnlocked = true;
        dngnList[0].stageUnlockFlg[0] = 0;
    }

    public DngnAttr referCrntDngn()
    {
        return dngnList[crntDngnID];
    }
    public DngnAttr referCrntIdleDngn()
    {
        return dngnList[crntIdleDngnID];
    }
    public string getDngnName(int dngnID)
    {
        return dngnList[dngnID].dngnName;
    }
    public float getDngnSearchRate(int dngnID)
    {
        return dngnList[dngnID].getDngnSearchRate();
    }
    public string getCompFlagStr(int dngnID, bool withDes = false)
    {
        return dngnList[dngnID].getCompFlagStr(withDes);
    }
    public bool dngnIsUnlocked(int dngnID)
    {
        // Out-of-range IDs return false rather than throwing, so nextDngnIsUnlocked and
        // changeIdleDngnID can probe past either end of the list.
        if (dngnID < 0 || dngnList.Count <= dngnID)
        {
            return false;
        }
        return dngnList[dngnID].isUnlocked;
    }
    public bool nextDngnIsUnlocked()
    {
        return dngnIsUnlocked(crntDngnID + 1);
    }

    /// <summary>
    /// Records the clear, then opens every dungeon and stage pair listed in the cleared stage's
    /// StageData row. It pays 10 free stones if a different, still-locked dungeon was among them,
    /// and 10 more if the current dungeon now reports completion. Returns whether a new dungeon was
    /// unlocked.
    /// </summary>
    public bool unlockNextStage(int dngnID, int crntStage)
    {
        if (dngnID < 0 || dngnList.Count <= dngnID)
        {
            return false;
        }
        bool isNewDngn = false;
        bool showMsg = false;

        // The stored value is the highest difficulty cleared plus one, and Max keeps a lower clear
        // from overwriting a higher one: a flag of 2 from a Hard clear stays 2 after a Normal
        // clear gives Max(1, 2).
        referCrntDngn().stageUnlockFlg[crntStage] = Mathf.Max(crntDifficulty + 1, referCrntDngn().stageUnlockFlg[crntStage]);
        // Clearing a stage also removes any FoE placed on it.
        referCrntDngn().enemyFlg[crntStage] = 0;

        StageDataRow sdr = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", dngnID, crntStage));
        if (sdr != null)
        {
            for (int i = 0; i < sdr._unlockDngn.Count; i++)
            {
                // isNewDngn is judged before unlockStage sets isUnlocked, so this check has to
                // stay ahead of that call; stages opened in the same dungeon never count as new.
                if (dngnID != sdr._unlockDngn[i] && !dngnList[sdr._unlockDngn[i]].isUnlocked)
                {
                    isNewDngn = true;
                }
                // _unlockDngn and _unlockStage are read as parallel lists sharing the same index.
                unlockStage(sdr._unlockDngn[i], sdr._unlockStage[i]);
            }
        }
        else
        {
            Debug.Log("Stage does not exist.");
        }

        if (isNewDngn)
        {
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("newDngnUnlock") + "\n+<sprite=17>10", 2f);
            SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(10);
        }
        // Runs after the unlock loop so completion sees the flags just written; dngnCompFlg values
        // 1 to 3 add a difficulty label, any other value adds none.
        if (referCrntDngn().checkComplete())
        {
            string t = SingletonMonoBehaviour<GameMgr>.Instance.getLang("stageComp");
            switch (referCrntDngn().dngnCompFlg)
            {
                case 1:
                    t += "(Normal)";
                    break;
                case 2:
                    t += "(Hard)";
                    break;
                case 3:
                    t += "(Extreme)";
                    break;
            }
            t += "\n+<sprite=17>10";
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(t, 2f);
            SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(10);
        }
        updateDngnSelPnl();
        return isNewDngn;
    }
    /// <summary>
    /// Only opens things up: it sets isUnlocked and changes a flag only when it is -1, so an
    /// already cleared stage keeps its higher value when listed again.
    /// </summary>
    void unlockStage(int dngn, int stage)
    {
        if (dngn < 0 || dngnList.Count <= dngn)
        {
            return;
        }
        if (!dngnList[dngn].isUnlocked)
        {
            dngnList[dngn].isUnlocked = true;
            if (dngn == hardUnlockDngnID || dngn == extremeUnlockDngnID)
                SingletonMonoBehaviour<ViewMgr>.Instance.laboMenuPnl.updateLaboPnl();
        }
        if (dngnList[dngn].stageUnlockFlg[stage] == -1)
        {
            dngnList[dngn].stageUnlockFlg[stage] = 0;
        }
    }

    public void showDngnSelPnl(bool isOn = true)
    {
        if (isOn)
        {
            // Opening the panel always starts from the idle dungeon with no stage selected.
            crntDngnID = crntIdleDngnID;
            crntStageID = -1;
            dngnSelPnl.setPnl(crntDngnID);
        }
        else
            dngnSelPnl.initPnl();
    }

    public void updateDngnSelPnl()
    {
        dngnSelPnl.updateDngnSelPnl(-1);
    }

    /// <summary>
    /// Builds the confirm text for the chosen stage; the StageData row for the current dungeon and
    /// this stage is used without a null check.
    /// </summary>
    public void mapBtnPressed(int stageID)
    {
        crntStageID = stageID;
        StageDataRow sdr = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", crntDngnID, crntStageID));
        // Difficulty bonuses are added here, before both the text and the energy cost use these
        // values.
        int enmLv = sdr._stageLv + getExtraEnemyLv();
        int floorNum = sdr._floorNum + getExtraFloor();
        string desc = string.Format(
            "<style=Label>{0}</style><indent=70>{1}</indent>\n" +
            "<style=Label>{2}</style><indent=70>Lv{3}</indent>\n" +
            "<style=Label>{5}</style><indent=70>{6}F</indent>{10}\n" +
            "<style=Label>{7}</style><indent=70>{8}</indent>\n\n{9}",
            getDngnName(crntDngnID), sdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()],
            "Enemy Lv", enmLv, sdr._enmNum, "Floor", floorNum, "FoE", getFoEName(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("engage"), referCrntDngn().enemyFlg[crntStageID] > 0 ? "<#f60> + 1" : string.Empty);
        // Passed to the confirm panel as the negation of hasEnemy for this stage.
        bool isActive = !dngnList[crntDngnID].hasEnemy(crntStageID);
        // Energy cost uses integer division on the level: stage level 12 with 3 floors on Normal
        // gives 4 + 2 + 6 = 12; on Hard the same stage is level 37 with 4 floors, giving 4 + 7 + 8
        // = 19.
        int en = 4 + (enmLv / 5) + (floorNum * 2);

        dngnSelPnl.confirmPnl.setPnl(desc, isActive, en);
    }
    public string getDifficultyStr()
    {
        string txt = string.Empty;
        switch (crntDifficulty)
        {
            case 0:
                txt = "Normal";
                break;
            case 1:
                txt = "Hard";
                break;
            case 2:
                txt = "Extreme";
                break;
        }
        return txt;
    }
    public int getExtraEnemyLv()
    {
        int num = 0;
        switch (crntDifficulty)
        {
            case 1:
                num = 25;
                break;
            case 2:
                num = 50;
                break;
        }
        return num;
    }
    public int getExtraEnemyCount()
    {
        int num = 0;
        switch (crntDifficulty)
        {
            case 1:
                num = 1;
                break;
            case 2:
                num = 2;
                break;
        }
        return num;
    }
    public int getExtraFloor()
    {
        int num = 0;
        switch (crntDifficulty)
        {
            case 1:
                num = 1;
                break;
            case 2:
                num = 2;
                break;
        }
        return num;
    }
    public int getExtraModLv()
    {
        int num = 0;
        switch (crntDifficulty)
        {
            case 1:
                num = 10;
                break;
            case 2:
                num = 30;
                break;
        }
        return num;
    }
    /// <summary>
    /// Reads crntDngnID and crntStageID, so it is only meaningful after a stage has been chosen;
    /// stages without a FoE show a grey dash.
    /// </summary>
    public string getFoEName()
    {
        string txt = string.Empty;
        if (dngnList[crntDngnID].hasEnemy(crntStageID))
        {
            FoEType foeType = dngnList[crntDngnID].getEnemyType(crntStageID);

            string typeStr = string.Empty;
            switch (foeType)
            {
                case FoEType.Black:
                    typeStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("evilUnknown");
                    break;
                case FoEType.Stone:
                    typeStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("evilSton");
                    break;
                case FoEType.EqpExp:
                    typeStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("evilMastery");
                    break;
                case FoEType.Mat:
                    typeStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("evilMaterial");
                    break;
                case FoEType.Money:
                    typeStr += SingletonMonoBehaviour<GameMgr>.Instance.getLang("evilGold");
                    break;
            }
            // The icon is the FoE enum value plus a fixed offset from getFoEIcon.
            txt = string.Format("{0}<sprite={1}>", typeStr, SingletonMonoBehaviour<DngnMgr>.Instance.getFoEIcon(foeType));
        }
        else
        {
            txt = "<#888>---</color>";
        }

        return txt;
    }

    public void checkBadges()
    {
        // Counts whole minutes including seconds skipped past the cap; 299 seconds gives 4
        // minutes, so the idle badge needs at least 300.
        int totalTime = (SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(0) + exceedIdleTime) / 60;
        mainPnl.showIdleRewardBadge(totalTime >= 5);
        mainPnl.showTimeRewardBadge(mainPnl.checkTimeReward());
        mainPnl.showVideoAdBadge(mainPnl.checkVideoAd());

        long crntTime = SingletonMonoBehaviour<SaveMgr>.Instance.tGetCrntTime();
        // The button is only ever turned on here; it needs the gap since interAdTime, an inactive
        // button and a ready ad.
        if ((crntTime - interAdTime) > 60 * 10 && !mainPnl.interAdBtn.gameObject.activeSelf && SingletonMonoBehaviour<AdMgr>.Instance.InterAdIsReady)
        {
            mainPnl.interAdBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// num is the step from the current idle dungeon. A successful move saves a new idle start
    /// time, updates the panel and saves the game.
    /// </summary>
    public void changeIdleDngnID(int num)
    {
        if (dngnIsUnlocked(crntIdleDngnID + num))
        {
            crntIdleDngnID += num;
            SingletonMonoBehaviour<SaveMgr>.Instance.tSaveIdleStartTime(0);
            idleInfoPnl.setPnl();
            SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
        }
        else
        {
            // Moves past either end of the list are ignored silently; only a locked dungeon inside
            // the range shows the message.
            if (crntIdleDngnID + num < 0 || crntIdleDngnID + num >= dngnList.Count)
                return;
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("notUnlocked"), 0.5f);
        }
    }

    public void updateIdleInfo()
    {
        // Recomputes all idle totals from scratch on each call, adding exceedIdleTime to the saved
        // idle seconds.
        idleTime = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(0) + exceedIdleTime;
        // Minutes are floored: 125 seconds count as 2 minutes.
        int timeMinutes = idleTime / 60;
        idleMoney = dngnList[crntIdleDngnID].getMoneyPerMinute(timeMinutes);
        idleExp = dngnList[crntIdleDngnID].getExpPerMinute(timeMinutes);
        idleEqpNum = dngnList[crntIdleDngnID].getEqpPerMinute(timeMinutes);
        idleMatNum = dngnList[crntIdleDngnID].getMatPerMinute(timeMinutes);

        // One mastery point per full 12 minutes: 125 minutes give 125 / 12 = 10.
        idleEqpExp = Mathf.RoundToInt(timeMinutes / 12);
        idleRewardInfo = string.Empty;
        if (crntIdleDngnID == -1)
        {
            idleRewardInfo = "<#888>---";
        }
        else
        {
            idleRewardInfo = string.Format(
            "<style=Label>{0}</style><indent=55>{6}</indent>\n" +
            "<style=Label>{1}</style><indent=55>+{7}</indent>\n" +
            "<style=Label>{2}</style><indent=55>+{8}</indent>\n" +
            "<style=Label>{3}</style><indent=55>+{9}</indent>\n" +
            "<style=Label>{4}</style><indent=55>{10}</indent>\n" +
            "<style=Label>{5}</style><indent=55>{11}</indent>",
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntLocation"),
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntGold"),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntExp"),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntMastery"),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntLoot"),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntMaterial"),
             dngnList[crntIdleDngnID].dngnName,
             idleMoney,
             idleExp,
             idleEqpExp,
             idleEqpNum,
             idleMatNum);
        }

        //idle amount
        idleInfoPnl.idleRewardViews[0].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("gold"), idleMoney.ToString(), referCrntIdleDngn().bsMoney + " /min");
        idleInfoPnl.idleRewardViews[1].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("exp"), idleExp.ToString(), referCrntIdleDngn().bsExp + " /min");
        idleInfoPnl.idleRewardViews[2].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("mastery"), idleEqpExp.ToString(), "+1 /12min");
        // The rate is shown as minutes per item, the inverse of bsEqp with no decimals: a bsEqp of
        // 0.05 reads "+1 /20min".
        idleInfoPnl.idleRewardViews[3].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("equipment"), idleEqpNum.ToString(), "+1 /" + (1f / referCrntIdleDngn().bsEqp).ToString("N0") + "min");
        idleInfoPnl.idleRewardViews[4].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("material"), idleMatNum.ToString(), "+1 /" + (1f / referCrntIdleDngn().bsMat).ToString("N0") + "min");
    }

    public void skipIdle(int hour)
    {
        int sec = hour * 3600;
        int currentTime = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(0);
        if (currentTime + sec > SingletonMonoBehaviour<SaveMgr>.Instance.getMaxIdleTime(0))
        {
            // Only the part past the cap is added to exceedIdleTime. Current time 3000 s, a
            // 1-hour skip and a 5000 s cap add 3000 + 3600 - 5000 = 1600. A skip that stays under
            // the cap leaves any earlier exceedIdleTime as it was.
            exceedIdleTime += currentTime + sec - SingletonMonoBehaviour<SaveMgr>.Instance.getMaxIdleTime(0);
        }
        // The saved idle time is rewound by the whole skip, whether or not part of it was carried
        // into exceedIdleTime above.
        SingletonMonoBehaviour<SaveMgr>.Instance.tRewindIdleTime(0, sec);
        idleInfoPnl.updatePnl(true);
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    /// <summary>
    /// Clears the idle totals and hides the idle badge; extraIdleTime is not touched, so bought cap
    /// extensions carry over.
    /// </summary>
    public void initIdleReward()
    {
        idleTime = 0;
        exceedIdleTime = 0;
        idleMoney = 0;
        idleExp = 0;
        idleEqpExp = 0;
        idleEqpList.Clear();

        mainPnl.showIdleRewardBadge(false);
    }
    public int getIdleLimitCost()
    {
        // Each addExtraIdleTime purchase adds 900 / 180 = 5: after two purchases the cost is 15 +
        // 1800 / 180 = 25.
        return 15 + SingletonMonoBehaviour<DngnMgr>.Instance.extraIdleTime / 180;
    }
    public void addExtraIdleTime()
    {
        extraIdleTime += 900;
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    public void createEqpLoot()
    {
        // Clearing first means repeated calls replace the rolled loot instead of adding to it;
        // idleEqpNum must already be set by updateIdleInfo.
        idleEqpList.Clear();
        for (int i = 0; i < idleEqpNum; i++)
        {
            idleEqpList.Add(createRandomIdleEqp());
        }
    }

    public void createMatLoot()
    {
        for (int i = 0; i < idleMatList.Length; i++)
        {
            idleMatList[i] = 0;
        }
        for (int i = 0; i < idleMatNum; i++)
        {
            // Material types run from 0 to crntIdleDngnID / 2 inclusive, as the integer overload
            // of Random.Range excludes its upper bound: idle dungeon 5 rolls types 0 to 2.
            idleMatList[UnityEngine.Random.Range(0, crntIdleDngnID / 2 + 1)]++;
        }
    }

    /// <summary>
    /// Pays every idle total and item to the player, zeroing material slots as they are paid, then
    /// clears the remaining totals, saves a new idle start time and saves the game.
    /// </summary>
    public void collectIdleReward()
    {
        SingletonMonoBehaviour<PlayerMgr>.Instance.addMoney(idleMoney);
        SingletonMonoBehaviour<PlayerMgr>.Instance.addExpToParty(idleExp);
        SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpExpToParty(idleEqpExp);
        for (int i = 0; i < idleEqpList.Count; i++)
        {
            SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpToInv(idleEqpList[i]);
        }
        for (int i = 0; i < idleMatList.Length; i++)
        {
            SingletonMonoBehaviour<PlayerMgr>.Instance.addMat(i, idleMatList[i]);
            idleMatList[i] = 0;
        }

        initIdleReward();

        SingletonMonoBehaviour<SaveMgr>.Instance.tSaveIdleStartTime(0);
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    /// <summary>
    /// Works from crntDngnID and crntStageID, not from the IDs passed to endBattle, and adds all
    /// rewards to the player before saving.
    /// </summary>
    public void getReward()
    {
        StageDataRow sdr = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", crntDngnID, crntStageID));
        // Money is priced as if the run lasted enemies times floors minutes, then scaled by a
        // random factor between 0.9 and 1.1; experience uses ten minutes per floor times the
        // battle's gained-exp rate.
        int getMoney = dngnList[crntDngnID].getMoneyPerMinute(sdr._enmNum * sdr._floorNum);
        getMoney = Mathf.RoundToInt(UnityEngine.Random.Range(0.9f, 1.1f) * getMoney);
        int getExp = dngnList[crntDngnID].getExpPerMinute(sdr._floorNum * 10);
        getExp = Mathf.RoundToInt(SingletonMonoBehaviour<BattleMgr>.Instance.getCrntGainedExpRate() * getExp);
        List<EqpAttr> lootEqpList = new List<EqpAttr>();
        // No equipment drops at all while the inventory is full.
        if (!SingletonMonoBehaviour<PlayerMgr>.Instance.InvIsFull)
        {
            for (int i = 0; i < UnityEngine.Random.Range(0, sdr._floorNum + 1); i++)
            {
                lootEqpList.Add(createRandomEqp(crntDngnID));
            }
        }

        if (dngnList[crntDngnID].hasEnemy(crntStageID))
        {
            FoEType foeType = dngnList[crntDngnID].getEnemyType(crntStageID);

            string foeRwdStr = string.Empty;
            switch (foeType)
            {
                case FoEType.Black:
                    foeRwdStr = "<sprite=17>" + 1;
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(1);
                    break;
                case FoEType.Stone:
                    // Integer division makes this one stone per four dungeons plus one: dungeon 9
                    // gives 9 / 4 + 1 = 3.
                    int amount = Mathf.FloorToInt(crntDngnID / 4) + 1;
                    foeRwdStr = "<sprite=17>" + amount;
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addFreeStone(amount);
                    break;
                case FoEType.EqpExp:
                    // For dungeon 2 the bounds are 105 and 205, and the integer Random.Range gives
                    // 105 to 204.
                    int vMin = 75 + crntDngnID * 15;
                    int vMax = vMin + 100;
                    int exp = UnityEngine.Random.Range(vMin, vMax);
                    foeRwdStr = string.Format("{0} +{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("mastery"), exp);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpExpToParty(exp);
                    break;
                case FoEType.Mat:
                    // One to three materials, of a type drawn from the same range as idle material
                    // loot.
                    int matNum = UnityEngine.Random.Range(1, 4);
                    MatType mt = GameMgr.tIntToEnum<MatType>(UnityEngine.Random.Range(0, crntDngnID / 2 + 1));
                    foeRwdStr = string.Format("<sprite={0}>{1}", (int)mt + 112, matNum);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addMat((int)mt, matNum);
                    break;
                case FoEType.Money:
                    // A Money FoE pays the dungeon's rate for 240 minutes.
                    int money = dngnList[crntDngnID].getMoneyPerMinute(240);
                    foeRwdStr = "<sprite=16>" + money;
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addMoney(money);
                    break;
            }
            SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setFoeBonus(foeType, foeRwdStr);
        }

        string lootInfoStr = string.Empty;
        for (int i = 0; i < lootEqpList.Count; i++)
        {
            // At most three item names are listed, then one summary line: five items show three
            // names and "... + 2 items".
            if (i > 2)
            {
                lootInfoStr += "<#888>... + " + (lootEqpList.Count - 3) + " items";
                break;
            }
            lootInfoStr += lootEqpList[i].getEqpName(true, true) + "\n";
        }

        SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setRewardTMP(string.Format(
            "<style=Label>{0}</style><indent=55>{1}</indent>\n" +
            "<style=Label>{2}</style><indent=55>{3}</indent>\n" +
            "<style=Label>{4}</style><indent=55>{5}</indent>\n" +
            "<style=Label>{6}</style><indent=55>{7}</indent>\n",
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntLocation"), sdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()],
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntGold"), getMoney,
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntExp"), getExp,
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntMastery"), sdr._floorNum));
        SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setLootTMP(string.Format("<style=Label>{0}</style>\n{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("crntLoot"), lootInfoStr));

        // Items are added to the inventory after their names were used for the result text.
        for (int i = 0; i < lootEqpList.Count; i++)
        {
            SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpToInv(lootEqpList[i]);
        }

        SingletonMonoBehaviour<PlayerMgr>.Instance.addMoney(getMoney);
        SingletonMonoBehaviour<PlayerMgr>.Instance.addExpToParty(getExp);
        // Mastery gained equals the floor count, the same number shown in the result text.
        SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpExpToParty(sdr._floorNum);

        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    public void resetInterAdTime(long offset = 0)
    {
        interAdTime = SingletonMonoBehaviour<SaveMgr>.Instance.tGetCrntTime() + offset;
    }

    /// <summary>
    /// Places a random FoE in the idle dungeon, not the selected one; returns None when that
    /// dungeon has no empty stage or the placement fails.
    /// </summary>
    public FoEType createRandomFOE()
    {
        if (!dngnList[crntIdleDngnID].hasEmptyStage())
            return FoEType.None;

        FoEType t = GameMgr.tIntToEnum<FoEType>(UnityEngine.Random.Range(1, 5)); //max四種
        if (dngnList[crntIdleDngnID].createRandomFOE(t))
        {
            return t;
        }
        else
        {
            return FoEType.None;
        }
    }

    public int getFoEIcon(FoEType foeType)
    {
        return (int)foeType + 51;
    }

    public int getFoESprID(FoEType foeType)
    {
        return (int)foeType + 43;
    }

    /// <summary>
    /// On a win the reward is paid before the next stages unlock. On a loss, any FoE on the stage
    /// is removed and the player is alerted.
    /// </summary>
    public void endBattle(int dngnID, int stageID, bool win = false)
    {
        if (win)
        {
            getReward();
            unlockNextStage(dngnID, stageID);
        }
        else
        {
            SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setRewardTMP(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noReward"));
            SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setLootTMP(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noReward"));
            if (SingletonMonoBehaviour<DngnMgr>.Instance.referCrntDngn().enemyFlg[SingletonMonoBehaviour<DngnMgr>.Instance.crntStageID] > 0)
            {
                SingletonMonoBehaviour<BattleMgr>.Instance.btlResultPnl.setAlart(string.Format(SingletonMonoBehaviour<GameMgr>.Instance.getLang("foeLeft_int"), SingletonMonoBehaviour<DngnMgr>.Instance.getFoEName()));
                SingletonMonoBehaviour<DngnMgr>.Instance.referCrntDngn().enemyFlg[SingletonMonoBehaviour<DngnMgr>.Instance.crntStageID] = 0;
                SingletonMonoBehaviour<DngnMgr>.Instance.updateDngnSelPnl();
            }
        }

        SingletonMonoBehaviour<ViewMgr>.Instance.updateFormation();
        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();

        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    /// <summary>
    /// The item pool holds every EqpData row whose drop type matches any of the dungeon's drop
    /// types, so an item listed under several of them is more likely to be picked.
    /// </summary>
    public EqpAttr createRandomEqp(int dngnID, bool isRare = false)
    {
        DngnDataRow ddr = DngnData.Instance.GetRow("dngn" + dngnID);

        List<string> keyList = new List<string>();
        for (int i = 0; i < ddr._dropType.Count; i++)
        {
            keyList.AddRange(EqpData.Instance.Rows.Where(x => x._dropType == ddr._dropType[i]).Select(x => x._eqpID).ToList());
        }
        EqpAttr eqp = new EqpAttr();
        EqpDataRow edr = EqpData.Instance.GetRow(keyList[UnityEngine.Random.Range(0, keyList.Count)]);
        eqp.setAttr(edr);
        // Integer Random.Range gives an mLv from 25 to 99.
        eqp.mLv = UnityEngine.Random.Range(25, 100);
        // Each weight is half the previous one, so the first cLv has 512 of 1023 parts, about 50%,
        // and each later level is half as likely.
        eqp.cLv = GameMgr.tWeightedIndex(new List<float> { 512, 256, 128, 64, 32, 16, 8, 4, 2, 1 }, 0);

        if (isRare)
        {
            eqp.setRarity(GameMgr.tWeightedIndex(new List<float> { 60, 30, 10 }, 2), ddr._modLv + getExtraModLv(), true);
            // Rare items add 4 to 9 to cLv and have a 2% chance to become unknown and unique.
            eqp.cLv += UnityEngine.Random.Range(4, 10);
            if (UnityEngine.Random.value < 0.02f)
            {
                eqp.isUnknown = true;
                eqp.setUnique();
            }
        }
        else
        {
            eqp.setRarity(GameMgr.tWeightedIndex(new List<float> { 60, 30, 10 }, 0), ddr._modLv + getExtraModLv(), true);
            if (eqp.Rarity > 0)
            {
                // Items with rarity above zero have a 10% chance to be unknown, and unknown ones a
                // further 10% chance to be unique, so 1% of them end up unique.
                eqp.isUnknown = UnityEngine.Random.value < 0.1f;
            }
            if (eqp.isUnknown && UnityEngine.Random.value < 0.1f)
            {
                eqp.setUnique();
            }
        }
        return eqp;
    }

    public EqpAttr createRandomIdleEqp(bool isRare = false)
    {
        return createRandomEqp(crntIdleDngnID, isRare);
    }

    /// <summary>
    /// Switches only to a difficulty whose gate dungeon is unlocked; locked or unknown values leave
    /// crntDifficulty as it was and return false.
    /// </summary>
    public bool changeDifficulty(int difficulty)
    {
        bool isChanged = false;
        switch (difficulty)
        {
            case 0:
                SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty = 0;
                isChanged = true;
                break;
            case 1:
                if (SingletonMonoBehaviour<DngnMgr>.Instance.dngnList[DngnMgr.hardUnlockDngnID].isUnlocked)
                {
                    SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty = 1;
                    isChanged = true;
                }
                break;
            case 2:
                if (SingletonMonoBehaviour<DngnMgr>.Instance.dngnList[DngnMgr.extremeUnlockDngnID].isUnlocked)
                {
                    SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty = 2;
                    isChanged = true;
                }
                break;
        }
        return isChanged;
    }

    public string tGetTimeStr(int time, bool withRaw = false)
    {
        // Hours are not padded and minutes are: 3725 seconds gives "1:02".
        string str = string.Format("{0}:{1}", time / 3600, (time % 3600 / 60).ToString("00"));
        if (withRaw)
        {
            str += string.Format("<style=Label>({0})</style>", time);
        }
        return str;
    }

    /// <summary>
    /// Rebuilds or refreshes the dungeon list first, so the labo panel and badges read the loaded
    /// state.
    /// </summary>
    public void OnLoad()
    {
        loadDngnList();
        SingletonMonoBehaviour<ViewMgr>.Instance.laboMenuPnl.updateLaboPnl();
        checkBadges();
    }

    public void loadDngnList()
    {
        // An empty list means there is no saved data and it is built fresh; otherwise each saved
        // entry gets its table attributes applied again by its index.
        if (dngnList.Count == 0)
        {
            initDngnList();
        }
        else
        {
            for (int i = 0; i < dngnList.Count; i++)
            {
                dngnList[i].setAttr(i);
            }
        }
    }
}
