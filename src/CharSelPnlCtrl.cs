/*
 * Shows the player's heroes in pages of charBtns.Count buttons and routes a click by crntMode.
 * Stats opens the hero detail panel. Form puts the hero into the party, saves and closes. Rebirth
 * makes the hero current and opens the rebirth panel. setPnl stores the mode and redraws, and the
 * arrow buttons page with wrap-around.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class CharSelPnlCtrl : MonoBehaviour
{
    public Transform charBtnParent;
    public Button LBtn;
    public Button RBtn;
    public TextMeshProUGUI pageTMP;

    /// <summary>
    /// Zero-based page. setPnl does not reset it, so reopening keeps the last page.
    /// </summary>
    public int crntPage = 0;
    public int maxPage = 0;

    public CharSelMode crntMode;

    public List<CharBtnCtrl> charBtns = new List<CharBtnCtrl>();

    private void Start()
    {
        for (int i = 0; i < charBtns.Count; ++i)
        {
            int temp = i;
            charBtns[temp].OnClick.Subscribe(x => {
                // Buttons cleared by initBtn are expected to have no hero, so clicks on them are
                // ignored.
                if(charBtns[temp].crntCA != null)
                {
                    switch (crntMode)
                    {
                        case CharSelMode.Stats:
                            ViewMgr.Instance.charPnl.setPnl(charBtns[temp].crntCA);
                            break;
                        case CharSelMode.Form:
                            PlayerMgr.Instance.setCharToParty(charBtns[temp].crntCA);
                            ViewMgr.Instance.updateFormation();
                            closePnl();
                            SaveMgr.Instance.safeSave();
                            break;
                        case CharSelMode.Rebirth:
                            PlayerMgr.Instance.mCrntChar = charBtns[temp].crntCA;
                            ViewMgr.Instance.rebirthPnl.setPnl();
                            break;
                    }
                }
            });
        }

        LBtn.OnClickAsObservable().Subscribe(x => { changeCrntPage(-1); updateCharBtns(); });
        RBtn.OnClickAsObservable().Subscribe(x => { changeCrntPage(1); updateCharBtns(); });
    }

    public void initPnl()
    {
        gameObject.SetActive(false);
    }

    public void setPnl(CharSelMode mode)
    {
        crntMode = mode;
        updateCharBtns();
        gameObject.SetActive(true);
    }

    public void closePnl()
    {
        initPnl();
    }

    public void updateCharBtns()
    {
        List<CharAttr> charList = new List<CharAttr>();
        int charCount = PlayerMgr.Instance.charList.Count;
        switch (crntMode)
        {
            case CharSelMode.Form:
            case CharSelMode.Stats:
            default:
                // PlayerMgr returns the heroes of page crntPage, taking charBtns.Count heroes per
                // page.
                charList = PlayerMgr.Instance.referCharList(crntPage, charBtns.Count);
                break;

            case CharSelMode.Rebirth:
                charList = PlayerMgr.Instance.referCharListCanRebirth(crntPage, charBtns.Count);
                // In Rebirth mode, the page count uses only the heroes that can be reborn.
                charCount = PlayerMgr.Instance.charList.Count(x => PlayerMgr.Instance.canRebirth(x));
                break;
        }

        for (int i = 0; i < charBtns.Count; ++i)
        {
            if (i < charList.Count)
            {
                charBtns[i].setBtn(charList[i]);
            }
            else
            {
                // Buttons past the page's heroes are cleared.
                charBtns[i].initBtn();
            }
        }

        // The page count is a ceiling division over the mode's hero list, so Rebirth mode counts
        // only the heroes who can be reborn. For example, 9 heroes on 4 buttons gives (9-1)/4+1 = 3
        // pages. With no heroes the count is 0, so the label reads "1 / 0".
        if (charCount == 0)
        {
            maxPage = 0;
        }
        else
        {
            maxPage = ((charCount - 1) / charBtns.Count) + 1;
        }
        pageTMP.SetText(string.Format("{0} / {1}", crntPage + 1, maxPage));
    }

    /// <summary>
    /// Page with wrap-around. When maxPage is 0, the page stays 0. maxPage is taken from the last
    /// refresh, so it may be out of date.
    /// </summary>
    public void changeCrntPage(int num)
    {
        // Example: with 3 pages, going left from page 0 gives 2, and going right from page 2 gives
        // 0.
        crntPage += num;
        if(crntPage < 0)
        {
            crntPage = Mathf.Max(maxPage - 1, 0);
        }

        if(crntPage >= maxPage)
        {
            crntPage = 0;
        }

        updateCharBtns();
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // Editor context-menu action that refills charBtns from the children of charBtnParent.
        GameMgr.tSetAllChildToList<CharBtnCtrl>(charBtnParent, charBtns);
    }
}
