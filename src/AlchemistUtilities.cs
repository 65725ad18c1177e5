/*
 * Two clickable skill-slot cells that show a skill's sprite and an "Lv" label, and pass pointer
 * clicks to subscribers through a UniRx Subject exposed as OnClick. initBtn blanks a cell and
 * setBtn fills it from an ASklAttr. The selection cell also keeps the shown attribute and an
 * equipped marker, and only emits clicks while it is filled.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;
using Google2u;
using UniRx;

#region Cell
public class ASklEqpBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public UnityEngine.UI.Image sklImg;
    public TextMeshProUGUI lvTMP;
    /// <summary>
    /// Subject behind OnClick; each click pushes one Unit to whoever subscribed.
    /// </summary>
    private UniRx.Subject<UniRx.Unit> onClickSbj = new UniRx.Subject<UniRx.Unit>();
    public UniRx.IObservable<UniRx.Unit> OnClick { get { return this.onClickSbj; } }

    public void initBtn()
    {
        this.sklImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        this.sklImg.gameObject.SetActive(false);

        this.lvTMP.SetText(string.Empty);
    }


    public void setBtn(ASklAttr asa)
    {
        this.sklImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getSklSpr(asa.sprID);
        this.sklImg.gameObject.SetActive(true);

        this.lvTMP.SetText("Lv " + asa.sklLv);
    }

    #region Event System
    /// <summary> 마우스를 클릭했을때 호출 </summary>
    public void OnPointerClick(PointerEventData ped)
    {
        this.onClickSbj.OnNext(Unit.Default);
    }
    #endregion
}
#endregion


#region Cell
public class ASklSelBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    public UnityEngine.UI.Image sklImg;
    public TextMeshProUGUI lvTMP;
    public GameObject eqpImg;
    private UniRx.Subject<UniRx.Unit> onClickSbj = new UniRx.Subject<UniRx.Unit>();

    public UniRx.IObservable<UniRx.Unit> OnClick { get { return this.onClickSbj; } }

    public ASklAttr crntASklAttr;

    public void initBtn()
    {
        this.sklImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        this.sklImg.gameObject.SetActive(false);

        this.lvTMP.SetText(string.Empty);
        this.eqpImg.SetActive(false);

        // Cleared so that OnPointerClick ignores clicks on an empty cell.
        this.crntASklAttr = null;
    }


    public void setBtn(ASklAttr asa, bool isEqped)
    {
        // Kept so the click handler can tell a filled cell from an empty one; it is public, so
        // OnClick subscribers can read which skill was clicked.
        this.crntASklAttr = asa;

        this.sklImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getSklSpr(asa.sprID);
        this.sklImg.gameObject.SetActive(true);

        this.lvTMP.SetText("Lv " + asa.sklLv);
        this.eqpImg.SetActive(isEqped);
    }

    #region Event System
    /// <summary> 마우스를 클릭했을때 호출 </summary>
    public void OnPointerClick(PointerEventData ped)
    {
        if (crntASklAttr != null)
        {
            this.onClickSbj.OnNext(Unit.Default);
        }
    }
    #endregion
}
#endregion
