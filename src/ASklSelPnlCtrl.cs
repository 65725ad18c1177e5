/*
 * Shows the current character's active skills as pages of selection buttons. Clicking a button
 * selects its skill and fills the icon and both description texts. Equipping applies the
 * selection, refreshes the character panel, closes the panel and saves. Reinforcing rerolls the
 * selected skill's modifier in place. setPnl clears the selection before showing the panel, and
 * the arrow buttons wrap around the page count set by the last updateASklSelBtns call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;

public class ASklSelPnlCtrl : MonoBehaviour {

	public Image sklImg;
	public TextMeshProUGUI LdesTMP;
	public TextMeshProUGUI RdesTMP;
	public Button eqpBtn;
	public TextMeshProUGUI eqpTMP;
	public Button reinforceBtn;

	public Transform aSklSelBtnParent;

	public Button LBtn;
	public Button RBtn;
	public TextMeshProUGUI pageTMP;
	ASklAttr crntASkl;
	public int crntPage;
	public int maxPage;

	public List<ASklSelBtnCtrl> aSklSelBtns = new List<ASklSelBtnCtrl>();

	// Use this for initialization
	void Start () {
		for(int i = 0; i < aSklSelBtns.Count; i++) {
			// The index is copied so each subscription keeps its own value instead of sharing the
			// loop variable.
			int temp = i;
			aSklSelBtns[temp].OnClick.Subscribe(x => {
				updateSklDesTMP(aSklSelBtns[temp].crntASklAttr);
			});
		}

		eqpBtn.OnClickAsObservable().Subscribe(x => {
			PlayerMgr.Instance.changeCrntCharASklTo(crntASkl);
			ViewMgr.Instance.updateCharPnl();
			closePnl();
			SaveMgr.Instance.safeSave();
		});

		reinforceBtn.OnClickAsObservable().Subscribe(x => {
			// setPnl leaves no skill selected until a button is clicked.
			if(crntASkl == null) {
				return;
			}
			crntASkl.rerollSklMod();
			updateSklDesTMP(crntASkl);
		});

		LBtn.OnClickAsObservable().Subscribe(x => {
			changeCrntPage(-1);
		});

		RBtn.OnClickAsObservable().Subscribe(x => {
			changeCrntPage(1);
		});
		eqpTMP.SetText(GameMgr.Instance.getLang("doEqp"));
	}

	public void initPnl() {
		gameObject.SetActive(false);
	}

	public void setPnl() {
		sklImg.sprite = DBMgr.Instance.emptySpr;
		LdesTMP.SetText(string.Empty);
		RdesTMP.SetText(string.Empty);
		crntASkl = null;
		updateASklSelBtns();
		gameObject.SetActive(true);
	}

	public void closePnl() {
		initPnl();
	}

	public void updateASklSelBtns() {
		List<ASklAttr> asaList = PlayerMgr.Instance.referCrntCharASklList(crntPage, aSklSelBtns.Count);
		int eqpedNum = PlayerMgr.Instance.mCrntChar.crntEqpedASkl;
		for(int i = 0; i < aSklSelBtns.Count; i++) {
			if(i < asaList.Count) {
				// A button is marked equipped when its absolute index matches: with 4 buttons on
				// page 1, button 2 stands for index 6.
				aSklSelBtns[i].setBtn(asaList[i], eqpedNum == i + crntPage * aSklSelBtns.Count);
			} else {
				aSklSelBtns[i].initBtn();
			}
		}
		// This is ceiling division: 9 skills over 4 buttons gives 8 / 4 + 1 = 3 pages, and an
		// empty list still gives 1 page.
		maxPage = (PlayerMgr.Instance.mCrntChar.aSklList.Count - 1) / aSklSelBtns.Count + 1;
		pageTMP.SetText(string.Format("{0} / {1}", crntPage + 1, maxPage));
	}

	public void updateSklDesTMP(ASklAttr asa) {
		crntASkl = asa;
		sklImg.sprite = DBMgr.Instance.getSklSpr(asa.sprID);
		LdesTMP.SetText(asa.getLDesStr());
		RdesTMP.SetText(asa.getRDesStr());
	}

	public void changeCrntPage(int num) {
		crntPage += num;
		if(crntPage < 0) {
			crntPage = maxPage - 1;
		}
		if(crntPage >= maxPage) {
			crntPage = 0;
		}
		updateASklSelBtns();
	}

	[ContextMenu("ResetInspector")]
	public void resetInspector() {
		GameMgr.tSetAllChildToList(aSklSelBtnParent, aSklSelBtns);
	}
}
