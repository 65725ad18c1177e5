/*
 * Hiring panel. updateHireBtns takes the candidate list from PlayerMgr into tempCharList and shows
 * one button per candidate. Clicking a candidate sets crntCharIndex, and updateCharInfo fills in
 * the portrait, potential text, pSkl skill buttons and hire price. Hiring or rerolling spends
 * money through PlayerMgr, rebuilds the candidates, refreshes the views and saves. crntCharIndex
 * is -1 whenever nothing is selected, and every rebuild resets it to -1.
 */
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class HirePnlCtrl : MonoBehaviour
{
    //Variables===========================================================
    public Transform charBtnParent;
    public Image charImg;
    public TextMeshProUGUI charInfoTMP;
    public Transform pSklBtnParent;
    public Button hireBtn;
    public TextMeshProUGUI hireTMP;
    public Button reloadBtn;
    public TextMeshProUGUI reloadTMP;
    public List<CharBtnCtrl> charBtns = new List<CharBtnCtrl>();
    public List<SklBtnCtrl> pSklBtns = new List<SklBtnCtrl>();
    //임시 리로드 가능 List 유지 변수
    private List<CharAttr> tempCharList = new List<CharAttr>();
    /// <summary>
    /// Any value other than -1 must be a valid index into tempCharList.
    /// </summary>
    private int crntCharIndex = -1;//현재 선택 Index
    //UniRx===============================================================
    private void Start()
    {
        for (int i = 0; i < charBtns.Count; i++)
        {
            int temp = i;
            charBtns[temp].OnClick.Subscribe(x =>
            {
                crntCharIndex = temp;
                updateCharInfo();
            });
        }
        for (int i = 0; i < pSklBtns.Count; i++)
        {
            int temp = i;
            pSklBtns[temp].OnClick.Subscribe(x => 
            {
                // The skill buttons are visible only while a candidate is selected, because
                // pSklBtnParent is hidden otherwise, so crntCharIndex is valid here. Slots past
                // the candidate's skill count do nothing when clicked.
                if (temp < tempCharList[crntCharIndex].pSklList.Count)
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.sklDesPnl.setPnl(tempCharList[crntCharIndex].pSklList[temp].getSklDes(), temp, false);
                }
            });
        }
        hireBtn.OnClickAsObservable().Subscribe(x =>
        {
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.CanHire == true)
            {
                // Money is charged only after CanHire passes; if cnsmMoney returns false, nothing
                // else happens.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(SingletonMonoBehaviour<PlayerMgr>.Instance.getCharHireCost(), true) == true)
                {
                    // hireChar gets the index while it still refers to the list the player chose
                    // from; reloadHireChar replaces the candidates only afterwards.
                    SingletonMonoBehaviour<PlayerMgr>.Instance.hireChar(crntCharIndex);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.reloadHireChar();                    
                    // updateHireBtns resets crntCharIndex to -1, so the following updateCharInfo
                    // clears the detail area instead of showing a candidate that is gone.
                    updateHireBtns();
                    updateCharInfo();
                    updateRelodeBtn();
                    SingletonMonoBehaviour<ViewMgr>.Instance.charMenuPnl.checkBadges();
                    SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                }
            }
            else
            {
                // At the member limit no money is spent, and the alert shows the message together
                // with maxCharNum as the limit.
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(string.Format("{0}\n{1}:{2}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("noMoreMembers"), SingletonMonoBehaviour<GameMgr>.Instance.getLang("limit"), SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharNum), 0.5f);
            }
        });
        reloadBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Rerolling the candidates costs getReloadCost; if the charge fails, the current
            // candidates stay.
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(SingletonMonoBehaviour<PlayerMgr>.Instance.getReloadCost(), true) == true)
            {
                SingletonMonoBehaviour<PlayerMgr>.Instance.reloadHireChar();
                updateHireBtns();
                updateCharInfo();
                SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
            }
        });
    }
    //Methods=============================================================
    public void initPnl()
    {
        crntCharIndex = -1;
        hireBtn.gameObject.SetActive(false);
        pSklBtnParent.gameObject.SetActive(false);
        charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        charInfoTMP.SetText(string.Empty);
        hireTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }
    public void setPnl()
    {
        // initPnl clears the selection and detail views but also deactivates the panel, which the
        // last line turns back on.
        initPnl();
        updateHireBtns();
        updateRelodeBtn();
        gameObject.SetActive(true);
    }
    public void closePnl()
    {
        initPnl();
    }
    //=====
    public void updateHireBtns()
    {
        // The selection is dropped because an old index may not match the new list.
        crntCharIndex = -1;
        tempCharList = SingletonMonoBehaviour<PlayerMgr>.Instance.referHireCharList();
        for (int i = 0; i < charBtns.Count; i++)
        {
            // Buttons beyond the number of candidates are cleared and hidden; for example, 3
            // candidates and 5 buttons leave buttons 3 and 4 hidden.
            if (i < tempCharList.Count)
            {
                charBtns[i].setBtn(tempCharList[i]);
                charBtns[i].gameObject.SetActive(true);
            }
            else
            {
                charBtns[i].initBtn();
                charBtns[i].gameObject.SetActive(false);
            }
        }
    }

    //=====
    public void updateCharInfo()
    {
        if (crntCharIndex != -1)
        {
            hireBtn.gameObject.SetActive(true);
            charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getCharSpr(tempCharList[crntCharIndex].sprID);
            charInfoTMP.SetText(tempCharList[crntCharIndex].getPotentialStr());

            for (int i = 0; i < pSklBtns.Count; i++)
            {
                string sklID = string.Empty;
                string sklName = "<#888>---";
                // Slots past the candidate's skill count get an empty ID and a grey "---" label.
                if (i < tempCharList[crntCharIndex].pSklList.Count)
                {
                    sklID = tempCharList[crntCharIndex].pSklList[i].sklUID;
                    sklName = tempCharList[crntCharIndex].pSklList[i].getSklName();
                }
                pSklBtns[i].setBtn(sklID, sklName);
            }
            // The N0 format adds digit grouping with no decimals; for example, 12500 shows as
            // "12,500" under an English culture.
            hireTMP.SetText(string.Format("<sprite=16>{0}\n{1}", SingletonMonoBehaviour<PlayerMgr>.Instance.getCharHireCost().ToString("N0"), SingletonMonoBehaviour<GameMgr>.Instance.getLang("doHire")));
            updateRelodeBtn();
            pSklBtnParent.gameObject.SetActive(true);
        }
        else
        {
            hireBtn.gameObject.SetActive(false);
            charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
            charInfoTMP.SetText(string.Empty);
            pSklBtnParent.gameObject.SetActive(false);
        }
    }
    //=====
    public void updateRelodeBtn()
    {
        reloadTMP.SetText(string.Format("<size=80%><sprite=16>{0}</size>\n{1}", SingletonMonoBehaviour<PlayerMgr>.Instance.getReloadCost().ToString("N0"), SingletonMonoBehaviour<GameMgr>.Instance.getLang("reload")));
    }
    //=====

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // Both button lists are filled from the children of their parents.
        GameMgr.tSetAllChildToList(charBtnParent, charBtns);
        GameMgr.tSetAllChildToList(pSklBtnParent, pSklBtns);
    }
    //=====================================================================
}
