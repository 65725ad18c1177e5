/*
 * Runs the battle screen. It places enemy and party characters on buttons by their party position,
 * refreshes them on request, plays attack, hit and flash animations, and keeps a short scrolling
 * log. Clicking a party button queues that character's skill. The speed, auto and exit buttons
 * forward to the battle manager, and the speed and auto buttons then show the manager's resulting
 * state. initPnl clears both character lists and all buttons and hides the panel; setPnl fills the
 * panel and shows it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;

public class BattlePnlCtrl : MonoBehaviour {

	public TextMeshProUGUI dngnInfoTMP;
	public Image dngnBgImg;
	public List<EnemyViewCtrl> enemyBtns = new List<EnemyViewCtrl>();
	public List<BattleBtnCtrl> playerBtns = new List<BattleBtnCtrl>();
	string[] logStrs = new string[5];

	public BtlSpdBtnCtrl spdBtn;
	public AutoSklBtnCtrl autoSklBtn;
	public Button exitBtn;

	public TextMeshProUGUI logTMP;
	public TextMeshProUGUI timeTMP;
	public List<CharAttr> enemyList = new List<CharAttr>();
	public List<CharAttr> partyList = new List<CharAttr>();
	public Transform vanguardBtnParent;
	public Transform rearguardBtnParent;
	public CanvasGroup skipPnl;

	public string crntStageName = string.Empty;

	// Use this for initialization
	void Start () {
		for(int i = 0; i < playerBtns.Count; i++) {
			int temp = i;
			// Each party button queues the skill of whichever character is bound to that button
			// index.
			playerBtns[temp].OnClick.Subscribe(x => {
				useSkl(temp);
			});
		}

		spdBtn.OnClick.Subscribe(x => {
			BattleMgr.Instance.skipBattle();
			// The button shows the manager's state after the toggle instead of flipping its own
			// look.
			spdBtn.setBtn(BattleMgr.Instance.isSkipped);
		});

		autoSklBtn.OnClick.Subscribe(x => {
			BattleMgr.Instance.autoBattle();
			autoSklBtn.setBtn(BattleMgr.Instance.isAuto);
		});

		exitBtn.OnClickAsObservable().Subscribe(x => {
			BattleMgr.Instance.stopBattle(false, false, true);
		});
	}

	public void initPnl() {
		partyList.Clear();
		enemyList.Clear();
		for(int i = 0; i < enemyBtns.Count; i++) {
			enemyBtns[i].initBtn();
		}
		for(int i = 0; i < playerBtns.Count; i++) {
			playerBtns[i].initBtn();
		}
		timeTMP.SetText(string.Empty);
		gameObject.SetActive(false);
	}

	public void setPnl(string stageName, Sprite bg, List<CharAttr> enemy, List<CharAttr> player) {
		crntStageName = stageName;
		updatePnl();
		dngnBgImg.sprite = bg;
		setPlayer(player);
		setEnemy(enemy);
		clearLog();
		spdBtn.setBtn(BattleMgr.Instance.isSkipped);
		gameObject.SetActive(true);
	}

	public void updatePnl() {
		// Shows the stage name on the first line, then the current floor enlarged and the floor
		// count in grey, as in 3/10.
		dngnInfoTMP.SetText(string.Format("{0}\n<size=200%>{1}</size><#888>/{2}", crntStageName, BattleMgr.Instance.crntFloorNum, BattleMgr.Instance.maxFloorNum));
	}

	public void setEnemy(List<CharAttr> enemy) {
		enemyList.Clear();
		enemyList.AddRange(enemy);
		for(int i = 0; i < enemyBtns.Count; i++) {
			enemyBtns[i].initBtn();
		}
		for(int i = 0; i < enemyList.Count; i++) {
			// Buttons are chosen by partyPos, not list order, so a foe at position 2 fills the
			// third button wherever it sits in the list.
			enemyBtns[enemyList[i].partyPos].setBtn(enemyList[i]);
		}
	}

	public void setPlayer(List<CharAttr> player) {
		// Appends without clearing; partyList is emptied only in initPnl, so initPnl has to run
		// before each setPnl.
		partyList.AddRange(player);
		for(int i = 0; i < playerBtns.Count; i++) {
			playerBtns[i].initBtn();
		}
		for(int i = 0; i < partyList.Count; i++) {
			playerBtns[partyList[i].partyPos].setBtn(partyList[i]);
		}
	}

	public void updateEnemy(int pos = -1) {
		// -1 refreshes every listed character; any other value refreshes only that button.
		if(pos == -1) {
			for(int i = 0; i < enemyList.Count; i++) {
				enemyBtns[enemyList[i].partyPos].updateBtn();
			}
		} else {
			enemyBtns[pos].updateBtn();
		}
	}

	public void updatePlayer(int pos = -1) {
		if(pos == -1) {
			for(int i = 0; i < partyList.Count; i++) {
				playerBtns[partyList[i].partyPos].updateBtn();
			}
		} else {
			playerBtns[pos].updateBtn();
		}
	}

	public void useSkl(int index) {
		// Queues the skill, hides the skill strip, then refreshes the button so the dark overlay
		// appears.
		playerBtns[index].crntCA.setNextSkl();
		playerBtns[index].hideSklPnl();
		updatePlayer(index);
	}

	public void animEnemy(int pos, ActorAnim anim, float duration) {
		switch(anim) {
			case ActorAnim.Attack:
				// One bounce of 12 units downward; afterwards the image is put back at the origin
				// in case the punch left an offset.
				enemyBtns[pos].enemyImg.transform.DOPunchPosition(Vector3.down * 12, duration, 1).OnComplete(() => {
					enemyBtns[pos].enemyImg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
				});
			break;
			case ActorAnim.TakeDmg:
				enemyBtns[pos].enemyImg.transform.DOPunchPosition(Vector3.right * 6, duration, 10).OnComplete(() => {
					enemyBtns[pos].enemyImg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
				});
			break;
			case ActorAnim.Flash:
				doEnemyFlash(pos, duration);
			break;
			case ActorAnim.Defeat:
			break;
		}
	}

	public void animPlayer(int pos, ActorAnim anim, float duration) {
		switch(anim) {
			case ActorAnim.Attack:
				// Moves the whole button rather than only the portrait, and leaves it wherever the
				// punch ends.
				playerBtns[pos].transform.DOPunchPosition(Vector3.up * 12, duration, 1).OnComplete(() => {
				});
			break;
			case ActorAnim.TakeDmg:
				playerBtns[pos].charImg.transform.DOPunchPosition(Vector3.right * 6, duration, 10).OnComplete(() => {
					playerBtns[pos].charImg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
				});
			break;
			case ActorAnim.Flash:
				doPlayerFlash(pos, duration);
			break;
		}
	}

	public void updateTotalTime(int crnt, int limit) {
		timeTMP.SetText(string.Format("{0}/{1}", crnt, limit));
	}

	public void closePnl() {
		initPnl();
	}

	public void Log(string str) {
		// Shifts every line down one slot and drops the fifth, so the newest message is on top; a
		// sixth call pushes out the first.
		for(int i = logStrs.Length - 1;i > 0 ;i --) {
			logStrs[i] = logStrs[i - 1];
		}
		logStrs[0] = str;
		logTMP.SetText(string.Join("\n", logStrs));
	}

	public void clearLog() {
		for (int i = 0; i < logStrs.Length; i++) {
			logStrs[i] = string.Empty;
		}
		logTMP.SetText(string.Empty);
	}

	public void showSkipPnl(bool isOn = true) {
		// Finishes any running fade first, so an earlier fade-in cannot carry on after the panel
		// is hidden.
		skipPnl.DOComplete();
		skipPnl.blocksRaycasts = isOn;
		skipPnl.gameObject.SetActive(isOn);
		if(isOn) {
			skipPnl.DOFade(1f, 0.4f);
		} else {
			skipPnl.alpha = 0f;
		}
	}

	void changePlayerCol(int pos, Vector3 col) {
		playerBtns[pos].btnColor._ColorR = col.x;
		playerBtns[pos].btnColor._ColorG = col.y;
		playerBtns[pos].btnColor._ColorB = col.z;
	}

	void changeEnemyCol(int pos, Vector3 col) {
		enemyBtns[pos].enemyColor._ColorR = col.x;
		enemyBtns[pos].enemyColor._ColorG = col.y;
		enemyBtns[pos].enemyColor._ColorB = col.z;
	}

	public Sequence playerFlashSeq;
	void doPlayerFlash(int pos, float duration) {
		// Three intervals take 0.75 of duration, with the final colour reset at 0.75.
		float durQuarter = duration * 0.25f;
		// Completing the previous sequence runs its remaining callbacks, so a flash cut short
		// still ends on the zero colour. One sequence is shared by all party buttons.
		playerFlashSeq?.Kill(true);
		playerFlashSeq = DOTween.Sequence()
			.AppendCallback(() => changePlayerCol(pos, Vector3.one * 0.5f))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changePlayerCol(pos, Vector3.zero))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changePlayerCol(pos, Vector3.one * 0.5f))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changePlayerCol(pos, Vector3.zero))
			.OnComplete(()=> {
			});
		playerFlashSeq.Play();
	}

	public Sequence enemyFlashSeq;
	void doEnemyFlash(int pos, float duration) {
		float durQuarter = duration * 0.25f;
		// Uses the same timing as the party flash: with a duration of 0.8, the colours change at
		// 0, 0.2, 0.4 and 0.6.
		enemyFlashSeq?.Kill(true);
		enemyFlashSeq = DOTween.Sequence()
			.AppendCallback(() => changeEnemyCol(pos, Vector3.one * 0.5f))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changeEnemyCol(pos, Vector3.zero))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changeEnemyCol(pos, Vector3.one * 0.5f))
			.AppendInterval(durQuarter)
			.AppendCallback(() => changeEnemyCol(pos, Vector3.zero))
			.OnComplete(()=> {
			});
		enemyFlashSeq.Play();
	}

	[ContextMenu("ResetInspector")]
	public void resetInspector() {
		// Vanguard children come first and rearguard children are appended, so partyPos indexes
		// across both rows in that order.
		GameMgr.tSetAllChildToList(vanguardBtnParent, playerBtns);
		GameMgr.tAddAllChildToList(rearguardBtnParent, playerBtns);
	}
}
