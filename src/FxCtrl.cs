using UnityEngine;
using UniRx;
using DG.Tweening;

/// <summary>
/// One effect instance from EntityMgr.fxObjPrefab; it removes itself when done.
/// </summary>
public class FxCtrl : MonoBehaviour
{
    public float lifeTime = 0.5f;

    /// <summary>
    /// reverse mirrors the effect; loop is the extra time in seconds it keeps playing (0 = once).
    /// </summary>
    public void playFx(bool reverse, float loop)
    {
        if (reverse) transform.localScale = new Vector3(-1, 1, 1);
        transform.DOPunchScale(Vector3.one * 0.2f, lifeTime, 1);

        Observable.Timer(System.TimeSpan.FromSeconds(lifeTime + loop)).Subscribe(x => Destroy(gameObject));
    }
}
