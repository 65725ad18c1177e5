/*
 * Displays one party member in battle: portrait, health bar, wait bar, level, buff text and
 * equipped skill. setBtn binds a character and fills everything once. updateBtn is then called
 * repeatedly to follow the character's state until it dies. At that point the button greys out and
 * stops updating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;

public class BattleBtnCtrl : MonoBehaviour, IPointerClickHandler {

	public Image charImg;
	public _2dxFX_ColorRGB btnColor;
	public StatsBarCtrl statsBar;

	public GameObject sklPnl;
	public List<Image> sklImg;
	public GameObject darkPnl;
	public TextMeshProUGUI sklTMP;
	public CanvasGroup thisCG;

	public CharAttr crntCA;
	public bool noUpdate;

	public Slider waitBar;
	public TextMeshProUGUI lvTMP;
	public TextMeshProUGUI infoTMP;

	Subject<Unit> onClickSbj = new Subject<Unit>();

	public bool ReadyForAuto { get { return crntCA != null && crntCA.IsAlive && crntCA.HasSklStock; } }

	public void initBtn() {
		crntCA = null;
		charImg.sprite = DBMgr.Instance.emptySpr;
		lvTMP.SetText(string.Empty);
		infoTMP.SetText(string.Empty);
		darkPnl.SetActive(false);
		showBtns(false);
	}

	public void setBtn(CharAttr ca) {
		crntCA = ca;
		noUpdate = false;

		statsBar.setMaxVal(crntCA.getStats(MainStatsType.MHP));
		statsBar.setCrntVal(crntCA.chp, false);
		statsBar.setInfo(crntCA.chp.ToString());

		waitBar.value = 0;
		lvTMP.SetText("Lv " + crntCA.crntLv);

		charImg.sprite = DBMgr.Instance.getCharSpr(crntCA.sprID);
		charImg.color = Color.white;
		// Matches the RectTransform pivot to the sprite's pivot in normalised form, so a 64 by 64
		// sprite pivoted at (32, 0) gets (0.5, 0).
		charImg.GetComponent<RectTransform>().pivot = new Vector2(charImg.sprite.pivot.x / charImg.sprite.rect.width, charImg.sprite.pivot.y / charImg.sprite.rect.height);
		sklPnl.SetActive(true);
		for(int i = 0; i < sklImg.Count; i++) {
			sklImg[i].sprite = DBMgr.Instance.getSklSpr(crntCA.getCrntEqpedASkl().sprID);
		}
		sklTMP.SetText(crntCA.getCrntASklName());
		showBtns();
	}

	public void updateBtn() {
		if(noUpdate) {
			return;
		}

		infoTMP.SetText(crntCA.getBuffStr());

		// A falling wait time tweens down over one battle interval, while a rising one jumps
		// straight to the new value.
		if(waitBar.value > crntCA.waitTime) {
			waitBar.DOValue(crntCA.waitTime, BattleMgr.Instance.btlInterval).SetEase(Ease.OutExpo);
		} else {
			waitBar.value = crntCA.waitTime;
		}
		if(crntCA.IsAlive) {
			statsBar.setCrntVal(crntCA.chp, true);
			statsBar.setInfo(crntCA.chp.ToString());
			// The dark overlay stays on while a skill is queued for this character.
			darkPnl.SetActive(crntCA.HasNextSkl);
		} else {
			statsBar.setCrntVal(crntCA.chp, true);
			statsBar.setInfo("<#888>Dead");
			charImg.DOColor(new Color32(92, 92, 92, 255), 0.4f);
			infoTMP.SetText(string.Empty);
			darkPnl.SetActive(false);
			sklPnl.SetActive(false);
			// Set once death has been drawn, so later calls return at the top.
			noUpdate = true;
		}
	}

	public void showBtns(bool isOn = true) {
		// Hides the button through alpha and raycast blocking rather than by deactivating the
		// object.
		thisCG.alpha = isOn ? 1f : 0f;
		thisCG.blocksRaycasts = isOn;
	}

	public void hideSklPnl() {
		if(sklPnl.activeSelf) {
			sklPnl.SetActive(false);
		}
	}

	public IObservable<Unit> OnClick { get { return onClickSbj; } }

	public void OnPointerClick(PointerEventData ped) {
		onClickSbj.OnNext(Unit.Default);
	}
}
