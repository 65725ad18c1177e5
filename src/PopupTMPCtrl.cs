using UnityEngine;
using TMPro;
using UniRx;
using DG.Tweening;

/// <summary>
/// Floating battle text. It appears after delay and removes itself after lifeTime, since
/// EntityMgr never destroys popups.
/// </summary>
public class PopupTMPCtrl : MonoBehaviour
{
    public TextMeshProUGUI popupTMP;
    public float lifeTime = 0.8f;

    /// <summary>
    /// size 0 keeps the prefab's font size.
    /// </summary>
    public void setPopup(string str, float delay, float size)
    {
        popupTMP.SetText(string.Empty);
        if (size > 0) str = string.Format("<size={0}>{1}</size>", size, str);

        Observable.Timer(System.TimeSpan.FromSeconds(delay)).Subscribe(x =>
        {
            popupTMP.SetText(str);
            transform.DOPunchScale(Vector3.one * 0.3f, 0.3f, 1);
        });
        Observable.Timer(System.TimeSpan.FromSeconds(delay + lifeTime)).Subscribe(x => Destroy(gameObject));
    }

    public void setPopupJump(string str, float delay)
    {
        popupTMP.SetText(string.Empty);

        Observable.Timer(System.TimeSpan.FromSeconds(delay)).Subscribe(x =>
        {
            popupTMP.SetText(str);
            transform.DOPunchPosition(Vector3.up * 30f, lifeTime, 1).OnComplete(() => Destroy(gameObject));
        });
    }
}
