/*
 * Purchase panel that only sets localized text. setPnl writes the description and the same
 * "doPurchase" label on every purchase entry, then shows the panel. initPnl and closePnl hide it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class IAPPnlCtrl : MonoBehaviour
{
    //Variables===========================================================
    public CanvasGroup thisCG;
    public TextMeshProUGUI desTMP;
    public List<TextMeshProUGUI> purchaseTMP = new List<TextMeshProUGUI>();
    //Methods=============================================================
    public void initPnl()
    {
        showCG(false);
    }
    public void setPnl()
    {
        desTMP.SetText("<sprite=17>" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("canBuyStone"));
        for (int i = 0; i < purchaseTMP.Count; i++)
        {
            purchaseTMP[i].SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("doPurchase"));
        }
        showCG(true);
    }
    private void showCG(bool isOn = true)
    {
        // Hides through alpha, stops raycasts and also deactivates the object, so a hidden panel
        // takes no input.
        thisCG.alpha = isOn == true ? 1 : 0;
        thisCG.blocksRaycasts = isOn;
        gameObject.SetActive(isOn);
    }
    public void closePnl()
    {
        initPnl();
    }
    //=====================================================================
}
