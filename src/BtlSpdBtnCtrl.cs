/*
 * A two-state button: setBtn swaps the sprite and shows "x2" only when on, and clicks are passed
 * on through OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class BtlSpdBtnCtrl : MonoBehaviour, IPointerClickHandler {

    public Image btnImg;
    public TextMeshProUGUI spdTMP;
    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick { get { return onClickSbj; } }

    public void setBtn(bool isOn) {
        if(isOn) {
            btnImg.sprite = DBMgr.Instance.getAssetSpr(15);
            spdTMP.SetText("x2");
        } else {
            btnImg.sprite = DBMgr.Instance.getAssetSpr(14);
            spdTMP.SetText(string.Empty);
        }
    }

    /// <summary>
    /// The button keeps no on/off state of its own; each click only emits one Unit, and a caller
    /// has to call setBtn to change the look.
    /// </summary>
    public void OnPointerClick(PointerEventData ped) {
        onClickSbj.OnNext(Unit.Default);
    }

}
