/*
 * Builds a debug overlay with two button groups, Debug and Test, each shown and hidden by its own
 * switch button. setBtns fills the action lists, and Start then labels and wires the existing
 * buttons in order against those lists. Buttons with no matching action get an empty label and no
 * handler. The remaining methods are debug shortcuts that change state held by the player,
 * dungeon, battle, save, ad and purchase managers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using TMPro;
using CodeStage.AntiCheat.Detectors;
#pragma warning disable 0414
#pragma warning disable 0649

public class DebugMgr : SingletonMonoBehaviour<DebugMgr>
{
  private bool testIsOn = false;
  private bool debugIsOn = false;
  public CanvasGroup DebugBtnParent = null;
  public CanvasGroup TestBtnParent = null;
  public DebugBtnCtrl debugSwitchBtn = null;
  public DebugBtnCtrl testSwitchBtn = null;
  public TMP_InputField debugInput = null;

  /// <summary>
  /// These lists are filled from the group parents' children by resetInspector, not typed in by
  /// hand.
  /// </summary>
  [HideInInspector]
  public List<DebugBtnCtrl> debugBtns = new List<DebugBtnCtrl>();
  [HideInInspector]
  public List<DebugBtnCtrl> testBtns = new List<DebugBtnCtrl>();
  public List<UnityAction> debugActions = new List<UnityAction>();
  public List<UnityAction> testActions = new List<UnityAction>();
  
  private int itemOrder = 20;
  private bool bannerIsOn = true;
  public string logFileName;
  public bool isMapTestMode;
  private bool isImmunity;
  private int coefIndex;
  
  void Start()
  {
    // This must run before the loops below, or both action lists are empty and every button is
    // left blank.
    setBtns();
    debugSwitchBtn.setBtn("Debug");
    debugSwitchBtn.OnClick.Subscribe(_ => {
      debugIsOn = !debugIsOn;
      // Alpha alone would only hide the group, so blocksRaycasts is toggled too to stop hidden
      // buttons from taking clicks.
      DebugBtnParent.alpha = (debugIsOn ? 1.0f : 0.0f);
      DebugBtnParent.blocksRaycasts = debugIsOn;
    });
    testSwitchBtn.setBtn("Test");
    testSwitchBtn.OnClick.Subscribe(_ => {
      testIsOn = !testIsOn;
      TestBtnParent.alpha = (testIsOn ? 1.0f : 0.0f);
      TestBtnParent.blocksRaycasts = testIsOn;
    });
    for(int i = 0; i < debugBtns.Count; i++)
    {
      // The per-iteration copy is what the click lambda captures. Capturing i would leave every
      // handler using the final loop value, which is past the end of the list.
      var temp = i;
      if(temp < debugActions.Count){
        // The button label is the bound method's name, so the first test button reads
        // "rewindIdle".
        debugBtns[temp].setBtn(debugActions[temp].Method.Name);
        debugBtns[temp].OnClick.Subscribe(_ => debugActions[temp]());
      }
      else{
        debugBtns[temp].setBtn(string.Empty);
      }
    }
    for(int i = 0; i < testBtns.Count; i++)
    {
      var temp = i;
      if(temp < testActions.Count){
        testBtns[temp].setBtn(testActions[temp].Method.Name);
        testBtns[temp].OnClick.Subscribe(_ => testActions[temp]());
      }
      else{
        testBtns[temp].setBtn(string.Empty);
      }
    }
  }

  public void setBtns()
  {
    // List order decides which button each action lands on.
    testActions.Add(rewindIdle);
    testActions.Add(maxLv);
    testActions.Add(showIAP);
    testActions.Add(showInterAd);
    testActions.Add(unlockDngn);
    debugActions.Add(showBanner);
    debugActions.Add(deleteData);
    debugActions.Add(skipIdle);
    debugActions.Add(getAllASkl);
    debugActions.Add(checkTimeCheat);
  }

  public void addChar()
  {
    int charNum = PlayerMgr.Instance.charList.Count;
    if(charNum >= 6) return;
    // Fills the roster up to 6. With 4 characters it creates 2, setting mCrntPos to 0 and then 1
    // before placing each one.
    int addNum = 6 - charNum;
    for(int i = 0;i < addNum;i++){
      CharAttr ch = PlayerMgr.Instance.createNewChar();
      PlayerMgr.Instance.charList.Add(ch);
      PlayerMgr.Instance.mCrntPos = i;
      PlayerMgr.Instance.setCharToParty(ch);
    }
    SaveMgr.Instance.safeSave();
  }

  public void addCurrency()
  {
    PlayerMgr.Instance.addMoney(GameMgr.maxMoneyNum);
    PlayerMgr.Instance.addMana(GameMgr.maxMoneyNum);
    PlayerMgr.Instance.addFreeStone(GameMgr.maxStoneNum);
  }

  public void addExp()
  {
    PlayerMgr.Instance.addExpToParty(10000);
  }

  public void addEqpExp()
  {
    PlayerMgr.Instance.addEqpExpToParty(1000);
    ViewMgr.Instance.updateCharPnl();
  }

  public void addEqp()
  {
    for(int i = 0; i < 10; i++){
      var eqp = DngnMgr.Instance.createRandomIdleEqp(false);
      // About half of the 10 generated items come out flagged as unknown.
      eqp.isUnknown = (UnityEngine.Random.value < 0.5f);
      PlayerMgr.Instance.addEqpToInv(eqp);
    }
  }

  public void unlockDngn()
  {
    for(int i = 0; i < DngnMgr.Instance.dngnList.Count; i++)
    {
      DngnMgr.Instance.dngnList[i].isUnlocked = true;
      for(int j = 0; j < DngnMgr.Instance.dngnList[i].stageUnlockFlg.Length; j++)
      {
        // Range(0, 2) is integer-exclusive, so each stage flag becomes 0 or 1 at random.
        DngnMgr.Instance.dngnList[i].stageUnlockFlg[j] = (UnityEngine.Random.Range(0, 2));
      }
    }
  }

  public void initDngn()
  {
    for(int i = 0; i < DngnMgr.Instance.dngnList.Count; i++)
    {
      DngnMgr.Instance.dngnList[i].isUnlocked = false;
      for(int j = 0; j < DngnMgr.Instance.dngnList[i].stageUnlockFlg.Length; j++)
      {
        // Locks every stage, then reopens only stage 0 of dungeon 0. This needs at least one
        // dungeon in the list.
        DngnMgr.Instance.dngnList[i].stageUnlockFlg[j] = -1;
      }
    }
    DngnMgr.Instance.dngnList[0].isUnlocked = true;
    DngnMgr.Instance.dngnList[0].stageUnlockFlg[0] = 0;
  }

  public void skipIdle()
  {
    DngnMgr.Instance.skipIdle(8);
    DngnMgr.Instance.mainPnl.collectIdleReward();
  }

  public void rewindIdle()
  {
    // Applies the same 1800 rewind to slots 0 through 4.
    SaveMgr.Instance.tRewindIdleTime(0, 1800);
    SaveMgr.Instance.tRewindIdleTime(1, 1800);
    SaveMgr.Instance.tRewindIdleTime(2, 1800);
    SaveMgr.Instance.tRewindIdleTime(3, 1800);
    SaveMgr.Instance.tRewindIdleTime(4, 1800);
  }

  public void endBattle()
  {
    BattleMgr.Instance.stopBattle(false, false, true);
  }

  public void sklStone()
  {
    for(int i = 0;i < BattleMgr.Instance.crntEnemy.Count;i++)
    {
      BattleMgr.Instance.crntEnemy[i].nextSkl = 1;
    }
  }

  public void maxLv()
  {
    for(int i = 0;i < PlayerMgr.Instance.charList.Count;i++)
    {
      PlayerMgr.Instance.charList[i].crntLv = 60;
      for(int j = 0;j < PlayerMgr.Instance.charList[i].classLv.Length;j++)
      {
        // Only the entry at the character's current classID is written, once per class slot, so
        // the other class levels stay unchanged.
        PlayerMgr.Instance.charList[i].classLv[(int)PlayerMgr.Instance.charList[i].classID] = 60;
      }
    }
  }

  public void maxClassLv()
  {
    for(int i = 0;i < PlayerMgr.Instance.charList.Count;i++)
    {
      for(int j = 0;j < PlayerMgr.Instance.charList[i].classLv.Length;j++)
      {
        PlayerMgr.Instance.charList[i].classLv[j] = 60;
      }
    }
  }

  public void getAllASkl()
  {
    for(int i = 0;i < PlayerMgr.Instance.charList.Count;i++)
    {
      // The skill list is cleared first so that the doRebirth calls for each class index rebuild
      // it.
      PlayerMgr.Instance.charList[i].aSklList.Clear();
      for(int j = 0;j < PlayerMgr.Instance.charList[i].classLv.Length;j++)
      {
        PlayerMgr.Instance.charList[i].doRebirth(GameMgr.tIntToEnum<ClassID>(j),new List<int>(),5);
      }
    }
  }

  public void showPopup()
  {
    // The number is zero-padded to three digits, so 7 shows as "test007".
    EntityMgr.Instance.createPopupTMPjump("test" + UnityEngine.Random.Range(0, 1000).ToString("000"), Vector3.zero, 0f);
  }

  public void addFoE()
  {
    DngnMgr.Instance.createRandomFOE();
  }

  public void showIAP()
  {
    IAPMgr.Instance.iapPnl.setPnl();
  }

  public void showInterAd()
  {
    // Only lowers the stored interAdTime by 600; no ad is shown here.
    DngnMgr.Instance.interAdTime -= 600;
  }

  public void checkTimeCheat()
  {
    if (TimeCheatingDetector.Instance != null){
      // A check is forced only when the detector exists and is not already checking.
      if (!TimeCheatingDetector.Instance.IsCheckingForCheat){
        ViewMgr.Instance.showAlartMsg("checkTimeCheat called", 0.5f);
        TimeCheatingDetector.Instance.ForceCheck();
      }
    }
  }

  public void showBanner()
  {
    // bannerIsOn starts true, so the first press passes false.
    bannerIsOn = !bannerIsOn;
    AdMgr.Instance.showAdmobBanner(bannerIsOn);
  }

  public void deleteData()
  {
    SaveMgr.Instance.deleteAllSaveData();
    // The app quits straight after the save data is deleted.
    GameMgr.Instance.quitApp();
  }

  [ContextMenu("ResetInspector")]
  public void resetInspector()
  {
    // Run from the component's context menu to rebuild both button lists from the children of each
    // group parent.
    GameMgr.tSetAllChildToList<DebugBtnCtrl>(DebugBtnParent.transform, debugBtns);
    GameMgr.tSetAllChildToList<DebugBtnCtrl>(TestBtnParent.transform, testBtns);
  }
}
