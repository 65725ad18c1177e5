/*
 * Drives the game through taps on named scene objects and checks the battle flow: stage choice,
 * fighting, the result panel, reward only and difficulty. Helpers build preconditions in order:
 * hireToFront fills party slot 0, setStats sets that member's base stats, openDngn and fight page
 * to a dungeon and engage a stage, and waitResult polls until the result panel is active. mark and
 * shownSince limit text checks to output written after a given point. Several tests call startGame
 * again and expect money, unlock flags or difficulty unchanged, and every test ends by asserting
 * that Debug.errors is empty.
 */
using System.Linq;
using Google2u;
using Xunit;

/// <summary>Choosing a stage, battle, the result panel, reward only and difficulty.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Path of the alert message text, read after each refused action to check which message it
    /// gave.
    /// </summary>
    const string alart = "ViewMgr.alartPnl.msgTMP";

    BattleMgr battle => get<BattleMgr>();
    BtlResultPnlCtrl result => get<BtlResultPnlCtrl>();
    /// <summary>
    /// The first party member. It exists only after hireToFront; with an empty party, fight is
    /// refused, as emptyPartyIsRefused... shows.
    /// </summary>
    CharAttr hero => player.partyList[0];

    /// <summary>
    /// Hires first and then seats the hire. It opens the character tab, hires the first offered
    /// character and closes the hire panel, then assigns character 0 to party slot 0.
    /// </summary>
    void hireToFront() => tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn", "HirePnlCtrl.closePnl",
        "CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]");

    /// <summary>Precondition: the front member's base stats, e.g. a much stronger hero.</summary>
    void setStats(int str, int vit)
    {
        // STR and MAG take the strength value; VIT, RES, AGI and DEX take the other. For example,
        // setStats(0, 100000) gives a hero with no offence but great toughness.
        foreach (var t in new[] { MainStatsType.STR, MainStatsType.MAG }) hero.setStats(t, str);
        foreach (var t in new[] { MainStatsType.VIT, MainStatsType.RES, MainStatsType.AGI, MainStatsType.DEX }) hero.setStats(t, vit);
        // Battle stats are derived again from the new base stats, so the next fight uses them.
        hero.calcBattleStats();
    }

    /// <summary>Opens the dungeon select panel and pages right to dungeon d.</summary>
    void openDngn(int d)
    {
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.selectDngnBtn");
        // Each RBtn tap pages one dungeon right, so d taps from dungeon 0 reach dungeon d. This
        // holds only while every dungeon on the way is unlocked, since paging to a locked one is
        // refused and the page stays put.
        for (int i = 0; i < d; i++) tap("DngnSelPnlCtrl.RBtn");
    }

    void fight(int d, int s)
    {
        openDngn(d);
        // Tapping a stage opens the confirm panel, and its engage button starts the battle on that
        // stage.
        tap($"DngnSelPnlCtrl.mapBtns[{s}]", "DngnSelPnlCtrl.confirmPnl.engageBtn");
    }

    void waitResult()
    {
        // Polls up to 120 times, waiting 5 each time, and stops early once the result panel is
        // active. If it never appears, the assert below fails.
        for (int i = 0; i < 120 && !result.gameObject.activeSelf; i++) scene.wait(5);
        Assert.True(result.gameObject.activeSelf);
    }

    /// <summary>
    /// Stage rows are keyed "dngn{d}_{s}", so stage(1, 4) reads row dngn1_4.
    /// </summary>
    StageDataRow stage(int d, int s) => StageData.Instance.GetRow($"dngn{d}_{s}");

    [Fact]
    public void dungeonSelectPagesUnlockedDungeonsAndShowsTheStageCard()
    {
        startGame();
        dngn.dngnList[1].isUnlocked = true;
        // Only stage 4 of dungeon 1 is opened. Stage 3 keeps its locked value for the tap check
        // below.
        dngn.dngnList[1].stageUnlockFlg[4] = 0;
        tap("MainPnlCtrl.selectDngnBtn");
        Assert.Contains(dngn.getDngnName(0), text("DngnSelPnlCtrl.dngnNameTMP"));
        tap("DngnSelPnlCtrl.RBtn");
        Assert.Equal(1, dngn.crntDngnID);
        Assert.Contains(dngn.getDngnName(1), text("DngnSelPnlCtrl.dngnNameTMP"));
        // Dungeon 2 is still locked, so this second page is refused with notUnlocked and the
        // current dungeon stays 1.
        tap("DngnSelPnlCtrl.RBtn");
        Assert.Equal(lang("notUnlocked"), text(alart));
        Assert.Equal(1, dngn.crntDngnID);

        // A locked stage is hidden and takes no tap.
        tap("DngnSelPnlCtrl.mapBtns[3]");
        Assert.Equal(-1, dngn.crntStageID);
        tap("DngnSelPnlCtrl.mapBtns[4]");
        var sdr = stage(1, 4);
        var card = text("DngnSelPnlCtrl.confirmPnl.desTMP");
        Assert.Equal(4, dngn.crntStageID);
        Assert.True(get<DngnSelPnlCtrl>().confirmPnl.gameObject.activeSelf);
        Assert.Contains(sdr._name[GameMgr.Instance.getLangIndex()], card);
        // The characters around each number pin it, so stage level 1 matches "Lv1<" and not the
        // start of "Lv12<". The floor count is pinned the same way.
        Assert.Contains($"Lv{sdr._stageLv}<", card);
        Assert.Contains($">{sdr._floorNum}F<", card);
        Assert.Contains(dngn.getFoEName(), card);
        // Stage 4 is opened (flag 0) but not cleared, and reward only is not offered here.
        Assert.False(get<DngnSelPnlCtrl>().confirmPnl.rewardOnlyBtn.gameObject.activeSelf);

        // Paging left drops the stage choice (back to -1) and hides the confirm panel.
        tap("DngnSelPnlCtrl.LBtn");
        Assert.Equal(0, dngn.crntDngnID);
        Assert.Equal(-1, dngn.crntStageID);
        Assert.False(get<DngnSelPnlCtrl>().confirmPnl.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void battleWonWithSpeedAutoAndSkillPaysUnlocksTheNextStageAndSaves()
    {
        startGame();
        hireToFront();
        setStats(400, 400);
        long money = player.moneyNum;
        // Experience is measured as crntExp plus 100000 per level, so a level-up that lowers
        // crntExp still counts as a gain. For example, Lv1 with 90000 gives 190000, and Lv2 with
        // 500 gives 200500. This holds only while crntExp stays below 100000.
        int exp = hero.crntExp + hero.crntLv * 100000;
        fight(0, 0);
        Assert.True(get<BattlePnlCtrl>().gameObject.activeSelf);
        Assert.False(get<DngnSelPnlCtrl>().gameObject.activeSelf);

        // mark is a position in scene.output, and shownSince(m, ...) looks only at lines after it.
        int m = mark;
        tap("BattlePnlCtrl.spdBtn", "BattlePnlCtrl.playerBtns[0]");
        Assert.True(battle.isSkipped);
        // Tapping the speed button sets isSkipped and shows "x2". Tapping player 0 leaves a queued
        // skill and that button not ready for auto, until autoSklBtn turns auto on.
        Assert.Equal("x2", text("BattlePnlCtrl.spdBtn.spdTMP"));
        Assert.True(battle.crntPlayer[0].HasNextSkl);
        Assert.False(get<BattlePnlCtrl>().playerBtns[0].ReadyForAuto);
        tap("BattlePnlCtrl.autoSklBtn");
        Assert.True(battle.isAuto);
        waitResult();

        Assert.True(shownSince(m, "ViewMgr.playerSklPnl.msgTMP: " + hero.getCrntASklName()));
        Assert.True(shownSince(m, lang("defeatEnm")));
        Assert.False(get<BattlePnlCtrl>().gameObject.activeSelf);
        Assert.True(player.moneyNum > money);
        Assert.True(hero.crntExp + hero.crntLv * 100000 > exp);
        // In these tests stage flags read -1 for locked, 0 for open and 1 for cleared. Winning
        // stage 0 clears it, opens stage 1 and leaves stage 2 locked.
        Assert.Equal(1, dngn.dngnList[0].stageUnlockFlg[0]);
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[1]);
        Assert.Equal(-1, dngn.dngnList[0].stageUnlockFlg[2]);
        Assert.Contains((player.moneyNum - money).ToString(), text("BtlResultPnlCtrl.rewardTMP"));
        // Total damage is shown with N0 formatting, that is, with group separators.
        Assert.Equal(battle.crntPlayer[0].totalDmg.ToString("N0"), text("BtlResultPnlCtrl.totalDmgViews[0].dmgTMP"));
        money = player.moneyNum;
        scene.wait(1);

        // A second startGame after the wait must give back the same money and flags.
        startGame();
        Assert.Equal(money, player.moneyNum);
        Assert.Equal(1, dngn.dngnList[0].stageUnlockFlg[0]);
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[1]);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void selectedStageIsTheOneFoughtUnlockedAndRewarded()
    {
        startGame();
        hireToFront();
        setStats(2000, 2000);
        dngn.dngnList[1].isUnlocked = true;
        dngn.dngnList[1].stageUnlockFlg[3] = 0;
        dngn.dngnList[1].stageUnlockFlg[4] = 0;
        openDngn(1);
        // Stage 3 is tapped before stage 4, so the battle must use the last stage chosen, not the
        // first.
        tap("DngnSelPnlCtrl.mapBtns[3]", "DngnSelPnlCtrl.mapBtns[4]", "DngnSelPnlCtrl.confirmPnl.engageBtn");
        Assert.Equal(1, battle.crntDngnID);
        Assert.Equal(4, battle.crntStageID);
        Assert.Same(stage(1, 4), battle.crntSDR);
        Assert.Equal(stage(1, 4)._floorNum, battle.maxFloorNum);
        int m = mark;
        waitResult();

        // Stage 4 has two floors: the second is reached before the win.
        Assert.True(shownSince(m, "<size=200%>2</size><#888>/2"));
        Assert.Contains(stage(1, 4)._name[GameMgr.Instance.getLangIndex()], text("BtlResultPnlCtrl.rewardTMP"));
        // Only stage 4 becomes cleared and stage 5 opens. Stage 3 stays open at 0, and stages 0–2
        // and 6 stay locked.
        Assert.Equal(new[] { -1, -1, -1, 0, 1, 0, -1 }, dngn.dngnList[1].stageUnlockFlg.Take(7));
        // Dungeon 0's flags are untouched by the fight in dungeon 1.
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[0]);
        Assert.Equal(-1, dngn.dngnList[0].stageUnlockFlg[5]);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void emptyPartyIsRefusedAndEscapeGivesNoRewardAndLetsTheFoEGo()
    {
        startGame();
        fight(0, 0);
        Assert.Equal("No party members.", text(alart));
        Assert.False(get<BattlePnlCtrl>().gameObject.activeSelf);
        // The refused fight leaves no battle state machine behind.
        Assert.Null(battle.fsm);

        hireToFront();
        // The first foe slot of dungeon 0 holds a Money FoE before the fight. After the escape it
        // reads 0.
        dngn.dngnList[0].enemyFlg[0] = (int)FoEType.Money;
        long money = player.moneyNum;
        int exp = hero.crntExp;
        fight(0, 0);
        Assert.Equal(2, battle.maxFloorNum);
        int m = mark;
        // "wait 1" is a tap step that lets the battle run briefly before the exit button.
        tap("wait 1", "BattlePnlCtrl.exitBtn");
        Assert.Equal(lang("runAway"), text(alart));
        waitResult();
        Assert.True(shownSince(m, string.Format(lang("foeLeft_int"), "")));
        Assert.Equal(lang("noReward"), text("BtlResultPnlCtrl.rewardTMP"));
        Assert.Equal(lang("noReward"), text("BtlResultPnlCtrl.lootTMP"));
        Assert.Equal(money, player.moneyNum);
        Assert.Equal(exp, hero.crntExp);
        Assert.Equal(0, dngn.dngnList[0].enemyFlg[0]);
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[0]);
        Assert.Equal(-1, dngn.dngnList[0].stageUnlockFlg[1]);

        // An escape at any moment of a round ends the battle once.
        setStats(0, 100000);
        for (int f = 0; f < 30; f++)
        {
            // Closes the result panel left by the previous fight before the next one starts.
            tap("BtlResultPnlCtrl.closePnl");
            fight(0, 0);
            // Pass f runs f extra frames before escaping, so the 30 passes escape at 30 different
            // frames of a round.
            for (int i = 0; i < f; i++) UnityEngine.EngineLoop.runFrame();
            m = mark;
            tap("BattlePnlCtrl.exitBtn");
            waitResult();
            scene.wait(2);
            // Exactly one reward line must follow the escape; two would mean the battle ended
            // twice.
            Assert.Single(scene.output.Skip(m), l => l.StartsWith("BtlResultPnlCtrl.rewardTMP"));
        }
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void lossAndTimeUpEndWithoutReward()
    {
        startGame();
        hireToFront();
        // Dungeons 1–15 are unlocked with stage 0 open, so openDngn can page all 15 times to
        // dungeon 15.
        for (int d = 1; d < 16; d++) { dngn.dngnList[d].isUnlocked = true; dngn.dngnList[d].stageUnlockFlg[0] = 0; }
        long money = player.moneyNum;
        int m = mark;
        // The unmodified new hire is expected to fall in dungeon 15, giving youDefeated and no
        // reward.
        fight(15, 0);
        waitResult();
        Assert.True(shownSince(m, lang("youDefeated")));
        Assert.Equal(lang("noReward"), text("BtlResultPnlCtrl.rewardTMP"));
        tap("BtlResultPnlCtrl.closePnl");

        // A hero who can neither fall nor wound: the floor's 120 time units run out.
        setStats(0, 1000000);
        // Sets every sub-stat from rStun through rInstantKill to 100. This relies on those enum
        // members lying in one contiguous run.
        for (var t = SubStatsType.rStun; t <= SubStatsType.rInstantKill; t++) hero.setSubStats(t, 100);
        m = mark;
        fight(15, 0);
        waitResult();
        Assert.True(shownSince(m, lang("timeUp")));
        Assert.False(shownSince(m, lang("youDefeated")));
        Assert.Equal(lang("noReward"), text("BtlResultPnlCtrl.rewardTMP"));
        Assert.Equal(money, player.moneyNum);
        // Neither a loss nor a time-up clears the stage or opens the next one.
        Assert.Equal(0, dngn.dngnList[15].stageUnlockFlg[0]);
        Assert.Equal(-1, dngn.dngnList[15].stageUnlockFlg[1]);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void resultPanelShowsThePartyRetriesTheSameStageAndClosesToTheMap()
    {
        startGame();
        hireToFront();
        dngn.dngnList[0].stageUnlockFlg[1] = 0;
        fight(0, 1);
        tap("wait 1", "BattlePnlCtrl.exitBtn");
        waitResult();
        Assert.False(get<BattlePnlCtrl>().gameObject.activeSelf);
        Assert.Equal(hero.charName, text("BtlResultPnlCtrl.expViews[0].nameTMP"));
        // The exp row shows the level as "Lv " plus crntLv, in the field named dmgTMP.
        Assert.Equal("Lv " + hero.crntLv, text("BtlResultPnlCtrl.expViews[0].dmgTMP"));
        Assert.Equal(hero.charName, text("BtlResultPnlCtrl.totalDmgViews[0].nameTMP"));
        Assert.Equal(lang("doAgain"), text("BtlResultPnlCtrl.retryTMP"));
        Assert.True(result.retryBtn.gameObject.activeSelf);

        // Retry starts the same stage again at once, without the dungeon map.
        tap("BtlResultPnlCtrl.retryBtn");
        Assert.False(result.gameObject.activeSelf);
        Assert.True(get<BattlePnlCtrl>().gameObject.activeSelf);
        Assert.Equal(1, battle.crntStageID);
        Assert.Same(stage(0, 1), battle.crntSDR);

        tap("wait 1", "BattlePnlCtrl.exitBtn");
        waitResult();
        tap("BtlResultPnlCtrl.closePnl");
        Assert.False(result.gameObject.activeSelf);
        Assert.False(get<BattlePnlCtrl>().gameObject.activeSelf);
        // Closing the result panel after a battle returns to the main panel.
        Assert.True(get<MainPnlCtrl>().gameObject.activeSelf);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void rewardOnlyIsOfferedForAClearedStageAndPaysWithoutAFight()
    {
        startGame();
        hireToFront();
        // Lets one wait pass before opening the map.
        scene.wait(1);
        openDngn(0);
        // Stage 0 is not cleared yet, so reward only shows no result panel.
        tap("DngnSelPnlCtrl.mapBtns[0]", "DngnSelPnlCtrl.confirmPnl.rewardOnlyBtn");
        Assert.False(result.gameObject.activeSelf);

        // As after a win on Normal: stage 0 cleared, stage 1 still locked.
        dngn.dngnList[0].stageUnlockFlg[0] = 1;
        long money = player.moneyNum;
        int exp = hero.crntExp + hero.crntLv * 100000;
        tap("DngnSelPnlCtrl.mapBtns[0]", "DngnSelPnlCtrl.confirmPnl.rewardOnlyBtn");
        Assert.True(result.gameObject.activeSelf);
        // A reward-only result offers no retry, and no battle panel opens.
        Assert.False(result.retryBtn.gameObject.activeSelf);
        Assert.False(get<BattlePnlCtrl>().gameObject.activeSelf);
        Assert.True(player.moneyNum > money);
        Assert.True(hero.crntExp + hero.crntLv * 100000 > exp);
        // Reward only also opens the next stage, and that flag must survive the second startGame.
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[1]);
        money = player.moneyNum;
        tap("BtlResultPnlCtrl.closePnl");
        scene.wait(1);

        startGame();
        Assert.Equal(money, player.moneyNum);
        Assert.Equal(0, dngn.dngnList[0].stageUnlockFlg[1]);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void difficultyIsRefusedWhenSelectedOrLockedThenChangesBattlesAndIsSaved()
    {
        startGame();
        hireToFront();
        var labo = get<LaboMenuPnlCtrl>();
        // Tab 3 is the lab menu. Choosing difficulty 0, which is already active, is refused with
        // alreadySel.
        tap("ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.difLvBtns[0]");
        Assert.Equal(lang("alreadySel"), text(alart));
        tap("LaboMenuPnlCtrl.difLvBtns[1]");
        Assert.Equal(lang("locked"), text(alart));
        Assert.Equal(0, dngn.crntDifficulty);
        Assert.True(labo.difLvBtns[1].lockImg.activeSelf);

        // Unlocking the dungeon hardUnlockDngnID frees difficulty 1 only; difficulty 2 stays
        // locked.
        dngn.dngnList[DngnMgr.hardUnlockDngnID].isUnlocked = true;
        tap("LaboMenuPnlCtrl.difLvBtns[2]");
        Assert.Equal(lang("locked"), text(alart));
        tap("LaboMenuPnlCtrl.difLvBtns[1]");
        Assert.Equal(lang("diffChanged"), text(alart));
        Assert.Equal(1, dngn.crntDifficulty);
        Assert.True(labo.difLvBtns[1].isOnImg.activeSelf);
        Assert.False(labo.difLvBtns[0].isOnImg.activeSelf);

        var sdr = stage(0, 0);
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.selectDngnBtn", "DngnSelPnlCtrl.mapBtns[0]");
        // On difficulty 1, the card shows the stage level plus 25 and one more floor. For example,
        // a _stageLv of 3 shows "Lv28<".
        Assert.Contains($"Lv{sdr._stageLv + 25}<", text("DngnSelPnlCtrl.confirmPnl.desTMP"));
        Assert.Contains($">{sdr._floorNum + 1}F<", text("DngnSelPnlCtrl.confirmPnl.desTMP"));
        tap("DngnSelPnlCtrl.confirmPnl.engageBtn", "wait 0.5");
        // The fight matches the card: one more floor, one more enemy, and each enemy at the stage
        // level plus 25.
        Assert.Equal(sdr._floorNum + 1, battle.maxFloorNum);
        Assert.Equal(sdr._enmNum + 1, battle.crntEnemy.Count);
        Assert.All(battle.crntEnemy, e => Assert.Equal(sdr._stageLv + 25, e.crntLv));
        tap("BattlePnlCtrl.exitBtn");
        waitResult();
        scene.wait(1);

        startGame();
        Assert.Equal(1, dngn.crntDifficulty);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void lastStageUnlocksTheNextDungeonAndHardAndCompletionPaysStones()
    {
        startGame();
        hireToFront();
        setStats(5000, 5000);
        for (int d = 1; d <= 4; d++) dngn.dngnList[d].isUnlocked = true;
        // Stages 0–10 of dungeon 4 are cleared and stage 11 is open, so stage 11 is the one
        // fought.
        for (int s = 0; s < 11; s++) dngn.dngnList[4].stageUnlockFlg[s] = 1;
        dngn.dngnList[4].stageUnlockFlg[11] = 0;
        int stones = player.stoneNum[0];
        int m = mark;
        fight(4, 11);
        Assert.Equal(3, battle.maxFloorNum);
        waitResult();

        // Three floors, the boss party on the last one; an uncleared stage pays as a Black FoE.
        Assert.True(shownSince(m, "<size=200%>3</size><#888>/3"));
        // The name of the second member of stage 11's boss party must appear.
        Assert.True(shownSince(m, EnemyData.Instance.GetRow(stage(4, 11)._bossParty[1])._name[GameMgr.Instance.getLangIndex()]));
        Assert.True(dngn.dngnList[5].isUnlocked);
        Assert.Equal(0, dngn.dngnList[5].stageUnlockFlg[0]);
        Assert.Equal(-1, dngn.dngnList[5].stageUnlockFlg[1]);
        Assert.Equal(1, dngn.dngnList[4].dngnCompFlg);
        Assert.True(shownSince(m, lang("newDngnUnlock")));
        Assert.True(shownSince(m, lang("stageComp") + "(Normal)"));
        // The expected gain is 21 stones, added in three parts: 1, 10 and 10.
        Assert.Equal(stones + 1 + 10 + 10, player.stoneNum[0]);
        // After this win, difficulty 1's lock image is hidden.
        Assert.False(get<LaboMenuPnlCtrl>().difLvBtns[1].lockImg.activeSelf);
        Assert.Empty(UnityEngine.Debug.errors);
    }
}
