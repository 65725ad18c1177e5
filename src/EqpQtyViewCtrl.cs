/*
 * Shows one equipment quantity as a slider filled to qty out of max, plus the number as text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EqpQtyViewCtrl : MonoBehaviour
{
    public Slider qtyBar;
    public Image iconImg;
    public TextMeshProUGUI qtyTMP;

    public void setView(int max, int qty)
    {
        qtyBar.maxValue = max;
        qtyBar.value = qty;
        qtyTMP.SetText(string.Format("{0}", qty));
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // The icon is chosen by position among siblings: index 0 takes asset sprite 112, index 1
        // takes 113, and so on.
        iconImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(transform.GetSiblingIndex() + 112);
    }
}
