/*
 * Opens the in-app purchase panel and handles the store's purchase results. Three buttons open
 * IAPPnlCtrl, and the purchase button first hides the low-stone prompt panel. A completed purchase
 * maps its product ID to an amount of paid stones, marks hasPurchased and saves through SaveMgr. A
 * failure only logs and shows an alert, and showLeadingPnl refreshes the prompt's localized texts
 * before showing or hiding it.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;

public class IAPMgr : SingletonMonoBehaviour<IAPMgr>
{
    //プレイヤー情報パネル上ボタン
    public IAPPnlCtrl iapPnl;
    public GameObject leadingPnl;
    public TextMeshProUGUI noStoneTMP;
    public TextMeshProUGUI askIAPTMP;
    public Button purchaseBtn;
    public TextMeshProUGUI purchaseTMP;
    public Button headerBtn;
    public Button miscMenuBtn;
    public bool hasPurchased;

    void Start()
    {
        //PlayerBtn
        purchaseBtn.OnClickAsObservable()
            .Subscribe(x => {
                // The prompt panel is hidden before the purchase panel opens over it.
                showLeadingPnl(false);
                iapPnl.setPnl();
            });
        headerBtn.OnClickAsObservable()
            .Subscribe(x => {
                iapPnl.setPnl();
            });
        miscMenuBtn.OnClickAsObservable()
            .Subscribe(x => {
                iapPnl.setPnl();
            });
    }

    //  IAP登録
    public void OnPurchaseComplete(Product product)
    {
        Debug.Log(product.definition.id + ": purchased " );
        // An unlisted ID grants no stones, but hasPurchased is still set and the data is still
        // saved.
        switch(product.definition.id)
        {
            case "scratchtier01":
                PlayerMgr.Instance.addPaidStone(12);
                break;
            case "scratchtier04":
                PlayerMgr.Instance.addPaidStone(48);
                break;
            case "scratchtier08":
                PlayerMgr.Instance.addPaidStone(96);
                break;
            case "scratchtier40":
                PlayerMgr.Instance.addPaidStone(480);
                break;
            case "scratchtier56":
                // This tier grants 1000 stones.
                PlayerMgr.Instance.addPaidStone(1000);
                break;
        }
        hasPurchased = true;
        SaveMgr.Instance.saveIAPdata();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // 処理失敗メッセージを表示
        Debug.Log(product.definition.id + ": purchase failed " );
        ViewMgr.Instance.showAlartMsg("purchase failed.", 0.5f);
    }

    public void showLeadingPnl(bool isOn=true)
    {
        // The texts are refreshed on every call, even when isOn is false and the panel is being
        // hidden.
        noStoneTMP.SetText(GameMgr.Instance.getLang("notEnoughStone"));
        askIAPTMP.SetText(GameMgr.Instance.getLang("askIAP"));
        purchaseTMP.SetText(GameMgr.Instance.getLang("gotoIAP"));
        leadingPnl.SetActive(isOn);
    }
}
