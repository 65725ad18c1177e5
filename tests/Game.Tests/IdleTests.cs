/*
 * Plays idle exploration through the scene's tap paths, then reads manager fields and shown texts
 * to check the results. Most tests start a game, set a field directly as a precondition, tap, and
 * check both the alert and that a refused action left money, stones and items unchanged. rewind
 * advances every idle clock in half-hour steps through the test panel. A later startGame reloads
 * from the same save folder, so the checks after it show what was saved; the one-second wait
 * before it lets the pending save finish.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using Xunit;

/// <summary>Idle exploration, its loot, quick search, time rewards, ads and the Labo, played from the start.</summary>
public class IdleTests : GameTest
{
    SaveMgr save => get<SaveMgr>();
    MainPnlCtrl main => get<MainPnlCtrl>();
    string alert => text("ViewMgr.alartPnl.msgTMP");
    /// <summary>
    /// The leading panel opens when stones are short, as the quick search test shows with its
    /// notEnoughStone text.
    /// </summary>
    bool leadingShown => get<IAPMgr>().leadingPnl.activeSelf;

    /// <summary>
    /// Hires the first offered character and puts it in party slot 0, so idle exploration has a
    /// party member who gains experience.
    /// </summary>
    void startWithParty()
    {
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn", "HirePnlCtrl.closePnl",
            "CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]", "wait 1");
    }

    /// <summary>Half an hour on every idle clock per step, as the test panel's rewindIdle does.</summary>
    void rewind(int halfHours)
    {
        // Each press of the first test button adds 30 minutes, so rewind(2) is one hour.
        testTap(Enumerable.Repeat("DebugMgr.testBtns[0]", halfHours).ToArray());
    }

    [Fact]
    public void idleDungeonSwitchIsRefusedWhileLootIsPendingOrLockedThenSwitchesAndSaves()
    {
        startGame();
        tap("MainPnlCtrl.showIdleRewardBtn");
        // At a fresh start no idle time has passed and dungeon 1 is still locked, so stepping
        // right is refused, while stepping left from dungeon 0 changes nothing.
        Assert.Equal("0:00", text("IdleInfoPnlCtrl.idleTimeTMP"));
        tap("MainPnlCtrl.idleRBtn");
        Assert.Equal(lang("notUnlocked"), alert);
        tap("MainPnlCtrl.idleLBtn");
        Assert.Equal(0, dngn.crntIdleDngnID);

        // Unlocking dungeon 1 directly skips playing it; 30 minutes of idle time then leave loot
        // pending, which blocks the switch.
        dngn.dngnList[1].isUnlocked = true;
        rewind(1);
        tap("MainPnlCtrl.showIdleRewardBtn");
        Assert.Equal("0:30", text("IdleInfoPnlCtrl.idleTimeTMP"));
        tap("MainPnlCtrl.idleRBtn");
        Assert.Equal(lang("collectLoot"), alert);
        Assert.Equal(0, dngn.crntIdleDngnID);

        tap("MainPnlCtrl.collectIdleRewardBtn", "LootPnlCtrl.closePnl", "MainPnlCtrl.idleRBtn");
        Assert.Equal(1, dngn.crntIdleDngnID);
        Assert.Contains(dngn.getDngnName(1), text("IdleInfoPnlCtrl.crntIdleDngnTMP"));
        // The wait lets the save after the switch finish before startGame reloads it.
        scene.wait(1);

        startGame();
        Assert.Equal(1, dngn.crntIdleDngnID);
    }

    [Fact]
    public void collectedIdleLootIsShownAddedAndSaved()
    {
        startWithParty();
        rewind(2);
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn");
        Assert.Equal("1:00", text("IdleInfoPnlCtrl.idleTimeTMP"));
        int money = player.moneyNum, loot = dngn.idleMoney, eqps = dngn.idleEqpNum, mats = dngn.idleMatNum;
        // One hour is 60 minutes at 20 money each, 1200; reward view 0 shows the money and view 3
        // the equipment count.
        Assert.Equal(20 * 60, loot);
        Assert.Equal(loot.ToString(), text("IdleInfoPnlCtrl.idleRewardViews[0].rewardTMP"));
        Assert.Equal(eqps.ToString(), text("IdleInfoPnlCtrl.idleRewardViews[3].rewardTMP"));
        Assert.True(eqps > 0 && mats > 0);
        int lv = player.partyList[0].crntLv, exp = player.partyList[0].crntExp;

        tap("MainPnlCtrl.collectIdleRewardBtn");
        Assert.Equal(money + loot, player.moneyNum);
        Assert.Equal(eqps, player.eqpList.Count);
        Assert.Equal(mats, player.matNum.Sum());
        // Collecting also gives the party member experience, seen as a higher level or more
        // experience.
        Assert.True(player.partyList[0].crntLv > lv || player.partyList[0].crntExp > exp);
        Assert.Contains(loot.ToString(), text("LootPnlCtrl.rewardTMP"));
        Assert.Contains(player.eqpList[0].getEqpName(), text("LootPnlCtrl.lootTMP"));
        Assert.Equal("0:00", text("IdleInfoPnlCtrl.idleTimeTMP"));
        Assert.Empty(Debug.errors);
        scene.wait(1);

        startGame();
        Assert.Equal(money + loot, player.moneyNum);
        Assert.Equal(eqps, player.eqpList.Count);
        Assert.Equal(mats, player.matNum.Sum());
        // The idle clock restarted on collect, so after the reload it reads under a minute.
        Assert.True(save.tGetIdleTime(0) < 60);
    }

    [Fact]
    public void collectIsRefusedWhenFullWithItemsOfflineOrWithAWrongClock()
    {
        startWithParty();
        player.maxInvCap = 0;
        // Ten minutes find money and a material but no item, so a full inventory doesn't stop them.
        save.tRewindIdleTime(0, 600);
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn");
        Assert.Equal(0, dngn.idleEqpNum);
        int money = player.moneyNum;
        tap("MainPnlCtrl.collectIdleRewardBtn");
        // 600 s is 10 minutes at 20 money each, 200.
        Assert.Equal(money + 200, player.moneyNum);

        // Half an hour more finds equipment, which the cap of 0 refuses; the refusal leaves the
        // money at +200.
        rewind(1);
        tap("MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.collectIdleRewardBtn");
        Assert.Equal(lang("invIsFull"), alert);
        player.maxInvCap = 100;

        Application.internetReachability = NetworkReachability.NotReachable;
        tap("MainPnlCtrl.collectIdleRewardBtn");
        Assert.Equal(lang("noInternet"), alert);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The app comes back to the front with the device clock three hours off.
        TimeCheatingDetector.Instance.referenceClock = () => DateTime.UtcNow.AddHours(3);
        // OnApplicationPause(false) stands for the app resuming, and the three-second wait lets
        // the time check finish before the taps.
        EngineLoop.send(get<GameMgr>(), "OnApplicationPause", false);
        scene.wait(3);
        tap("MainPnlCtrl.collectIdleRewardBtn");
        Assert.Equal(lang("wrongTime"), alert);
        tap("MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.showTimeRewardBtn", "MainPnlCtrl.timeRewardViews[2].rewardBtn");
        Assert.Equal(lang("wrongTime"), alert);
        // Refused for the wrong clock, nothing beyond the first 200 was paid, and the idle time is
        // still pending.
        Assert.Equal(money + 200, player.moneyNum);
        Assert.Empty(player.eqpList);
        Assert.True(dngn.HasIdleTime);
    }

    [Fact]
    public void quickSearchBuysIdleTimePastTheCapAndIsRefusedWhileLootIsPending()
    {
        startWithParty();
        // skipBtns[3] with no stones opens the leading panel and adds no idle time.
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.fastSearchBtn", "SkipPnlCtrl.skipBtns[3]");
        Assert.True(leadingShown);
        Assert.Equal(lang("notEnoughStone"), text("IAPMgr.noStoneTMP"));
        Assert.Equal(0, save.tGetIdleTime(0) / 60);

        player.stoneNum[0] = 10;
        tap("SkipPnlCtrl.skipBtns[3]");
        // This skip costs 8 stones, 10 → 2, and closes the skip panel.
        Assert.Equal(2, player.stoneNum[0]);
        Assert.False(get<SkipPnlCtrl>().gameObject.activeSelf);
        // Eight hours: four fill the capped idle clock, the other four are kept beyond it.
        Assert.Equal(save.getMaxIdleTime(0), save.tGetIdleTime(0));
        // The 2 s of slack covers seconds passing during the test.
        Assert.InRange(save.tGetIdleTime(0) + dngn.exceedIdleTime, 8 * 3600, 8 * 3600 + 2);
        // The shown time includes the part beyond the cap.
        Assert.Equal("8:00", text("IdleInfoPnlCtrl.idleTimeTMP"));

        tap("MainPnlCtrl.fastSearchBtn");
        // With loot pending, the quick search is refused before its panel opens.
        Assert.Equal(lang("collectLoot"), alert);
        Assert.False(get<SkipPnlCtrl>().gameObject.activeSelf);

        int money = player.moneyNum;
        tap("MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.collectIdleRewardBtn");
        // All 480 minutes pay 20 each, 9600, so the part beyond the cap is paid too and then reset
        // to 0.
        Assert.Equal(money + 20 * 480, player.moneyNum);
        Assert.Equal(0, dngn.exceedIdleTime);

        // A second skip past the cap adds to what lies beyond it.
        dngn.skipIdle(8);
        dngn.skipIdle(8);
        // Two direct 8-hour skips total 16 hours across the capped clock and the excess.
        Assert.InRange(save.tGetIdleTime(0) + dngn.exceedIdleTime, 16 * 3600, 16 * 3600 + 2);
    }

    [Fact]
    public void timeRewardsAreFreeAfterTheirCooldownAndCostAStonePerStartedHourBefore()
    {
        startWithParty();
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.showTimeRewardBtn");
        // The rare search costs 8 stones before its cooldown ends; with none, the leading panel
        // opens and no item is given.
        Assert.Equal("<sprite=17>8", text("MainPnlCtrl.timeRewardViews[0].costTMP"));
        tap("MainPnlCtrl.timeRewardViews[0].rewardBtn");
        Assert.True(leadingShown);
        Assert.Empty(player.eqpList);

        player.stoneNum[0] = 20;
        // After two hours the material reward is free; the one-second wait refreshes the costs,
        // and the green tag is stripped before comparing.
        rewind(4);
        scene.wait(1);
        Assert.Equal(lang("free"), text("MainPnlCtrl.timeRewardViews[2].costTMP").Replace("<#0f0>", ""));
        tap("MainPnlCtrl.timeRewardViews[2].rewardBtn", "wait 1");
        Assert.Equal(24, player.matNum.Sum());
        Assert.Contains(lang("lootMat"), text("RareLootPnlCtrl.lootTMP"));
        // The free reward spends no stones and gives 24 materials, after which its cost shows 2.
        Assert.Equal(20, player.stoneNum[0]);
        Assert.Equal("<sprite=17>2", text("MainPnlCtrl.timeRewardViews[2].costTMP"));

        // Six hours left on the rare search cost six stones.
        tap("MainPnlCtrl.timeRewardViews[0].rewardBtn");
        // 20 − 6 = 14; five items arrive, and idle clock 1 restarts, so it reads under a minute.
        Assert.Equal(14, player.stoneNum[0]);
        Assert.Equal(5, player.eqpList.Count);
        Assert.Contains(player.eqpList[4].getEqpName(), text("RareLootPnlCtrl.lootTMP"));
        Assert.True(save.tGetIdleTime(1) < 60);
        scene.wait(1);

        startGame();
        Assert.Equal(14, player.stoneNum[0]);
        Assert.Equal(5, player.eqpList.Count);
        Assert.Equal(24, player.matNum.Sum());
    }

    [Fact]
    public void timeRewardsAreRefusedWithAFullInventoryOrNoRoomForAFoe()
    {
        startWithParty();
        player.stoneNum[0] = 20;
        tap("ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn", "MainPnlCtrl.showTimeRewardBtn");
        player.maxInvCap = 0;
        // A cap of 0 refuses the item reward, and the foe reward needs an empty stage in the idle
        // dungeon; neither takes stones.
        tap("MainPnlCtrl.timeRewardViews[0].rewardBtn");
        Assert.Equal(lang("invIsFull"), alert);
        tap("MainPnlCtrl.timeRewardViews[1].rewardBtn");
        Assert.Equal(lang("noSpaceFoe"), alert);
        Assert.Equal(20, player.stoneNum[0]);
        Assert.Empty(player.eqpList);

        // A cleared stage of the idle dungeon makes room for the foe.
        dngn.dngnList[0].stageUnlockFlg[0] = 1;
        tap("MainPnlCtrl.timeRewardViews[1].rewardBtn");
        Assert.Contains(lang("foeAppeared"), alert);
        // The foe reward costs 4 stones here and fills the cleared stage, so the dungeon has no
        // empty stage left.
        Assert.Equal(16, player.stoneNum[0]);
        Assert.False(dngn.dngnList[0].hasEmptyStage());
    }

    [Fact]
    public void videoAdGivesItsStonesAndShardsOnceAndRestartsItsCooldown()
    {
        startGame();
        tap("MainPnlCtrl.showAdPnlBtn");
        // Right after the start, the video reward is still on cooldown.
        Assert.False(main.videoAdBtn.interactable);
        Assert.StartsWith(lang("searchStone"), text("MainPnlCtrl.videoAdMsgTMP"));

        rewind(1);
        scene.wait(1);
        Assert.True(main.videoAdBtn.interactable);
        int stones = player.stoneNum[0], shards = player.shardNum;
        Application.internetReachability = NetworkReachability.NotReachable;
        // The reward is paid even though reachability is set to offline, and the cooldown starts
        // again.
        tap("MainPnlCtrl.videoAdBtn");
        Assert.Equal(stones + PlayerMgr.videoAdStoneNum, player.stoneNum[0]);
        Assert.Equal(shards + PlayerMgr.videoAdShardNum, player.shardNum);
        Assert.False(main.videoAdBtn.interactable);
        Assert.StartsWith(lang("searchStone"), text("MainPnlCtrl.videoAdMsgTMP"));
        scene.wait(1);

        // The next video fails to load offline and is tried again until the device is back online.
        var ads = get<AdMgr>();
        // After 30 s offline the next video is not ready; once back online it is ready within 31 s
        // more, so loading is tried again on a timer.
        scene.wait(30);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.False(ads.VideoAdIsReady);
        scene.wait(31);
        Assert.True(ads.VideoAdIsReady);

        startGame();
        Assert.Equal(stones + PlayerMgr.videoAdStoneNum, player.stoneNum[0]);
        Assert.Equal(shards + PlayerMgr.videoAdShardNum, player.shardNum);
    }

    [Fact]
    public void interstitialIsOfferedAfterTenMinutesAndGivesTenShards()
    {
        startGame();
        // Six seconds after the start no interstitial is offered; the fourth test button and a
        // five-second wait bring the offer.
        scene.wait(6);
        Assert.False(main.interAdBtn.gameObject.activeSelf);
        testTap("DebugMgr.testBtns[3]", "wait 5");
        Assert.True(main.interAdBtn.gameObject.activeSelf);
        int shards = player.shardNum;
        tap("MainPnlCtrl.interAdBtn", "wait 1");
        // Watching it gives 10 shards, shows the getShard alert and hides the button.
        Assert.Equal(shards + 10, player.shardNum);
        Assert.StartsWith(lang("getShard"), alert);
        Assert.False(main.interAdBtn.gameObject.activeSelf);
    }

    [Fact]
    public void laboUpgradesArePaidRefusedWhenShortAndSaved()
    {
        startGame();
        tap("ViewMgr.menuTgls[3]", "LaboMenuPnlCtrl.laboViews[0].laboBtn");
        // The first inventory upgrade spends the start's 5000 money and raises the cap from 100 to
        // 110.
        Assert.Equal(110, player.maxInvCap);
        Assert.Equal(0, player.moneyNum);
        Assert.Equal(lang("incInv"), alert);
        // With 0 money the same upgrade is refused, and the idle-time upgrade with no stones opens
        // the leading panel.
        tap("LaboMenuPnlCtrl.laboViews[0].laboBtn", "LaboMenuPnlCtrl.laboViews[1].laboBtn");
        Assert.Equal(110, player.maxInvCap);
        Assert.True(leadingShown);
        Assert.Equal(0, dngn.extraIdleTime);

        player.moneyNum = 40000;
        player.manaNum = 10000;
        player.stoneNum[0] = 15;
        tap("LaboMenuPnlCtrl.laboViews[1].laboBtn", "wait 1", "LaboMenuPnlCtrl.laboViews[2].laboBtn", "wait 1",
            "LaboMenuPnlCtrl.laboViews[3].laboBtn", "wait 1", "LaboMenuPnlCtrl.laboViews[4].laboBtn");
        // Views 1 to 4 raise extra idle time by 900 s, craft level to 1, max character level to 55
        // and max equipment experience to 6000; together they use all 15 stones and 10000 mana and
        // 20000 of the money.
        Assert.Equal(900, dngn.extraIdleTime);
        Assert.Equal(1, player.craftLv);
        Assert.Equal(55, player.maxCharLv);
        Assert.Equal(6000, player.maxEqpExp);
        Assert.Equal(new[] { 0, 0, 20000, 0 }, new[] { player.stoneNum[0], player.manaNum, player.moneyNum, player.stoneNum[1] });
        // The next idle-time purchase costs 20, which is 5 more than the first.
        Assert.Equal("<sprite=17>20", text("LaboMenuPnlCtrl.laboViews[1].costTMP"));
        scene.wait(1);

        startGame();
        Assert.Equal(new[] { 110, 900, 1, 55, 6000 },
            new[] { player.maxInvCap, dngn.extraIdleTime, player.craftLv, player.maxCharLv, player.maxEqpExp });
    }

    [Fact]
    public void laboStopsAtItsCapsAndExtraExplorationTimeRaisesTheIdleCap()
    {
        startGame();
        tap("DebugMgr.addCurrency");
        tap("ViewMgr.menuTgls[3]");
        for (int i = 0; i < 16; i++) tap("LaboMenuPnlCtrl.laboViews[1].laboBtn");
        // 15 stones, then 5 more for each 900 s bought.
        Assert.Equal(GameMgr.maxStoneNum - Enumerable.Range(0, 16).Sum(i => 15 + 5 * i), player.stoneNum[0]);
        // 16 × 900 s = 14400 s, the 4-hour limit; the 8-hour idle cap is therefore a base of 4
        // hours plus the 4 bought.
        Assert.Equal(4 * 3600, dngn.extraIdleTime);
        Assert.Equal(8 * 3600, save.getMaxIdleTime(0));
        Assert.False(get<LaboMenuPnlCtrl>().laboViews[1].laboBtn.interactable);

        // Twenty half hours are 10 hours: clock 0 stops at its 8-hour cap and clock 3 at 2 hours.
        rewind(20);
        Assert.Equal(8 * 3600, save.tGetIdleTime(0));
        Assert.Equal(2 * 3600, save.tGetIdleTime(3));

        // Craft level stops at 9, so the tenth tap takes no money and the cost shows Max.
        for (int i = 0; i < 9; i++) tap("LaboMenuPnlCtrl.laboViews[2].laboBtn");
        Assert.Equal(9, player.craftLv);
        int money = player.moneyNum;
        tap("LaboMenuPnlCtrl.laboViews[2].laboBtn");
        Assert.Equal(9, player.craftLv);
        Assert.Equal(money, player.moneyNum);
        Assert.Equal("<#666>Max", text("LaboMenuPnlCtrl.laboViews[2].costTMP"));
    }
}
