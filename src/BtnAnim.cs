/*
 * Uses DOTween to scale the attached object up to pressedSize while a pointer is held on it. It
 * tweens the object back to unit scale when the pointer is released or leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

// How to use ::
// Step 1. mount this script

public class BtnAnim : MonoBehaviour,
                       IPointerDownHandler,
                       IPointerExitHandler,
                       IPointerUpHandler
{
    private float duration;
    /// <summary>
    /// This is a uniform scale factor applied on press, so 1.04 enlarges the object by 4 percent.
    /// </summary>
    public float pressedSize = 1.04f;

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.DOScale(Vector3.one * pressedSize, duration);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(Vector3.one, duration);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(Vector3.one, duration);
    }
}
