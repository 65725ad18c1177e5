using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class RebirthPnlCtrl : MonoBehaviour
{
	[HideInInspector]
    public Image charImg;

	[HideInInspector]
	public Transform classBtnParent;
	[HideInInspector]
	public List<ClassBtnCtrl> classBtns;

	[HideInInspector]
	public Button LBtn;
	[HideInInspector]
	public Button RBtn;

	[HideInInspector]
	public CanvasGroup classDetailPnl;

	[HideInInspector]
	public CanvasGroup inheritPnl;
	[HideInInspector]
	public CanvasGroup balancePnl;
	[HideInInspector]
	public CanvasGroup finalConfirmPnl;

	[HideInInspector]
	public Button gotoInheritBtn;
	[HideInInspector]
	public TextMeshProUGUI gotoInheritTMP;

	[HideInInspector]
	public Button gotoBalanceBtn;
	[HideInInspector]
	public TextMeshProUGUI gotoBalanceTMP;

	[HideInInspector]
	public Button gotoFinalConfirmBtn;
	[HideInInspector]
	public TextMeshProUGUI gotoFinalConfirmTMP;

	[HideInInspector]
	public Button finalBtn;
	public TextMeshProUGUI doRebirthTMP;

	[HideInInspector]
	public TextMeshProUGUI classDetailTMP;
	[HideInInspector]
	public TextMeshProUGUI rebirthDesTMP;

	[HideInInspector]
	public TextMeshProUGUI inheritDesTMP;
	[HideInInspector]
	public TextMeshProUGUI sklDesTMP;

	[HideInInspector]
	public TextMeshProUGUI finalConfirmTMP;

	[HideInInspector]
	public TextMeshProUGUI balanceDesTMP;

	[HideInInspector]
	public ASklEqpBtnCtrl aSklEqpBtn;

	[HideInInspector]
	public TextMeshProUGUI aSklDesTMP;

	[HideInInspector]
	public Transform inheritBtnParent;
	[HideInInspector]
	public List<InheritBtnCtrl> inheritBtns;

	[HideInInspector]
	public List<TglBtnCtrl> balanceBtns = new List<TglBtnCtrl>();

	List<PlayerMgr.RebirthData> rebirthList = new List<PlayerMgr.RebirthData>();
	public List<int> inheritList = new List<int>();

	PlayerMgr.RebirthData crntRebirthData;
	Google2u.ClassDataRow crntCDR;

	public int[] crntBalance = new int[3];

	int inheritMax;

	public int newBalance;

	int crntPage;  //현재 목록 페이지
	int maxPage;  //최대 목록 페이지

    // Start is called before the first frame update
    void Start()
    {
		for (int i = 0; i < classBtns.Count; i++)
		{
			int temp = i;

			classBtns[temp].OnClick.Subscribe(x =>
			{
				if (classBtns[temp].thisRebirthData.canRebirth)
				{
					showClassDetailPnl(classBtns[temp].thisRebirthData);
				}
				else
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("notMeetRebirthReq") + "\n" + classBtns[temp].thisRebirthData.reqStr, 2f);
				}
			});
		}

		for (int i = 0; i < inheritBtns.Count; i++)
		{
			int index = i;

			inheritBtns[index].OnClick.Subscribe(x =>
			{
				if (inheritList.Count < inheritMax || inheritList.Contains(index))
				{
					updateInheritList(index);
					updateSklDesTMP(index);
				}
				else
				{
					SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noMoreInheritSkl"), 0.5f);
				}
			});
		}

		LBtn.OnClickAsObservable().Subscribe(x =>
		{
			changeCrntPage(-1);

			updateClassBtns();
		});

		RBtn.OnClickAsObservable().Subscribe(x =>
		{
			changeCrntPage(1);

			updateClassBtns();
		});

		gotoInheritBtn.OnClickAsObservable().Subscribe(x =>
		{
			showInheritPnl();
		});

		gotoBalanceBtn.OnClickAsObservable().Subscribe(x =>
		{
			showBalancePnl();
		});

		for (int i = 0; i < balanceBtns.Count; i++)
		{
			int index = i;

			balanceBtns[index].OnClick.Subscribe(x =>
			{
				if(0 <= crntBalance[index] && crntBalance[index] <= 10)
				{
					newBalance = crntBalance[index];
					updateBalanceBtns();
				}
			});
		}

		gotoFinalConfirmBtn.OnClickAsObservable().Subscribe(x =>
		{
			showFinalConfirmPnl();
		});

		finalBtn.OnClickAsObservable().Subscribe(x =>
		{
			doRebirth();
			closePnl();
		});

		gotoInheritTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("selectPSkl"));
		gotoBalanceTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("changeBalance"));
		gotoFinalConfirmTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("finalConfirm"));
		balanceDesTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("balanceDes"));

		doRebirthTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("doRebirth"));
    }

	public void initPnl()
	{
		charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;

		rebirthList.Clear();
		inheritList.Clear();

		classDetailTMP.SetText(string.Empty);
		rebirthDesTMP.SetText(string.Empty);
		sklDesTMP.SetText(string.Empty);

		newBalance = 0;

		hideAllPnl();

		crntCDR = null;
		inheritMax = 0;

		gameObject.SetActive(false);
	}

	public void setPnl()
	{
		charImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getCharSpr(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.sprID);

		rebirthList.Clear();
		rebirthList = SingletonMonoBehaviour<PlayerMgr>.Instance.getRebirthList();

		maxPage = ((rebirthList.Count - 1) / classBtns.Count) + 1;

		inheritMax = Mathf.Min(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.crntLv / 10, 8);

		updateClassBtns();

		gameObject.SetActive(true);
	}

	public void closePnl()
	{
		initPnl();
	}

	public void backToClassList()
	{
		initPnl();
		setPnl();
	}

	public void changeCrntPage(int num)
	{
		crntPage += num;

		if (crntPage < 0)
			crntPage = maxPage - 1;

		if (crntPage >= maxPage)
			crntPage = 0;
	}

	public void updateClassBtns()
	{
		List<PlayerMgr.RebirthData> temp = referRebirthList(crntPage, classBtns.Count);

		for (int i = 0; i < classBtns.Count; i++)
		{
			if (i < temp.Count)
			{
				classBtns[i].setBtn(temp[i]);
			}
			else
			{
				classBtns[i].initBtn();
			}
		}
	}

	public List<PlayerMgr.RebirthData> referRebirthList(int page, int count)
	{
		int startIndex = page * count;

		List<PlayerMgr.RebirthData> resultList = new List<PlayerMgr.RebirthData>();

		if (startIndex < 0 || startIndex >= rebirthList.Count)
		{
			Debug.Log("wrong index:" + startIndex);
			return resultList;
		}

		count = Mathf.Clamp(count, 0, rebirthList.Count - startIndex);

		if (count == 0)
		{
			return resultList;
		}

		resultList.AddRange(rebirthList.GetRange(startIndex, count));

		return resultList;
	}

	public void showClassDetailPnl(PlayerMgr.RebirthData rebirthData)
	{
		crntRebirthData = rebirthData;
		crntCDR = Google2u.ClassData.Instance.GetRow(rebirthData.classID.ToString());

		string str = crntCDR._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()] + "\n";
		str += getPotentialStr(crntCDR);

		classDetailTMP.SetText(str);

		Google2u.SklDataRow sdr = Google2u.SklData.Instance.GetRow(crntCDR._activeSkl[0]);

		aSklEqpBtn.sklImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getSklSpr(sdr._sprID);

		aSklDesTMP.SetText(string.Format("{0}\n<style=Label>{1}</style> <size=120%>{2}</size>\n{3}", sdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()], SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr("Power"), sdr._sklVal, sdr._des[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()]));

		string rebirthStr = SingletonMonoBehaviour<GameMgr>.Instance.getLang("doRebirth") + "\n";

		rebirthStr += " - " + SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirth01") + "\n";
		rebirthStr += " - " + SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirth02") + "\n";
		rebirthStr += " - " + SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirth03") + "\n";
		rebirthStr += " - " + SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirth04") + "\n";
		rebirthStr += " - " + SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirth05") + "\n";

		rebirthDesTMP.SetText(rebirthStr);

		classDetailPnl.gameObject.SetActive(true);
	}

	public string getPotentialStr(Google2u.ClassDataRow cdr)
	{
		string str = string.Empty;

		for (int i = 0; i < cdr._growthRate.Count; i++)
		{
			MainStatsType mst = GameMgr.tIntToEnum<MainStatsType>(i);

			if (i != 0)
				str += "\n";

			string rateStr = string.Empty;

			for (int ii = 0; ii < cdr._growthRate[i]; ii++)
			{
				rateStr += "<sprite=31>";
			}

			str += string.Format("<style=Label>{0}</style> {1}", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(mst.ToString()), rateStr);
		}

		return str;
	}

	public void showInheritPnl()
	{
		for (int i = 0; i < inheritBtns.Count; i++)
		{
			if (i < SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.pSklList.Count)
			{
				inheritBtns[i].setBtn(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.pSklList[i].getSklName());
			}
			else
			{
				inheritBtns[i].initBtn();
			}
		}

		updateInheritDesTMP();

		classDetailPnl.gameObject.SetActive(false);
		inheritPnl.gameObject.SetActive(true);
	}

	public void updateInheritDesTMP()
	{
		int max = Mathf.Min(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.crntLv / 10, 8);

		inheritDesTMP.SetText(string.Format("{0}\n{1}/{2}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("chooseSkl"), inheritList.Count, max));
	}

	//인덱스에 해당하는 보유스킬을 상속처리 체크
	public void updateInheritList(int index)
	{
		if (inheritList.Contains(index))
		{
			inheritList.Remove(index);
		}
		else
		{
			inheritList.Add(index);
		}

		for (int i = 0; i < inheritBtns.Count; i++)
		{
			inheritBtns[i].IsOn = inheritList.Contains(i);
		}

		updateInheritDesTMP();
	}

	//인덱스에 해당하는 보유스킬 정보 표시
	public void updateSklDesTMP(int index)
	{
		sklDesTMP.SetText(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.pSklList[index].getSklDes());
	}

	public void showBalancePnl()
	{
		newBalance = SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.balance;

		for (int i = 0; i < crntBalance.Length; i++)
		{
			crntBalance[i] = SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.balance - 1 + i;
		}

		updateBalanceBtns();

		inheritPnl.gameObject.SetActive(false);
		balancePnl.gameObject.SetActive(true);
	}

	public void updateBalanceBtns()
	{
		for (int i = 0; i < balanceBtns.Count; i++)
		{
			string balanceStr = SingletonMonoBehaviour<PlayerMgr>.Instance.getBalanceStr(crntBalance[i]);
			
			if(i == 1)
				balanceStr += string.Format("\n<#888><size=80%>({0})", SingletonMonoBehaviour<GameMgr>.Instance.getLang("noChange"));

			balanceBtns[i].setBtn(balanceStr, newBalance == crntBalance[i], (0 <= crntBalance[0] && crntBalance[2] <= 10));
		}
	}

	public void showFinalConfirmPnl()
	{
		string str = string.Format("{0} <#f60>> {1}</color>\n\n<style=Label>{2}</style>\n", 
			Google2u.ClassData.Instance.GetRow(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.classID.ToString())._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()],
			crntCDR._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()],
			SingletonMonoBehaviour<GameMgr>.Instance.getLang("inheritedSkl"));

		if (inheritList.Count == 0)
		{
			str += "---";
		}
		else
		{
			str += "<#f60>";

			for (int i = 0; i < inheritList.Count; i++)
			{
				if (i != 0)
				{
					str += (i % 2 == 0) ? "\n" : " ";
				}

				str += SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.pSklList[inheritList[i]].getSklName();
			}

			str += "</color>";
		}

		str += string.Format("\n\n<style=Label>{0}</style>\n", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr("Balance"));

		if(newBalance == SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.balance)
		{
			str += SingletonMonoBehaviour<GameMgr>.Instance.getLang("noChange");
		}
		else
		{
			str += string.Format("{0} <#f60>> {1}</color>", SingletonMonoBehaviour<PlayerMgr>.Instance.getBalanceStr(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.balance), SingletonMonoBehaviour<PlayerMgr>.Instance.getBalanceStr(newBalance));
		}

		finalConfirmTMP.SetText(str);

		balancePnl.gameObject.SetActive(false);
		finalConfirmPnl.gameObject.SetActive(true);
	}

	public void hideAllPnl()
	{
		classDetailPnl.gameObject.SetActive(false);
		inheritPnl.gameObject.SetActive(false);
		balancePnl.gameObject.SetActive(false);
		finalConfirmPnl.gameObject.SetActive(false);

		inheritList.Clear();
		for (int i = 0; i < inheritBtns.Count; i++)
		{
			inheritBtns[i].initBtn();
		}
	}

	public void doRebirth()
	{
		SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.doRebirth(crntRebirthData.classID, inheritList, newBalance);
		SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("rebirthDone"), 0.1f);

		SingletonMonoBehaviour<ViewMgr>.Instance.showCharSelPnl(CharSelMode.Rebirth);
		SingletonMonoBehaviour<ViewMgr>.Instance.updateFormation();

		SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
	}

	[ContextMenu("ResetInspector")]
	public void resetInspector()
	{
		GameMgr.tSetAllChildToList(classBtnParent, classBtns);

		GameMgr.tSetAllChildToList(inheritBtnParent, inheritBtns);
	}
}
