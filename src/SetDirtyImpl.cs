/*
 * Component offering an inspector context-menu entry whose method body is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

public class SetDirtyImpl : MonoBehaviour
{
    public SetDirtyImpl()
    {}
    [ContextMenu("reset inspector")]
    public void resetInspector()
    {
    }
}
