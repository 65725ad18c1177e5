// The start's scene: it does what the game's Unity scene would do, and no more. It creates one
// object for each manager and panel, gives each list the children the code indexes, fills every
// other empty reference with a blank placeholder, and then runs taps, calls and waits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Scene
{
    // The scene's managers and panels, in the order they are created.
    static readonly Type[] sceneTypes = {
        typeof(TimeCheatingDetector), typeof(GameMgr), typeof(SaveMgr), typeof(DBMgr), typeof(ViewMgr),
        typeof(PlayerMgr), typeof(DngnMgr), typeof(BattleMgr), typeof(AudioMgr), typeof(AdMgr), typeof(IAPMgr),
        typeof(EntityMgr), typeof(DebugMgr), typeof(MainPnlCtrl), typeof(IdleInfoPnlCtrl), typeof(HelpPnlCtrl),
        typeof(DngnSelPnlCtrl), typeof(BattlePnlCtrl), typeof(BtlResultPnlCtrl), typeof(LootPnlCtrl),
        typeof(SkipPnlCtrl), typeof(RareLootPnlCtrl), typeof(CharMenuPnlCtrl), typeof(CharPnlCtrl),
        typeof(CharSelPnlCtrl), typeof(HirePnlCtrl), typeof(RebirthPnlCtrl), typeof(SklDesPnlCtrl),
        typeof(ASklSelPnlCtrl), typeof(DismissPnlCtrl), typeof(InvMenuPnlCtrl), typeof(InvPnlCtrl),
        typeof(IdentifyPnlCtrl), typeof(MultiSelPnlCtrl), typeof(CraftPnlCtrl), typeof(LaboMenuPnlCtrl),
        typeof(IAPPnlCtrl), typeof(MiscMenuPnlCtrl), typeof(MenuPnlCtrl),
    };

    // Lists the scene fills directly: owner type, field, count.
    static readonly (Type, string, int)[] lists = {
        (typeof(BattlePnlCtrl), "enemyBtns", 6), (typeof(MainPnlCtrl), "timeRewardViews", 3),
        (typeof(IdleInfoPnlCtrl), "idleRewardViews", 5), (typeof(LootPnlCtrl), "expView", 6),
        (typeof(CharMenuPnlCtrl), "menuBtnTMPs", 4), (typeof(InvMenuPnlCtrl), "menuBtnTMPs", 4),
        (typeof(CharPnlCtrl), "infoTMPList", 4), (typeof(CharPnlCtrl), "tabBtns", 6), (typeof(CharPnlCtrl), "tabPnls", 6),
        (typeof(CharPnlCtrl), "basicStatsList", 7), (typeof(CharPnlCtrl), "battleStatsList", 11),
        (typeof(CharPnlCtrl), "weaponMasteryStatsList", 8), (typeof(CharPnlCtrl), "classLvStatsList", 38),
        (typeof(CharPnlCtrl), "otherStatsList", 4), (typeof(CharPnlCtrl), "eqpBtns", 6), (typeof(CharPnlCtrl), "lockBtns", 6),
        (typeof(CharPnlCtrl), "removeBtns", 6), (typeof(CharPnlCtrl), "aSklEqpBtns", 1), (typeof(CharPnlCtrl), "pSklBtns", 8),
        (typeof(CharPnlCtrl), "resistanceStatsParents", 1), (typeof(RebirthPnlCtrl), "balanceBtns", 3),
        (typeof(LaboMenuPnlCtrl), "laboViews", 5), (typeof(LaboMenuPnlCtrl), "difLvBtns", 3),
        (typeof(SkipPnlCtrl), "skipBtns", 4), (typeof(IAPPnlCtrl), "purchaseTMP", 5), (typeof(GameMgr), "langTgls", 2),
        (typeof(AudioMgr), "bgms", 3), (typeof(AudioMgr), "sounds", 9), (typeof(AudioMgr), "soundASs", 4),
        (typeof(DBMgr), "assetSpr", 120), (typeof(DBMgr), "charSpr", 32), (typeof(DBMgr), "enemySpr", 64),
        (typeof(DBMgr), "bgSpr", 16), (typeof(DBMgr), "sklSpr", 64), (typeof(ViewMgr), "menuBGs", 4), (typeof(ViewMgr), "menuTgls", 4),
    };

    // Children under a panel's *Parent, which its ResetInspector gathers into a list.
    static readonly (Type, string, Type, int)[] children = {
        (typeof(BattlePnlCtrl), "vanguardBtnParent", typeof(BattleBtnCtrl), 3), (typeof(BattlePnlCtrl), "rearguardBtnParent", typeof(BattleBtnCtrl), 3),
        (typeof(BtlResultPnlCtrl), "totalDmgViewParent", typeof(TotalDmgViewCtrl), 6), (typeof(BtlResultPnlCtrl), "expViewParent", typeof(TotalDmgViewCtrl), 6),
        (typeof(CharMenuPnlCtrl), "vanguardBtnParent", typeof(CharBtnCtrl), 3), (typeof(CharMenuPnlCtrl), "rearguardBtnParent", typeof(CharBtnCtrl), 3),
        (typeof(CharPnlCtrl), "resistanceStatsParents[0]", typeof(StatsViewCtrl), 11), (typeof(CharSelPnlCtrl), "charBtnParent", typeof(CharBtnCtrl), 6),
        (typeof(HirePnlCtrl), "charBtnParent", typeof(CharBtnCtrl), 4), (typeof(HirePnlCtrl), "pSklBtnParent", typeof(SklBtnCtrl), 8),
        (typeof(ASklSelPnlCtrl), "aSklSelBtnParent", typeof(ASklSelBtnCtrl), 8), (typeof(RebirthPnlCtrl), "classBtnParent", typeof(ClassBtnCtrl), 8),
        (typeof(RebirthPnlCtrl), "inheritBtnParent", typeof(InheritBtnCtrl), 8), (typeof(InvMenuPnlCtrl), "eqpQtyViewParent", typeof(EqpQtyViewCtrl), 13),
        (typeof(InvMenuPnlCtrl), "rarityQtyViewParent", typeof(EqpQtyViewCtrl), 6), (typeof(InvMenuPnlCtrl), "matQtyViewParent", typeof(EqpQtyViewCtrl), 8),
        (typeof(InvPnlCtrl), "invBtnParent1", typeof(InvBtnCtrl), 5), (typeof(InvPnlCtrl), "invBtnParent2", typeof(InvBtnCtrl), 5),
        (typeof(MultiSelPnlCtrl), "typeTglParent", typeof(Toggle), 13), (typeof(DebugMgr), "DebugBtnParent", typeof(DebugBtnCtrl), 5),
        (typeof(DebugMgr), "TestBtnParent", typeof(DebugBtnCtrl), 5), (typeof(DngnSelPnlCtrl), "mapBtnParent", typeof(MapBtnCtrl), 12),
        (typeof(CraftPnlCtrl), "craftBtnParent", typeof(InvBtnCtrl), 8), (typeof(MenuPnlCtrl), "btnParent", typeof(Button), 3),
        (typeof(MenuPnlCtrl), "cgParent", typeof(CanvasGroup), 3),
    };

    static readonly string[] productIds = { "scratchtier01", "scratchtier04", "scratchtier08", "scratchtier40", "scratchtier56" };

    public readonly Dictionary<Type, MonoBehaviour> objects = new Dictionary<Type, MonoBehaviour>();
    /// <summary>Every text set on screen and every log line, in order.</summary>
    public readonly List<string> output = new List<string>();
    public Action<string> print;

    public T get<T>() where T : MonoBehaviour => (T)objects[typeof(T)];

    public Object sceneObject(Type t) => objects.TryGetValue(t, out var o) ? o : null;

    /// <summary>Builds the scene on a fresh engine loop; the frames have not run yet.</summary>
    public static Scene build(Action<string> print = null)
    {
        EngineLoop.reset();
        DOTween.reset();
        var scene = new Scene { print = print };
        TMP_Text.textSet = t => scene.write(t.name + ": " + t.text);
        Debug.logHandler = scene.write;
        scene.create();
        return scene;
    }

    void write(string line)
    {
        output.Add(line);
        print?.Invoke(line);
    }

    void create()
    {
        foreach (var t in sceneTypes) objects[t] = (MonoBehaviour)new GameObject(t.Name).AddComponent(t);
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var popup = (Component)SceneFiller.blank(typeof(PopupTMPCtrl), prefabs.transform, "popupTMP", sceneObject);
        get<EntityMgr>().popupTMPPrefab = popup.gameObject;
        foreach (var o in objects.Values) SceneFiller.fill(o, sceneObject);

        foreach (var (type, field, count) in lists) SceneFiller.fillList(objects[type], field, count, sceneObject);
        foreach (var (type, path, childType, count) in children)
        {
            var parent = resolve(type.Name + "." + path);
            SceneFiller.addChildren(parent is CanvasGroup cg ? cg.transform : (Transform)parent, childType, count, sceneObject);
        }
        foreach (var tgl in get<MultiSelPnlCtrl>().typeTglParent)
        {
            var bg = (Image)SceneFiller.blank(typeof(Image), (Transform)tgl, "Background", sceneObject);
            SceneFiller.blank(typeof(Image), bg.transform, "Checkmark", sceneObject);
        }
        foreach (var o in objects.Values.ToArray()) SceneFiller.runContextMenu(o, "ResetInspector");

        // The modes set on the mana and enchant buttons (Money and Forge are the unset values).
        foreach (var b in new[] { get<InvPnlCtrl>().manaBtn, get<IdentifyPnlCtrl>().manaBtn, get<MultiSelPnlCtrl>().manaBtn }) b.eqpSellMode = EqpSellMode.Mana;
        get<InvPnlCtrl>().enchantBtn.eqpForgeMode = EqpForgeMode.Enchant;

        // Badges start hidden, as their isOn (false) says; showBadge shows them.
        foreach (var o in objects.Values)
            foreach (var f in o.GetType().GetFields().Where(x => x.FieldType == typeof(BadgeCtrl)))
                ((BadgeCtrl)f.GetValue(o)).gameObject.SetActive(false);

        // The bottom bar's menus: main, character, inventory and Labo, one toggle each in one group,
        // with the main menu's on.
        var view = get<ViewMgr>();
        foreach (var t in new[] { typeof(MainPnlCtrl), typeof(CharMenuPnlCtrl), typeof(InvMenuPnlCtrl), typeof(LaboMenuPnlCtrl) })
            view.menuCGs.Add(objects[t].gameObject.AddComponent<CanvasGroup>());
        var bar = view.gameObject.AddComponent<ToggleGroup>();
        foreach (var tgl in view.menuTgls) tgl.group = bar;
        view.menuTgls[0].isOn = true;

        // The interstitial's button stays hidden until DngnMgr.checkBadges offers the ad; the battle
        // panels, the dungeon select, and the panels that setPnl opens and initPnl closes start closed.
        get<MainPnlCtrl>().interAdBtn.gameObject.SetActive(false);
        foreach (var t in new[] { typeof(SkipPnlCtrl), typeof(BattlePnlCtrl), typeof(BtlResultPnlCtrl), typeof(DngnSelPnlCtrl), typeof(InvPnlCtrl),
            typeof(IdentifyPnlCtrl), typeof(MultiSelPnlCtrl), typeof(CraftPnlCtrl), typeof(IdleInfoPnlCtrl), typeof(HelpPnlCtrl) }) objects[t].gameObject.SetActive(false);

        // Panels the scene holds closed: the store, the credits, and the settings with its toggles,
        // sliders and the hidden reset button. A tab menu's buttons sit on its root.
        var game = get<GameMgr>();
        foreach (var c in new Selectable[] { game.timeResetBtn, get<AudioMgr>().bgmSlider, get<AudioMgr>().sfxSlider }.Concat(game.langTgls))
            c.transform.SetParent(game.settingPnl.transform);
        game.settingPnl.SetActive(false);
        get<MiscMenuPnlCtrl>().creditPnl.SetActive(false);
        get<IAPPnlCtrl>().gameObject.SetActive(false);
        get<MenuPnlCtrl>().btnParent.SetParent(get<MenuPnlCtrl>().MenuCG.transform);

        // Inner panels start closed and hold their own controls: the main menu's time reward and video
        // ad, the idle panel's buttons, the inventory's organize and reinforce menus, the "not enough
        // stones" prompt, and the character panels' steps. Each stats tab holds its list (the first
        // tab shows), and the Form mode overlay starts hidden.
        var mp = get<MainPnlCtrl>();
        var inv = get<InvPnlCtrl>();
        var iap = get<IAPMgr>();
        var cp = get<CharPnlCtrl>();
        var rp = get<RebirthPnlCtrl>();
        var inner = new (GameObject, Component[])[] {
            (mp.timeRewardPnl, mp.timeRewardViews.ToArray()), (mp.videoAdPnl, new Component[] { mp.videoAdBtn, mp.videoAdMsgTMP, mp.videoAdImg }),
            (get<IdleInfoPnlCtrl>().gameObject, new Component[] { mp.collectIdleRewardBtn, mp.fastSearchBtn, mp.idleLBtn, mp.idleRBtn, mp.showTimeRewardBtn }),
            (inv.organizePnl, new Component[] { inv.moneyBtn, inv.manaBtn }), (inv.reinforcePnl, new Component[] { inv.forgeBtn, inv.enchantBtn }),
            (iap.leadingPnl, new Component[] { iap.noStoneTMP, iap.askIAPTMP, iap.purchaseBtn, iap.purchaseTMP }),
            (cp.nameEditPnl.gameObject, new Component[] { cp.renameCharImg, cp.nameInput, cp.nameChangeBtn }), (cp.lvUpPnl.gameObject, new Component[] { cp.lvOneUpBtn, cp.lvTenUpBtn }),
            (rp.classDetailPnl.gameObject, new Component[] { rp.gotoInheritBtn }), (rp.inheritPnl.gameObject, new Component[] { rp.inheritBtnParent, rp.gotoBalanceBtn }),
            (rp.balancePnl.gameObject, rp.balanceBtns.Append<Component>(rp.gotoFinalConfirmBtn).ToArray()), (rp.finalConfirmPnl.gameObject, new Component[] { rp.finalBtn }) };
        foreach (var (pnl, items) in inner)
        {
            foreach (var c in items) c.transform.SetParent(pnl.transform);
            pnl.SetActive(false);
        }
        var tabs = new IEnumerable<Component>[] { cp.basicStatsList, cp.battleStatsList, cp.weaponMasteryStatsList, cp.resistanceStatsParents, cp.classLvStatsList, cp.otherStatsList };
        for (int i = 0; i < tabs.Length; i++)
        {
            foreach (var c in tabs[i]) c.transform.SetParent(cp.tabPnls[i].transform);
            cp.tabPnls[i].gameObject.SetActive(i == 0);
        }
        foreach (var t in new[] { typeof(HirePnlCtrl), typeof(CharPnlCtrl), typeof(CharSelPnlCtrl), typeof(RebirthPnlCtrl),
            typeof(SklDesPnlCtrl), typeof(ASklSelPnlCtrl), typeof(DismissPnlCtrl) }) objects[t].gameObject.SetActive(false);
        get<CharMenuPnlCtrl>().darkImg.gameObject.SetActive(false);

        // The debug and test panels start hidden, as debugIsOn and testIsOn say; their switches show them.
        foreach (var cg in new[] { get<DebugMgr>().DebugBtnParent, get<DebugMgr>().TestBtnParent }) { cg.alpha = 0f; cg.blocksRaycasts = false; }

        // The title takes a tap once the game has loaded (its raycasts turn on) and goes away.
        var title = get<GameMgr>().titlePnl;
        title.blocksRaycasts = false;
        title.gameObject.AddComponent<Button>().onClick.AddListener(() => title.gameObject.SetActive(false));

        // The codeless purchase buttons of the store panel, wired to IAPMgr as the inspector would.
        foreach (var id in productIds)
        {
            var b = new GameObject(id).AddComponent<IAPButton>();
            b.transform.SetParent(get<IAPPnlCtrl>().transform);
            b.productId = id;
            b.onPurchaseComplete.AddListener(iap.OnPurchaseComplete);
            b.onPurchaseFailed.AddListener(iap.OnPurchaseFailed);
        }
    }

    /// <summary>Runs frames until the game shows "Tap to Start".</summary>
    public void start()
    {
        for (int i = 0; i < 300 && !get<GameMgr>().isLoaded.Value; i++) EngineLoop.runFrame();
        EngineLoop.runFrame();
    }

    public void wait(float seconds) => EngineLoop.step(seconds);

    /// <summary>Resolves a path such as "CharPnlCtrl.eqpBtns[0]" or "MainPnlCtrl.timeRewardViews[1].rewardBtn".
    /// Its first part is a scene object's type, or the name of any object in the scene.</summary>
    public object resolve(string path)
    {
        var parts = path.Split('.');
        object cur = objects.Values.FirstOrDefault(o => o.GetType().Name == parts[0]) ?? (object)findByName(parts[0]);
        foreach (var part in parts.Skip(1))
        {
            if (cur == null) return null;
            var name = part; int index = -1;
            int b = part.IndexOf('[');
            if (b >= 0) { name = part.Substring(0, b); index = int.Parse(part.Substring(b + 1, part.Length - b - 2)); }
            var t = cur.GetType();
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            var p = f == null ? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (f == null && p == null) return null;
            cur = f != null ? f.GetValue(cur) : p.GetValue(cur);
            if (index >= 0) cur = cur is IList l && index < l.Count ? l[index] : null;
        }
        return cur;
    }

    GameObject findByName(string name)
    {
        var todo = new Stack<Transform>(objects.Values.Select(o => o.transform));
        while (todo.Count > 0)
        {
            var t = todo.Pop();
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t) todo.Push(c);
        }
        return null;
    }

    /// <summary>Runs one line: a tap ("MainPnlCtrl.fastSearchBtn"), a typed or slid value
    /// ("CharPnlCtrl.nameInput Bob", "AudioMgr.bgmSlider 0.3"), a call of a public method
    /// ("LootPnlCtrl.closePnl") or "wait 30". Then one frame passes.</summary>
    public void exec(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        write("> " + line);
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        var target = resolve(words[0]);
        if (target == null && !call(words))
        {
            write("? nothing called " + words[0]);
            return;
        }
        if (target != null) act(target, words.Skip(1).ToArray());
        EngineLoop.runFrame();
    }

    void act(object target, string[] args)
    {
        var go = target is GameObject g ? g : (target as Component)?.gameObject;
        if (go == null) { write("? not an object in the scene"); return; }
        if (!ExecuteEvents.reaches(go) || target is Selectable s && !s.canUse) { write("? " + go.name + " does not take a tap now"); return; }
        if (args.Length > 0 && target is TMP_InputField input) { input.type(string.Join(" ", args)); return; }
        if (args.Length > 0 && target is Slider slider)
        {
            slider.value = float.Parse(args[0], CultureInfo.InvariantCulture);
            ExecuteEvents.tap(go);
            return;
        }
        if (!ExecuteEvents.tap(go)) write("? " + go.name + " does not take a tap now");
    }

    bool call(string[] words)
    {
        int dot = words[0].LastIndexOf('.');
        if (dot < 0) return false;
        var owner = resolve(words[0].Substring(0, dot));
        var name = words[0].Substring(dot + 1);
        var args = words.Skip(1).ToArray();
        var m = owner?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
        if (m == null) return false;
        var values = m.GetParameters().Select((p, i) => i < args.Length ? convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        EngineLoop.guard(() => m.Invoke(owner, values));
        return true;
    }

    static object convert(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(string)) return s;
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
