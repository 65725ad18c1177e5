/*
 * An inventory slot button bound to one EqpAttr. setBtn shows the item's name and, unless
 * noLockIcon is set, an equipped marker when the item has an owner and a lock marker when it is
 * locked. initBtn clears the slot and hides it, while emptyBtn clears it but keeps it visible with
 * placeholder text. Pointer enter and click are passed on as OnEnter and OnClick, and subscribers
 * read crntEqp to find which item was used.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class InvBtnCtrl : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler {
    public TextMeshProUGUI   nameTMP;
    public GameObject        eqpImg;
    public GameObject        lockImg;
    public bool              noLockIcon = false;

    [HideInInspector]
    public EqpAttr crntEqp;

    private Subject<Unit>   onClickSbj = new Subject<Unit>();
    private Subject<Unit>   onEnterSbj = new Subject<Unit>();

    //_ ----------------------------------
    public void initBtn() {
        crntEqp = null;
        nameTMP.SetText(string.Empty);
        eqpImg.SetActive(false);
        lockImg.SetActive(false);
        gameObject.SetActive(false);
    }
    public void setBtn(EqpAttr eqp) {
        crntEqp = eqp;
        nameTMP.SetText(eqp.getEqpName(true, true));
        // With noLockIcon set, the markers keep whatever state they had, which after initBtn or
        // emptyBtn is off.
        if (!noLockIcon) {
            eqpImg.SetActive(eqp.HasOwner);
            lockImg.SetActive(eqp.isLocked);
        }
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Clears the item and its markers and shows the given text, leaving visibility unchanged.
    /// </summary>
    public void emptyBtn(string str) {
        crntEqp = null;
        nameTMP.SetText(str);
        eqpImg.SetActive(false);
        lockImg.SetActive(false);
    }

    //_ ----------------------------------
    public IObservable<Unit> OnClick => onClickSbj;
    public IObservable<Unit> OnEnter => onEnterSbj;
    public void OnPointerEnter(PointerEventData ped) { onEnterSbj.OnNext(Unit.Default); }
    public void OnPointerClick(PointerEventData ped) {
        onClickSbj.OnNext(Unit.Default);
    }
}
