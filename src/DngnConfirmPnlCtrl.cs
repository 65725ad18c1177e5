using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

/// <summary>
/// Stage card of DngnMgr.crntDngnID/crntStageID: engage fights it, reward-only is offered once the
/// stage has no enemy left (isActive).
/// </summary>
public class DngnConfirmPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;
    public TextMeshProUGUI desTMP;
    public Button engageBtn;
    public TextMeshProUGUI engageTMP;
    public Button rewardOnlyBtn;
    public TextMeshProUGUI rewardOnlyTMP;

    private void Start()
    {
        engageBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Like retry: the panels close first, startBattle itself refuses an empty party.
            DngnMgr.Instance.showDngnSelPnl(false);
            BattleMgr.Instance.startBattle(DngnMgr.Instance.crntDngnID, DngnMgr.Instance.crntStageID);
        });
        rewardOnlyBtn.OnClickAsObservable().Subscribe(x =>
        {
            DngnMgr.Instance.showDngnSelPnl(false);
            BattleMgr.Instance.getRewardOnly(DngnMgr.Instance.crntDngnID, DngnMgr.Instance.crntStageID);
        });
    }

    public void initPnl()
    {
        desTMP.SetText(string.Empty);
        showCG(false);
    }

    public void setPnl(string desc, bool isActive, int energy)
    {
        desTMP.SetText(desc);
        engageTMP.SetText(string.Format("Battle\n<size=75%><style=Label>EN</style> {0}</size>", energy));
        rewardOnlyTMP.SetText("Reward Only");
        rewardOnlyBtn.gameObject.SetActive(isActive);
        showCG(true);
    }

    public void closePnl()
    {
        initPnl();
    }

    void showCG(bool isOn = true)
    {
        thisCG.alpha = isOn ? 1f : 0f;
        thisCG.blocksRaycasts = isOn;
        gameObject.SetActive(isOn);
    }
}
