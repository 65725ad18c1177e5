using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

/// <summary>
/// Dungeon select: the 12 stage buttons of DngnMgr.crntDngnID, paging through unlocked dungeons.
/// A stage button opens its confirm panel through DngnMgr.mapBtnPressed.
/// </summary>
public class DngnSelPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;
    public Image dngnImg;
    public TextMeshProUGUI dngnNameTMP;
    public TextMeshProUGUI compFlagTMP;
    public Button LBtn;
    public Button RBtn;
    public DngnConfirmPnlCtrl confirmPnl;

    public Transform mapBtnParent;
    // index = stageID
    public List<MapBtnCtrl> mapBtns = new List<MapBtnCtrl>();

    private void Start()
    {
        for (int i = 0; i < mapBtns.Count; i++)
        {
            int temp = i;
            mapBtns[temp].OnClick.Subscribe(x => DngnMgr.Instance.mapBtnPressed(temp));
        }

        LBtn.OnClickAsObservable().Subscribe(x => changeDngn(-1));
        RBtn.OnClickAsObservable().Subscribe(x => changeDngn(1));
    }

    public void initPnl()
    {
        confirmPnl.initPnl();
        showCG(false);
    }

    public void setPnl(int dngnID)
    {
        confirmPnl.initPnl();
        updateDngnSelPnl(dngnID);
        showCG(true);
    }

    public void closePnl()
    {
        initPnl();
    }

    /// <summary>
    /// -1 refreshes the dungeon shown now.
    /// </summary>
    public void updateDngnSelPnl(int dngnID)
    {
        if (dngnID >= 0) DngnMgr.Instance.crntDngnID = dngnID;
        int d = DngnMgr.Instance.crntDngnID;

        dngnImg.sprite = DBMgr.Instance.getBgSpr(d);
        dngnNameTMP.SetText(string.Format("<gradient=SH>{0}</gradient> <style=Label>{1}%</style>", DngnMgr.Instance.getDngnName(d), DngnMgr.Instance.getDngnSearchRate(d).ToString("N0")));
        compFlagTMP.SetText(DngnMgr.Instance.getCompFlagStr(d, true));

        for (int i = 0; i < mapBtns.Count; i++)
        {
            mapBtns[i].setBtn(DngnMgr.Instance.dngnList[d].stageUnlockFlg[i], DngnMgr.Instance.dngnList[d].getEnemyType(i));
        }
    }

    /// <summary>
    /// Steps past either end do nothing; an existing locked dungeon shows a message, as changeIdleDngnID does.
    /// </summary>
    void changeDngn(int num)
    {
        int next = DngnMgr.Instance.crntDngnID + num;
        if (num > 0 ? DngnMgr.Instance.nextDngnIsUnlocked() : DngnMgr.Instance.dngnIsUnlocked(next))
        {
            // A stage chosen in the old dungeon no longer applies.
            DngnMgr.Instance.crntStageID = -1;
            confirmPnl.initPnl();
            updateDngnSelPnl(next);
        }
        else if (next >= 0 && next < DngnMgr.Instance.dngnList.Count)
        {
            ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("notUnlocked"), 0.5f);
        }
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
        GameMgr.tSetAllChildToList(mapBtnParent, mapBtns);
    }
}
