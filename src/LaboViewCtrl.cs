/*
 * Wraps one lab upgrade entry. setView fills its two labels and enables or disables its button,
 * and each button click is passed on through the OnClick observable as a Unit event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class LaboViewCtrl : MonoBehaviour
{
    public Button laboBtn;
    public TextMeshProUGUI laboTMP;
    public TextMeshProUGUI costTMP;

    private Subject<Unit> onClickSbj = new Subject<Unit>();

    void Start()
    {
        laboBtn.OnClickAsObservable().Subscribe(x =>
        {
            onClickSbj.OnNext(Unit.Default);
        });
    }

    public void setView(string laboStr, string cost, bool lockBtn=false)
    {
        laboTMP.SetText(laboStr);
        costTMP.SetText(cost);
        laboBtn.interactable = !lockBtn;
    }

    public IObservable<Unit> OnClick
    {
        get { return onClickSbj; }
    }
}
