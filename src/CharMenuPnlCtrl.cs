/*
 * Wires up the character menu: party slot buttons, formation mode, member list, hiring, rebirth,
 * badges and labels. Start subscribes each button once. A party slot click reads crntMode, which
 * the form button sets to Form and the dark overlay resets to Stats. Depending on the mode, the
 * click either opens formation selection for that slot through PlayerMgr.mCrntPos or shows the
 * slot's character. updatePartyBtns redraws the slots from the party list, and checkBadges
 * recomputes badge visibility from player state.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UniRx.Triggers;
using TMPro;

public class CharMenuPnlCtrl : MonoBehaviour {

    public Button formBtn, charBtn;
    public Button hireBtn, rebirthBtn;
	public List<CharBtnCtrl> partyBtns = new List<CharBtnCtrl>();
	public Button darkImg;
	public BadgeCtrl hireBadge, formBadge, rebirthBadge;
	public Transform vanguardBtnParent, rearguardBtnParent;
    public List<TextMeshProUGUI> menuBtnTMPs = new List<TextMeshProUGUI>();

    public CharSelMode crntMode = CharSelMode.Stats;

    void Start() {
    	// Party Btns
        for(int i = 0; i < partyBtns.Count; i++) {
            // This copy of i gives each closure its own slot index instead of the loop variable's
            // final value.
            int temp = i;
            partyBtns[temp].OnClick.Subscribe((x) => {
                switch(crntMode) {
                    case CharSelMode.Form:
                        PlayerMgr.Instance.mCrntPos = temp;
                        ViewMgr.Instance.showCharSelPnl(CharSelMode.Form);
                        break;
                    default:
                    // Outside Form mode, an occupied slot opens its character panel, while an
                    // empty slot still goes to formation selection for that position.
                    if(partyBtns[temp].crntCA != null) {
                        ViewMgr.Instance.charPnl.setPnl(partyBtns[temp].crntCA);
                    } else {
                        PlayerMgr.Instance.mCrntPos = temp;
                        ViewMgr.Instance.showCharSelPnl(CharSelMode.Form);
                    }
                        break;
                }
            });
        }
        // Form Btn
        formBtn.OnClickAsObservable().Subscribe((x) => {
            crntMode = CharSelMode.Form;
            // The overlay also works as the exit from Form mode, because its own click handler
            // restores Stats and hides it.
            darkImg.gameObject.SetActive(true);
        });
        // Dark Btn
        darkImg.OnClickAsObservable().Subscribe((x) => {
            crntMode = CharSelMode.Stats;
            darkImg.gameObject.SetActive(false);
        });
        // Char Btn
        charBtn.OnClickAsObservable().Subscribe((x) => {
            // With no characters, an alert lasting 0.5 is shown instead of the selection panel.
            if(PlayerMgr.Instance.charList.Count > 0) {
                ViewMgr.Instance.showCharSelPnl(CharSelMode.Stats);
            } else {
                ViewMgr.Instance.showAlartMsg(
                    GameMgr.Instance.getLang("noMember"), 0.5f);
            }
        });
        // Hire Btn
        hireBtn.OnClickAsObservable().Subscribe((x) => {
            ViewMgr.Instance.hirePnl.setPnl();
        });
        // Rebirth Btn
        rebirthBtn.OnClickAsObservable().Subscribe((x) => {
            ViewMgr.Instance.showCharSelPnl(CharSelMode.Rebirth);
        });
        // Init UI
        setUILang();
    }

    public void updatePartyBtns() {
        List<CharAttr> cas = PlayerMgr.Instance.referPartyList();
        // Every slot is blanked first, so slots whose member has left the party do not keep old
        // data.
        for(int i = 0; i < partyBtns.Count; i++) {
            partyBtns[i].initBtn();
        }
        for(int i = 0; i < cas.Count; i++) {
            // Slots are picked by partyPos, not by list order, so each partyPos must be a valid
            // index into partyBtns.
            partyBtns[cas[i].partyPos].setBtn(cas[i]);
        }
    }
    public void showHireBadge(bool isOn = true) {
        hireBadge.showBadge(isOn);
    }
    public void showFormBadge(bool isOn = true) {
        formBadge.showBadge(isOn);
    }
    public void showRebirthBadge(bool isOn = true) {
        rebirthBadge.showBadge(isOn);
    }
    /// <summary>
    /// The hire badge needs fewer than 6 characters and enough money; with cost 100 and moneyNum
    /// 100 it shows, because the test is &lt;=. The form badge shows when there are characters but
    /// the party is empty.
    /// </summary>
    public void checkBadges() {
        // Hire
        showHireBadge(
            (PlayerMgr.Instance.charList.Count < 6)
            && (PlayerMgr.Instance.getCharHireCost() <= PlayerMgr.Instance.moneyNum)
        );
        // Form
        showFormBadge(
            (PlayerMgr.Instance.charList.Count > 0)
            && (PlayerMgr.Instance.partyList.Count == 0)
        );
        // Rebirth
        showRebirthBadge(PlayerMgr.Instance.HasRebirthChar);
    }

    public void setUILang() {
        // Labels are tied to indices 0 to 3, so menuBtnTMPs must hold at least four entries in
        // this order.
        menuBtnTMPs[0].SetText(GameMgr.Instance.getLang("ui_form"));
        menuBtnTMPs[1].SetText(GameMgr.Instance.getLang("ui_member"));
        menuBtnTMPs[2].SetText(GameMgr.Instance.getLang("ui_hire"));
        menuBtnTMPs[3].SetText(GameMgr.Instance.getLang("ui_rebirth"));
    }

    [ContextMenu("ResetInspector")]
	public void resetInspector() {
        // This runs from the Inspector context menu. The vanguard parent is read before the
        // rearguard one, which sets the order of partyBtns that partyPos indexes into.
        GameMgr.tSetAllChildToList<CharBtnCtrl>(vanguardBtnParent, partyBtns);
        GameMgr.tAddAllChildToList<CharBtnCtrl>(rearguardBtnParent, partyBtns);
	}
}
