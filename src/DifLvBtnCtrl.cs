using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

/// <summary>
/// Difficulty button of the labo menu. A locked button still reports clicks, so the menu can say
/// why nothing changed.
/// </summary>
public class DifLvBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public GameObject isOnImg;
    public GameObject lockImg;

    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick => onClickSbj;

    public void setBtn(bool isSelected, bool isLocked)
    {
        isOnImg.SetActive(isSelected);
        lockImg.SetActive(isLocked);
    }

    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
