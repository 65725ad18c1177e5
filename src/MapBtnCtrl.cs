/*
 * A map button that shows a dungeon slot's unlock marks and an optional FoE image, and republishes
 * pointer clicks and hovers as UniRx streams. setBtn hides a slot whose flag is negative and
 * otherwise shows up to three marks. Hovering first plays a punch-scale on the enemy image, then
 * notifies OnEnter subscribers.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class MapBtnCtrl : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
{
    public Image enemyImg, shadowImg, baseImg;// 表示イメージ、影イメージ、背景イメージ
    public TextMeshProUGUI flgTMP;              // 解放条件表記TMP
    private Subject<Unit> onClickSbj = new Subject<Unit>();
    private Subject<Unit> onEnterSbj = new Subject<Unit>();
    public Color baseCol;   // プロパティからあてる用
    private bool hasEnemy;
    public Tween animTwn;

    // 開放1つ目の枠だけ参照してから初期化
    public void initBtn()
    {
        flgTMP.SetText(string.Empty);
        gameObject.SetActive(false);
    }

    // 設定行くときは、
    public void setBtn(int unlockFlg, FoEType foeType)
    {
        // 未開放
        if (unlockFlg < 0)
        {
            initBtn();
        }
        else
        {
            // 開放条件テキストを設定
            hasEnemy = !(foeType == FoEType.None);
            // The sprite is assigned even when there is no FoE, but the image is only activated
            // when hasEnemy is true.
            enemyImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(SingletonMonoBehaviour<DngnMgr>.Instance.getFoESprID(foeType));
            enemyImg.gameObject.SetActive(hasEnemy);
            shadowImg.gameObject.SetActive(hasEnemy);
            string flgStr = string.Empty;
            // Adds one mark per unlock level, capped at three. For example, 2 gives two marks and
            // 5 gives three.
            for (int i = 0; i < 3; i++) { if (i < unlockFlg) flgStr += "<sprite=31>"; }
            flgTMP.SetText(flgStr);
            gameObject.SetActive(true);
        }
    }

    public void animBtn()
    {
        // 敵がいなければ普通に終了
        if (!hasEnemy) return;

        // ダンパン
        if (animTwn != null) animTwn.Kill(true);
        animTwn = enemyImg.transform.DOPunchScale(Vector3.one * 0.5f, 1f, 1, 1f).OnComplete(() =>
        {
            // The scale is restored explicitly after the punch ends.
            enemyImg.transform.localScale = Vector3.one;
        });
    }

    //ダンジョンボタンを押した時の処理をDungeonGameMgrに伝える
    public IObservable<Unit> OnClick { get { return onClickSbj; } }
    public void OnPointerClick(PointerEventData ped) { onClickSbj.OnNext(Unit.Default); }

    //ダンジョンボタンを選択状態にした時  の処理をDungeonGameMgrに伝える
    public IObservable<Unit> OnEnter { get { return onEnterSbj; } }
    public void OnPointerEnter(PointerEventData ped) { animBtn(); onEnterSbj.OnNext(Unit.Default); }
}
