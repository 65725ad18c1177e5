/*
 * Shows one reward row: setView writes the label, reward and minute texts and only then activates
 * the row, so a hidden row appears already filled.
 */
using TMPro;
using UnityEngine;

public class IdleRewardViewCtrl : MonoBehaviour {
    public TextMeshProUGUI      labelTMP;
    public TextMeshProUGUI      rewardTMP;
    public TextMeshProUGUI      minuteTMP;

    //_ ----------------------------------
    public void setView(string label, string reward, string minute) {
        labelTMP.SetText(label);
        rewardTMP.SetText(reward);
        minuteTMP.SetText(minute);
        gameObject.SetActive(true);
    }
}
