/*
 * Runs the inventory menu and its summary panel. Start subscribes each menu button to a ViewMgr
 * action: it opens the inventory in View or Unknown mode, the craft panel, or the multi-select
 * panel in BreakEqp mode. The update button shows a short alert and asks ViewMgr to refresh the
 * stats. updateInvStatsPnl reads PlayerMgr to write the item total against capacity and the
 * unknown count, and to toggle the unknown badge. It then fills three groups of bar views, each
 * scaled to its own largest value. resetInspector rebuilds the three view lists from their parent
 * transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class InvMenuPnlCtrl : MonoBehaviour {
    public Button               invBtn;
    public Button               unknownBtn;
    public Button               craftBtn;
    public Button               bulkSellBtn;
    public Button               updateBtn;
    public TextMeshProUGUI      invStatsTMP;
    public Transform            eqpQtyViewParent;
    public TextMeshProUGUI      rarityTotalTMP;
    public Transform            rarityQtyViewParent;
    public TextMeshProUGUI      matQtyTMP;
    public Transform            matQtyViewParent;
    public BadgeCtrl            unknownBadge;

    [Space(10f)]
    public List<EqpQtyViewCtrl>      eqpQtyViews = new List<EqpQtyViewCtrl>();
    public List<EqpQtyViewCtrl>      rarityQtyViews = new List<EqpQtyViewCtrl>();
    public List<EqpQtyViewCtrl>      matQtyViews = new List<EqpQtyViewCtrl>();
    public List<TextMeshProUGUI>     menuBtnTMPs = new List<TextMeshProUGUI>();

    private void Start() {
        invBtn.OnClickAsObservable().Subscribe(x => {
            ViewMgr.Instance.showInvPnl(InvPnlMode.View);
        });
        unknownBtn.OnClickAsObservable().Subscribe(x => {
            ViewMgr.Instance.showInvPnl(InvPnlMode.Unknown);
        });
        craftBtn.OnClickAsObservable().Subscribe(x => {
            ViewMgr.Instance.craftPnl.setPnl();
        });
        bulkSellBtn.OnClickAsObservable().Subscribe(x => {
            ViewMgr.Instance.multiSelPnl.setPnl(MultiSelMode.BreakEqp);
        });
        updateBtn.OnClickAsObservable().Subscribe(x => {
            ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("updateInvStats"), 0.5f);
            ViewMgr.Instance.updateInvStats();
        });
        // Labels are written once at start; after a language change setUILang must be called
        // again.
        setUILang();
    }
    public void updateInvStatsPnl() {
        int unknownCnt = PlayerMgr.Instance.eqpList.Count(x => x.isUnknown);
        // Uses >= so a count above capacity is also shown in the highlight colour.
        bool isMax = (PlayerMgr.Instance.eqpList.Count >= PlayerMgr.Instance.maxInvCap);
        var invTotal = isMax ? $"<#f40>{PlayerMgr.Instance.eqpList.Count}</color>"
                             : $"{PlayerMgr.Instance.eqpList.Count}";
        invStatsTMP.SetText($"<gradient=MainGold>{GameMgr.Instance.getLang("ui_invStats")}</gradient>\n<style=Label>{GameMgr.Instance.getLang("ui_totalEqp")}</style> {invTotal} <style=Label>/{PlayerMgr.Instance.maxInvCap} ({GameMgr.Instance.getLang("unknown")}:{unknownCnt})</style>");
        unknownBadge.showBadge(unknownCnt > 0);
        var invQtyValue = PlayerMgr.Instance.getInvStats();
        // Scaling to the largest entry makes that bar full; with counts [3, 6, 0] each view gets
        // max 6 and its own count, so the bars show 3/6, 6/6 and 0/6.
        var invMaxNum = invQtyValue.Max();
        // Loops over the views, so getInvStats must return at least eqpQtyViews.Count values; LINQ
        // Max also throws if the array is empty.
        for (int i = 0; i < eqpQtyViews.Count; i++) {
            eqpQtyViews[i].setView(invMaxNum, invQtyValue[i]);
        }
        var invRarityValue = PlayerMgr.Instance.getRarityTotal();
        var invRarityMaxNum = invRarityValue.Max();
        for (int i = 0; i < rarityQtyViews.Count; i++) {
            rarityQtyViews[i].setView(invRarityMaxNum, invRarityValue[i]);
        }
        var matQtyMaxNum = PlayerMgr.Instance.matNum.Max();
        // This loop is bounded by matNum.Length rather than by the view count, so matQtyViews
        // needs at least as many entries as matNum.
        for (int i = 0; i < PlayerMgr.Instance.matNum.Length; i++) {
            matQtyViews[i].setView(matQtyMaxNum, PlayerMgr.Instance.matNum[i]);
        }
    }
    public void setUILang() {
        // Indexes 0 to 3 must match the button order inv, unknown, craft, bulk sell, and the list
        // needs at least four entries.
        menuBtnTMPs[0].SetText(GameMgr.Instance.getLang("ui_inv"));
        menuBtnTMPs[1].SetText(GameMgr.Instance.getLang("ui_unknown"));
        menuBtnTMPs[2].SetText(GameMgr.Instance.getLang("ui_craft"));
        menuBtnTMPs[3].SetText(GameMgr.Instance.getLang("ui_bulkSell"));
        rarityTotalTMP.SetText(GameMgr.Instance.getLang("ui_totalRarity"));
        matQtyTMP.SetText(GameMgr.Instance.getLang("ui_qtyMat"));
    }

    /// <summary>
    /// Runs from the component's context menu in the editor, so after the children change the lists
    /// can be refilled without dragging each view in by hand.
    /// </summary>
    [ContextMenu("ResetInspector")]
    public void resetInspector() {
        GameMgr.tSetAllChildToList(eqpQtyViewParent, eqpQtyViews);
        GameMgr.tSetAllChildToList(rarityQtyViewParent, rarityQtyViews);
        GameMgr.tSetAllChildToList(matQtyViewParent, matQtyViews);
    }
}
