/*
 * Shows one character's level, name and portrait in a clickable slot, with an optional formation
 * marker and equipped-skill info controlled by showForm and showEqp. initBtn blanks the slot and
 * sets crntCA to null, while setBtn fills the slot from a CharAttr and stores it in crntCA. Click
 * handlers can then use crntCA to tell an empty slot from an occupied one. Clicks are only passed
 * on through OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UniRx;

public class CharBtnCtrl : MonoBehaviour, IPointerClickHandler {

	public Image charImg;
    public TextMeshProUGUI lvTMP;
    public TextMeshProUGUI nameTMP;

    public TextMeshProUGUI eqpTMP;
    public Image sklImg;

    public Image formImg;
    public bool showForm = false;
    public bool showEqp = false;

    Subject<Unit> onClickSbj = new Subject<Unit>();
    public IObservable<Unit> OnClick { get { return onClickSbj; } }

    public CharAttr crntCA = null;

    public void initBtn() {
        crntCA = null;
        lvTMP.SetText(string.Empty);
        nameTMP.SetText(string.Empty);
        charImg.sprite = DBMgr.Instance.emptySpr;
        // The optional widgets are touched only when their flag is set, so their references can
        // stay unassigned while the flag is false.
        if(showForm) {
            formImg.sprite = DBMgr.Instance.emptySpr;
            formImg.gameObject.SetActive(false);
        }
        if(showEqp) {
            eqpTMP.SetText(string.Empty);
            sklImg.sprite = DBMgr.Instance.emptySpr;
        }
    }
    public void setBtn(CharAttr ca) {
        crntCA = ca;
        lvTMP.SetText("Lv " + ca.crntLv);
        nameTMP.SetText(ca.charName);
        charImg.sprite = DBMgr.Instance.getCharSpr(ca.sprID);
        // The pivot is turned into a 0..1 ratio from the sprite's pixel pivot. For example, pivot
        // (32,0) on a 64x128 rect gives (0.5,0), so differently framed portraits anchor at the
        // same point.
        charImg.GetComponent<RectTransform>().pivot = new Vector2(
            charImg.sprite.pivot.x / charImg.sprite.rect.width,
            charImg.sprite.pivot.y / charImg.sprite.rect.height);
        if(showForm) {
            // IsFront is checked first, so a character reporting both front and rear gets the
            // front marker.
            if(ca.IsFront) {
                formImg.sprite = DBMgr.Instance.getAssetSpr(27);
                formImg.gameObject.SetActive(true);
            } else if(ca.IsRear) {
                formImg.sprite = DBMgr.Instance.getAssetSpr(28);
                formImg.gameObject.SetActive(true);
            } else {
                formImg.sprite = DBMgr.Instance.emptySpr;
                formImg.gameObject.SetActive(false);
            }
        }
        if(showEqp) {
            eqpTMP.SetText(ca.getEqpStr());
            sklImg.sprite = DBMgr.Instance.getSklSpr(ca.getCrntEqpedASkl().sprID);
        }
    }

	public void OnPointerClick(PointerEventData ped) {
        onClickSbj.OnNext(Unit.Default);
	}

}
