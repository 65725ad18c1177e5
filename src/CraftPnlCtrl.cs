using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using Google2u;

/// <summary>
/// Crafting: every EqpData row with craft materials, paged over craftBtns. Crafting pays the
/// recipe's materials and money and adds a new item of that row to the inventory.
/// </summary>
public class CraftPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;
    public Transform craftBtnParent;
    public List<InvBtnCtrl> craftBtns = new List<InvBtnCtrl>();
    public Button LBtn;
    public Button RBtn;
    public TextMeshProUGUI pageTMP;
    public TextMeshProUGUI mainDesTMP;
    public TextMeshProUGUI subDesTMP;
    public TextMeshProUGUI recipeTMP;
    public Button craftBtn;
    public TextMeshProUGUI craftTMP;

    List<EqpAttr> craftList = new List<EqpAttr>();
    EqpAttr crntEqp;
    int crntPage;
    int maxPage;

    private void Start()
    {
        for (int i = 0; i < craftBtns.Count; i++)
        {
            int temp = i;
            craftBtns[temp].OnClick.Subscribe(x =>
            {
                crntEqp = craftBtns[temp].crntEqp;
                updateDesTMP();
            });
        }

        LBtn.OnClickAsObservable().Subscribe(x => changeCrntPage(-1));
        RBtn.OnClickAsObservable().Subscribe(x => changeCrntPage(1));

        craftBtn.OnClickAsObservable().Subscribe(x => craftEqp());
    }

    public void initPnl()
    {
        crntEqp = null;
        updateDesTMP();
        showCG(false);
    }

    public void setPnl()
    {
        // The list is rebuilt on each opening so names follow the current language.
        craftList.Clear();
        foreach (EqpDataRow edr in EqpData.Instance.Rows.Where(x => x._matType.Count > 0))
        {
            craftList.Add(createCraftEqp(edr));
        }
        crntPage = 0;
        maxPage = ((craftList.Count - 1) / craftBtns.Count) + 1;
        crntEqp = null;

        updateCraftBtns();
        updateDesTMP();
        showCG(true);
    }

    public void closePnl()
    {
        initPnl();
    }

    public void changeCrntPage(int num)
    {
        crntPage += num;
        if (crntPage < 0) crntPage = maxPage - 1;
        if (crntPage >= maxPage) crntPage = 0;

        updateCraftBtns();
    }

    public void updateCraftBtns()
    {
        for (int i = 0; i < craftBtns.Count; i++)
        {
            int index = crntPage * craftBtns.Count + i;
            if (index < craftList.Count)
            {
                craftBtns[i].setBtn(craftList[index]);
            }
            else
            {
                craftBtns[i].initBtn();
            }
        }
        pageTMP.SetText(string.Format("{0} / {1}", crntPage + 1, maxPage));
    }

    /// <summary>
    /// No selection hides the craft button, as the hire panel does.
    /// </summary>
    public void updateDesTMP()
    {
        if (crntEqp != null)
        {
            mainDesTMP.SetText(crntEqp.getMainDesStr(true));
            subDesTMP.SetText(crntEqp.getSubDesStr(true));
            recipeTMP.SetText(crntEqp.getRecipeStr());
            craftTMP.SetText(string.Format("<sprite=16>{0}\n{1}", crntEqp.craftCost.ToString("N0"), GameMgr.Instance.getLang("ui_craft")));
            craftBtn.gameObject.SetActive(true);
        }
        else
        {
            mainDesTMP.SetText(string.Empty);
            subDesTMP.SetText(string.Empty);
            recipeTMP.SetText(string.Empty);
            craftTMP.SetText(string.Empty);
            craftBtn.gameObject.SetActive(false);
        }
    }

    void craftEqp()
    {
        // canCraft checks materials only, so the craft limit (invLimit, -1 = none) is checked here.
        int count = PlayerMgr.Instance.countEqp(crntEqp);
        if (crntEqp.invLimit >= 0 && count >= crntEqp.invLimit)
        {
            ViewMgr.Instance.showAlartMsg(string.Format("{0} {1}/{2}", GameMgr.Instance.getLang("craftLimit"), count, crntEqp.invLimit), 0.5f);
        }
        else if (!crntEqp.canCraft())
        {
            ViewMgr.Instance.showAlartMsg("<#f40>" + GameMgr.Instance.getLang("ingredients"), 0.5f);
        }
        else if (PlayerMgr.Instance.InvIsFull)
        {
            ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("invIsFull"), 0.5f);
        }
        // Money is taken last: cnsmMoney pays on success and reports a shortage itself.
        else if (PlayerMgr.Instance.cnsmMoney(crntEqp.craftCost, true))
        {
            for (int i = 0; i < crntEqp.craftMatList.Count; i++)
            {
                PlayerMgr.Instance.matNum[crntEqp.craftMatList[i]] -= crntEqp.craftMatQty[i];
            }
            EqpAttr ea = createCraftEqp(EqpData.Instance.GetRow(crntEqp.eqpID));
            // The forge level is only revealed once crafted (getForgeLvStr shows "??" before).
            ea.cLv = GameMgr.tWeightedIndex(new List<float> { 512, 256, 128, 64, 32, 16, 8, 4, 2, 1 }, 0);
            PlayerMgr.Instance.addEqpToInv(ea);

            ViewMgr.Instance.showAlartMsg(string.Format("{0}\n{1}", GameMgr.Instance.getLang("ui_craft"), ea.getEqpName(true, true)), 1f);
            updateDesTMP();
            ViewMgr.Instance.updateInvStats();
            SaveMgr.Instance.safeSave();
        }
    }

    EqpAttr createCraftEqp(EqpDataRow edr)
    {
        EqpAttr ea = new EqpAttr();
        ea.setAttr(edr);
        ea.mLv = edr._maxForgeLv;
        return ea;
    }

    void showCG(bool isOn = true)
    {
        thisCG.alpha = isOn ? 1f : 0f;
        thisCG.blocksRaycasts = isOn;
        gameObject.SetActive(isOn);
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList(craftBtnParent, craftBtns);
    }
}
