/*
 * Shows the loot panel after idle rewards are collected. setPnl fills the reward summary,
 * snapshots the party's level and experience, lists the materials and up to eight equipment names,
 * and shows the panel. updatePnl then compares that snapshot with the live party to mark level-ups
 * and animate each experience bar. Because pastParty is shared between the two calls, setPnl must
 * run before the reward is applied and updatePnl after it, which is the order
 * MainPnlCtrl.collectIdleReward uses. initPnl and closePnl clear the text and the snapshot and
 * hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using TMPro;
using DG.Tweening;

public class LootPnlCtrl : MonoBehaviour
{
    public CanvasGroup thisCG;              // 自身CG
    public TextMeshProUGUI rewardTMP;       // 放浪利益TMP
    public TextMeshProUGUI lootTMP;         // 入手アイテム表記TMP
    /// <summary>
    /// Views are indexed by each character's partyPos, not by list order, so this list needs an
    /// entry for every party position in use.
    /// </summary>
    public List<TotalDmgViewCtrl> expView = new List<TotalDmgViewCtrl>();   // 経験値VCの参照リスト
    /// <summary>
    /// Holds party values from before the reward. setPnl fills it and updatePnl reads it by index.
    /// </summary>
    public List<CharAttr> pastParty = new List<CharAttr>(); // 前Lv経験値比較リスト

    //_/_/_/_/_/_/_/_/_/_/
    //_/_/_/ UI初期設定
    //_/_/_/_/_/_/_/_/_/_/

    // TMPの初期化
    public void initPnl()
    {
        lootTMP.SetText(string.Empty);

        // updatePnl reads this list by index, so it relies on a later setPnl having refilled it.
        pastParty.Clear();

        // Hiding also deactivates the GameObject (see showCG).
        showCG(false);
    }

    //_/_/_/_/_/_/_/_/_/_/
    //_/_/_/ UI更新
    //_/_/_/_/_/_/_/_/_/_/

    // 初期TMPセット
    public void setPnl()
    {
        // 放浪時間表記
        rewardTMP.SetText(string.Format(
            "<style=Label>{0}</style><indent=55>{1}</indent>\n" +
            "<style=Label>{2}</style><indent=55>{3}</indent>\n" +
            "<style=Label>{4}</style><indent=55>{5}</indent>\n" +
            "<style=Label>{6}</style><indent=55>{7}</indent>\n"
            , SingletonMonoBehaviour<GameMgr>.Instance.getLang("searchTime"), SingletonMonoBehaviour<DngnMgr>.Instance.tGetTimeStr(SingletonMonoBehaviour<DngnMgr>.Instance.idleTime)
            , SingletonMonoBehaviour<GameMgr>.Instance.getLang("getMoney"), SingletonMonoBehaviour<DngnMgr>.Instance.idleMoney
            , SingletonMonoBehaviour<GameMgr>.Instance.getLang("exp"), SingletonMonoBehaviour<DngnMgr>.Instance.idleExp
            , SingletonMonoBehaviour<GameMgr>.Instance.getLang("mastery"), SingletonMonoBehaviour<DngnMgr>.Instance.idleEqpExp));

        // Taken through clonePartyList, while updatePnl uses referPartyList, so the two lists can
        // be compared before and after the reward.
        pastParty = SingletonMonoBehaviour<PlayerMgr>.Instance.clonePartyList();

        // 経験値初期表記
        for (int i = 0; i < expView.Count; i++)
        {
            // Every view is reset first, because the next loop only fills positions that hold a
            // party member.
            expView[i].initView();
        }
        for (int i = 0; i < pastParty.Count; i++)
        {
            expView[pastParty[i].partyPos].setViewForExp(pastParty[i].charName, "Lv " + pastParty[i].crntLv, pastParty[i].crntExp, pastParty[i].nextExp);
        }

        // 入手アイテムリストセット
        string _eqpTMP = string.Empty;
        int _maxEqpNum = 8;
        for (int i = 0; i < SingletonMonoBehaviour<DngnMgr>.Instance.idleEqpList.Count; i++)
        {
            // At most eight names are listed. For example, with 11 items, indices 0 to 7 are
            // listed, then index 8 appends "... + 3 items" and stops.
            if (i > _maxEqpNum - 1)
            {
                _eqpTMP += "<#888>... + " + (SingletonMonoBehaviour<DngnMgr>.Instance.idleEqpList.Count - _maxEqpNum) + " items</color>";
                break;
            }
            _eqpTMP += SingletonMonoBehaviour<DngnMgr>.Instance.idleEqpList[i].getEqpName() + "\n";
        }

        string _matTMP = string.Empty;
        for (int i = 0; i < SingletonMonoBehaviour<DngnMgr>.Instance.idleMatList.Length; i++)
        {
            // Only materials with a positive count are shown. The sprite index is the material
            // index plus 112, so material 0 uses sprite 112.
            if (SingletonMonoBehaviour<DngnMgr>.Instance.idleMatList[i] > 0)
            {
                if (i != 0) _matTMP += " ";
                _matTMP += string.Format("<sprite={0}>{1}", i + 112, SingletonMonoBehaviour<DngnMgr>.Instance.idleMatList[i]);
            }
        }

        lootTMP.SetText(string.Format("<style=Label>{0}</style>\n{1}\n<style=Label>{2}</style>\n{3}"
            , SingletonMonoBehaviour<GameMgr>.Instance.getLang("lootMat"), _matTMP, SingletonMonoBehaviour<GameMgr>.Instance.getLang("lootEqp"), _eqpTMP));

        // The panel is shown only after all of its text has been set.
        showCG();
    }

    // 更新されたTMPセット
    public void updatePnl()
    {
        // Entry i of the live party is compared with entry i of the snapshot, so both lists must
        // be in the same order.
        List<CharAttr> _currentParty = SingletonMonoBehaviour<PlayerMgr>.Instance.referPartyList();
        for (int i = 0; i < _currentParty.Count; i++)
        {
            // LvUPの場合
            if (pastParty[i].crntLv < _currentParty[i].crntLv)
            {
                // On a level-up, the label shows the old and new levels and the bar value is set
                // to 0 against the old threshold, before animViewForExp moves it.
                expView[pastParty[i].partyPos].setViewForExp(pastParty[i].charName, string.Format("<#888>Lv {0}</color><#0f0><sprite=11 tint>{1}", pastParty[i].crntLv, _currentParty[i].crntLv), 0, pastParty[i].nextExp);
            }
            // 既存
            expView[_currentParty[i].partyPos].animViewForExp(_currentParty[i].crntExp, _currentParty[i].nextExp);
        }
    }

    // 全パネルを戻して放浪終了
    public void closePnl()
    {
        initPnl();
    }

    // UI全体の表示非表示
    private void showCG(bool isOn = true)
    {
        // Alpha, raycast blocking and active state are set together, so a hidden panel neither
        // shows nor catches input.
        thisCG.alpha = (isOn ? 1f : 0f);
        thisCG.blocksRaycasts = isOn;
        gameObject.SetActive(isOn);
    }
}
