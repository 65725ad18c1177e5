/*
 * Fills and shows the idle-search panel for the dungeon DngnMgr reports as the current idle one.
 * setPnl sets that dungeon's background and the two beside it (IDs one lower and one higher),
 * writes localized labels and refreshes the time before it activates the object. updatePnl has
 * DngnMgr recompute its idle info before reading idleTime, so the text and the bar show the same
 * fresh value.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IdleInfoPnlCtrl : MonoBehaviour {
    public TextMeshProUGUI      idleTimeTMP;
    public Slider               idleTimeBar;
    public Image                idleDngnImg;
    public Image                LImg;
    public Image                RImg;
    public TextMeshProUGUI      quickSearchTMP;
    public TextMeshProUGUI      collectLootTMP;
    public TextMeshProUGUI      timeRewardTMP;
    public TextMeshProUGUI      crntIdleDngnTMP;

    [Space(10f)]
    public List<IdleRewardViewCtrl> idleRewardViews = new List<IdleRewardViewCtrl>();

    //_ ----------------------------------
    public void initPnl() {
        idleTimeTMP.SetText(string.Empty);
        // The bar shows idleTime divided by 60, so it is full once idleTime reaches 240 * 60 =
        // 14400.
        idleTimeBar.maxValue = 240f;
        idleTimeBar.value = 0f;
    }
    //_ 게임 슬립 정보 팝업을 띄우는 함수.  //* State 바뀌지 않음.
    public void setPnl() {
        idleDngnImg.sprite = DBMgr.Instance.getBgSpr(DngnMgr.Instance.crntIdleDngnID);
        // Neighbour IDs are not range-checked here; getBgSpr receives crntIdleDngnID - 1 and + 1
        // as they are.
        LImg.sprite = DBMgr.Instance.getBgSpr(DngnMgr.Instance.crntIdleDngnID - 1);
        RImg.sprite = DBMgr.Instance.getBgSpr(DngnMgr.Instance.crntIdleDngnID + 1);
        crntIdleDngnTMP.SetText($"<style=Label>{GameMgr.Instance.getLang("searching")}</style>\n<gradient=SH>{DngnMgr.Instance.getDngnName(DngnMgr.Instance.crntIdleDngnID)}</gradient>");
        quickSearchTMP.SetText(GameMgr.Instance.getLang("quickSearch"));
        collectLootTMP.SetText(GameMgr.Instance.getLang("doCollectLoot"));
        timeRewardTMP.SetText(GameMgr.Instance.getLang("otherReward"));
        // Refreshing before SetActive means the panel never appears with the previous time.
        updatePnl();
        gameObject.SetActive(true);
    }
    public void hidePnl() {
        gameObject.SetActive(false);
    }
    public void updatePnl(bool withAnim = false) {
        DngnMgr.Instance.updateIdleInfo();
        idleTimeTMP.SetText(DngnMgr.Instance.tGetTimeStr(DngnMgr.Instance.idleTime, false));
        if (withAnim) {
            // Tweens the bar to the new value over 0.4 seconds instead of jumping there, as the
            // else branch does.
            idleTimeBar.DOValue(DngnMgr.Instance.idleTime / 60, 0.4f);
        } else {
            idleTimeBar.value = DngnMgr.Instance.idleTime  / 60;
        }
    }
}
