/*
 * Party formation panel. Each slot button shows the member whose partyPos matches its list index.
 * Clicking a slot stores that index as PlayerMgr.mCrntPos and opens character selection in Form
 * mode. closePnl asks ViewMgr to refresh the formation before hiding the panel.
 */
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;

public class FormPnlCtrl : MonoBehaviour
{
    //Variables===========================================================
    public TextMeshProUGUI partyInfoTMP;
    public Transform vanguardBtnParent;
    public Transform rearguardBtnParent;
    public List<CharBtnCtrl> partyBtns = new List<CharBtnCtrl>();
    //UniRx===============================================================
    private void Start()
    {
        for (int i = 0; i < partyBtns.Count; i++)
        {
            // A per-iteration copy, because a for-loop variable is shared by every closure and
            // would otherwise end at partyBtns.Count.
            int temp = i;
            partyBtns[temp].OnClick.Subscribe(x => 
            {
                SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntPos = temp;
                SingletonMonoBehaviour<ViewMgr>.Instance.showCharSelPnl(CharSelMode.Form);
            });
        }
    }
    //Methods=============================================================
    public void initPnl()
    {
        gameObject.SetActive(false);
    }
    public void setPnl()
    {
        updatePartyBtns();
        gameObject.SetActive(true);
    }
    public void closePnl()
    {
        SingletonMonoBehaviour<ViewMgr>.Instance.updateFormation();
        initPnl();
    }
    //=====
    public void updatePartyBtns()
    {
        List<CharAttr> tempPartyList = SingletonMonoBehaviour<PlayerMgr>.Instance.referPartyList();
        //clear alive
        for (int i = 0; i < partyBtns.Count; i++)
        {
            // Every slot is cleared first so that positions with no member end up empty.
            partyBtns[i].initBtn();
        }
        //setting alive
        for (int i = 0; i < tempPartyList.Count; i++)
        {
            // partyPos is used directly as an index into partyBtns, so each member's position must
            // be below partyBtns.Count.
            partyBtns[tempPartyList[i].partyPos].setBtn(tempPartyList[i]);
        }
    }

    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        // Vanguard children fill the list first and rearguard children are added after them, which
        // gives the slot order that partyPos indexes.
        GameMgr.tSetAllChildToList(vanguardBtnParent, partyBtns);
        GameMgr.tAddAllChildToList(rearguardBtnParent, partyBtns);
    }
}
