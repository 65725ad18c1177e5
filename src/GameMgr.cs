/*
 * Runs app startup and the shared game rules. Start wires the language toggles, the settings
 * buttons and the time-cheat callback, and then initGame sets the frame rate and sleep mode,
 * initialises DOTween and asks SaveMgr to load data. The first time isLoaded becomes true,
 * startGame lets the title panel accept taps, opens help if there are no characters, has PlayerMgr
 * and DngnMgr load, and fires OnGameStarted. The class also holds the language choice and a
 * time-tampering flag that gates idle rewards, plus static helpers for damage, dice, weighted
 * picks, capped sums, enum conversion and text formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using CodeStage.AntiCheat.Detectors;

//アプリ全体を管理するクラス
public class GameMgr : SingletonMonoBehaviour<GameMgr>
{
    //言語設定
    public LangType crntLang;

    //ゲーム全体
    public BoolReactiveProperty isLoaded = new BoolReactiveProperty(false); //DB取得後にtrueとなる
    /// <summary>
    /// The subject stays private, so outside code can only subscribe through OnGameStarted and
    /// cannot raise the event.
    /// </summary>
    private Subject<Unit> gameStartSbj = new Subject<Unit>();     //OnGameStarted
    public UniRx.IObservable<Unit> OnGameStarted => gameStartSbj;
    public CanvasGroup titlePnl;
    public TextMeshProUGUI loadingTMP;

    //設定パネル
    public GameObject settingPnl;
    public Button settingBtn;
    [EnumLabel(typeof(LangType))]
    public List<Toggle> langTgls;
    /// <summary>
    /// Only OnWrongTimeDetected sets this, and nothing here clears it, so once true it blocks idle
    /// rewards and any further resume checks.
    /// </summary>
    public bool isWrongTimeDetected = false;
    /// <summary>
    /// Holds the pending delayed check so that a new resume can cancel the one before it.
    /// </summary>
    IDisposable cheatTimer;
    public Button timeResetBtn;
    /// <summary>
    /// Counts taps on timeResetBtn since the settings panel was last opened.
    /// </summary>
    public int timeResetCounter = 0;

    //Util
    public static int maxMoneyNum = 999999999;
    public static int maxStoneNum = 999999999;
    public static int maxDmgNum = 999999;
    /// <summary>
    /// rarityStr and rarityGrd are parallel arrays indexed by rarity 0 to 5.
    /// </summary>
    public static string[] rarityStr = { "D", "C", "B", "A", "S", "S+" };
    public static string[] rarityGrd = { "R0", "R1", "R2", "R3", "R4", "R5" };
    public static string unknownGrd = "Unknown";
    public static string[] tierStr = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };

    // ゲーム起動時に１回だけ呼ばれる
    void Start()
    {
        titlePnl.gameObject.SetActive(true);
        TimeCheatingDetector.Instance.CheatChecked += OnWrongTimeDetected;

        // First() means startGame runs once only, and since BoolReactiveProperty sends its current
        // value on subscribe, it runs at once if loading is already done.
        isLoaded.Where(x => x == true)
            .First()
            .Subscribe(x => {
                startGame();
            });

        //言語設定切替
        if (langTgls != null && langTgls.Count > 0)
        {
            for (int i = 0; i < langTgls.Count; i++)
            {
                // The copy gives each closure its own index, because capturing the for variable
                // would leave every handler with the final value.
                var temp = i;
                langTgls[temp]
                    .OnPointerClickAsObservable()
                    .Where(x => langTgls[temp].isOn == true)
                    .Subscribe(x => {
                        langChanged(temp);
                    });
            }
        }

        //設定パネル表示
        if (settingBtn != null)
        {
            settingBtn.OnClickAsObservable()
                .Subscribe(x => {
                    showSettingPnl();
                });
        }
        timeResetBtn.OnClickAsObservable()
            .Subscribe(x => {
                timeResetCounter += 1;
                // The 15th tap only shows progress, and the 30th resets the idle start time for
                // each IdleType index; later taps do nothing until showSettingPnl resets the
                // count.
                if (timeResetCounter == 15)
                {
                    ViewMgr.Instance.showAlartMsg("15", 0.5f);
                }
                if (timeResetCounter == 30)
                {
                    ViewMgr.Instance.showAlartMsg("30 Reset", 0.5f);
                    for (int i = 0; i < Enum.GetNames(typeof(IdleType)).Length; i++)
                    {
                        SaveMgr.Instance.tSaveIdleStartTime(i);
                    }
                }
            });

        // Called after all subscriptions, so the isLoaded listener is already in place when
        // loading finishes.
        initGame();
    }

    private void initGame()
    {
        //初期設定
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DOTween.Init();

        //ゲームデータ取得
        loadGameData();
    }

    //データベース取得後プレイヤーデータを取得・反映
    private void loadGameData()
    {
        crntLang = SaveMgr.Instance.getLangSetting();
        // The toggles show the saved language before the rest of the data loads.
        setLangTgl(crntLang == LangType.ja, crntLang == LangType.en);
        SaveMgr.Instance.loadLatest();
    }

    //プレーヤーデータ取得後、ゲームスタートできるように
    private void startGame()
    {
        //タップでスタートできるように
        titlePnl.blocksRaycasts = true;
        loadingTMP.SetText("Tap to Start");

        //初期メンバーがいなければヘルプを表示
        if (PlayerMgr.Instance.charList.Count == 0)
        {
            DngnMgr.Instance.mainPnl.showHelpPnl(true);
        }

        // Data is reflected before OnGameStarted fires, so subscribers see the loaded state.
        reflectDBData();

        gameStartSbj.OnNext(Unit.Default);
    }

    //ゲームデータをロード後読み込んで反映
    private void reflectDBData()
    {
        //プレーヤーにステータスを反映
        PlayerMgr.Instance.OnLoad();
        DngnMgr.Instance.OnLoad();
    }

    //設定パネル表示
    public void showSettingPnl()
    {
        settingPnl.SetActive(true);
        // Resetting here means the 30 reset taps must all happen during one opening of the panel.
        timeResetCounter = 0;
    }

    //設定中の言語idを参照する
    public int getLangIndex()
    {
        // This works only while the LangType order matches the column order that getLang reads.
        return (int)crntLang;
    }

    //設定中の言語を変更
    public void langChanged(int langID)
    {
        // An ID other than 0 or 1 leaves crntLang unchanged but still saves it.
        switch (langID)
        {
            case (int)LangType.ja:
                crntLang = LangType.ja; //日本語
                ViewMgr.Instance.showAlartMsg("設定を正しく反映するためにアプリを再起動してください", 0.5f);
                break;
            case (int)LangType.en:
                crntLang = LangType.en; //英語
                ViewMgr.Instance.showAlartMsg("Please restart the app", 0.5f);
                break;
        }
        SaveMgr.Instance.saveLangSetting(crntLang);
    }

    private void setLangTgl(bool ja, bool en)
    {
        // Index 0 is Japanese and index 1 is English, so fewer than two toggles skips the update.
        if (langTgls.Count < 2)
        {
            return;
        }
        langTgls[0].isOn = ja;
        langTgls[1].isOn = en;
    }

    public string getLang(string id)
    {
        // crntLang cast to int picks the column in the row's _lang array, so ja reads column 0 and
        // en reads column 1.
        return Google2u.LangData.Instance.GetRow(id)._lang[(int)crntLang];
    }

    public void quitApp()
    {
        Application.Quit();
    }

    public void checkTime()
    {
        // A forced check is skipped while the detector is already checking.
        if (TimeCheatingDetector.Instance != null && !TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            TimeCheatingDetector.Instance.ForceCheck();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        //in any case, wrong time was detected at the first check
        if (isWrongTimeDetected) return;

        if (pauseStatus)
        {
            // stop
        }
        else
        {
            //start
            // time check delayed for 2 secs
            cheatTimer?.Dispose();
            // Disposing the earlier timer first means two quick resumes lead to only one check,
            // two seconds after the last one.
            cheatTimer = Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_ => { checkTime(); });
        }
    }

    public void OnWrongTimeDetected(TimeCheatingDetector.CheckResult checkResult, TimeCheatingDetector.ErrorKind errorKind)
    {
        var message = string.Empty;
        // Only WrongTimeDetected and CheatDetected set the flag, while CheckPassed does not clear
        // an earlier detection and Unknown or Error leave it unchanged.
        switch (checkResult)
        {
            case TimeCheatingDetector.CheckResult.CheckPassed:
                message = "CheckPassed";
                break;
            case TimeCheatingDetector.CheckResult.WrongTimeDetected:
                message = "Wrong time Detected!";
                isWrongTimeDetected = true;
                break;
            case TimeCheatingDetector.CheckResult.CheatDetected:
                message = "Time cheating Detected!";
                isWrongTimeDetected = true;
                break;
            case TimeCheatingDetector.CheckResult.Unknown:
            case TimeCheatingDetector.CheckResult.Error:
                break;
            default:
                //Should never be here
                ViewMgr.Instance.showAlartMsg("incorrect CheckResult value!", 2f);
                break;
        }
    }

    // 放置報酬の受け取りが可能かどうか判定
    public bool canGetIdleReward()
    {
        //インターネットに接続出来ているか確認
        if (!tCheckInternet())
        {
            // Internet access is checked before the time flag, and either failure shows a
            // localized alert and returns false.
            ViewMgr.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noInternet"), 0.5f);
            return false;
        }

        //時間の改ざんが検知されているか確認
        if (isWrongTimeDetected)
        {
            ViewMgr.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("wrongTime"), 0.5f);
            return false;
        }
        return true;
    }

    //レアリティを返す. withBracketsを設定すると括弧付き
    public static string getRarityStr(int rarity, bool withBrackets=false)
    {
        // A rarity outside 0 to 5, such as 6, gives an empty string.
        if(rarity < 0 || rarityStr.Length <= rarity)
        {
            return string.Empty;
        }
        string rarityTMP = "{0}";
        if(withBrackets)
        {
            rarityTMP = "[{0}]";
        }
        // Rarity 0 stays plain, so 0 gives "D", while 4 with brackets gives
        // "<gradient=R4>[S]</gradient>".
        if(rarity > 0)
        {
            rarityTMP = "<gradient={1}>" + rarityTMP + "</gradient>";
        }
        return string.Format(rarityTMP, rarityStr[rarity], rarityGrd[rarity]);
    }

    //ダメージ計算式
    public static int calcDmg(float ATK, float DEF, int atkerLv = 1)
    {
        // For ATK 100 and DEF 40 the base is 200 - 20 = 180, which the random factor turns into
        // about 160 to 200, clamped to 1 to maxDmgNum and rounded; atkerLv is not used.
        float dmg = ATK * 2f - DEF * 0.5f;
        float dmgMin = 1; //ダメージの下限値
        dmg *= UnityEngine.Random.Range(0.89f, 1.11f); //乱数補正
        dmg = Mathf.Clamp(dmg, dmgMin, maxDmgNum);
        return Mathf.RoundToInt(dmg);
    }

    //ダメージ計算式(エネミー→プレイヤー用)
    public static int calcDmgForEnemy(float ATK, float DEF, int atkerLv = 1)
    {
        // Defense counts for 0.4 here instead of 0.5, so ATK 100 and DEF 40 give a base of 184.
        float dmg = ATK * 2f - DEF * 0.4f;
        float dmgMin = 1; //ダメージの下限値
        dmg *= UnityEngine.Random.Range(0.89f, 1.11f); //乱数補正
        dmg = Mathf.Clamp(dmg, dmgMin, maxDmgNum);
        return Mathf.RoundToInt(dmg);
    }

    //dice rolled (maxValue:max output integer)
    public static int tDice(int maxValue)
    {
        // The int form of Random.Range excludes its upper bound, so the +1 makes tDice(6) return 1
        // to 6.
        return UnityEngine.Random.Range(1, maxValue+1);
    }

    //int型データの足し算の結果を制限する
    public static int tSumInt(int num, int addNum)
    {
        try
        {
            // On any overflow, in either direction, checked throws and the catch returns
            // int.MaxValue.
            return checked(num + addNum);
        }
        catch
        {
            return int.MaxValue;
        }
    }

    //long型データの足し算の結果を制限する
    public static long tSumLong(long num, long addNum)
    {
        try
        {
            // Same capping as tSumInt, with long.MaxValue returned on any overflow.
            return checked(num + addNum);
        }
        catch
        {
            return long.MaxValue;
        }
    }

    public string tCreateGUID()
    {
        return System.Guid.NewGuid().ToString();
    }

    /// <summary>
    /// With probs {1, 3} the sum is 4, and a roll of 2.5 fails the first test, drops to 1.5 and
    /// stops at index 1, which returns 1 + offset.
    /// </summary>
    public static int tWeightedIndex(List<float> probs, int offset = 0)
    {
        float sum = 0f;
        for (int i = 0; i < probs.Count; i++)
        {
            sum += probs[i];
        }
        float rndVal = UnityEngine.Random.value * sum; //0f～probs.Sumのランダム値
        for (int i = 0; i < probs.Count; i++)
        {
            if (rndVal < probs[i])
            {
                return i + offset;
            }
            rndVal -= probs[i];
        }
        // Reached when the roll equals the sum, since Random.value can be 1, so the last index is
        // returned; an empty list gives offset - 1.
        return probs.Count - 1 + offset;
    }

    public static T tStrToEnum<T>(string str)
    {
        try
        {
            // Enum.Parse here is case-sensitive, and on failure the error is logged and the member
            // with underlying value 0 is returned.
            return (T)Enum.Parse(typeof(T), str);
        }
        catch
        {
            Debug.LogError(str + " does not exist in " + typeof(T));
            return (T)Enum.ToObject(typeof(T), 0);
        }
    }

    public static T tIntToEnum<T>(int num)
    {
        try
        {
            // Enum.ToObject accepts an int that matches no member and returns it as T without
            // throwing.
            return (T)Enum.ToObject(typeof(T), num);
        }
        catch
        {
            Debug.LogError(num + " cannot convert to " + typeof(T));
            return (T)Enum.ToObject(typeof(T), 0);
        }
    }

    public static T tGetRandomEnum<T>()
    {
        //enumの数を取得
        int enumSize = Enum.GetNames(typeof(T)).Length;
        // The random index maps to real members only if the enum values run from 0 to count - 1.
        int enumIdx = UnityEngine.Random.Range(0, enumSize);
        return (T)Enum.ToObject(typeof(T), enumIdx);
    }

    // Int型の時間(sec)を時間文字列に変換する
    public string tGetTimeStr(int time, bool withSec=false)
    {
        string tmpStr = "{0}h {1}m";
        if(withSec)
        {
            tmpStr += " {2}s";
        }
        // For example, 3725 seconds gives "1h 02m", or "1h 02m 05s" with withSec; hours are not
        // padded.
        return string.Format(tmpStr, time/3600, ((time%3600)/60).ToString("00"), ((time%3600)%60).ToString("00"));
    }

    //parentにあるコンポーネントを全て配列に格納
    public static void tSetAllChildToList<T>(Transform parent, List<T> list)
    {
        // Only direct children are read, and the list is emptied first.
        list.Clear();
        foreach(Transform childTr in parent)
        {
            if(childTr.GetComponent<T>() != null)
            {
                list.Add(childTr.GetComponent<T>());
            }
        }
        Debug.Log(parent.name + ":" + list.Count);
    }

    /// <summary>
    /// Same as tSetAllChildToList but adds to the list without clearing it.
    /// </summary>
    public static void tAddAllChildToList<T>(Transform parent, List<T> list)
    {
        foreach(Transform childTr in parent)
        {
            if(childTr.GetComponent<T>() != null)
            {
                list.Add(childTr.GetComponent<T>());
            }
        }
        Debug.Log(parent.name + ":" + list.Count);
    }
    public static void tSetAllChildToList<T>(List<Transform> parents, List<T> list)
    {
        list.Clear();
        // Children are interleaved by position, first child 0 of each parent, then child 1, and so
        // on, and Max throws if parents is empty.
        var maxIndex = parents.Max(x => x.childCount);
        for(var i=0; i<maxIndex; i++)
        {
            for(var j=0; j<parents.Count; j++)
            {
                // No null check is made here, so a child without T adds null.
                if(i < parents[j].childCount) list.Add(parents[j].GetChild(i).GetComponent<T>());
            }
        }
    }

    // インターネットに接続できるか確認. Wi-Fi, 3G/4G(LTE), Edge(2G), Offlineの４つから返される
    public bool tCheckInternet()
    {
        bool isConnected = false;
        // Any reachability value not listed leaves the result false.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                isConnected =  false;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                isConnected = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                isConnected = true;
                break;
        }
        return isConnected;
    }
}

/// <summary>
/// The member order matters, because the values index both the _lang columns and langTgls.
/// </summary>
public enum LangType
{
    ja, //日本語
    en //英語
}
