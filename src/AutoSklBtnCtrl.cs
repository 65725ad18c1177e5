/*
 * A clickable image that reports pointer clicks through an observable and swaps between two asset
 * sprites to show an on or off state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UnityEngine.EventSystems;

public class AutoSklBtnCtrl : MonoBehaviour, IPointerClickHandler {

	public Image btnImg;

	Subject<Unit> onClickSbj = new Subject<Unit>();

	public void setBtn(bool isOn) {
		if(isOn) {
			btnImg.sprite = DBMgr.Instance.getAssetSpr(71);
		} else {
			btnImg.sprite = DBMgr.Instance.getAssetSpr(70);
		}
	}

	public IObservable<Unit> OnClick { get { return onClickSbj; } }

	public void OnPointerClick(PointerEventData ped) {
		onClickSbj.OnNext(Unit.Default);
	}
}
