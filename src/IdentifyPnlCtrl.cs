/*
 * Works on one equipment item, crntEqp. An item that is still unknown first shows only the
 * identify button. Identifying clears isUnknown at no cost and reveals the sell, mana and next
 * buttons, after which the same button rerolls the item's rarity and levels for money. Selling or
 * converting empties the panel, and the next button loads the first unknown item left in the
 * player's list. Every change to the item refreshes the inventory views and saves.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class IdentifyPnlCtrl : MonoBehaviour
{
    //Variables===========================================================
    public TextMeshProUGUI mainDesTMP;
    public TextMeshProUGUI subDesTMP;
    public EqpSellBtnCtrl moneyBtn;
    public EqpSellBtnCtrl manaBtn;

    public UnityEngine.UI.Button nextBtn;
    public TextMeshProUGUI nextUnknownTMP;

    public Button identifyBtn;
    public TextMeshProUGUI identifyTMP;

    public EqpAttr crntEqp;
    //UniRx===============================================================
    private void Start()
    {
        identifyBtn.OnClickAsObservable().Subscribe(x =>
        {
            // The same button identifies or rerolls, depending on isUnknown.
            if (crntEqp.isUnknown == true)
            {
                doIdentify();
                showMenuBtns(true);
            }
            else
            {
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(crntEqp.getIdentifyCost(), true) == true)
                {
                    doReidentify();
                }
            }
        });
        moneyBtn.OnClick.Subscribe(x =>
        {
            SingletonMonoBehaviour<PlayerMgr>.Instance.sellEqp(crntEqp, true);
            // The panel is cleared right after selling, while mana conversion clears it only when
            // convertMana returns true.
            hideViewsForNoEqp();
        });
        manaBtn.OnClick.Subscribe(x =>
        {
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.convertMana(crntEqp, true) == true)
            {
                hideViewsForNoEqp();
            }
        });
        nextBtn.OnClickAsObservable().Subscribe(x => 
        {
            // Picks the first still-unknown item in list order; when there is none, the result is
            // null and the alert is shown instead.
            EqpAttr tempEqp = SingletonMonoBehaviour<PlayerMgr>.Instance.eqpList.Where(eqp => eqp.isUnknown == true).FirstOrDefault();
            if (tempEqp != null)
            {
                setPnl(tempEqp);
            }
            else
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noMoreUnknown"), 0.5f);
            }
        });
        // The label is set once at Start, not on each setPnl.
        nextUnknownTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("nextUnknown"));
    }
    //Methods=============================================================
    public void initPnl()
    {
        crntEqp = null;
        mainDesTMP.SetText(string.Empty);
        subDesTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }
    public void setPnl(EqpAttr ea)
    {
        crntEqp = ea;
        updateDesTMP();
        identifyTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("doIdentify"));
        identifyBtn.gameObject.SetActive(true);
        updateSellBtns();
        // The sell, mana and next buttons stay hidden until the item is identified.
        showMenuBtns(false);
        gameObject.SetActive(true);
    }
    //=====
    public void updateSellBtns()
    {
        moneyBtn.setBtn(crntEqp.getPrice());
        manaBtn.setBtn(crntEqp.getMana());
    }
    //=====
    public void doIdentify()
    {
        crntEqp.isUnknown = false;
        updateDesTMP();
        // After identifying, the button label becomes the reroll verb followed by a price icon and
        // getIdentifyCost.
        identifyTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("doReidentify") + "\n<sprite=16>" + crntEqp.getIdentifyCost());
        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvPnl();
        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
    }
    public void doReidentify()
    {
        // The rarity weight list sums to 100, and index 2 carries the largest weight, 40; modLv is
        // kept as it was.
        crntEqp.setRarity(GameMgr.tWeightedIndex(new List<float>() { 8, 30, 40, 17, 5 }, 0), crntEqp.modLv, false);
        // The integer overload of Random.Range excludes the upper bound, so mLv ends up from 25 to
        // 99.
        crntEqp.mLv = Random.Range(25, 100);
        // Each weight halves the one before it, from 512 down to 1 over ten entries (sum 1023), so
        // index 0 carries about half the total weight and index 9 only 1 in 1023.
        crntEqp.cLv = GameMgr.tWeightedIndex(new List<float>() { 512, 256, 128, 64, 32, 16, 8, 4, 2, 1 }, 0);
        updateDesTMP();
        // The sell and mana labels are rebuilt from the rerolled item.
        updateSellBtns();
        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvPnl();
        SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("reidentifyDone"), 0.5f);
    }
    //=====
    public void hideViewsForNoEqp()
    {
        // The item is gone from this panel, but nextBtn stays visible so the player can move on to
        // another unknown item.
        crntEqp = null;
        mainDesTMP.SetText(string.Empty);
        subDesTMP.SetText(string.Empty);
        moneyBtn.gameObject.SetActive(false);
        manaBtn.gameObject.SetActive(false);
        identifyBtn.gameObject.SetActive(false);
    }
    //=====
    public void showMenuBtns(bool isOn = true)
    {
        moneyBtn.gameObject.SetActive(isOn);
        manaBtn.gameObject.SetActive(isOn);
        nextBtn.gameObject.SetActive(isOn);
    }
    //=====
    public void updateDesTMP()
    {
        // Covers refreshes that happen after the item has been cleared.
        if (crntEqp == null)
        {
            mainDesTMP.SetText(string.Empty);
            subDesTMP.SetText(string.Empty);
        }
        else
        {
            mainDesTMP.SetText(crntEqp.getMainDesStr(false));
            subDesTMP.SetText(crntEqp.getSubDesStr(false));
        }
    }
    public void closePnl()
    {
        initPnl();
    }
    //=====================================================================
}
