/*
 * A menu with a root view and child panels. Each button in Btns opens the CanvasGroup at the same
 * index in CGs and shows the back button, which returns to the root. Btns and CGs are matched only
 * by position. Start and OnEnable both reset to the root.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class MenuPnlCtrl : MonoBehaviour
{
    // ChoichBtn
    public Button backBtn;
    public List<Button> Btns = new List<Button>();
    public CanvasGroup MenuCG;
    public Transform btnParent;

    // CG
    public List<CanvasGroup> CGs = new List<CanvasGroup>();
    public Transform cgParent;

    public virtual void Start()
    {
        // チョイスボタンを押した時
        for (int i = 0; i < Btns.Count; i++)
        {
            // Copying the index gives each handler its own value, instead of the loop's final one.
            var temp = i;
            Btns[temp].OnClickAsObservable().Subscribe(x =>
            {
                showCG(temp);
            });
        }

        // 戻るボタンを押した時
        backBtn.OnClickAsObservable().Subscribe(x =>
        {
            showMenuCG();
        });

        // 初期設定
        showMenuCG();
    }

    /// <summary>
    /// True shows the root group. Either way, the back button and every child panel are hidden, so
    /// passing false hides everything.
    /// </summary>
    public void showMenuCG(bool isOn = true)
    {
        MenuCG.interactable = isOn;
        MenuCG.alpha = isOn ? 1.0f : 0.0f;
        MenuCG.gameObject.SetActive(isOn);
        // 戻るボタン
        showBackBtn(false);
        // 多分必要ない処理
        for (int i = 0; i < CGs.Count; i++)
        {
            hideCG(i);
        }
    }

    // 対象CG表示
    public void showCG(int index)
    {
        // Indexが有効値だった時
        if (index >= 0 && CGs.Count > index)
        {
            // メニュー全体を非表示に
            showMenuCG(false);
            // 戻るボタンは表示
            showBackBtn();
            for (int i = 0; i < CGs.Count; i++)
            {
                // index一緒なら全面表示
                if (i == index)
                {
                    CGs[index].interactable = true;
                    CGs[index].alpha = 1.0f;
                    CGs[index].gameObject.SetActive(true);
                }
                else
                {
                    // indexと違っていて、すでに表示されていたら消す
                    if (CGs[i].interactable)
                    {
                        hideCG(i);
                    }
                }
            }
        }
    }

    public void hideCG(int index)
    {
        // Indexが有効値だった時
        if (index >= 0 && CGs.Count > index)
        {
            CGs[index].interactable = false;
            CGs[index].alpha = 0.0f;
            CGs[index].gameObject.SetActive(false);
        }
    }

    // 戻るボタン
    public void showBackBtn(bool isOn = true) { backBtn.gameObject.SetActive(isOn); }

    /// <summary>
    /// The menu is reset to the root whenever it is enabled, so it always reopens on the root.
    /// </summary>
    public void OnEnable() { showMenuCG(); }


    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // Refills both lists from the children of the two parents. The resulting order decides
        // which button opens which panel.
        GameMgr.tSetAllChildToList<Button>(btnParent, Btns);
        GameMgr.tSetAllChildToList<CanvasGroup>(cgParent, CGs);
    }

}
