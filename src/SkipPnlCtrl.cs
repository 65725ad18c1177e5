using System.Collections.Generic;
using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class SkipPnlCtrl : MonoBehaviour
{
	public CanvasGroup thisCG;

	public TextMeshProUGUI msgTMP;

	public List<SkipBtnCtrl> skipBtns;

    // Start is called before the first frame update
    void Start()
    {
		for(int i = 0; i < skipBtns.Count; i++)
		{
			int skipHour = (int)Mathf.Pow(2, i);

			skipBtns[i].OnClick.Subscribe(x =>
			{
				if(SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmStone(skipHour, true))
				{
					SingletonMonoBehaviour<DngnMgr>.Instance.skipIdle(skipHour);

					closePnl();
				}
			});

			skipBtns[i].setBtn(string.Format("{0}{1} <sprite=17>{0}", skipHour, SingletonMonoBehaviour<GameMgr>.Instance.getLang("hour")));
		}

		msgTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("advanceExploration"));
    }

	public void initPnl()
	{
		showCG(false);
	}

	public void setPnl()
	{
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
