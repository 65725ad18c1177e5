/*
 * Shows the result of a battle: experience bars and total damage bars for each character, reward
 * and loot text, an optional bonus icon, a deferred alert and a retry button. setPastParty records
 * the party as it was before the fight and draws its starting values. setPnl then compares that
 * party with the current one and animates the bars toward the new values. initPnl clears
 * everything and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;
using System.Linq;

public class BtlResultPnlCtrl : MonoBehaviour {

	public CanvasGroup thisCG;
	public TextMeshProUGUI rewardTMP;
	public TextMeshProUGUI lootTMP;

	public Image foeImg;
	public TextMeshProUGUI foeTMP;

	public Transform totalDmgViewParent;
	public Transform expViewParent;
	public List<TotalDmgViewCtrl> totalDmgViews = new List<TotalDmgViewCtrl>();
	public List<TotalDmgViewCtrl> expViews = new List<TotalDmgViewCtrl>();

	public Button retryBtn;
	public TextMeshProUGUI retryTMP;

	public bool hasAlart = false;
	public List<CharAttr> pastParty = new List<CharAttr>();
	public string alartStr = string.Empty;

	// Use this for initialization
	void Start () {
		retryBtn.OnClickAsObservable().Subscribe(x => {
			// Clears and hides the panel before restarting the same dungeon stage.
			initPnl();
			BattleMgr.Instance.startBattle(DngnMgr.Instance.crntDngnID, DngnMgr.Instance.crntStageID);
		});
		retryTMP.SetText(GameMgr.Instance.getLang("doAgain"));
	}

	public void initPnl() {
		rewardTMP.SetText(string.Empty);
		lootTMP.SetText(string.Empty);
		pastParty.Clear();
		foeImg.gameObject.SetActive(false);
		hasAlart = false;
		alartStr = string.Empty;
		showCG(false);
	}

	public void setPnl(bool canRetry = true) {
		updatePnl();
		// The alert queued by setAlart is shown once and then cleared.
		if(hasAlart){
			ViewMgr.Instance.showAlartMsg(alartStr, 0.5f);
			hasAlart = false;
			alartStr = string.Empty;
		}
		showCG(true);
		retryBtn.gameObject.SetActive(canRetry);
	}

	public void setPastParty(List<CharAttr> party) {
		// Keeps a reference to the given list, so the Clear in initPnl empties the caller's list
		// as well.
		pastParty = party;

		for(int i = 0; i < expViews.Count; i++) {
			expViews[i].initView();
		}
		for(int i = 0; i < pastParty.Count; i++) {
			expViews[pastParty[i].partyPos].setViewForExp(pastParty[i].charName, "Lv " + pastParty[i].crntLv, pastParty[i].crntExp, pastParty[i].nextExp);
		}

		// The party must not be empty, since Max throws on an empty sequence; the largest total is
		// passed to every damage view as its maximum.
		int maxDmg = party.Select(x => x.totalDmg).Max();
		for(int i = 0; i < totalDmgViews.Count; i++) {
			totalDmgViews[i].initView();
		}
		for(int i = 0; i < party.Count; i++) {
			// Damage bars start at 0 and are animated to each character's total in updatePnl.
			totalDmgViews[party[i].partyPos].setView(party[i].charName, 0, maxDmg);
		}
	}

	public void setRewardTMP(string str) {
		rewardTMP.SetText(str);
	}

	public void setLootTMP(string str) {
		lootTMP.SetText(str);
	}

	public void setAlart(string str) {
		alartStr = str;
		hasAlart = true;
	}

	public void setFoeBonus(FoEType foeType, string bonus) {
		foeImg.sprite = DBMgr.Instance.getAssetSpr(DngnMgr.Instance.getFoEIcon(foeType));
		foeImg.gameObject.SetActive(true);
		foeTMP.SetText(string.Format("{0}\n{1}", "FoE Bonus!", bonus));
	}

	public void updatePnl() {
		//현재 유저 파티상황 참조
		List<CharAttr> refParty = PlayerMgr.Instance.referPartyList();

		for(int i = 0; i < refParty.Count; i++) {
			// Compares by index, so pastParty must hold at least as many characters as the current
			// party, in the same order.
			if(pastParty[i].crntLv < refParty[i].crntLv) {
				//Lv up
				expViews[pastParty[i].partyPos].setViewForExp(pastParty[i].charName, string.Format("<#888>Lv {0}</color><#0f0><sprite=11 tint>{1}", pastParty[i].crntLv, refParty[i].crntLv), 0, pastParty[i].nextExp);
			}
			expViews[refParty[i].partyPos].animViewForExp(refParty[i].crntExp, refParty[i].nextExp);
			totalDmgViews[pastParty[i].partyPos].animView(pastParty[i].totalDmg);
		}
	}

	public void closePnl() {
		AudioMgr.Instance.playBGM(0, false);
		initPnl();
	}

	void showCG(bool isOn = true) {
		thisCG.alpha = isOn ? 1f : 0f;
		thisCG.blocksRaycasts = isOn;
		gameObject.SetActive(isOn);
	}

	[ContextMenu("ResetInspector")]
	public void resetInspector() {
		GameMgr.tSetAllChildToList(totalDmgViewParent, totalDmgViews);
		GameMgr.tSetAllChildToList(expViewParent, expViews);
	}
}
