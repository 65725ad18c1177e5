using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

/// <summary>
/// Confirmation before PlayerMgr.mCrntChar leaves; its equipment goes back to the inventory.
/// </summary>
public class DismissPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;
    public Image charImg;
    public TextMeshProUGUI desTMP;
    public Button confirmBtn;
    public Button closeBtn;

    private void Start()
    {
        confirmBtn.OnClickAsObservable().Subscribe(x => dismissChar());
        closeBtn.OnClickAsObservable().Subscribe(x => closePnl());
    }

    public void initPnl()
    {
        charImg.sprite = DBMgr.Instance.emptySpr;
        desTMP.SetText(string.Empty);
        showCG(false);
    }

    public void setPnl()
    {
        CharAttr ca = PlayerMgr.Instance.mCrntChar;
        charImg.sprite = DBMgr.Instance.getCharSpr(ca.sprID);
        desTMP.SetText(string.Format("{0}\nLv {1}\n\nDismiss?", ca.charName, ca.crntLv));
        showCG(true);
    }

    public void closePnl()
    {
        initPnl();
    }

    void dismissChar()
    {
        CharAttr ca = PlayerMgr.Instance.mCrntChar;
        // Unequipping clears each item's owner, so the items stay in the inventory free.
        for (int i = 0; i < ca.eqpList.Length; i++)
        {
            ca.removeEqpByIndex(i);
        }
        PlayerMgr.Instance.partyList.Remove(ca);
        PlayerMgr.Instance.charList.Remove(ca);

        closePnl();
        // closePnl of the character panel refreshes the formation and clears mCrntChar.
        ViewMgr.Instance.charPnl.closePnl();
        ViewMgr.Instance.charSelPnl.updateCharBtns();
        SaveMgr.Instance.safeSave();
    }

    void showCG(bool isOn = true)
    {
        thisCG.alpha = isOn ? 1f : 0f;
        thisCG.blocksRaycasts = isOn;
        gameObject.SetActive(isOn);
    }
}
