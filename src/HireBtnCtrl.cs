/*
 * Candidate button showing a character's portrait and name. setBtn fills and shows it, initBtn
 * resets it to the empty sprite and hides it, and every click is forwarded through OnClick without
 * any check.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class HireBtnCtrl : MonoBehaviour, IPointerClickHandler
{
    //Variables===========================================================
    public Image charImg;
    public TextMeshProUGUI nameTMP;
    private Subject<Unit> onClickSbj = new Subject<Unit>();
    //UniRx===============================================================
    public IObservable<Unit> OnClick { get { return onClickSbj; } }
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }

    //Methods=============================================================
    public void initBtn()
    {
        nameTMP.SetText(string.Empty);
        charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        gameObject.SetActive(false);
    }
    public void setBtn(CharAttr ca)
    {
        nameTMP.SetText(ca.charName);
        // Uses the character sprite lookup, not the enemy one used by the enemy slots.
        charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getCharSpr(ca.sprID);
        gameObject.SetActive(true);
    }
    //=====================================================================
}
