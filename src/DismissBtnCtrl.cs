using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

/// <summary>
/// Dismiss button of the character panel; CharPnlCtrl decides whether the panel opens.
/// </summary>
public class DismissBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick => onClickSbj;

    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
