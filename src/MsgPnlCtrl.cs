using UnityEngine;
using TMPro;
using UniRx;

/// <summary>
/// Skill name or alert message shown for lifeTime seconds; a new message replaces the old one and
/// restarts the timer.
/// </summary>
public class MsgPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;
    public TextMeshProUGUI msgTMP;

    System.IDisposable hideTimer;

    public void initPnl()
    {
        msgTMP.SetText(string.Empty);
        showCG(false);
    }

    public void setPnl(string str, float lifeTime)
    {
        msgTMP.SetText(str);
        showCG(true);

        hideTimer?.Dispose();
        hideTimer = Observable.Timer(System.TimeSpan.FromSeconds(lifeTime)).Subscribe(x => initPnl());
    }

    void showCG(bool isOn = true)
    {
        thisCG.alpha = isOn ? 1f : 0f;
        // A message never takes the taps meant for the screen under it.
        thisCG.blocksRaycasts = false;
        gameObject.SetActive(isOn);
    }
}
