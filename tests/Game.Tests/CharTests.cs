/*
 * Tests of the character screens, driven by tapping named UI controls and then checking both the
 * on-screen text and the player's data. Each test calls startGame first; most call it again at the
 * end and read the values back to check what was saved. The hire helper buys members through the
 * hire panel, which spends money. addMember skips the panel and appends a fresh character to
 * charList. Some steps set player fields directly, such as money, mana, level caps and class
 * levels, to reach a case without playing up to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google2u;
using Xunit;

/// <summary>Characters: hire, formation, the character panel, passives, skills, dismissal, rebirth.</summary>
public class CharTests : GameTest
{
    /// <summary>
    /// Text of the shared alert panel, where refusal messages such as lack of money, mana or skill
    /// points show up.
    /// </summary>
    string alert => text("ViewMgr.alartPnl.msgTMP");

    /// <summary>
    /// Opens the hire panel, hires the first candidate n times with a one-step wait after each,
    /// then closes the panel.
    /// </summary>
    void hire(int n)
    {
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn");
        for (int i = 0; i < n; i++) { tap("HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn"); scene.wait(1); }
        tap("HirePnlCtrl.closePnl");
    }

    /// <summary>
    /// Opens the character panel for member i through the character menu and the selection list.
    /// </summary>
    void open(int i) => tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.charBtn", $"CharSelPnlCtrl.charBtns[{i}]");

    /// <summary>
    /// Creates a member and appends it to charList without the hire panel, so no money is spent.
    /// </summary>
    CharAttr addMember()
    {
        var ca = player.createNewChar();
        player.charList.Add(ca);
        return ca;
    }

    [Fact]
    public void hireAndRerollForMoneyRefusedWhenShortOrFull()
    {
        // The first hire shows a cost of 1,000 and leaves 4000, so a new game starts with 5000.
        // The hired candidate leaves the hire list, which then holds four.
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.hireBtn", "HirePnlCtrl.charBtns[1]");
        var cand = player.hireList[1];
        Assert.Equal("<sprite=16>1,000\n" + lang("doHire"), text("HirePnlCtrl.hireTMP"));
        tap("HirePnlCtrl.hireBtn");
        Assert.Same(cand, player.charList.Single());
        Assert.Equal(4000, player.moneyNum);
        Assert.Equal(4, player.hireList.Count);
        Assert.DoesNotContain(cand, player.hireList);
        Assert.StartsWith("<size=80%><sprite=16>400</size>", text("HirePnlCtrl.reloadTMP"));

        // Rerolling costs 400, which takes 4000 down to 3600, and replaces every candidate with
        // new ones.
        scene.wait(1);
        var old = player.hireList.ToList();
        tap("HirePnlCtrl.reloadBtn");
        Assert.Equal(3600, player.moneyNum);
        Assert.DoesNotContain(player.hireList, x => old.Any(o => o.charUID == x.charUID));
        scene.wait(1);

        // The second member costs 1000 x 2^2.
        tap("HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn");
        // A refused hire leaves charList and money as they were.
        Assert.Equal("Not enough money.", alert);
        Assert.Single(player.charList);
        Assert.Equal(3600, player.moneyNum);

        // With plenty of money and maxCharNum at 1, the member limit refuses the hire instead,
        // names the limit in the alert and takes no money. Raising the limit to 2 makes hiring
        // possible again.
        player.moneyNum = 100000;
        player.maxCharNum = 1;
        tap("HirePnlCtrl.charBtns[0]", "HirePnlCtrl.hireBtn");
        Assert.Equal(lang("noMoreMembers") + "\n" + lang("limit") + ":1", alert);
        Assert.Single(player.charList);
        Assert.Equal(100000, player.moneyNum);
        player.maxCharNum = 2;
        Assert.True(player.CanHire);

        // After a restart, the hired member, the 3600 balance and the rerolled hire list are all
        // read back.
        startGame();
        Assert.Equal(cand.charUID, player.charList.Single().charUID);
        Assert.Equal(3600, player.moneyNum);
        Assert.Equal(old.Count, player.hireList.Count);
        Assert.DoesNotContain(player.hireList, x => old.Any(o => o.charUID == x.charUID));

        // A character made at a higher level gets that level's battle stats and full HP.
        var high = new CharAttr();
        // The character starts at full HP. Recalculating battle stats afterwards leaves MHP
        // unchanged.
        high.setAttr(0, 10);
        int mhp = high.getStats(MainStatsType.MHP);
        Assert.Equal(mhp, high.chp);
        high.calcBattleStats();
        Assert.Equal(mhp, high.getStats(MainStatsType.MHP));
    }

    [Fact]
    public void formationPlacesMovesTakesOutAndIsSaved()
    {
        // With sklImg null on party slot 5, the final check on Debug.errors shows that redrawing
        // the party slots raises no error.
        startGame();
        // A party slot shows no equipment, so its skill image may be left unwired.
        get<CharMenuPnlCtrl>().partyBtns[5].sklImg = null;
        hire(2);
        var a = player.charList[0];
        var b = player.charList[1];
        // Formation mode turns darkImg on. Picking a member from a party slot closes the selection
        // panel.
        tap("CharMenuPnlCtrl.formBtn");
        Assert.True(get<CharMenuPnlCtrl>().darkImg.gameObject.activeSelf);
        tap("CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]");
        scene.wait(1);
        Assert.Equal(a.charName, text("CharMenuPnlCtrl.partyBtns[0].nameTMP"));
        Assert.False(get<CharSelPnlCtrl>().gameObject.activeSelf);
        tap("CharMenuPnlCtrl.partyBtns[3]", "CharSelPnlCtrl.charBtns[1]");
        scene.wait(1);
        // A member picked for an empty position moves there.
        tap("CharMenuPnlCtrl.partyBtns[4]", "CharSelPnlCtrl.charBtns[0]");
        scene.wait(1);
        // Member a leaves slot 0 for slot 4. partyList is ordered by position, so b at 3 comes
        // before a at 4.
        Assert.Equal("", text("CharMenuPnlCtrl.partyBtns[0].nameTMP"));
        Assert.Equal(a.charName, text("CharMenuPnlCtrl.partyBtns[4].nameTMP"));
        Assert.Equal(new[] { b, a }, player.partyList);
        // Picking the member already there takes them out.
        tap("CharMenuPnlCtrl.partyBtns[3]", "CharSelPnlCtrl.charBtns[1]");
        scene.wait(1);
        Assert.Equal("", text("CharMenuPnlCtrl.partyBtns[3].nameTMP"));
        // A member taken out of the party has partyPos -1.
        Assert.Equal(-1, b.partyPos);
        // Tapping darkImg leaves formation mode and returns the menu to Stats mode.
        tap("CharMenuPnlCtrl.darkImg");
        Assert.Equal(CharSelMode.Stats, get<CharMenuPnlCtrl>().crntMode);

        // After a restart, only member a is in the party, still at position 4.
        startGame();
        var p = player.partyList.Single();
        Assert.Equal(a.charUID, p.charUID);
        Assert.Equal(4, p.partyPos);
        Assert.Same(p, player.charList[0]);
        Assert.Empty(UnityEngine.Debug.errors);
    }

    [Fact]
    public void characterPanelBrowsesWithWrapAndShowsEachStatsTab()
    {
        // With no members, opening the character list raises noMember and the selection panel
        // stays closed.
        startGame();
        tap("ViewMgr.menuTgls[1]", "CharMenuPnlCtrl.charBtn");
        Assert.Equal(lang("noMember"), alert);
        Assert.False(get<CharSelPnlCtrl>().gameObject.activeSelf);

        hire(2);
        var a = player.charList[0];
        var b = player.charList[1];
        open(0);
        Assert.Equal(a.charName, text("CharPnlCtrl.infoTMPList[1]"));
        Assert.Equal("Lv 1", text("CharPnlCtrl.infoTMPList[2]"));
        // Browsing wraps around in both directions. Right from the last member goes back to the
        // first, and left from the first goes to the last. player.mCrntChar follows the member
        // shown.
        tap("CharPnlCtrl.charRBtn");
        Assert.Equal(b.charName, text("CharPnlCtrl.infoTMPList[1]"));
        Assert.Same(b, player.mCrntChar);
        tap("CharPnlCtrl.charRBtn");
        Assert.Equal(a.charName, text("CharPnlCtrl.infoTMPList[1]"));
        tap("CharPnlCtrl.charLBtn");
        Assert.Equal(b.charName, text("CharPnlCtrl.infoTMPList[1]"));

        var cp = get<CharPnlCtrl>();
        var lists = new[] { cp.basicStatsList, cp.battleStatsList, cp.weaponMasteryStatsList, cp.resistanceStatsList, cp.classLvStatsList, cp.otherStatsList };
        // Each tab button shows only its own stats list. The check uses whether the first row of
        // each list is active in the hierarchy.
        for (int i = 0; i < lists.Length; i++)
        {
            tap($"CharPnlCtrl.tabBtns[{i}]");
            for (int j = 0; j < lists.Length; j++) Assert.Equal(i == j, lists[j][0].nameTMP.gameObject.activeInHierarchy);
        }
        Assert.Equal(player.tGetStatsStr("STR"), text("CharPnlCtrl.basicStatsList[0].nameTMP"));
        Assert.Equal(b.getStats(MainStatsType.STR).ToString(), text("CharPnlCtrl.basicStatsList[0].valTMP"));
        Assert.Equal(player.tGetStatsStr("MHP"), text("CharPnlCtrl.battleStatsList[0].nameTMP"));
        Assert.Equal(player.tGetStatsStr("rSlash"), text("CharPnlCtrl.resistanceStatsList[0].nameTMP"));
        // The class-level list is indexed by class id. The row for the member's class shows its
        // localized name and level 1.
        int cls = (int)b.classID;
        Assert.Equal(ClassData.Instance.Rows[cls]._name[GameMgr.Instance.getLangIndex()], text($"CharPnlCtrl.classLvStatsList[{cls}].nameTMP"));
        Assert.Equal("1", text($"CharPnlCtrl.classLvStatsList[{cls}].valTMP"));
        Assert.Equal("5", text("CharPnlCtrl.otherStatsList[0].valTMP"));

        // Closing the panel clears player.mCrntChar.
        tap("CharPnlCtrl.closePnl");
        Assert.False(cp.gameObject.activeSelf);
        Assert.Null(player.mCrntChar);
    }

    [Fact]
    public void renameRefusesABlankNameThenShowsAndSavesTheNewOne()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        var name = ca.charName;
        open(0);
        // Confirming an empty name is refused and the old name stays.
        tap("CharPnlCtrl.nameEditBtn", "CharPnlCtrl.nameChangeBtn");
        Assert.Equal(lang("nameIsEmpty"), alert);
        Assert.Equal(name, ca.charName);
        // The tap string passes the new name to the name input. Confirming it closes the edit
        // panel, and the name is read back after a restart.
        tap("CharPnlCtrl.nameInput Aria Bell", "CharPnlCtrl.nameChangeBtn");
        Assert.Equal("Aria Bell", text("CharPnlCtrl.infoTMPList[1]"));
        Assert.False(get<CharPnlCtrl>().nameEditPnl.gameObject.activeSelf);
        scene.wait(1);

        startGame();
        Assert.Equal("Aria Bell", player.charList[0].charName);
    }

    [Fact]
    public void levelUpWithManaByOneAndTenRefusedWhenShortAndStopsAtTheCap()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        open(0);
        // A new game has too little mana for even one level.
        tap("CharPnlCtrl.lvUpBtn", "CharPnlCtrl.lvOneUpBtn");
        Assert.Equal("Not enough mana.", alert);
        Assert.Equal(1, ca.crntLv);

        player.manaNum = 1000000;
        // getManaToLvUp(n) gives the mana cost of n more levels, and the +1 button label shows the
        // cost for one.
        int one = ca.getManaToLvUp(1);
        Assert.Equal("+1Lv\n<size=75%><sprite=20>" + one, text("CharPnlCtrl.lvOneUpTMP"));
        tap("CharPnlCtrl.lvOneUpBtn");
        Assert.Equal(2, ca.crntLv);
        Assert.Equal(1000000 - one, player.manaNum);
        int ten = ca.getManaToLvUp(10);
        tap("CharPnlCtrl.lvTenUpBtn");
        // One level and then ten take the member from 1 to 12. That grants 11 skill points, one
        // per level, and sets the class level of the current class to 12.
        Assert.Equal("Lv 12", text("CharPnlCtrl.infoTMPList[2]"));
        Assert.Equal(1000000 - one - ten, player.manaNum);
        Assert.Equal(11, ca.sklPoint);
        Assert.Equal(12, ca.classLv[(int)ca.classID]);

        // Ten levels need ten below the cap, one needs one.
        player.maxCharLv = 15;
        // With the cap at 15, one level takes the member to 13. The ten-level button then refuses
        // because 13 + 10 would pass 15. Two more single levels reach 15, and one more is refused
        // without spending mana.
        tap("CharPnlCtrl.lvOneUpBtn");
        // mark and shownSince check that something was shown after the mark, here the refusal of
        // the disabled button.
        int m = mark;
        tap("CharPnlCtrl.lvTenUpBtn");
        Assert.True(shownSince(m, "lvTenUpBtn does not take a tap now"));
        tap("CharPnlCtrl.lvOneUpBtn", "CharPnlCtrl.lvOneUpBtn");
        Assert.Equal(15, ca.crntLv);
        int mana = player.manaNum;
        m = mark;
        tap("CharPnlCtrl.lvOneUpBtn");
        Assert.True(shownSince(m, "lvOneUpBtn does not take a tap now"));
        Assert.Equal(mana, player.manaNum);

        // Closes the level-up panel so the state can be saved before the restart.
        tap("CharPnlCtrl.showLvUpPnl false");
        scene.wait(1);
        startGame();
        Assert.Equal(15, player.charList[0].crntLv);
    }

    [Fact]
    public void passivesAreLearnedForTenSpUpToEightAndForgottenForFive()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        open(0);
        // Learning a passive costs 10 SP, and a new member has none.
        int n = ca.pSklList.Count;
        tap("CharPnlCtrl.getPSklBtn");
        Assert.Equal(lang("noSP"), alert);
        Assert.Equal(n, ca.pSklList.Count);

        // This leaves exactly 9 SP after filling to eight passives. For example, with n = 3 the
        // member gets 59 SP, and five learns cost 50.
        ca.sklPoint = 10 * (8 - n) + 9;
        for (int i = n; i < 8; i++) tap("CharPnlCtrl.getPSklBtn");
        Assert.Equal(8, ca.pSklList.Count);
        Assert.Equal(9, ca.sklPoint);
        Assert.Equal(ca.pSklList[7].getSklName(), text("CharPnlCtrl.pSklBtns[7].nameTMP"));
        // A ninth passive is refused and costs nothing.
        tap("CharPnlCtrl.getPSklBtn");
        Assert.Equal(lang("noMorePSkl"), alert);
        Assert.Equal(9, ca.sklPoint);

        var first = ca.pSklList[0];
        tap("CharPnlCtrl.pSklBtns[0]");
        Assert.Equal(first.getSklDes(), text("SklDesPnlCtrl.desTMP"));
        // Forgetting costs 5 SP, which takes 9 to 4. The remaining passives shift up, the eighth
        // slot shows "---", and the description panel closes.
        tap("SklDesPnlCtrl.removeBtn");
        Assert.Equal(7, ca.pSklList.Count);
        Assert.DoesNotContain(first, ca.pSklList);
        Assert.Equal(4, ca.sklPoint);
        Assert.Equal("---", text("CharPnlCtrl.pSklBtns[7].nameTMP"));
        Assert.False(get<SklDesPnlCtrl>().gameObject.activeSelf);

        // With 4 SP, less than the 5 that forgetting costs, the removal is refused.
        tap("CharPnlCtrl.pSklBtns[0]", "SklDesPnlCtrl.removeBtn");
        Assert.Equal(lang("noSP"), alert);
        Assert.Equal(7, ca.pSklList.Count);
    }

    [Fact]
    public void activeSkillIsEquippedFromTheListAndItsModsRerolledForFree()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        var start = ca.aSklList[0];
        // After rebirth as Swordsman, the equipped skill index is 1, so the member's first skill
        // is not the equipped one.
        ca.doRebirth(ClassID.Swordsman, new List<int>(), 5);
        Assert.Equal(1, ca.crntEqpedASkl);
        open(0);
        tap("CharPnlCtrl.aSklEqpBtns[0]");
        Assert.Equal("1 / 1", text("ASklSelPnlCtrl.pageTMP"));
        tap("ASklSelPnlCtrl.aSklSelBtns[0]");
        Assert.Equal(start.getLDesStr(), text("ASklSelPnlCtrl.LdesTMP"));
        // Equipping from the list changes the equipped skill, shows its long description on the
        // character panel and closes the list.
        tap("ASklSelPnlCtrl.eqpBtn");
        Assert.Same(start, ca.getCrntEqpedASkl());
        Assert.Equal(start.getLDesStr(), text("CharPnlCtrl.aSklDesTMP"));
        Assert.False(get<ASklSelPnlCtrl>().gameObject.activeSelf);
        scene.wait(1);

        int money = player.moneyNum;
        var mods = new HashSet<string>();
        tap("CharPnlCtrl.aSklEqpBtns[0]", "ASklSelPnlCtrl.aSklSelBtns[1]");
        // Each reroll keeps 0 to 5 mods, with one value per mod. Six rerolls must produce at least
        // two different mod sets and take no money.
        for (int i = 0; i < 6; i++)
        {
            tap("ASklSelPnlCtrl.reinforceBtn");
            var asa = ca.aSklList[1];
            Assert.InRange(asa.sklModList.Count, 0, 5);
            Assert.Equal(asa.sklModList.Count, asa.sklModVal.Count);
            Assert.Equal(asa.getLDesStr(), text("ASklSelPnlCtrl.LdesTMP"));
            mods.Add(string.Join(",", asa.sklModList));
        }
        Assert.True(mods.Count > 1);
        Assert.Equal(money, player.moneyNum);

        // The equipped skill is read back by id after a restart.
        startGame();
        Assert.Equal(start.aSklID, player.charList[0].getCrntEqpedASkl().aSklID);
    }

    [Fact]
    public void dismissIsRefusedUnderSevenThenFreesTheEquipmentAndIsSaved()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        // One hired member plus five added ones makes six, and dismissal is refused with
        // sevenDismiss. The seventh member added below lets it go through.
        for (int i = 0; i < 5; i++) addMember();
        open(0);
        tap("CharPnlCtrl.dismissBtn");
        Assert.Equal(lang("sevenDismiss"), alert);
        Assert.False(get<DismissPnlCtrl>().gameObject.activeSelf);
        tap("CharPnlCtrl.closePnl", "CharSelPnlCtrl.closePnl");

        addMember();
        // The sword goes into the inventory and onto the member's main slot, and the member is
        // placed in the party. This shows that dismissal also clears both.
        var ea = new EqpAttr();
        ea.setAttr(EqpData.Instance.GetRow("Sword0"));
        player.addEqpToInv(ea);
        ca.setEqp(EqpPart.Main, ea);
        tap("CharMenuPnlCtrl.partyBtns[0]", "CharSelPnlCtrl.charBtns[0]");
        scene.wait(1);
        tap("CharMenuPnlCtrl.partyBtns[0]", "CharPnlCtrl.dismissBtn");
        Assert.StartsWith(ca.charName, text("DismissPnlCtrl.desTMP"));
        tap("DismissPnlCtrl.confirmBtn");
        Assert.Equal(6, player.charList.Count);
        Assert.DoesNotContain(ca, player.charList);
        Assert.Empty(player.partyList);
        Assert.Equal("", text("CharMenuPnlCtrl.partyBtns[0].nameTMP"));
        // The sword stays in the inventory with no owner. The member leaves charList and the
        // party, and the character panel closes.
        Assert.Same(ea, player.eqpList.Single());
        Assert.False(ea.HasOwner);
        Assert.False(get<CharPnlCtrl>().gameObject.activeSelf);
        scene.wait(1);

        startGame();
        Assert.Equal(6, player.charList.Count);
        Assert.DoesNotContain(player.charList, x => x.charUID == ca.charUID);
        Assert.False(player.eqpList.Single().HasOwner);
    }

    [Fact]
    public void rebirthChecksTheClassInheritsUpToTheLimitSetsBalanceAndSaves()
    {
        startGame();
        hire(1);
        var ca = player.charList[0];
        var novice = ca.classID;
        // Enough experience for 19 levels takes the member from 1 to 20. The novice class level 20
        // is checked after the restart.
        ca.addExp(ca.getExpToLvUp(19));
        while (ca.pSklList.Count < 3) ca.addPSkl();
        // The first and third passives are the ones the inheritance steps below end up keeping.
        var kept = new[] { ca.pSklList[0].sklUID, ca.pSklList[2].sklUID };
        tap("CharMenuPnlCtrl.rebirthBtn", "CharSelPnlCtrl.charBtns[0]");
        var rp = get<RebirthPnlCtrl>();
        Assert.True(rp.gameObject.activeSelf);

        // Tapping a class whose requirements are not met shows its requirement text and keeps the
        // detail panel closed.
        int no = rp.classBtns.FindIndex(x => x.thisRebirthData != null && !x.thisRebirthData.canRebirth);
        tap($"RebirthPnlCtrl.classBtns[{no}]");
        Assert.Equal(lang("notMeetRebirthReq") + "\n" + rp.classBtns[no].thisRebirthData.reqStr, alert);
        Assert.False(rp.classDetailPnl.gameObject.activeSelf);
        while (!rp.classBtns.Any(x => x.thisRebirthData != null && x.thisRebirthData.canRebirth)) tap("RebirthPnlCtrl.RBtn");
        int yes = rp.classBtns.FindIndex(x => x.thisRebirthData != null && x.thisRebirthData.canRebirth);
        var target = rp.classBtns[yes].thisRebirthData.classID;
        var row = ClassData.Instance.GetRow(target.ToString());
        // The chosen class lists only the starting novice class as its required class.
        Assert.Equal(novice.ToString(), row._reqClass.Single());
        tap($"RebirthPnlCtrl.classBtns[{yes}]");
        Assert.StartsWith(row._name[GameMgr.Instance.getLangIndex()] + "\n", text("RebirthPnlCtrl.classDetailTMP"));

        // Lv 20 may keep two passives.
        tap("RebirthPnlCtrl.gotoInheritBtn", "RebirthPnlCtrl.inheritBtns[0]", "RebirthPnlCtrl.inheritBtns[1]", "RebirthPnlCtrl.inheritBtns[2]");
        Assert.Equal(lang("noMoreInheritSkl"), alert);
        tap("RebirthPnlCtrl.inheritBtns[1]", "RebirthPnlCtrl.inheritBtns[2]");
        Assert.Equal(lang("chooseSkl") + "\n2/2", text("RebirthPnlCtrl.inheritDesTMP"));
        // balanceBtns[0] moves balance from 5 to 4, which the final confirm text shows as "5 > 4".
        tap("RebirthPnlCtrl.gotoBalanceBtn", "RebirthPnlCtrl.balanceBtns[0]", "RebirthPnlCtrl.gotoFinalConfirmBtn");
        Assert.Contains(row._name[GameMgr.Instance.getLangIndex()], text("RebirthPnlCtrl.finalConfirmTMP"));
        Assert.Contains("5 <#f60>> 4", text("RebirthPnlCtrl.finalConfirmTMP"));
        tap("RebirthPnlCtrl.finalBtn");
        Assert.Equal(lang("rebirthDone"), alert);
        Assert.False(rp.gameObject.activeSelf);
        scene.wait(1);

        // After a restart: the new class at level 1, one rebirth, balance 4, the two kept
        // passives, the new class's first active skill equipped, and the novice class level kept
        // at 20.
        startGame();
        ca = player.charList[0];
        Assert.Equal(target, ca.classID);
        Assert.Equal(1, ca.crntLv);
        Assert.Equal(1, ca.rebirthNum);
        Assert.Equal(4, ca.balance);
        Assert.Equal(kept, ca.pSklList.Select(x => x.sklUID));
        Assert.Equal(row._activeSkl[0], ca.getCrntEqpedASkl().aSklID);
        Assert.Equal(20, ca.classLv[(int)novice]);
        Assert.Equal(1, ca.classLv[(int)target]);
    }

    [Fact]
    public void rebirthRequirementsFollowClassData()
    {
        startGame();
        var ca = addMember();
        ca.classID = ClassID.NoviceWarrior;
        ca.classLv = new int[ca.classLv.Length];
        ca.balance = 5;
        player.mCrntChar = ca;
        // Looks up the rebirth entry for one class in a freshly built list, so each check sees the
        // current class levels and balance.
        Func<ClassID, PlayerMgr.RebirthData> req = id => player.getRebirthList().Single(x => x.classID == id);

        var list = player.getRebirthList();
        // The list has 35 entries and leaves out every class up to NoviceMagician.
        Assert.Equal(35, list.Count);
        Assert.DoesNotContain(list, x => x.classID <= ClassID.NoviceMagician);
        Assert.False(player.HasRebirthChar);
        Assert.Empty(player.referCharListCanRebirth(0, 6));

        // Swordsman needs NoviceWarrior level 10: level 9 fails and 10 passes. An unmet
        // requirement text begins with the "<#f40>" colour tag.
        ca.classLv[(int)ClassID.NoviceWarrior] = 9;
        Assert.False(req(ClassID.Swordsman).canRebirth);
        Assert.StartsWith("<#f40>", req(ClassID.Swordsman).reqStr);
        ca.classLv[(int)ClassID.NoviceWarrior] = 10;
        Assert.True(req(ClassID.Swordsman).canRebirth);
        // The same NoviceWarrior level opens Guard but not Rogue. Once a class is open, the member
        // appears in referCharListCanRebirth.
        Assert.True(req(ClassID.Guard).canRebirth);
        Assert.False(req(ClassID.Rogue).canRebirth);
        Assert.Same(ca, player.referCharListCanRebirth(0, 6).Single());

        // Dark Knight: Swordsman Lv20 and balance 0 to 4.
        ca.classLv[(int)ClassID.Swordsman] = 20;
        // Balance 5 is outside 0 to 4, so Dark Knight is refused until balance drops to 4.
        Assert.False(req(ClassID.DarkKnight).canRebirth);
        ca.balance = 4;
        Assert.True(req(ClassID.DarkKnight).canRebirth);
        Assert.DoesNotContain("<#f40>", req(ClassID.DarkKnight).reqStr);

        // Swordmaster needs both Elite Knight Lv40 and Elite Ninja Lv30.
        ca.classLv[(int)ClassID.EliteKnight] = 40;
        Assert.False(req(ClassID.Swordmaster).canRebirth);
        ca.classLv[(int)ClassID.EliteNinja] = 30;
        Assert.True(req(ClassID.Swordmaster).canRebirth);

        // The current class is not offered.
        ca.classID = ClassID.Swordsman;
        Assert.DoesNotContain(player.getRebirthList(), x => x.classID == ClassID.Swordsman);
    }

    [Fact]
    public void paymentsAreRefusedWithoutTakingAnything()
    {
        startGame();
        // A payment above the balance is refused and takes nothing. Paying exactly the balance is
        // allowed and leaves 0.
        player.moneyNum = 100;
        Assert.False(player.cnsmMoney(101, false));
        Assert.Equal(100, player.moneyNum);
        Assert.True(player.cnsmMoney(100, true));
        Assert.Equal(0, player.moneyNum);
        player.manaNum = 4;
        // A refused mana payment also shows the not-enough-mana alert.
        Assert.False(player.cnsmMana(5));
        Assert.Equal("Not enough mana.", alert);
        Assert.Equal(4, player.manaNum);
        Assert.True(player.cnsmMana(4));
        Assert.Equal(0, player.manaNum);
    }

    [Fact]
    public void setCharToPartyFillsReplacesSwapsAndRemovesAtMCrntPos()
    {
        startGame();
        var a = addMember();
        var b = addMember();
        var c = addMember();
        // Sets the target position through player.mCrntPos, then places the character there.
        void put(int pos, CharAttr ca) { player.mCrntPos = pos; player.setCharToParty(ca); }

        // Members fill positions 3 and 1. partyList is kept ordered by position.
        put(3, a);
        put(1, b);
        Assert.Equal(new[] { b, a }, player.partyList);
        Assert.Equal(new[] { 1, 3 }, player.partyList.Select(x => x.partyPos));
        // An outsider takes the position and its holder leaves.
        put(3, c);
        Assert.Equal(new[] { b, c }, player.partyList);
        Assert.Equal(-1, a.partyPos);
        // Members swap positions.
        put(1, c);
        Assert.Equal(new[] { c, b }, player.partyList);
        Assert.Equal(new[] { 1, 3 }, player.partyList.Select(x => x.partyPos));
        // The holder picked again leaves.
        put(1, c);
        Assert.Equal(new[] { b }, player.partyList);
        Assert.Equal(-1, c.partyPos);
    }
}
