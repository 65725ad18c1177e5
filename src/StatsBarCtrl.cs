using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// HP bar of a battle slot: a slider with the value written beside it.
/// </summary>
public class StatsBarCtrl : MonoBehaviour
{
    public Slider statsBar;
    public TextMeshProUGUI infoTMP;

    public void setMaxVal(int max)
    {
        statsBar.maxValue = max;
    }

    public void setCrntVal(int val, bool withAnim)
    {
        if (withAnim)
            statsBar.DOValue(val, 0.2f);
        else
            statsBar.value = val;
    }

    public void setInfo(string str)
    {
        infoTMP.SetText(str);
    }
}
