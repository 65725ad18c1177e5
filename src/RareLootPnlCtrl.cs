using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class RareLootPnlCtrl : MonoBehaviour
{
	public CanvasGroup thisCG;

	public TextMeshProUGUI lootTMP;

	public void initPnl()
	{
		lootTMP.SetText(string.Empty);

		showCG(false);
	}

	public void setPnl(string str)
	{
		lootTMP.SetText(str);

		showCG(true);
	}

	public void closePnl()
	{
		initPnl();
	}

	void showCG(bool isOn = true)
	{
		thisCG.alpha = (isOn) ? 1f : 0f;
		thisCG.blocksRaycasts = isOn;

		gameObject.SetActive(isOn);
	}
}
