using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class StatsViewCtrl : MonoBehaviour
{
	public TextMeshProUGUI nameTMP;
	public TextMeshProUGUI valTMP;

	public void setView(string name, int val)
	{
		nameTMP.SetText(name);
		valTMP.SetText(val.ToString());
	}

	public void setView(string name, string str)
	{
		nameTMP.SetText(name);
		valTMP.SetText(str);
	}

    public void setVal(int val)
    {
        valTMP.SetText(val.ToString());
    }
}
