/*
 * Drives the game scene through tapped "Class.field" lines and checks the store, settings, help
 * pages, save and load, the tab and bottom menus, and the debug and test buttons. Each test begins
 * with startGame, and calling startGame again restarts the scene so that it loads what the first
 * run saved. The refused helper marks the output, taps, and then looks for the refusal message
 * written after the mark. snapshot and dump turn the roster, inventory, dungeons and purses into
 * one string by reflection, so the state before a restart can be compared with the state after it.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The store, settings, help, save and load, menus, and the debug panels.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The mark is taken before the tap so that only messages written by this tap count; a control
    /// that is hidden or not yet open answers with this message instead of acting.
    /// </summary>
    bool refused(string line) { int m = mark; tap(line); return shownSince(m, "does not take a tap now"); }
    string alert => text("ViewMgr.alartPnl.msgTMP");
    bool isOpen<T>() where T : MonoBehaviour => get<T>().gameObject.activeSelf;

    [Fact]
    public void storeOpensFromHeaderMiscAndNoStonesPromptAndAPaidPurchaseIsSaved()
    {
        startGame();
        Assert.False(isOpen<IAPPnlCtrl>());
        tap("IAPMgr.headerBtn");
        // The description is the sprite tag for sprite 17 followed by the localized "canBuyStone"
        // text, with no separator between them.
        Assert.Equal("<sprite=17>" + lang("canBuyStone"), text("IAPPnlCtrl.desTMP"));
        tap("IAPPnlCtrl.closePnl", "IAPMgr.miscMenuBtn");
        Assert.True(isOpen<IAPPnlCtrl>());
        // A quick search with no stones leads to the store.
        tap("IAPPnlCtrl.closePnl", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.fastSearchBtn", "SkipPnlCtrl.skipBtns[0]");
        Assert.Equal(lang("notEnoughStone"), text("IAPMgr.noStoneTMP"));
        tap("IAPMgr.purchaseBtn");
        Assert.False(get<IAPMgr>().leadingPnl.activeSelf);
        Assert.True(isOpen<IAPPnlCtrl>());

        // Only the next purchase is paid; without this call the store answers that the purchase
        // failed, as the next test shows.
        CodelessIAPStoreListener.Instance.payNextPurchase();
        tap("scratchtier04");
        // Tier 04 adds 48 stones, all of them to index 1 of stoneNum, while index 0 stays at 0.
        Assert.Equal(48, player.stoneNum[1]);
        Assert.True(get<IAPMgr>().hasPurchased);

        // After the restart both the stone count and the purchased flag must come back from the
        // save.
        startGame();
        Assert.Equal(new[] { 0, 48 }, player.stoneNum);
        Assert.True(get<IAPMgr>().hasPurchased);
    }

    [Fact]
    public void storeAnswersUnpaidByDefaultAndAddsNothing()
    {
        startGame();
        // The product line is refused until the store panel has been opened.
        Assert.True(refused("scratchtier01"));
        tap("IAPMgr.headerBtn", "scratchtier56");
        Assert.Equal("purchase failed.", alert);
        Assert.Equal(new[] { 0, 0 }, player.stoneNum);
        Assert.False(get<IAPMgr>().hasPurchased);
    }

    [Fact]
    public void settingsSaveLanguageAndVolumesAndTheHiddenButtonResetsIdleClocks()
    {
        startGame();
        // The language toggles take no tap until the settings are opened.
        Assert.True(refused("GameMgr.langTgls[1]"));
        tap("GameMgr.settingBtn", "GameMgr.langTgls[1]");
        Assert.Equal("Please restart the app", alert);
        tap("AudioMgr.bgmSlider 0.3", "AudioMgr.sfxSlider 0.7");
        Assert.Equal(0.3f, get<AudioMgr>().bgmVol);

        // This test button pushes the idle clocks back, and the next assert checks that clock 3
        // reads at least 1800.
        testTap("DebugMgr.testBtns[0]");
        var save = get<SaveMgr>();
        Assert.True(save.tGetIdleTime(3) >= 1800);
        // Thirty taps on the hidden button: tap 15 shows "15" as its alert, after tap 29 the
        // clocks are still untouched, and only tap 30 resets them.
        for (int i = 1; i <= 30; i++)
        {
            tap("GameMgr.timeResetBtn");
            if (i == 15) Assert.Equal("15", alert);
            if (i == 29) Assert.True(save.tGetIdleTime(3) >= 1800);
        }
        Assert.Equal("30 Reset", alert);
        // After the reset, all five idle clocks read under 60.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(save.tGetIdleTime(i) < 60));

        tap("MiscMenuPnlCtrl.creditBtn");
        Assert.True(get<MiscMenuPnlCtrl>().creditPnl.activeSelf);

        // The restart must bring back the English toggle, the label text from the language table,
        // both volumes and the reset idle clock.
        startGame();
        Assert.Equal(LangType.en, get<GameMgr>().crntLang);
        Assert.True(get<GameMgr>().langTgls[1].isOn);
        Assert.Equal(Google2u.LangData.Instance.GetRow("ui_settings")._lang[(int)LangType.en], text("MiscMenuPnlCtrl.settingsTMP"));
        Assert.Equal(0.3f, get<AudioMgr>().bgmSlider.value);
        Assert.Equal(0.7f, get<AudioMgr>().sfxVol);
        Assert.True(get<SaveMgr>().tGetIdleTime(3) < 60);
    }

    [Fact]
    public void hiddenResetCountsTapsFromTheLastOpeningOfTheSettings()
    {
        startGame();
        testTap("DebugMgr.testBtns[0]");
        tap("GameMgr.settingBtn");
        // 20 taps, then the settings are opened again, then 10 more taps: 30 taps in all, but no
        // reset, because reopening the settings starts the count again.
        for (int i = 0; i < 20; i++) tap("GameMgr.timeResetBtn");
        tap("GameMgr.settingBtn");
        for (int i = 0; i < 10; i++) tap("GameMgr.timeResetBtn");
        Assert.NotEqual("30 Reset", alert);
        Assert.True(get<SaveMgr>().tGetIdleTime(0) >= 1800);
    }

    [Fact]
    public void helpPagesTurnBothWaysAndWrapAround()
    {
        startGame();
        // The help panel is closed and then opened from the main button, so the test starts from a
        // fresh opening.
        tap("HelpPnlCtrl.closePnl", "MainPnlCtrl.helpBtn");
        Assert.Equal(lang("tutorial0"), text("HelpPnlCtrl.helpTMP"));
        for (int p = 1; p < 5; p++)
        {
            tap("HelpPnlCtrl.RBtn");
            Assert.Equal(lang("tutorial" + p), text("HelpPnlCtrl.helpTMP"));
        }
        // There are five pages. From page 5, RBtn wraps to page 1, and two LBtn taps from page 1
        // go to page 5 (tutorial4) and then to tutorial3.
        Assert.Equal("5 / 5", text("HelpPnlCtrl.pageTMP"));
        tap("HelpPnlCtrl.RBtn");
        Assert.Equal(lang("tutorial0"), text("HelpPnlCtrl.helpTMP"));
        tap("HelpPnlCtrl.LBtn", "HelpPnlCtrl.LBtn");
        Assert.Equal(lang("tutorial3"), text("HelpPnlCtrl.helpTMP"));
        tap("HelpPnlCtrl.closePnl", "MainPnlCtrl.helpBtn");
        // Reopening the help always starts again at the first page.
        Assert.Equal("1 / 5", text("HelpPnlCtrl.pageTMP"));
    }

    /// <summary>Every field of the roster, inventory, dungeons and purses, private ones too.</summary>
    string snapshot()
    {
        var sb = new StringBuilder();
        // The party is reduced to charUID values, so it is compared by identity without dumping
        // the same characters a second time.
        dump(sb, new object[] { player.charList, player.partyList.Select(c => c.charUID), player.eqpList, player.hireList, dngn.dngnList,
            player.moneyNum, player.manaNum, player.shardNum, player.stoneNum, player.matNum, player.maxInvCap, dngn.crntIdleDngnID }, 0);
        return sb.ToString();
    }

    static void dump(StringBuilder sb, object o, int depth)
    {
        // Leaves end the walk: null, strings, primitives and enums are written followed by a
        // comma, so the int list [1,2] becomes "[1,2,]". Null writes nothing but its comma.
        if (o == null || o is string || o.GetType().IsPrimitive || o.GetType().IsEnum) { sb.Append(o).Append(','); return; }
        // Anything deeper than six levels is skipped, which bounds the walk through cyclic
        // references; objects in the Google2u namespace and ActAttr values are skipped as well.
        if (depth > 6 || o.GetType().Namespace == "Google2u" || o is ActAttr) return;
        // Strings were already handled above, so they are never walked as collections of
        // characters here.
        if (o is IEnumerable e) { sb.Append('['); foreach (var x in e) dump(sb, x, depth + 1); sb.Append(']'); return; }
        // The loop climbs the base types up to object with DeclaredOnly, so each private field of
        // a base class is listed once under the class that declares it.
        for (var t = o.GetType(); t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                sb.Append(f.Name).Append('=');
                dump(sb, f.GetValue(o), depth + 1);
            }
    }

    [Fact]
    public void secondStartLoadsRosterInventoryDungeonsAndPursesAsTheyWere()
    {
        startGame();
        // The setup hires two characters, puts the first in the party, fights the first map,
        // presses debug button 2, auto-equips, and upgrades lab 0, so every saved area holds data.
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn", "HirePnlCtrl.charBtns[1]", "HirePnlCtrl.hireBtn",
            "CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]",
            "ViewMgr.menuTgls[0]", "MainPnlCtrl.selectDngnBtn", "DngnSelPnlCtrl.mapBtns[0]", "DngnSelPnlCtrl.confirmPnl.engageBtn", "wait 90", "BtlResultPnlCtrl.closePnl",
            "DebugMgr.debugSwitchBtn", "DebugMgr.debugBtns[2]", "wait 2", "ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.partyBtns[0]", "CharPnlCtrl.autoEqpBtn", "ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.laboViews[0].laboBtn", "wait 2");
        var ch = player.charList[0];
        Assert.Contains(ch.eqpList, x => x != null);
        var eqp = player.eqpList.First(x => x.HasOwner);
        // Derived stats are recorded as well, because they are computed from the loaded equipment
        // and are not stored fields.
        var stats = (ch.getStats(MainStatsType.MHP), ch.getStats(MainStatsType.PATK), eqp.getBaseStats(0));
        var before = snapshot();

        startGame();
        Assert.Equal(before, snapshot());
        ch = player.charList[0];
        // The loaded party must point at the same character object as the roster, not at a copy.
        Assert.Same(ch, player.partyList[0]);
        Assert.All(ch.eqpList.Where(x => x != null), x => Assert.Contains(x, player.eqpList));
        Assert.Equal(stats, (ch.getStats(MainStatsType.MHP), ch.getStats(MainStatsType.PATK), player.eqpList.First(x => x.HasOwner).getBaseStats(0)));
    }

    [Fact]
    public void newestCompletedSlotLoadsAndAHalfWrittenOneIsPassedOver()
    {
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn", "wait 2");
        // This money pays for the lab upgrades; one upgrade raises the inventory cap from the
        // start value to 110.
        player.moneyNum = 100000;
        tap("ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.laboViews[0].laboBtn", "wait 2");
        Assert.Equal(110, player.maxInvCap);

        // save01 then save02, made within the same second: the later one loads.
        startGame();
        Assert.Equal(110, player.maxInvCap);
        Assert.Single(player.charList);

        // The next save (save00) is cut off by a restart after its first frame.
        tap("ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.laboViews[0].laboBtn");
        // The cap changes in memory at once, but its save is still being written.
        Assert.Equal(120, player.maxInvCap);
        startGame();
        Assert.Equal(110, player.maxInvCap);
        // Slot 0 has a timestamp of 0, which marks it as the half-written slot that loading passed
        // over.
        Assert.Equal(0L, get<SaveMgr>().tGetTimeStamp(0));

        // Once save00 completes, it is the newest though save02 has a higher number.
        tap("ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.laboViews[0].laboBtn", "wait 2");
        startGame();
        Assert.Equal(120, player.maxInvCap);
    }

    [Fact]
    public void tabMenuOpensPagesAndGoesBackAndTheBottomBarSwitchesMenus()
    {
        startGame();
        var menu = get<MenuPnlCtrl>();
        Assert.False(menu.backBtn.gameObject.activeSelf);
        tap("MenuPnlCtrl.Btns[1]");
        Assert.True(menu.CGs[1].gameObject.activeSelf);
        Assert.Equal(1f, menu.CGs[1].alpha);
        Assert.False(menu.MenuCG.gameObject.activeSelf);
        // While a page is open, the other page buttons are refused.
        Assert.True(refused("MenuPnlCtrl.Btns[2]"));
        tap("MenuPnlCtrl.backBtn");
        Assert.True(menu.MenuCG.gameObject.activeSelf);
        Assert.All(menu.CGs, cg => Assert.False(cg.gameObject.activeSelf));
        Assert.False(menu.backBtn.gameObject.activeSelf);

        // Only the main menu takes taps after the start; a toggle of the bottom bar brings its menu,
        // hides the old one and refreshes the character badges.
        Assert.All(new[] { "CharMenuPnlCtrl.hireBtn", "InvMenuPnlCtrl.invBtn", "LaboMenuPnlCtrl.laboViews[0].laboBtn" }, l => Assert.True(refused(l)));
        var view = get<ViewMgr>();
        var badge = get<CharMenuPnlCtrl>().hireBadge.gameObject;
        Assert.True(badge.activeSelf);
        player.moneyNum = 0;
        // With money at 0, switching to menu 1 refreshes the hire badge, which then hides. The
        // second tap lands on a toggle that is already on.
        tap("ViewMgr.menuTgls[1]", "ViewMgr.menuTgls[1]");
        Assert.False(badge.activeSelf);
        Assert.Same(view.menuBGs[1], view.bgImg.sprite);
        Assert.True(refused("MainPnlCtrl.selectDngnBtn"));
        tap("CharMenuPnlCtrl.charBtn");
        Assert.Equal(lang("noMember"), alert);
        tap("ViewMgr.menuTgls[3]");
        Assert.Same(view.menuBGs[3], view.bgImg.sprite);
        Assert.True(refused("CharMenuPnlCtrl.charBtn"));
        // Only the last toggle chosen stays on.
        Assert.Equal(new[] { false, false, false, true }, view.menuTgls.Select(t => t.isOn));
    }

    [Fact]
    public void debugAndTestButtonsRunTheirActions()
    {
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn", "HirePnlCtrl.closePnl",
            "CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]", "wait 2");
        var dbg = get<DebugMgr>();
        tap("DebugMgr.debugSwitchBtn");
        Assert.True(dbg.DebugBtnParent.blocksRaycasts);
        Assert.Equal(1f, dbg.DebugBtnParent.alpha);
        // The expected labels list the debug buttons first and the test buttons after them.
        Assert.Equal(new[] { "showBanner", "deleteData", "skipIdle", "getAllASkl", "checkTimeCheat", "rewindIdle", "maxLv", "showIAP", "showInterAd", "unlockDngn" },
            dbg.debugBtns.Concat(dbg.testBtns).Select(b => b.btnTMP.text));

        var save = get<SaveMgr>();
        long interAd = dngn.interAdTime;
        tap("DebugMgr.testSwitchBtn", "DebugMgr.testBtns[0]", "DebugMgr.testBtns[1]", "DebugMgr.testBtns[2]", "DebugMgr.testBtns[3]", "DebugMgr.testBtns[4]");
        // After the five test buttons, every idle clock reads between 300 and 1900.
        Assert.All(Enumerable.Range(0, 5), i => Assert.InRange(save.tGetIdleTime(i), 300, 1900));
        Assert.Equal(60, player.charList[0].crntLv);
        Assert.True(isOpen<IAPPnlCtrl>());
        // One test button moves the interstitial-ad time back by exactly 600.
        Assert.Equal(interAd - 600, dngn.interAdTime);
        Assert.All(dngn.dngnList, d => Assert.True(d.isUnlocked));

        tap("DebugMgr.debugBtns[0]");
        // The banner flag is private, so it is read by reflection.
        Assert.False((bool)typeof(DebugMgr).GetField("bannerIsOn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dbg));
        int eqps = player.eqpList.Count;
        tap("DebugMgr.debugBtns[2]", "wait 2");
        Assert.True(player.eqpList.Count > eqps);
        Assert.True(save.tGetIdleTime(0) < 60);
        int rebirths = player.charList[0].rebirthNum;
        tap("DebugMgr.debugBtns[3]");
        // This button adds exactly 38 rebirths to the first character.
        Assert.Equal(rebirths + 38, player.charList[0].rebirthNum);
        tap("DebugMgr.debugBtns[4]", "wait 1");
        // The search starts at output position 0, so this message counts wherever it appeared in
        // the run.
        Assert.True(shownSince(0, "checkTimeCheat called"));
        Assert.False(get<GameMgr>().isWrongTimeDetected);
        Assert.NotEmpty(Directory.GetFiles(dataPath));
        tap("DebugMgr.debugBtns[1]");
        // Deleting the data empties the save folder and also asks the engine loop to quit.
        Assert.Empty(Directory.GetFiles(dataPath));
        Assert.True(EngineLoop.quitRequested);
    }
}
