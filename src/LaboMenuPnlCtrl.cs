/*
 * Runs the lab panel: five upgrade views, each paid for with a currency through PlayerMgr, and
 * three world difficulty buttons. Start routes view clicks to laboBtnPressed by index and
 * difficulty clicks to DngnMgr.changeDifficulty. Every purchase attempt and every successful
 * difficulty change ends in updateLaboPnl and a save. updateLaboPnl rewrites each view's name,
 * current and next value, cost and whether it can still be bought, and marks the selected and
 * locked difficulties.
 */
using UnityEngine;
using TMPro;
using UniRx;
using System.Collections.Generic;

public class LaboMenuPnlCtrl : MonoBehaviour
{
    public TextMeshProUGUI worldDiffTMP;

    /// <summary>
    /// The position of each view is its upgrade index, matching the cases in laboBtnPressed and the
    /// indices given to setLaboView.
    /// </summary>
    public List<LaboViewCtrl> laboViews = new List<LaboViewCtrl>();
    /// <summary>
    /// The position is the difficulty number compared with DngnMgr.crntDifficulty. updateLaboPnl
    /// reads positions 0 to 2, so at least three buttons are needed.
    /// </summary>
    public List<DifLvBtnCtrl> difLvBtns = new List<DifLvBtnCtrl>();

    void Start()
    {
        for(int i = 0; i < laboViews.Count; i++)
        {
            // A per-iteration copy, so each handler passes its own index instead of the final loop
            // value.
            int temp = i;

            laboViews[temp].OnClick.Subscribe(x =>
            {
                laboBtnPressed(temp);
            });
        }

        for (int i = 0; i < difLvBtns.Count; i++)
        {
            int temp = i;

            difLvBtns[temp].OnClick.Subscribe(x =>
            {
                // Picking the difficulty already in use only shows an alert. Nothing is changed or
                // saved.
                if (SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty == temp)
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("alreadySel"), 0.5f);
                }
                else
                {
                    // When changeDifficulty returns false, the locked alert shows and neither a
                    // refresh nor a save happens.
                    if(SingletonMonoBehaviour<DngnMgr>.Instance.changeDifficulty(temp))
                    {
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("diffChanged"), 0.5f);
                        updateLaboPnl();
                        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                    }
                    else
                    {
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("locked"), 0.5f);
                    }
                }
            });
        }

        setUILang();
    }

    /// <summary>
    /// Each case pays through a cnsm method and applies the upgrade only if the payment succeeds.
    /// The refresh and save after the switch run whether or not anything was bought, and also for
    /// an index outside 0 to 4.
    /// </summary>
    public void laboBtnPressed(int index)
    {
        switch(index)
        {
            case 0:
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(SingletonMonoBehaviour<PlayerMgr>.Instance.getInvCapCost(), true))
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.addInvCap();
                        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("incInv"), 0.5f);
                    }
                }
                break;
            case 1:
                {
                    // This upgrade is paid in stones, and its cost comes from DngnMgr rather than
                    // PlayerMgr.
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmStone(SingletonMonoBehaviour<DngnMgr>.Instance.getIdleLimitCost(), true))
                    {
                        SingletonMonoBehaviour<DngnMgr>.Instance.addExtraIdleTime();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("incExploreTime"), 0.5f);
                    }
                }
                break;
            case 2:
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(SingletonMonoBehaviour<PlayerMgr>.Instance.getCraftLvCost(), true))
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.addCraftLv();
                        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("incCraftLv"), 0.5f);
                    }
                }
                break;
            case 3:
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMana(SingletonMonoBehaviour<PlayerMgr>.Instance.getMaxCharLvCost(), true))
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.addMaxCharLv();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("incCharLv"), 0.5f);
                    }
                }
                break;
            case 4:
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(SingletonMonoBehaviour<PlayerMgr>.Instance.getMaxEqpExpCost(), true))
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.addMaxEqpExp();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("incMastery"), 0.5f);
                    }
                }
                break;
        }

        updateLaboPnl();
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }

    public void updateLaboPnl()
    {
        //[0] Increase Inventory Capacity
        //[1] Increase Exploration Time
        //[2] Increase CraftLv
        //[3] Increase Character Lv.
        //[4] Increase Mastery Lv.
        setLaboView(0, SingletonMonoBehaviour<PlayerMgr>.Instance.maxInvCap < 300, "<sprite=16>" + SingletonMonoBehaviour<PlayerMgr>.Instance.getInvCapCost(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_invCap"), SingletonMonoBehaviour<PlayerMgr>.Instance.maxInvCap.ToString(), (SingletonMonoBehaviour<PlayerMgr>.Instance.maxInvCap + 10).ToString());
        // Each view can be upgraded only while its value is below the cap in the condition. The
        // next value is computed here by adding a fixed amount, for example a maxInvCap of 290
        // shows "290 > 300", and at 300 the view shows Max.
        setLaboView(1, SingletonMonoBehaviour<DngnMgr>.Instance.extraIdleTime < 14400, "<sprite=17>" + SingletonMonoBehaviour<DngnMgr>.Instance.getIdleLimitCost(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_expTimeCap"), SingletonMonoBehaviour<DngnMgr>.Instance.tGetTimeStr(SingletonMonoBehaviour<SaveMgr>.Instance.getMaxIdleTime(0), false), SingletonMonoBehaviour<DngnMgr>.Instance.tGetTimeStr(SingletonMonoBehaviour<SaveMgr>.Instance.getMaxIdleTime(0) + 900, false));
        setLaboView(2, SingletonMonoBehaviour<PlayerMgr>.Instance.craftLv < 9, "<sprite=16>" + SingletonMonoBehaviour<PlayerMgr>.Instance.getCraftLvCost(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_craftLv"), SingletonMonoBehaviour<PlayerMgr>.Instance.craftLv.ToString(), (SingletonMonoBehaviour<PlayerMgr>.Instance.craftLv + 1).ToString());
        setLaboView(3, SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv < 200, "<sprite=20>" + SingletonMonoBehaviour<PlayerMgr>.Instance.getMaxCharLvCost(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_charLvCap"), SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv.ToString(), (SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv + 5).ToString());
        // Mastery is shown divided by 100. A maxEqpExp of 5000 reads "50 > 60".
        setLaboView(4, SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp < 90000, "<sprite=16>" + SingletonMonoBehaviour<PlayerMgr>.Instance.getMaxEqpExpCost(), SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_masteryCap"), (SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp / 100).ToString(), ((SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp + 1000) / 100).ToString());

        // The first argument marks the selected difficulty and the second locks the button.
        // Difficulty 0 is never locked, and 1 and 2 stay locked until the dungeon at their unlock
        // ID is unlocked.
        difLvBtns[0].setBtn(SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty == 0, false);
        difLvBtns[1].setBtn(SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty == 1, !SingletonMonoBehaviour<DngnMgr>.Instance.dngnList[DngnMgr.hardUnlockDngnID].isUnlocked);
        difLvBtns[2].setBtn(SingletonMonoBehaviour<DngnMgr>.Instance.crntDifficulty == 2, !SingletonMonoBehaviour<DngnMgr>.Instance.dngnList[DngnMgr.extremeUnlockDngnID].isUnlocked);
    }

    /// <summary>
    /// An index with no view is ignored. When the upgrade is possible, the text is the name, then
    /// the current value followed by the next one in a color tag, with the cost beside it. At the
    /// cap the next value is dropped, the cost becomes Max and the button is locked.
    /// </summary>
    void setLaboView(int index, bool canUpgrade, string cost, string laboName, string crnt, string next)
    {
        if(index < 0 || laboViews.Count <= index)
        {
            return;
        }

        string baseFormat = "<gradient=MainGold>{0}</gradient>\n{1}";
        string upgradableFormat = baseFormat + " <#0c0>> {2}";
        string formatStr = canUpgrade? upgradableFormat : baseFormat;
        string tempStr = canUpgrade ? cost : "<#666>Max";

        laboViews[index].setView(string.Format(formatStr, laboName, crnt, next), tempStr, !canUpgrade);
    }

    public void setUILang()
    {
        // Called once from Start, so the label keeps the language that was active then unless
        // something calls it again.
        worldDiffTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_diffWorld"));
    }
}
