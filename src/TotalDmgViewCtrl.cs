using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Displays a name, a number and a bar, used for either damage totals or experience. setView sets
/// the maximum and resets the bar to 0, and animView then sets text and bar directly. The
/// experience methods show a level string, and animViewForExp tweens the bar over one second.
/// </summary>
public class TotalDmgViewCtrl : MonoBehaviour {
    public TextMeshProUGUI nameTMP;
    public TextMeshProUGUI dmgTMP;
    public Slider dmgBar;

    public void initView() {
        nameTMP.SetText(string.Empty);
        dmgTMP.SetText(string.Empty);
        dmgBar.maxValue = 0.0f;
        dmgBar.value = 0.0f;
    }

    public void setView(string charName, int dmg, int max) {
        nameTMP.SetText(charName);
        // "N0" adds group separators and no decimals in the current culture, so 12345 shows as
        // "12,345" in English cultures.
        dmgTMP.SetText(dmg.ToString("N0"));
        dmgBar.maxValue = max;
        dmgBar.value = 0.0f;
    }

    public void animView(int dmg) {
        dmgTMP.SetText(dmg.ToString("N0"));
        dmgBar.value = dmg;
    }

    public void setViewForExp(string charName, string lv, int exp, int max) {
        nameTMP.SetText(charName);
        dmgTMP.SetText(lv);
        dmgBar.maxValue = max;
        dmgBar.value = exp;
    }

    public void animViewForExp(int exp, int max) {
        // The new maximum is set before the tween starts, so the target is not clamped to the old
        // maximum; for example, max 100 to 200 with exp 150.
        dmgBar.maxValue = max;
        dmgBar.DOValue(exp, 1.0f);
    }
}
