using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class SklBtnCtrl : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
	public TextMeshProUGUI nameTMP;
	public string crntSklID;

	Subject<Unit> onClickSbj = new Subject<Unit>();
    Subject<Unit> onEnterSbj = new Subject<Unit>();

	public void setBtn(string sklID, string sklName)
	{
        crntSklID = sklID;

        nameTMP.SetText(sklName);
	}

	/// <summary>
	/// 버튼 클릭시 플로우
	/// </summary>
	public IObservable<Unit> OnClick
	{
		get { return onClickSbj; }
	}

    public IObservable<Unit> OnEnter
    {
        get { return onEnterSbj; }
    }

    public void OnPointerEnter(PointerEventData ped)
    {
        onEnterSbj.OnNext(Unit.Default);
    }

    public void OnPointerClick(PointerEventData ped)
	{
		onClickSbj.OnNext(Unit.Default);
	}
}
