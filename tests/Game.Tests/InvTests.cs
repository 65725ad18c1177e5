/*
 * Plays inventory and equipment actions through the scene's tap paths and checks items, stats,
 * currencies and shown texts. addItem builds an EqpAttr from an EqpData row and puts it straight
 * into the inventory, so tests set up exact items without the UI, and hire takes the first offer n
 * times. Refusals are checked by their alert and by money, mana, materials and items staying as
 * they were. Before a reload, lastSave or a one-second wait lets pending saves finish; startGame
 * then rebuilds the scene from the same save folder.
 */
using System.Linq;
using Google2u;
using Xunit;

/// <summary>Inventory and equipment, played from the start.</summary>
public class InvTests : GameTest
{
    /// <summary>A precondition: an item of that EqpData row put in the inventory.</summary>
    EqpAttr addItem(string id, bool unknown = false)
    {
        var ea = new EqpAttr();
        // The data row sets the item's attributes; isUnknown marks an item for the identify
        // panel's list.
        ea.setAttr(EqpData.Instance.GetRow(id));
        ea.isUnknown = unknown;
        player.addEqpToInv(ea);
        return ea;
    }

    void hire(int n)
    {
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn");
        // Each hire takes the first offered character again, so n hires give n characters.
        for (int i = 0; i < n; i++) tap("HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn");
        tap("HirePnlCtrl.closePnl");
    }

    /// <summary>Taps lines once the saves before have ended, so that their save is not dropped.</summary>
    void lastSave(params string[] lines)
    {
        // Without this wait, a save started by earlier taps could still be running and the next
        // save would be dropped.
        scene.wait(1);
        tap(lines);
    }

    string alert => text("ViewMgr.alartPnl.msgTMP");

    [Fact]
    public void browsePagesViewsAndFavouritesAnItemAndTheLockIsSaved()
    {
        startGame();
        tap("DebugMgr.addEqp", "DebugMgr.addEqp", "ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.invBtn");
        // Two debug batches fill two pages; LBtn on page 1 wraps to the last page, and RBtn twice
        // goes 2 → 1 → 2.
        Assert.Equal("1 / 2", text("InvPnlCtrl.pageTMP"));
        tap("InvPnlCtrl.LBtn");
        Assert.Equal("2 / 2", text("InvPnlCtrl.pageTMP"));
        tap("InvPnlCtrl.RBtn", "InvPnlCtrl.RBtn", "InvPnlCtrl.invBtns[1]");
        // With ten buttons a page, page 2 starts at item 10, so its second button is eqpList[11].
        var item = player.eqpList[11];
        Assert.Equal(item.getMainDesStr(false), text("InvPnlCtrl.mainDesTMP"));
        Assert.Equal(item.getSubDesStr(false), text("InvPnlCtrl.subDesTMP"));
        Assert.EndsWith(lang("favorite"), text("InvPnlCtrl.lockTMP"));

        tap("InvPnlCtrl.lockBtn");
        Assert.True(item.isLocked);
        Assert.EndsWith(lang("unfavorite"), text("InvPnlCtrl.lockTMP"));
        // A favourite can't be organized, so its organize button turns off.
        Assert.False(get<InvPnlCtrl>().organizeBtn.interactable);
        scene.wait(1);

        startGame();
        Assert.True(player.eqpList[11].isLocked);
        // After the reload, exactly that one item is locked.
        Assert.Equal(1, player.eqpList.Count(x => x.isLocked));
    }

    [Fact]
    public void equipIsRefusedAsTheCodeSaysThenEquipsUnequipsLocksASlotAndAutoEquips()
    {
        startGame();
        hire(2);
        var sword = addItem("Sword1");
        var boots = addItem("Boots0");
        var better = addItem("Boots1");
        var plate = addItem("Plate1");
        tap("CharMenuPnlCtrl.charBtn", "CharSelPnlCtrl.charBtns[0]");
        var ca = player.charList[0];
        // PDEF before any equipment is the base for the sums below.
        int pdef = ca.getStats(MainStatsType.PDEF);

        // Sword mastery 0 is below the steel sword's 2.
        tap("CharPnlCtrl.eqpBtns[0]", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.eqpBtn");
        Assert.Equal(lang("notMeetReq"), alert);
        Assert.False(sword.HasOwner);
        tap("InvPnlCtrl.closePnl", "CharPnlCtrl.eqpBtns[4]");
        // eqpBtns[4] is the legs slot, so the list shows only the two leg items, Boots0 then
        // Boots1.
        Assert.Same(better, get<InvPnlCtrl>().invBtns[1].crntEqp);
        Assert.Null(get<InvPnlCtrl>().invBtns[2].crntEqp);
        tap("InvPnlCtrl.invBtns[0]", "InvPnlCtrl.eqpBtn");
        Assert.Same(boots, ca.eqpList[(int)EqpPart.Legs]);
        Assert.Equal(ca.charUID, boots.crntOwner);
        // Boots0 adds 2 PDEF, and equipping closes the inventory.
        Assert.Equal(pdef + 2, ca.getStats(MainStatsType.PDEF));
        Assert.Equal(boots.getEqpName(true, true), text("CharPnlCtrl.eqpBtns[4].nameTMP"));
        Assert.False(get<InvPnlCtrl>().gameObject.activeSelf);

        tap("CharPnlCtrl.eqpBtns[4]", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.eqpBtn");
        // Equipping the same item again gives alreadyEqp; when the second character tries it, the
        // alert is someoneEqp and that character stays unequipped.
        Assert.Equal(lang("alreadyEqp"), alert);
        tap("InvPnlCtrl.closePnl", "CharPnlCtrl.charRBtn", "CharPnlCtrl.eqpBtns[4]", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.eqpBtn");
        Assert.Equal(lang("someoneEqp"), alert);
        Assert.Null(player.charList[1].eqpList[(int)EqpPart.Legs]);
        tap("InvPnlCtrl.closePnl", "CharPnlCtrl.charLBtn");

        // A locked slot keeps its item through auto-equip; an empty slot can't stay locked.
        tap("CharPnlCtrl.lockBtns[4]", "CharPnlCtrl.autoEqpBtn");
        // With the legs slot locked, auto-equip keeps Boots0, puts Plate1 on the body and leaves
        // the main hand empty because the sword's mastery is unmet.
        Assert.True(ca.eqpLock[4]);
        Assert.Same(boots, ca.eqpList[(int)EqpPart.Legs]);
        Assert.Same(plate, ca.eqpList[(int)EqpPart.Body]);
        Assert.Null(ca.eqpList[(int)EqpPart.Main]);
        tap("CharPnlCtrl.lockBtns[4]", "CharPnlCtrl.autoEqpBtn");
        Assert.Same(better, ca.eqpList[(int)EqpPart.Legs]);
        Assert.False(boots.HasOwner);
        // Once unlocked, auto-equip swaps in Boots1: 5 PDEF from the boots plus 12 from the plate.
        Assert.Equal(pdef + 5 + 12, ca.getStats(MainStatsType.PDEF));

        lastSave("CharPnlCtrl.removeBtns[4]");
        Assert.Null(ca.eqpList[(int)EqpPart.Legs]);
        Assert.False(better.HasOwner);
        // Removing the boots leaves only the plate's 12.
        Assert.Equal(pdef + 12, ca.getStats(MainStatsType.PDEF));
        scene.wait(1);

        startGame();
        ca = player.charList[0];
        Assert.Equal("Plate1", ca.eqpList[(int)EqpPart.Body].eqpID);
        Assert.Null(ca.eqpList[(int)EqpPart.Legs]);
        Assert.Equal(pdef + 12, ca.getStats(MainStatsType.PDEF));
    }

    [Fact]
    public void identifyIsFreeOnceRerollCostsMoneyAndNoMoreUnknownIsShown()
    {
        startGame();
        addItem("Sword0");
        var first = addItem("Helm0", true);
        var second = addItem("Ring0", true);
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.unknownBtn");
        // unknownBtn lists only unknown items, so the known sword is left out and button 2 is
        // empty.
        Assert.Null(get<InvPnlCtrl>().invBtns[2].crntEqp);
        tap("InvPnlCtrl.invBtns[0]");
        Assert.Equal(lang("doIdentify"), text("IdentifyPnlCtrl.identifyTMP"));
        Assert.False(get<IdentifyPnlCtrl>().nextBtn.gameObject.activeSelf);

        tap("IdentifyPnlCtrl.identifyBtn");
        Assert.False(first.isUnknown);
        // The first identify is free, so money stays at the start's 5000.
        Assert.Equal(5000, player.moneyNum);
        Assert.Equal(first.getMainDesStr(false), text("IdentifyPnlCtrl.mainDesTMP"));
        // After that, the button offers a reroll for 10000.
        Assert.Equal(lang("doReidentify") + "\n<sprite=16>10000", text("IdentifyPnlCtrl.identifyTMP"));

        // 5000 does not pay for a reroll, which then changes nothing.
        var des = first.getMainDesStr(false) + first.getSubDesStr(false);
        tap("IdentifyPnlCtrl.identifyBtn");
        Assert.Equal("Not enough money.", alert);
        Assert.Equal(des, first.getMainDesStr(false) + first.getSubDesStr(false));
        player.moneyNum = 12000;
        tap("IdentifyPnlCtrl.identifyBtn");
        Assert.Equal(lang("reidentifyDone"), alert);
        // 12000 − 10000 = 2000, and the reroll gives an mLv between 25 and 99.
        Assert.Equal(2000, player.moneyNum);
        Assert.InRange(first.mLv, 25, 99);

        tap("IdentifyPnlCtrl.nextBtn");
        Assert.Same(second, get<IdentifyPnlCtrl>().crntEqp);
        lastSave("IdentifyPnlCtrl.identifyBtn", "IdentifyPnlCtrl.nextBtn");
        // Once the second item is identified, next finds no more unknown items.
        Assert.Equal(lang("noMoreUnknown"), alert);
        scene.wait(1);

        startGame();
        Assert.DoesNotContain(player.eqpList, x => x.isUnknown);
    }

    [Fact]
    public void sellOneItemOrTurnItIntoManaFromItsOrganizeMenu()
    {
        startGame();
        var a = addItem("Sword0");
        var b = addItem("Axe1");
        var locked = addItem("Helm0");
        locked.isLocked = true;
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.invBtn", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.organizeBtn");
        // Sword0 sells for 40, and the grey mana button shows that turning items into mana is
        // locked until craft level 1.
        Assert.EndsWith("<sprite=16><#fff>40", text("InvPnlCtrl.moneyBtn.btnTMP"));
        Assert.StartsWith("<sprite=24><#888>", text("InvPnlCtrl.manaBtn.btnTMP"));

        tap("InvPnlCtrl.manaBtn");
        Assert.Equal(string.Format(lang("needCraftLv_int"), 1), alert);
        Assert.Contains(a, player.eqpList);
        tap("InvPnlCtrl.moneyBtn");
        // 5000 + 40; the sold item is removed and the selection is cleared.
        Assert.Equal(5040, player.moneyNum);
        Assert.DoesNotContain(a, player.eqpList);
        Assert.Null(get<InvPnlCtrl>().crntEqp);

        player.craftLv = 1;
        tap("InvPnlCtrl.invBtns[0]", "InvPnlCtrl.organizeBtn");
        // Axe1, now first in the list, gives 100 mana at craft level 1.
        Assert.EndsWith("<sprite=20><#fff>100", text("InvPnlCtrl.manaBtn.btnTMP"));
        lastSave("InvPnlCtrl.manaBtn");
        Assert.Equal("+<sprite=20>100", alert);
        Assert.Equal(100, player.manaNum);

        // A favourite can't be organized.
        tap("InvPnlCtrl.invBtns[0]", "InvPnlCtrl.organizeBtn");
        Assert.False(get<InvPnlCtrl>().organizePnl.activeSelf);
        scene.wait(1);

        startGame();
        Assert.Equal("Helm0", player.eqpList.Single().eqpID);
        Assert.Equal(5040, player.moneyNum);
        Assert.Equal(100, player.manaNum);
    }

    [Fact]
    public void bulkSellAndManaByTypeAndRarityLeaveLockedEquippedAndUnknownItemsAlone()
    {
        startGame();
        hire(1);
        var swords = Enumerable.Range(0, 2).Select(_ => addItem("Sword0")).ToList();
        var locked = addItem("Sword0");
        locked.isLocked = true;
        var worn = addItem("Sword0");
        player.charList[0].setEqp(EqpPart.Main, worn);
        var unknown = addItem("Sword0", true);
        var rare = addItem("Sword0");
        rare.setRarity(1, 10);
        var ring = addItem("Ring0");
        int money = player.moneyNum;

        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.bulkSellBtn", "MultiSelPnlCtrl.typeTgls[0]");
        // At the starting rarity filter the sword toggle counts only the two plain swords, leaving
        // out the locked, worn, unknown and rarity-1 swords: 2 × 40 = 80.
        Assert.Contains("<sprite=72> 2 ", text("MultiSelPnlCtrl.previewTMP"));
        Assert.EndsWith(lang("total") + " 2\n", text("MultiSelPnlCtrl.previewTMP"));
        Assert.EndsWith("<#fff>80", text("MultiSelPnlCtrl.moneyBtn.btnTMP"));
        // Toggle 12 adds the ring, and toggling it off again before selling keeps the ring.
        tap("MultiSelPnlCtrl.typeTgls[12]");
        Assert.Contains("<sprite=84> 1 ", text("MultiSelPnlCtrl.previewTMP"));
        tap("MultiSelPnlCtrl.typeTgls[12]", "MultiSelPnlCtrl.moneyBtn");
        Assert.Equal(money + 80, player.moneyNum);
        Assert.DoesNotContain(swords[0], player.eqpList);
        Assert.DoesNotContain(swords[1], player.eqpList);

        player.craftLv = 1;
        // Switching the rarity filter to 1 selects only the rare sword, whose mana the button
        // shows.
        tap("MultiSelPnlCtrl.rarityChanged 1");
        Assert.EndsWith(lang("total") + " 1\n", text("MultiSelPnlCtrl.previewTMP"));
        int mana = rare.getMana();
        Assert.EndsWith("<sprite=20><#fff>" + mana, text("MultiSelPnlCtrl.manaBtn.btnTMP"));
        tap("MultiSelPnlCtrl.manaBtn", "MultiSelPnlCtrl.closePnl");
        Assert.Equal(mana, player.manaNum);
        // Only the locked, worn, unknown and ring items are left, in that order, and the inventory
        // stats show 4.
        Assert.Equal(new[] { locked, worn, unknown, ring }, player.eqpList);
        Assert.Contains(" 4 ", text("InvMenuPnlCtrl.invStatsTMP"));
    }

    [Fact]
    public void forgeNeedsCraftLevelThreeThenPaysAndGainsALevelUpToItsLimit()
    {
        startGame();
        hire(1);
        var ea = addItem("Sword0");
        ea.mLv = 1;
        var ca = player.charList[0];
        ca.setEqp(EqpPart.Main, ea);
        // With mLv 1, the forge can add only one level.
        int patk = ca.getStats(MainStatsType.PATK), money = player.moneyNum;
        player.craftLv = 2;
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.invBtn", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.reinforceBtn", "InvPnlCtrl.forgeBtn");
        // Craft level 2 is below the forge's 3, so nothing is paid or changed.
        Assert.Equal(string.Format(lang("needCraftLv_int"), 3), alert);
        Assert.Equal(0, ea.cLv);

        player.craftLv = 3;
        lastSave("InvPnlCtrl.forgeBtn");
        Assert.Equal(lang("forgeDone"), alert);
        Assert.Equal(1, ea.cLv);
        Assert.Equal(money - 800, player.moneyNum);
        // A forge costs 800 here and adds one cLv, which adds one PATK to the wearer.
        Assert.Equal(patk + 1, ca.getStats(MainStatsType.PATK));

        tap("InvPnlCtrl.forgeBtn");
        // cLv has reached mLv 1, so a second forge is refused and costs nothing.
        Assert.Equal(lang("noMoreForge"), alert);
        Assert.Equal(1, ea.cLv);
        Assert.Equal(money - 800, player.moneyNum);
        scene.wait(1);

        startGame();
        Assert.Equal(1, player.eqpList.Single().cLv);
    }

    [Fact]
    public void enchantNeedsCraftLevelFiveThenPaysManaAndRerollsTheMods()
    {
        startGame();
        var ea = addItem("Ring0");
        ea.modLv = 10;
        ea.setUnique();
        // setUnique adds a single fixed mod, which enchant must keep.
        var unique = ea.fixedModList.Single();
        int cost = ea.getEnchantCost();
        // The enchant cost for this ring is 1200 mana, and the test gives exactly that amount.
        Assert.Equal(300 * 4, cost);
        player.manaNum = cost;
        player.craftLv = 4;
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.invBtn", "InvPnlCtrl.invBtns[0]", "InvPnlCtrl.reinforceBtn", "InvPnlCtrl.enchantBtn");
        Assert.Equal(string.Format(lang("needCraftLv_int"), 5), alert);
        Assert.Equal(cost, player.manaNum);

        player.craftLv = 5;
        tap("InvPnlCtrl.enchantBtn");
        Assert.Equal(lang("rerollDone"), alert);
        Assert.Equal(0, player.manaNum);
        Assert.Equal(unique, ea.fixedModList.Single());
        // Enchanting spends all the mana, keeps the fixed mod and rerolls between zero and four
        // mods.
        Assert.InRange(ea.modList.Count, 0, 4);
        Assert.Equal(ea.getMainDesStr(false), text("InvPnlCtrl.mainDesTMP"));

        var mods = ea.modList.ToList();
        tap("InvPnlCtrl.enchantBtn");
        Assert.Equal("Not enough mana.", alert);
        // With 0 mana, the second enchant is refused and the mod list stays the same.
        Assert.Equal(mods, ea.modList);
    }

    [Fact]
    public void craftFromMaterialsIsRefusedWhenMaterialsOrMoneyAreShortAndChangesNothing()
    {
        startGame();
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.craftBtn");
        // The craft panel has five pages, and craftBtns[0] is the Sword0 recipe.
        Assert.Equal("1 / 5", text("CraftPnlCtrl.pageTMP"));
        tap("CraftPnlCtrl.craftBtns[0]");
        Assert.StartsWith("<style=Label>" + lang("ingredients"), text("CraftPnlCtrl.recipeTMP"));
        tap("CraftPnlCtrl.craftBtn");
        // Without materials, the alert repeats the ingredients label in red and nothing changes.
        Assert.Equal("<#f40>" + lang("ingredients"), alert);
        Assert.Empty(player.eqpList);
        Assert.Equal(5000, player.moneyNum);

        player.matNum[0] = 2;
        player.matNum[1] = 3;
        player.moneyNum = 99;
        tap("CraftPnlCtrl.craftBtn");
        // Materials are not taken when money is short.
        Assert.Equal("Not enough money.", alert);
        Assert.Empty(player.eqpList);
        Assert.Equal(new[] { 2, 3 }, player.matNum.Take(2));

        player.moneyNum = 150;
        tap("CraftPnlCtrl.craftBtn");
        Assert.Equal("Sword0", player.eqpList.Single().eqpID);
        Assert.Equal(50, player.moneyNum);
        // The recipe costs 100 money and two each of materials 0 and 1.
        Assert.Equal(new[] { 0, 1 }, player.matNum.Take(2));
        scene.wait(1);

        startGame();
        Assert.Equal("Sword0", player.eqpList.Single().eqpID);
        Assert.Equal(new[] { 0, 1 }, player.matNum.Take(2));
    }

    [Fact]
    public void inventoryStatsShowCountsByTypeRarityAndMaterialWhenRefreshed()
    {
        startGame();
        addItem("Sword0");
        addItem("Sword0").setRarity(2, 5);
        addItem("Helm0", true);
        player.matNum[2] = 7;
        // Before a refresh, the stats still read 0 and the unknown badge is hidden.
        Assert.Contains(" 0 ", text("InvMenuPnlCtrl.invStatsTMP"));
        Assert.False(get<InvMenuPnlCtrl>().unknownBadge.gameObject.activeSelf);

        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.updateBtn");
        Assert.Equal(lang("updateInvStats"), alert);
        // After the refresh: 3 of 100 with one unknown, two swords under type 0 and the helm under
        // 9, one item each at rarity 0 and 2, and 7 of material 2.
        Assert.Contains(" 3 <style=Label>/100 (" + lang("unknown") + ":1)", text("InvMenuPnlCtrl.invStatsTMP"));
        Assert.Equal("2", text("InvMenuPnlCtrl.eqpQtyViews[0].qtyTMP"));
        Assert.Equal("1", text("InvMenuPnlCtrl.eqpQtyViews[9].qtyTMP"));
        Assert.Equal("1", text("InvMenuPnlCtrl.rarityQtyViews[0].qtyTMP"));
        Assert.Equal("1", text("InvMenuPnlCtrl.rarityQtyViews[2].qtyTMP"));
        Assert.Equal("7", text("InvMenuPnlCtrl.matQtyViews[2].qtyTMP"));
        Assert.True(get<InvMenuPnlCtrl>().unknownBadge.gameObject.activeSelf);
    }

    [Fact]
    public void fullInventoryBlocksCraftingAndCollectingIdleEquipment()
    {
        startGame();
        addItem("Sword0");
        player.maxInvCap = 1;
        player.matNum[0] = player.matNum[1] = 2;
        tap("ViewMgr.menuTgls[2]", "InvMenuPnlCtrl.updateBtn");
        // One item at a cap of 1 shows the count in red.
        Assert.Contains("<#f40>1</color>", text("InvMenuPnlCtrl.invStatsTMP"));
        tap("InvMenuPnlCtrl.craftBtn", "CraftPnlCtrl.craftBtns[0]", "CraftPnlCtrl.craftBtn");
        Assert.Equal(lang("invIsFull"), alert);
        Assert.Single(player.eqpList);
        // Crafting into a full inventory is refused and takes no money.
        Assert.Equal(5000, player.moneyNum);
        tap("CraftPnlCtrl.closePnl");

        // Idle loot with equipment stays uncollected until there is room.
        hire(1);
        // One test-button press adds half an hour of idle time, enough to find equipment; the
        // switch is pressed only once, so the test panel stays shown.
        tap("CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]", "DebugMgr.testSwitchBtn", "DebugMgr.testBtns[0]", "ViewMgr.menuTgls[0]", "MainPnlCtrl.showIdleRewardBtn");
        Assert.True(dngn.idleEqpNum > 0);
        int money = player.moneyNum;
        tap("MainPnlCtrl.collectIdleRewardBtn");
        Assert.Equal(lang("invIsFull"), alert);
        Assert.Single(player.eqpList);
        // While the equipment doesn't fit, none of the loot is paid, money included.
        Assert.Equal(money, player.moneyNum);
        player.maxInvCap = 100;
        tap("MainPnlCtrl.collectIdleRewardBtn");
        Assert.True(player.eqpList.Count > 1);
    }

    [Fact]
    public void pricesManaCostsForgeLimitAndMasteryRequirementFollowTheRules()
    {
        startGame();
        var ea = addItem("Axe1");
        ea.cLv = 2;
        // Axe1 at cLv 2 sells for 400 and forges for 400 × 4 × 12 = 19200.
        Assert.Equal(400, ea.getPrice());
        Assert.Equal(400 * 4 * 12, ea.getForgeCost());
        ea.setRarity(2, 10);
        // At rarity 2 it gives 240 mana and enchants for 960; making it unique raises the mana to
        // 2400.
        Assert.Equal(240, ea.getMana());
        Assert.Equal(960, ea.getEnchantCost());
        ea.setUnique();
        Assert.Equal(2400, ea.getMana());

        ea.mLv = 3;
        // doForge(5) stops at cLv 3, the item's mLv, and returns true for the one level gained;
        // after that, no forge is left.
        Assert.True(ea.doForge(5));
        Assert.Equal(3, ea.cLv);
        Assert.False(ea.CanForge);
        Assert.False(ea.doForge());
        // After forging, base stat 0 reads 3 + 24.
        Assert.Equal(3 + 24, ea.getBaseStats(0));

        hire(1);
        var ca = player.charList[0];
        ca.setSubStats(SubStatsType.AxeLv, 199);
        ca.setSubStats(SubStatsType.SwrLv, 900);
        // Axe1 needs 200 axe mastery, and sword mastery doesn't count: 199 fails and 200 passes.
        Assert.False(ca.checkEqpRequirement(ea));
        ca.setSubStats(SubStatsType.AxeLv, 200);
        Assert.True(ca.checkEqpRequirement(ea));
    }
}
