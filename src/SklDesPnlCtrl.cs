using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class SklDesPnlCtrl : MonoBehaviour
{
	public TextMeshProUGUI desTMP;

	public Button removeBtn;
	public TextMeshProUGUI removeTMP;

	public TextMeshProUGUI pointTMP;

	int pSklIndex = -1;

    // Start is called before the first frame update
    void Start()
    {
		removeBtn.OnClickAsObservable().Subscribe(x =>
		{
			if (SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.cnsmSklPoint(5))
			{
				SingletonMonoBehaviour<PlayerMgr>.Instance.removePSklFromChar(pSklIndex);

				SingletonMonoBehaviour<ViewMgr>.Instance.charPnl.updateSklInfo();

				closePnl();
			}
			else
			{
				SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noSP"), 0.5f);
			}
		});
	}

	public void initPnl()
	{
		pSklIndex = -1;
		desTMP.SetText(string.Empty);

		gameObject.SetActive(false);
	}

	public void setPnl(string str, int index, bool showRemoveBtn = true)
	{
		pSklIndex = index;
		desTMP.SetText(str);

		removeTMP.SetText(string.Format("{0}\n<size=80%>SP 5",SingletonMonoBehaviour<GameMgr>.Instance.getLang("forgetSkl")));

		if (showRemoveBtn)
		{
			pointTMP.SetText(string.Format("SP : {0}", SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.sklPoint));

			removeBtn.gameObject.SetActive(true);
		}
		else
		{
			removeBtn.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
	}

	public void closePnl()
	{
		initPnl();
	}

}
