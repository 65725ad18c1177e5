using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UniRx;

/// <summary>
/// Debug/test button; DebugMgr labels it with the name of its action.
/// </summary>
public class DebugBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public TextMeshProUGUI btnTMP;

    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick => onClickSbj;

    public void setBtn(string label)
    {
        btnTMP.SetText(label);
    }

    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
