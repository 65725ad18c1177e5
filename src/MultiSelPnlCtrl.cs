using System.Collections.Generic;
using UnityEngine;
using TMPro;

using UnityEngine.UI;

using UniRx;
using CircularBuffer;

using UnityEngine.Networking;

using UnityEngine.EventSystems;
using DG.Tweening;

public class MultiSelPnlCtrl : MonoBehaviour
{
    public Transform typeTglParent;
    public List<Toggle> typeTgls = new List<Toggle>();

    int crntRarity;

    List<EqpAttr> selectedEqpList = new List<EqpAttr>();

    public EqpSellBtnCtrl moneyBtn;
    public EqpSellBtnCtrl manaBtn;

    public TextMeshProUGUI previewTMP;

    // Start is called before the first frame update

    void Start()
    {
        for (int i = 0; i < typeTgls.Count; i++)
        {
            typeTgls[i].OnValueChangedAsObservable().Subscribe(x =>
            {
                updatePreview();
            });
        }

		moneyBtn.OnClick.Subscribe(x =>
		{
			SingletonMonoBehaviour<PlayerMgr>.Instance.sellEqp(selectedEqpList, true);

			selectedEqpList.Clear();
            updatePreview();

			SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
		});

		manaBtn.OnClick.Subscribe(x =>
		{
			if(SingletonMonoBehaviour<PlayerMgr>.Instance.convertMana(selectedEqpList, true))
			{
				selectedEqpList.Clear();
				updatePreview();

				SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
			}
		});
    }

	public void initPnl()
	{
		gameObject.SetActive(false);
	}

    public void setPnl(MultiSelMode mode = MultiSelMode.BreakEqp)
    {
		updatePreview();

		gameObject.SetActive(true);
    }

	public void closePnl()
	{
		SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();

		initPnl();
	}

    public void rarityChanged(int rarity)
    {
        crntRarity = rarity;
        Debug.Log("rarity:" + rarity);
        updatePreview();
    }

    public void updatePreview()
    {
        selectedEqpList.Clear();

		int[] eqpCount = new int[typeTgls.Count];

		string str = string.Empty;

        for (int i = 0; i < typeTgls.Count; i++)
        {
			SubEqpType sub = GameMgr.tIntToEnum<SubEqpType>(i);

			if (typeTgls[i].isOn)
            {
                List<EqpAttr> temp = SingletonMonoBehaviour<PlayerMgr>.Instance.referEqpList(sub, crntRarity);

                selectedEqpList.AddRange(temp);

				eqpCount[i] = temp.Count;
			}
        }

		for (int i = 0; i < eqpCount.Length; i++)
		{
			if (i != 0 && i % 5 == 0)
			{
				str += "\n";
			}

			string s = (eqpCount[i] == 0) ? "<#888><sprite={0} tint> - </color>" : "<sprite={0}> {1} ";

			str += string.Format(s, i + 72, eqpCount[i]);
		}

        int money = SingletonMonoBehaviour<PlayerMgr>.Instance.getTotalPrice(selectedEqpList);
		int mana = SingletonMonoBehaviour<PlayerMgr>.Instance.getTotalMana(selectedEqpList);

		str += string.Format("\n\n{0} {1}\n", SingletonMonoBehaviour<GameMgr>.Instance.getLang("total"), selectedEqpList.Count);

		previewTMP.SetText(str);

		moneyBtn.setBtn(money);
		manaBtn.setBtn(mana);
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList(typeTglParent, typeTgls);

		for (int i = 0; i < typeTgls.Count; i++)
		{
			typeTgls[i].transform.Find("Background").GetComponent<Image>().sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(i + 72);
			typeTgls[i].transform.Find("Background/Checkmark").GetComponent<Image>().sprite = SingletonMonoBehaviour<DBMgr>.Instance.getAssetSpr(i + 72);
		}
    }
}
