/*
 * Opens the credit panel from its button, and at Start sets the settings and in-app purchase
 * labels from the current language. setUILang can be called again to relabel them.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// その他メニュー UI管理
/// </summary>
public class MiscMenuPnlCtrl : MonoBehaviour
{
    public GameObject creditPnl;
    public Button creditBtn;

    public TextMeshProUGUI settingsTMP;
    public TextMeshProUGUI iapTMP;

    void Start()
    {
        // クレジットボタンを押した時
        creditBtn.OnClickAsObservable().Subscribe(x =>
        {
            creditPnl.SetActive(true);
        });

        setUILang();
    }

    public void setUILang()
    {
        settingsTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_settings"));
        iapTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("inAppPurchase"));
    }

}
