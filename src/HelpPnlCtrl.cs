/*
 * Paged help viewer. setPnl always opens at page 0, and the left and right buttons step one page
 * with wrap-around. Each page's text comes from the localization row "tutorial" plus the page
 * number, in the current language.
 */
using Google2u;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class HelpPnlCtrl : MonoBehaviour
{
    //Variables===========================================================
    public TextMeshProUGUI helpTMP;
    public UnityEngine.UI.Button LBtn;
    public UnityEngine.UI.Button RBtn;
    public TextMeshProUGUI pageTMP;
    public int crntPage;
    /// <summary>
    /// The rows read are tutorial0 through tutorial(maxPage-1); the page label shows 1 to maxPage.
    /// </summary>
    public int maxPage = 5;
    //UniRx===============================================================
    private void Start()
    {
        LBtn.OnClickAsObservable().Subscribe(x => 
        {
            changeCrntPage(-1);
        });
        RBtn.OnClickAsObservable().Subscribe(x =>
        {
            changeCrntPage(1);
        });
    }
    //Methods=============================================================
    public void initPnl()
    {
        gameObject.SetActive(false);
    }
    public void setPnl()
    {
        crntPage = 0;
        updateHelpTMP();
        gameObject.SetActive(true);
    }
    public void closePnl()
    {
        initPnl();
    }
    //=====
    public void updateHelpTMP()
    {
        helpTMP.SetText(LangData.Instance.GetRow("tutorial" + crntPage)._lang[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()]);
        // Page numbers are shown from 1, so crntPage 0 with the default maxPage reads "1 / 5".
        pageTMP.SetText(string.Format("{0} / {1}", crntPage + 1, maxPage));
    }
    public void changeCrntPage(int num)
    {
        crntPage += num;
        // Wrap-around: stepping left from page 0 goes to maxPage-1 (4 by default), and stepping
        // right from the last page goes back to 0.
        if (crntPage < 0)
        {
            crntPage = maxPage - 1;
        }
        if (crntPage >= maxPage)
        {
            crntPage = 0;
        }
        updateHelpTMP();
    }
    //=====================================================================
}
