/*
 * Checks the first start of a fresh scene, a hire-and-fight run written as typed tap lines, and
 * the refusal of controls on panels that are not open yet. The first test builds and starts the
 * scene itself so that it sees the new-game title, and then restarts with startGame to check what
 * was loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void newGameShowsTapToStartAndHelpThenSecondStartLoadsTheSave()
    {
        // The scene is built and started directly so that the title and the first help page show,
        // as they do on a new game.
        scene = Scene.build();
        scene.start();
        Assert.Equal("Tap to Start", text("GameMgr.loadingTMP"));
        Assert.Equal(lang("tutorial0"), text("HelpPnlCtrl.helpTMP"));
        Assert.True(get<GameMgr>().titlePnl.gameObject.activeSelf);
        tap("GameMgr.titlePnl", "ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn");
        Assert.False(get<GameMgr>().titlePnl.gameObject.activeSelf);
        var hired = player.charList.Single().charName;
        var money = player.moneyNum;
        // Waiting one second lets the save finish before the restart.
        scene.wait(1);

        startGame();
        Assert.Equal(hired, player.charList.Single().charName);
        Assert.Equal(money, player.moneyNum);
        Assert.NotEqual(lang("tutorial0"), text("HelpPnlCtrl.helpTMP"));
    }

    [Fact]
    public void newPlayerHiresFormsFightsAndCollectsLootByTypedLines()
    {
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn",
            "CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]",
            "ViewMgr.menuTgls[0]", "MainPnlCtrl.selectDngnBtn", "DngnSelPnlCtrl.mapBtns[0]", "DngnSelPnlCtrl.confirmPnl.engageBtn", "wait 90");
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[1]);
        // The level is weighted by 100000, so a level-up that resets crntExp still counts as
        // higher, provided exp stays under that weight.
        var exp = player.charList[0].crntExp + player.charList[0].crntLv * 100000;
        tap("DebugMgr.testSwitchBtn", "DebugMgr.testBtns[0]", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.collectIdleRewardBtn");
        Assert.True(player.charList[0].crntExp + player.charList[0].crntLv * 100000 > exp);
        Assert.NotEqual("", text("LootPnlCtrl.rewardTMP"));
    }

    [Fact]
    public void hiddenPanelsTakeNoTapUntilTheGameOpensThem()
    {
        startGame();
        string[] hidden = { "MainPnlCtrl.videoAdBtn", "MainPnlCtrl.timeRewardViews[2].rewardBtn", "MainPnlCtrl.collectIdleRewardBtn",
            "InvPnlCtrl.moneyBtn", "CraftPnlCtrl.LBtn", "IAPMgr.purchaseBtn", "DebugMgr.testBtns[0]", "DebugMgr.debugBtns[2]" };
        int m = mark;
        tap(hidden);
        // Each hidden line must write its own refusal message, so the count equals the number of
        // lines.
        Assert.Equal(hidden.Length, scene.output.Skip(m).Count(l => l.EndsWith(" does not take a tap now")));
        Assert.Equal(new[] { 0, 0 }, player.stoneNum);
        Assert.Empty(Debug.errors);

        // The test panel is switched on, rewinds the idle clocks, and is switched off again.
        tap("DebugMgr.testSwitchBtn", "DebugMgr.testBtns[0]", "DebugMgr.testSwitchBtn");
        Assert.True(get<SaveMgr>().tGetIdleTime(0) >= 1800);
        m = mark;
        tap("DebugMgr.testBtns[0]", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.showTimeRewardBtn", "MainPnlCtrl.timeRewardViews[2].rewardBtn", "IAPMgr.purchaseBtn");
        // Only the test button is refused now; the reward views and the store, opened along the
        // way, take their taps.
        Assert.Single(scene.output.Skip(m), l => l.EndsWith(" does not take a tap now"));
        Assert.True(get<IAPPnlCtrl>().gameObject.activeSelf);
    }
}
