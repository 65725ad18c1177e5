/*
 * A selectable skill button whose on state lives only in the active flag of isOnImg. initBtn
 * clears and hides it, and setBtn names and shows it. A click only fires OnClick and never changes
 * IsOn, so subscribers must set it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class InheritBtnCtrl : MonoBehaviour, IPointerClickHandler {
    public GameObject           isOnImg;
    public TextMeshProUGUI      sklNameTMP;

    private Subject<Unit>       onClickSbj = new Subject<Unit>();

    /// <summary>
    /// Reads and writes isOnImg's own active flag, so the marker and the state cannot disagree.
    /// </summary>
    public bool IsOn {
        get => isOnImg.activeSelf;
        set => isOnImg.SetActive(value);
    }

    //_ ----------------------------------
    public void initBtn() {
        IsOn = false;
        sklNameTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }
    public void setBtn(string str) {
        sklNameTMP.SetText(str);
        gameObject.SetActive(true);
    }

    //_ ----------------------------------
    public IObservable<Unit> OnClick => onClickSbj;
    /// <summary>
    /// Emits a bare Unit; subscribers that need to know which button was clicked must capture it
    /// themselves.
    /// </summary>
    public void OnPointerClick(PointerEventData ped) {
        onClickSbj.OnNext(Unit.Default);
    }
}
