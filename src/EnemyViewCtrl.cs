/*
 * Drives one enemy slot. setBtn binds a CharAttr, shows its sprite, level and name, and starts an
 * idle scale tween. updateBtn then tints the sprite by remaining HP, or plays a one-time fade-out
 * once the enemy is dead. initBtn empties and hides the slot. Clicks on the slot are pushed
 * through the OnClick stream, and the noUpdate flag keeps the death fade from running more than
 * once until setBtn clears it for the next enemy.
 */
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnemyViewCtrl : MonoBehaviour, IPointerClickHandler
{
    //Variables===========================================================
    public CanvasGroup thisCG;
    public Image enemyImg;
    public Image shadowImg;
    public TextMeshProUGUI lvTMP;
    public TextMeshProUGUI infoTMP;
    public _2dxFX_ColorRGB enemyColor;
    public CharAttr crntCA;
    /// <summary>
    /// Set when the death fade starts so later updateBtn calls leave the slot alone; only setBtn
    /// clears it.
    /// </summary>
    public bool noUpdate;
    private Subject<Unit> onClickSbj = new Subject<Unit>();
    //UniRx===============================================================
    public IObservable<Unit> OnClick { get { return onClickSbj; } }
    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }

    //Methods=============================================================
    public void initBtn()
    {
        crntCA = null;
        // Finishes any running tween on the image, such as the death fade, so its completion
        // callback runs now instead of landing later on a reused slot.
        enemyImg.DOComplete();
        enemyImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        scaleEnemyImage(false);
        lvTMP.SetText(string.Empty);
        infoTMP.SetText(string.Empty);

        showBtns(false);
    }
    public void setBtn(CharAttr ca)
    {
        crntCA = ca;
        noUpdate = false;
        enemyImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getEnemySpr(crntCA.sprID);
        enemyImg.color = Color.white;
        scaleEnemyImage(true);
        string tempStr = "Lv {0}\n<size=80%>{1}";
        // At crntExp 40 or more, the whole label is prefixed with a TextMeshPro colour tag so
        // level and name are drawn in that colour.
        if (crntCA.crntExp >= 40)
        {
            tempStr = "<#f40>" + tempStr;
        }
        lvTMP.SetText(string.Format(tempStr, crntCA.crntLv, crntCA.charName));
        showBtns(true);
    }
    //=====
    public void scaleEnemyImage(bool isOn)
    {
        if (isOn == true)
        {
            enemyImg.transform.localScale = Vector3.one;
            // The Y scale swings between 1 and 0.95 forever (loops -1, yoyo). A random duration of
            // 0.9 to 1 s and a random start delay of 0 to 1 s keep several slots from moving in
            // step.
            enemyImg.transform.DOScaleY(0.95f, UnityEngine.Random.Range(0.9f, 1f)).SetDelay(UnityEngine.Random.value).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        else
        {
            // The looping tween is killed first, otherwise it would keep overwriting the scale
            // reset on the next line.
            enemyImg.transform.DOKill();
            enemyImg.transform.localScale = Vector3.one;
        }
    }
    //=====
    public void updateBtn()
    {
        if (noUpdate == true)
        {
            return;
        }

        if (crntCA.IsAlive == true)
        {
            infoTMP.SetText(crntCA.getBuffStr());
            // Red stays at 1 while green and blue follow the HP rate, so the sprite moves from
            // white towards red as the rate falls; for example, a rate of 0.25 gives (1, 0.25,
            // 0.25).
            enemyImg.color = new Color(1, crntCA.getHpRate(), crntCA.getHpRate());
        }
        else
        {
            enemyImg.color = Color.red;
            // Fades from opaque red to transparent red over 0.8 s, then swaps in the empty sprite
            // and restores white so the slot is ready to be reused.
            enemyImg.DOColor(new Color32(255, 0, 0, 0), 0.8f).OnComplete(() =>
            {
                enemyImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
                enemyImg.color = Color.white;
            });
            infoTMP.SetText(string.Empty);
            noUpdate = true;
        }
    }
    //=====
    public void showBtns(bool isOn = true)
    {
        // Hides through the CanvasGroup so the object stays active, and turns off raycast blocking
        // so a hidden slot gets no clicks.
        thisCG.alpha = isOn == true ? 1 : 0;
        thisCG.blocksRaycasts = isOn;
    }
    //=====================================================================
}
