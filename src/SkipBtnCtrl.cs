using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class SkipBtnCtrl : MonoBehaviour, IPointerClickHandler
{
	public TextMeshProUGUI btnTMP;

	Subject<Unit> onClickSbj = new Subject<Unit>();

	public void setBtn(string str)
	{
		btnTMP.SetText(str);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// 버튼 클릭시 플로우
	/// </summary>
	public IObservable<Unit> OnClick
	{
		get { return onClickSbj; }
	}

	public void OnPointerClick(PointerEventData ped)
	{
		onClickSbj.OnNext(Unit.Default);
	}
}
