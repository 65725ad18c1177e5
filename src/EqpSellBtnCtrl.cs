/*
 * Labels a sell button with its localized verb and price, choosing the text by eqpSellMode, and
 * forwards clicks through OnClick only while the Button is interactable.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EqpSellBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    //Variables===========================================================
    public Button thisBtn;
    public EqpSellMode eqpSellMode;
    public TextMeshProUGUI btnTMP;
    private Subject<Unit> onClickSbj = new Subject<Unit>();
    //UniRx===============================================================
    public IObservable<Unit> OnClick { get { return onClickSbj; } }
    public void OnPointerClick(PointerEventData ped)
    {
        if (thisBtn.interactable == true)
        {
            onClickSbj.OnNext(Unit.Default);
        }
    }
    //Methods=============================================================
    public void initBtn()
    {
        btnTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }
    public void setBtn(int price)
    {
        string tempStr = string.Empty;
        switch (eqpSellMode)
        {
            case EqpSellMode.Money:
                // Money mode has no availability check here, so its label always shows the price
                // in white.
                tempStr = string.Format("{0}\n<sprite=16><#fff>{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("doSell"), price);
                break;
            case EqpSellMode.Mana:
                // When mana conversion is not possible, only sprite 24 and the grey verb appear,
                // and the price argument is ignored by that format.
                tempStr = string.Format(SingletonMonoBehaviour<PlayerMgr>.Instance.CanConvertMana == true ? "{0}\n<sprite=20><#fff>{1}" : "<sprite=24><#888>{0}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("doConvMana"), price);
                break;
        }
        btnTMP.SetText(tempStr);
        gameObject.SetActive(true);
    }
    //=====================================================================
}
