/*
 * Labels a forge or enchant button with its localized verb and a price, choosing the text by
 * eqpForgeMode, and forwards clicks through OnClick only while the Button is interactable.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EqpForgeBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    //Variables===========================================================
    public Button thisBtn;
    public EqpForgeMode eqpForgeMode;
    public TextMeshProUGUI btnTMP;
    private Subject<Unit> onClickSbj = new Subject<Unit>();
    //UniRx===============================================================
    public IObservable<Unit> OnClick { get { return onClickSbj; } }
    public void OnPointerClick(PointerEventData ped)
    {
        // A non-interactable button still gets the pointer event, but this check keeps it from
        // emitting a click.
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
        switch (eqpForgeMode)
        {
            case EqpForgeMode.Forge:
                // If forging is possible, the label is the verb, a line break, a price icon and
                // the price in white; for example, price 300 gives "<verb>\n<sprite=16><#fff>300".
                // Otherwise it shows a different sprite and the verb in grey, and the price goes
                // unused.
                tempStr = string.Format(SingletonMonoBehaviour<PlayerMgr>.Instance.CanForge == true ? "{0}\n<sprite=16><#fff>{1}" : "<sprite=24><#888>{0}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("doForge"), price);
                break;
            case EqpForgeMode.Enchant:
                tempStr = string.Format(SingletonMonoBehaviour<PlayerMgr>.Instance.CanEnchant == true ? "{0}\n<sprite=20><#fff>{1}" : "<sprite=24><#888>{0}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("doReroll"), price);
                break;
        }
        btnTMP.SetText(tempStr);
        gameObject.SetActive(true);
    }
    //=====================================================================
}
