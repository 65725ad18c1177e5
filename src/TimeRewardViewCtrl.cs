using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;

/// <summary>
/// Shows a reward label, a cost and a time text, and relays rewardBtn clicks through OnClick. The
/// one-argument setView changes only the label, while the three-argument form also stores the cost
/// and fills the texts through updateView. crntCost holds the last cost given, so click handlers
/// can read it.
/// </summary>
public class TimeRewardViewCtrl : MonoBehaviour {
    public TextMeshProUGUI labelTMP;
    public TextMeshProUGUI costTMP;
    public TextMeshProUGUI timeTMP;
    public Button rewardBtn;
    public int crntCost;
    Subject<Unit> onClickSbj = new Subject<Unit>();

    void Start()
    {
        rewardBtn.OnClickAsObservable().Subscribe(x =>
        {
            onClickSbj.OnNext(Unit.Default);
        });
    }

    public void setView(string reward) {
        labelTMP.SetText(reward);
    }

    public void setView(string reward, int cost, string time) {
        crntCost = cost;
        labelTMP.SetText(reward);
        updateView(cost, time);
    }

    public void updateView(int cost, string time) {
        crntCost = cost;
        // The cost is written after a TextMeshPro sprite tag; a cost of 120 becomes
        // "<sprite=17>120".
        costTMP.SetText(string.Format("<sprite=17>{0}", cost));
        timeTMP.SetText(time);
    }
    //Debug用
    public void updateView(string str, int cost, string time) {
        // Writes str as given in place of the formatted cost, but still records cost in crntCost.
        crntCost = cost;
        costTMP.SetText(str);
        timeTMP.SetText(time);
    }

    public IObservable<Unit> OnClick {
        get { return onClickSbj; }
    }
}
