/*
 * Wires the main screen's buttons to the game managers and keeps three reward features in sync:
 * idle loot collection, time rewards and a video-ad reward. Start subscribes every button and
 * labels the three time-reward views. It also starts two one-second timers that refresh the
 * time-reward and video-ad panels only while those panels are active. Time rewards and the video
 * ad share one scheme: rewardCount[index] minus SaveMgr.tGetIdleTime(index) is the time remaining,
 * and zero or less means free. Opening a panel refreshes it first, and closing one rechecks badges
 * through DngnMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 各パネルを操作してGameMgrを操るクラス
/// </summary>
public class MainPnlCtrl : MonoBehaviour
{

    [HideInInspector] public Button selectDngnBtn;         // 旧編成場所

    [HideInInspector] public Button showIdleRewardBtn;     // 放浪でのもらえる利益ボタン 開く
    [HideInInspector] public Button collectIdleRewardBtn;  // 放浪でのもらえる利益ボタン 取る
    [HideInInspector] public Button fastSearchBtn;         // 放浪ボタン
    [HideInInspector] public Button idleLBtn;              // 放浪ズレダン左右（Lr）
    [HideInInspector] public Button idleRBtn;              // 放浪ズレダン左右（Rt）
    [HideInInspector] public BadgeCtrl idleRewardBadge;    // 放浪でもらえるBadge]

    [HideInInspector] public Button showTimeRewardBtn; // タイムリワードDL
    [HideInInspector] public GameObject timeRewardPnl;  // タイムリワードのパネル
    [HideInInspector] public BadgeCtrl timeRewardBadge; // タイムリワードBadge

    [HideInInspector] public Button showAdPnlBtn;  // 【shard】/【video】DL
    public Button interAdBtn;                       // 【インター】
    [HideInInspector] public Button videoAdBtn;    // 【ビデオ】
    [HideInInspector] public BadgeCtrl videoAdBadge;// 【ビデオ】Badge
    [HideInInspector] public GameObject videoAdPnl; // 【ビデオ】広告のパネル
    [HideInInspector] public TextMeshProUGUI videoAdMsgTMP;// めっせージTMP
    [HideInInspector] public Image videoAdImg;             // CD画像

    [HideInInspector] public Button helpBtn;           // 【ヘルプ】ボタン
    [HideInInspector] public BadgeCtrl helpBadge;      // 【ヘルプ】Badge
    public HelpPnlCtrl helpPnl;                  // 【ヘルプ】パネル

    public TextMeshProUGUI showIdleRewardTMP;
    public TextMeshProUGUI showAdPnlTMP;
    public TextMeshProUGUI selectDngnTMP;

    /// <summary>
    /// Start labels entries 0 to 2, so the list needs at least three views. View i stands for
    /// reward index i + 1 in every method below.
    /// </summary>
    [HideInInspector] public List<TimeRewardViewCtrl> timeRewardViews = new List<TimeRewardViewCtrl>();

    void Start()
    {
        // 放浪報酬パネルを展開（放浪終了）
        showIdleRewardBtn.OnClickAsObservable().Subscribe(x =>
        {
            showIdleRewardPnl();
        });

        // 放浪終了時に表示される、放浪報酬パネルにある受け取るボタンを押した時
        collectIdleRewardBtn.OnClickAsObservable().Subscribe(x =>
        {
            // 戦利品回収可能なら
            if (SingletonMonoBehaviour<GameMgr>.Instance.canGetIdleReward())
            {
                // A full inventory blocks collection only when there is equipment to add, so loot
                // made only of materials can still be collected.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.InvIsFull && SingletonMonoBehaviour<DngnMgr>.Instance.idleEqpNum > 0)
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("invIsFull"));
                }
                else
                {
                    collectIdleReward();
                    // 放浪終了パネルにあるSE出すボタンをfalseから処理した為、放浪終了パネルの文字列を初期化
                    SingletonMonoBehaviour<DngnMgr>.Instance.idleInfoPnl.setPnl();
                }

            }
        });

        // タイムリワード広告拡張パネルを出すボタンを押した時
        showTimeRewardBtn.OnClickAsObservable().Subscribe(x =>
        {
            showTimeRewardPnl(true);
        });

        // 動画広告パネルを出すボタンを押した時
        showAdPnlBtn.OnClickAsObservable().Subscribe(x =>
        {
            showVideoAdPnl(true);
        });

        // ダイレクトスカウトボタンを押した時
        fastSearchBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Any positive exceedIdleTime blocks the skip panel and asks the player to collect
            // loot first.
            if (SingletonMonoBehaviour<DngnMgr>.Instance.exceedIdleTime > 0)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("collectLoot"));
            }
            else
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.skipPnl.setPnl();
            }
        });

        // ダンジョンセレクトボタンを押した時
        selectDngnBtn.OnClickAsObservable().Subscribe(x =>
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.showDngnSelPnl();
        });

        // Both arrows refuse to change the idle dungeon while HasIdleTime is true. Otherwise the
        // left arrow passes -1 and the right arrow +1 to changeIdleDngnID.
        idleLBtn.OnClickAsObservable().Subscribe(x =>
        {
            if (SingletonMonoBehaviour<DngnMgr>.Instance.HasIdleTime)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("collectLoot"));
            }
            else
            {
                SingletonMonoBehaviour<DngnMgr>.Instance.changeIdleDngnID(-1);
            }
        });

        idleRBtn.OnClickAsObservable().Subscribe(x =>
        {
            if (SingletonMonoBehaviour<DngnMgr>.Instance.HasIdleTime)
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("collectLoot"));
            }
            else
            {
                SingletonMonoBehaviour<DngnMgr>.Instance.changeIdleDngnID(1);
            }
        });

        // タイムリワードビューの初期化
        timeRewardViews[0].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("timeRewardRare"));
        timeRewardViews[1].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("timeRewardFoe"));
        timeRewardViews[2].setView(SingletonMonoBehaviour<GameMgr>.Instance.getLang("timeRewardMat"));

        // TRを押した時
        for (int i = 0; i < timeRewardViews.Count; i++)
        {
            // Copying i into temp gives each handler its own index. Capturing the for-loop
            // variable itself would give every handler the final value of i.
            var temp = i;
            timeRewardViews[temp].OnClick.Subscribe(x =>
            {
                // View temp maps to reward index temp + 1, and the view's crntCost is passed as
                // the price. Badges are rechecked after every press, whether it succeeded or not.
                timeRewardViewPressed(temp + 1, timeRewardViews[temp].crntCost);
                SingletonMonoBehaviour<DngnMgr>.Instance.checkBadges();
            });

        }

        // 動画広告パネルを押した時
        interAdBtn.OnClickAsObservable().Subscribe(x =>
        {
            // Shows the interstitial, calls resetInterAdTime and adds 10 shards at once. The
            // button is then hidden and the alert follows one second later.
            SingletonMonoBehaviour<AdMgr>.Instance.showAdmobInterstitial();
            SingletonMonoBehaviour<DngnMgr>.Instance.resetInterAdTime();
            SingletonMonoBehaviour<PlayerMgr>.Instance.addShard(10);
            interAdBtn.gameObject.SetActive(false);   // 現在を見たらこれを消すvvvv
            Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("getShard") + "\n+<sprite=18>10");
            });
        });

        // 動画広告パネルを押した時
        videoAdBtn.OnClickAsObservable().Subscribe(x =>
        {
            // No reward is added here. Only the panel text is refreshed right after the video is
            // requested.
            SingletonMonoBehaviour<AdMgr>.Instance.showAdmobVideo();
            updateVideoAdTMP();
        });

        //_/_/_/_/_/_/_/_/_/_/
        //_/_/_/ TRタイム表示
        //_/_/_/_/_/_/_/_/_/_/
        Observable.Interval(System.TimeSpan.FromSeconds(1))
            .Where(x => timeRewardPnl.activeInHierarchy)
            .Subscribe(x =>
        {
            for (int i = 0; i < timeRewardViews.Count; i++)
            {
                updateTimeRewardView(i + 1);
            }
        }).AddTo(gameObject);

        //_/_/_/_/_/_/_/_/_/_/
        //_/_/_/ AdPnl広告フリータイマー
        //_/_/_/_/_/_/_/_/_/_/
        Observable.Interval(System.TimeSpan.FromSeconds(1))
            .Where(x => videoAdPnl.activeInHierarchy)
            .Subscribe(x =>
            {
                updateVideoAdTMP();
            }).AddTo(gameObject);

        // ヘルプボタンを押した時
        helpBtn.OnClickAsObservable().Subscribe(x =>
        {
            showHelpPnl(true);
        });

        setUILang();

    }

    // 放浪報酬を回収する
    public void collectIdleReward()
    {
        // The order matters. Loot is generated, then lootPnl.setPnl snapshots the party and lists
        // the loot, then DngnMgr.collectIdleReward applies the reward, then updatePnl compares the
        // snapshot with the changed party. Taking the snapshot after the collect call would make
        // the level comparison see the post-reward values on both sides.
        if (SingletonMonoBehaviour<DngnMgr>.Instance.HasIdleTime)
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.createEqpLoot();
            SingletonMonoBehaviour<DngnMgr>.Instance.createMatLoot();
            SingletonMonoBehaviour<ViewMgr>.Instance.lootPnl.setPnl();
            SingletonMonoBehaviour<DngnMgr>.Instance.collectIdleReward();
            SingletonMonoBehaviour<ViewMgr>.Instance.lootPnl.updatePnl();
            SingletonMonoBehaviour<ViewMgr>.Instance.updateFormation();
            SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
        }
        else
        {
            // This literal message is not passed through getLang, unlike the other alerts.
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("No loot");
        }
    }

    ////////////////////////////////////////////////////
    /// TimeReward
    ////////////////////////////////////////////////////

    // TimeRewardViewが押された時
    public void timeRewardViewPressed(int index, int cost)
    {
        // 放置利益取得不可な場合は終了
        if (!SingletonMonoBehaviour<GameMgr>.Instance.canGetIdleReward()) return;

        // 報酬の残りカウントを取得
        int _elapsedTime = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(index);
        // Time left before the reward is free. For example, rewardCount 3600 and an elapsed 1000
        // leave 2600, so the stone check runs first.
        int _rewardCountRemain = PlayerMgr.rewardCount[index] - _elapsedTime;

        bool isRewarded = false;

        // 残りカウントがのこっている場合
        if (_rewardCountRemain > 0)
        {
            // 消費できれば
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.checkStone(cost, true))
            {
                // 報酬が与えられるのなら
                isRewarded = doTimeReward(index);
            }
        }
        // カウントがない場合
        else
        {
            // 報酬を与える
            isRewarded = doTimeReward(index);
        }

        // 報酬が与えられたら消費して保存
        if (isRewarded)
        {
            // The cost is consumed only after a successful reward. A failure (full inventory or no
            // FoE slot) spends nothing and keeps the old start time.
            SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmStone(cost, true);
            // A new start time is stored for this index before safeSave writes it, which restarts
            // its countdown.
            SingletonMonoBehaviour<SaveMgr>.Instance.tSaveIdleStartTime(index);
            SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
        }

        // The view is refreshed whether or not a reward was given.
        updateTimeRewardView(index);
    }

    // 報酬を与えて、与えたかどうかをboolで返す
    public bool doTimeReward(int index)
    {
        // Starts true, and only the failing branches set it to false. An index matching no case
        // returns true without giving anything.
        bool isRewarded = true;

        switch (index)
        {
            case (int)IdleType.RareEqp:
                // A full inventory refuses all five items. A partly full one takes them all, as
                // the comment below notes.
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.InvIsFull)
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("invIsFull"), 2f);
                    isRewarded = false;
                }
                else
                {
                    List<EqpAttr> _eqps = new List<EqpAttr>();
                    // Five equipment items are all created first and then added; like battle loot,
                    // they may take an inventory that isn't full past its cap.
                    for (int i = 0; i < 5; i++)
                    {
                        _eqps.Add(SingletonMonoBehaviour<DngnMgr>.Instance.createRandomIdleEqp(true));
                    }
                    for (int i = 0; i < _eqps.Count; i++)
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.addEqpToInv(_eqps[i]);
                    }

                    // 錬成所見つけたよPnl開く
                    string _eqpStr = string.Empty;
                    // Names are joined with newlines and have no trailing one.
                    for (int i = 0; i < _eqps.Count; i++)
                    {
                        if (i != 0) _eqpStr += "\n";
                        _eqpStr += _eqps[i].getEqpName();
                    }
                    _eqpStr = string.Format("<style=Label>{0}</style>\n{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("lootEqp"), _eqpStr);
                    SingletonMonoBehaviour<ViewMgr>.Instance.rareLootPnl.setPnl(_eqpStr);
                }
                break;
            case (int)IdleType.FoE:
                FoEType _foeType = SingletonMonoBehaviour<DngnMgr>.Instance.createRandomFOE();
                // FoEType.None counts as a failure and shows the noSpaceFoe message instead of the
                // appearance alert.
                if (_foeType != FoEType.None)
                {
                    string _foeStr = string.Format("<sprite={0}> {1}\n", SingletonMonoBehaviour<DngnMgr>.Instance.getFoEIcon(_foeType), SingletonMonoBehaviour<GameMgr>.Instance.getLang("foeAppeared"));
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(_foeStr, 2f);
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noSpaceFoe"), 2f);
                    isRewarded = false;
                }
                break;
            case (int)IdleType.Mat:
                // Sized by the number of MatType names, so every material index can be counted.
                int[] _matList = new int[System.Enum.GetNames(typeof(MatType)).Length];
                for (int i = 0; i < 24; i++)
                {
                    // The integer Random.Range excludes its upper bound. Dungeon 5 gives 5 / 2 + 1
                    // = 3, so indices 0 to 2 are possible, and each of the 24 draws adds one unit.
                    int _index = Random.Range(0, SingletonMonoBehaviour<DngnMgr>.Instance.crntIdleDngnID / 2 + 1);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.addMat(_index, 1);
                    _matList[_index]++;
                }
                string _matStr = string.Empty;
                for (int i = 0; i < _matList.Length; i++)
                {
                    if (_matList[i] > 0)
                    {
                        if (i != 0) _matStr += " ";
                        // Uses the same sprite offset as the loot panel: material index plus 112.
                        _matStr += string.Format("<sprite={0}>{1}", i + 112, _matList[i]);
                    }
                }
                _matStr = string.Format("<style=Label>{0}</style>\n{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("lootMat"), _matStr);
                SingletonMonoBehaviour<ViewMgr>.Instance.rareLootPnl.setPnl(_matStr);
                break;
        }
        return isRewarded;
    }

    // TimeRewardViewをindex指して更新
    public void updateTimeRewardView(int index)
    {
        int _TR_Cnt = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(index);
        // 残り時間カウント
        int _TR_time = PlayerMgr.rewardCount[index] - _TR_Cnt;
        string btnStateStr = string.Empty;
        string detailStr = string.Empty;
        // 0になったら
        if (_TR_time <= 0)
        {
            // The free state passes 0 with a green "free" label and no detail text.
            btnStateStr = "<#0f0>" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("free");
            detailStr = string.Empty;
            timeRewardViews[index - 1].updateView(btnStateStr, 0, detailStr);
        }
        // 時分表記
        else
        {
            detailStr = string.Format("{0} {1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("freeIn"), SingletonMonoBehaviour<GameMgr>.Instance.tGetTimeStr(_TR_time, true));
            // Remaining time is rounded up to whole hours: 1 to 3600 gives 1, and 3601 gives 3600
            // / 3600 + 1 = 2.
            timeRewardViews[index - 1].updateView((_TR_time - 1) / 3600 + 1, detailStr);
        }
    }

    /// <summary>
    /// Scans reward indices 1 to 3, the same ones the three views use, and returns true if any of
    /// them is free.
    /// </summary>
    public bool checkTimeReward()
    {
        bool _onBadge = false;
        // TR消費の有無
        for (int i = 1; i < 4; i++)
        {
            // 報酬ごとのカウントを取得
            int _TR_Cnt = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime(i);
            // 残り時間カウント
            int _TR_time = PlayerMgr.rewardCount[i] - _TR_Cnt;
            // The |= keeps a true once found, and all three indices are still read.
            _onBadge |= _TR_time <= 0;
        }
        return _onBadge;
    }

    ////////////////////////////////////////////////////
    /// VideoAd
    ////////////////////////////////////////////////////

    // VideoAdパネルのTMPを更新
    public void updateVideoAdTMP()
    {
        // 報酬ごとのカウントを取得
        int _AD_Cnt = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime((int)IdleType.VideoAd);
        // 残り時間カウント
        int _AD_time = PlayerMgr.rewardCount[(int)IdleType.VideoAd] - _AD_Cnt;
        // 0になったら
        if (_AD_time <= 0)
        {
            videoAdMsgTMP.SetText(string.Format("{0}\n<sprite=17>{1} <sprite=18>{2}"
                ,SingletonMonoBehaviour<GameMgr>.Instance.getLang("getStoneVideoAd"), PlayerMgr.videoAdStoneNum, PlayerMgr.videoAdShardNum));
            videoAdBtn.interactable = true;
            // Full alpha marks the ad as available, and alpha 32 dims the image during the
            // cooldown.
            videoAdImg.color = new Color32(255, 187, 0, 255);

        }
        // 時分表記
        else
        {
            // The remaining value is printed as-is with a "sec" suffix.
            videoAdMsgTMP.SetText(string.Format("{0}\n{1}", SingletonMonoBehaviour<GameMgr>.Instance.getLang("searchStone"), (_AD_time + "sec")));
            videoAdBtn.interactable = false;
            videoAdImg.color = new Color32(255, 187, 0, 32);
        }

    }

    // 動画広告の残り時間チェック
    public bool checkVideoAd()
    {
        int _AD_Cnt = SingletonMonoBehaviour<SaveMgr>.Instance.tGetIdleTime((int)IdleType.VideoAd);
        // 残り時間カウント
        int _AD_time = PlayerMgr.rewardCount[(int)IdleType.VideoAd] - _AD_Cnt;
        // Same test as updateVideoAdTMP, without touching the UI.
        return _AD_time <= 0;
    }

    ////////////////////////////////////////////////////
    /// Pnl
    ////////////////////////////////////////////////////

    // 放置利益ウィンドウを表示する
    public void showIdleRewardPnl(bool isOn = true)
    {
        // The flag only chooses between setPnl and hidePnl on idleInfoPnl. Badges are rechecked
        // only when hiding.
        if (isOn)
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.idleInfoPnl.setPnl();
        }
        else
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.idleInfoPnl.hidePnl();
            // 放置報酬のイベント購読DLがOffになった時には、放置報酬のバッジだけを一旦確認可能
            SingletonMonoBehaviour<DngnMgr>.Instance.checkBadges();
        }
    }

    // タイムリワードウィンドウを表示する
    public void showTimeRewardPnl(bool isOn = true)
    {
        if (isOn)
        {
            // Views are refreshed before the panel is activated, so the first second before the
            // interval timer ticks does not show stale text.
            for (int i = 0; i < timeRewardViews.Count; i++)
            {
                updateTimeRewardView(i + 1);
            }
        }
        else
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.checkBadges();
        }
        timeRewardPnl.SetActive(isOn);
    }

    // 広告ウィンドウを表示する
    public void showVideoAdPnl(bool isOn = true)
    {
        if (isOn)
        {
            // Refreshed before activation, for the same reason as the time-reward panel.
            updateVideoAdTMP();
        }
        else
        {
            SingletonMonoBehaviour<DngnMgr>.Instance.checkBadges();
        }
        videoAdPnl.SetActive(isOn);
    }

    ////////////////////////////////////////////////////
    /// Badge
    ////////////////////////////////////////////////////

    public void showIdleRewardBadge(bool isOn = true)
    {
        idleRewardBadge.showBadge(isOn);
    }
    public void showTimeRewardBadge(bool isOn = true)
    {
        timeRewardBadge.showBadge(isOn);
    }
    public void showVideoAdBadge(bool isOn = true)
    {
        videoAdBadge.showBadge(isOn);
    }

    ////////////////////////////////////////////////////
    /// Help
    ////////////////////////////////////////////////////

    // ヘルプウィンドウを表示する
    public void showHelpPnl(bool isOn = true)
    {
        // マニュアルパネルを開く
        helpPnl.setPnl();
    }

    public void setUILang()
    {
        // Called from Start. It sets the three button labels from the current language.
        showIdleRewardTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_showIdleReward"));
        showAdPnlTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_showAdPnl"));
        selectDngnTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("ui_selDngn"));
    }

}
