/*
 * Runs a dungeon battle from start to finish: it builds the enemy party, advances a shared tick
 * clock that counts down each actor's waitTime, plays the queued actions with animations, sounds
 * and popups, and decides win, loss, time-up or escape. Control moves through FSMforBattle states,
 * and each do* method ends by requesting the next one: startBattle asks for Init, doInit for
 * Elapse, doElapse for Action, doActionAsync for Elapse again, stopBattle for Assend or End,
 * doAssendAsync for Elapse and doEndAsync for Wait. All methods share the actor lists, the floor
 * counters and the coroutine handles held on the singleton. The coroutine handles let each phase
 * stop any earlier run before it starts its own.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using Google2u;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton that holds the state of the battle in progress and runs its flow from tick to
/// tick.
/// </summary>
public class BattleMgr : SingletonMonoBehaviour<BattleMgr>
{
    /// <summary>
    /// Stays -1 until startBattle sets it; doInit uses it with crntStageID to look up the stage row
    /// and background again.
    /// </summary>
    public int crntDngnID = -1;
    public int crntStageID = -1;
    public BattlePnlCtrl btlPnl;
    public BtlResultPnlCtrl btlResultPnl;
    /// <summary>
    /// Set by startBattle and getRewardOnly and cleared by doWait; getStageLv falls back to level 1
    /// while it is null.
    /// </summary>
    public StageDataRow crntSDR;
    public FSMforBattle fsm;

    /// <summary>
    /// Handles to the running action, floor-change and end coroutines, kept so that a later phase
    /// can stop an earlier one before it starts.
    /// </summary>
    public Coroutine cDoAction;
    public Coroutine cDoAssend;
    public Coroutine cDoEndBattle;

    /// <summary>
    /// crntEnemy and crntPlayer are the two sides; allActor holds both, enemies first, and the
    /// clock and action order are built from it.
    /// </summary>
    public List<CharAttr> crntEnemy = new List<CharAttr>();
    public List<CharAttr> crntPlayer = new List<CharAttr>();
    public List<CharAttr> allActor = new List<CharAttr>();
    /// <summary>
    /// Actions collected by doElapse from living actors and played in order by doActionAsync.
    /// </summary>
    public List<ActAttr> nextAct = new List<ActAttr>();

    /// <summary>
    /// Ticks spent on the current floor; doElapse ends the battle as a time-up once it passes 120,
    /// and each new floor resets it.
    /// </summary>
    public int totalTime = 0;
    /// <summary>
    /// Base delay in seconds between battle steps; skipBattle switches it between 0.2 and 0.1.
    /// </summary>
    public float btlInterval = 0.2f;
    /// <summary>
    /// Experience gathered so far; getCrntGainedExpRate turns it into a multiplier.
    /// </summary>
    public int crntGainedExp = 0;
    public int crntFloorNum = 0;
    public int maxFloorNum = 0;
    public int maxEnemyNum = 0;

    /// <summary>
    /// Added to the stage level when enemies are built, so it raises every enemy on every floor.
    /// </summary>
    public int extraEnemyLv = 0;

    public bool isSkipped = false;
    public bool isAuto = false;
    public bool isEscaped = false;
    /// <summary>
    /// Index of the next player button that auto mode tries, 0 to 5; 6 ends auto use until doInit
    /// resets it.
    /// </summary>
    public int autoSklIndex = 0;
    /// <summary>
    /// Ticks counted since auto mode last tried a button.
    /// </summary>
    public int autoSklInterval = 0;

    #region Battle Flow
    /// <summary>
    /// Needs at least one party member, or it shows an alert and returns without starting. Floors
    /// start at the stage's _floorNum, gain one more if the dungeon's enemyFlg entry for this stage
    /// is positive, and then add getExtraFloor.
    /// </summary>
    public void startBattle(int dngnID, int stageID)
    {
        if (PlayerMgr.Instance.partyList.Count == 0)
        {
            ViewMgr.Instance.showAlartMsg("No party members.", 0.5f);
            return;
        }

        crntDngnID = dngnID;
        crntStageID = stageID;
        // The stage row key is built from both ids, for example dungeon 2, stage 3 gives
        // "dngn2_3".
        crntSDR = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", crntDngnID, crntStageID));
        crntGainedExp = 0;
        crntFloorNum = 1;
        maxFloorNum = crntSDR._floorNum;

        //enemy Flg 연동
        if (DngnMgr.Instance.referCrntDngn().enemyFlg[crntStageID] > 0)
        {
            maxFloorNum++;
        }

        //확장
        maxEnemyNum = crntSDR._enmNum + DngnMgr.Instance.getExtraEnemyCount();
        // createEnemy has five spare slots beside position 1, so six is the most it can place; for
        // example _enmNum 5 plus 3 extra gives 8, which is capped to 6.
        if (maxEnemyNum > 6)
        {
            maxEnemyNum = 6;
        }
        extraEnemyLv = DngnMgr.Instance.getExtraEnemyLv();
        maxFloorNum += DngnMgr.Instance.getExtraFloor();

        AudioMgr.Instance.playBGM(1);

        isEscaped = false;
        // A fresh state machine is made for each battle, and Init is the first state requested.
        fsm = new FSMforBattle();
        fsm.initFSM();
        fsm.SetState(State.Init);
    }

    /// <summary>
    /// A win on the last floor ends the battle, and a win on an earlier floor moves up one floor. A
    /// loss shows one message chosen in the order timeUp, then run, then defeat, and reports the
    /// failed stage to DngnMgr.
    /// </summary>
    public void stopBattle(bool win, bool timeUp = false, bool run = false)
    {
        if (run)
        {
            isEscaped = true;
        }
        // A stopped battle runs no further action, so its checks can't stop it again.
        if (cDoAction != null)
        {
            StopCoroutine(cDoAction);
        }

        // Adds the crntExp of every enemy on the floor, alive or dead, each time a floor is
        // settled.
        crntGainedExp += crntEnemy.Sum(x => x.crntExp);

        if (win)
        {
            if (crntFloorNum >= maxFloorNum)
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("defeatEnm"), 0.2f);
                DngnMgr.Instance.endBattle(crntDngnID, crntStageID, true);
                fsm.SetState(State.End);
            }
            else
            {
                crntFloorNum++;
                fsm.SetState(State.Assend);
            }
        }
        else
        {
            if (timeUp)
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("timeUp"), 0.2f);
            }
            else if (run)
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("runAway"), 0.2f);
            }
            else
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("youDefeated"), 0.2f);
            }
            DngnMgr.Instance.endBattle(crntDngnID, crntStageID, false);
            fsm.SetState(State.End);
        }
    }

    /// <summary>
    /// Grants stage rewards without fighting. It takes floors times enemies random draws from the
    /// stage's enemy list and adds each drawn enemy's _expRate; for example 3 floors with 4 enemies
    /// gives 12 draws. Extra floors, extra enemies and the enemyFlg floor are not counted here.
    /// </summary>
    public void getRewardOnly(int dngnID, int stageID)
    {
        crntPlayer.Clear();
        crntPlayer.AddRange(PlayerMgr.Instance.clonePartyList());
        btlResultPnl.setPastParty(crntPlayer);

        crntGainedExp = 0;
        crntSDR = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", dngnID, stageID));
        int count = crntSDR._floorNum * crntSDR._enmNum;

        for(int i =0; i < count; i++)
        {
            crntGainedExp += EnemyData.Instance.GetRow(crntSDR._enemy[Random.Range(0, crntSDR._enemy.Count)])._expRate;
        }

        DngnMgr.Instance.endBattle(dngnID, stageID, true);
        btlResultPnl.setPnl(false);
    }

    public void skipBattle()
    {
        // Each call toggles skip mode; customWait also reads isSkipped, so skip shortens every
        // wait to 0.1 seconds.
        isSkipped = !isSkipped;
        if (isSkipped)
        {
            btlInterval = 0.1f;
        }
        else
        {
            btlInterval = 0.2f;
        }
    }

    public void autoBattle()
    {
        isAuto = !isAuto;
    }

    /// <summary>
    /// Turns gained experience into a rate at one percent per point, for example 50 gives 1.5.
    /// </summary>
    public float getCrntGainedExpRate()
    {
        return 1 + crntGainedExp * 0.01f;
    }

    public int getStageLv()
    {
        if (crntSDR == null)
        {
            return 1;
        }
        else
        {
            return crntSDR._stageLv + extraEnemyLv;
        }
    }

    /// <summary>
    /// Returns a new list, so a caller can add or remove entries without changing crntEnemy; the
    /// CharAttr objects themselves are shared.
    /// </summary>
    public List<CharAttr> getCrntEnemy()
    {
        List<CharAttr> result = new List<CharAttr>();
        result.AddRange(crntEnemy);

        return result;
    }

    /// <summary>
    /// Picks targets from one side by range type. aType selects crntPlayer or crntEnemy, and only
    /// living members are used. Positions 0 to 2 form one row and 3 to 5 the other, so column c
    /// holds positions c and c+3. atkerPos is needed only by the MyClm, MySelf and MyRow cases.
    /// </summary>
    public List<CharAttr> getTargetInRange(ActorType aType, RangeType rType, int atkerPos = -1)
    {
        var partyList = (aType == ActorType.Player) ? crntPlayer : crntEnemy;
        partyList = partyList.Where(x => x.IsAlive).ToList();
        List<CharAttr> result = new List<CharAttr>();

        switch (rType)
        {
            case RangeType.FrontRow:
                result.AddRange(partyList.Where(x => x.IsFront).ToList());
                break;

            case RangeType.RearRow:
                result.AddRange(partyList.Where(x => x.IsRear).ToList());
                break;
            case RangeType.All:
                result.AddRange(partyList);
                break;

            case RangeType.AllRandom:
                if(partyList.Count > 0)
                {
                    // tWeightedIndex receives the targetPriority of each living target, and the
                    // target at the returned index is chosen.
                    int i = GameMgr.tWeightedIndex(partyList.Select(x => x.targetPriority).ToList());
                    result.Add(partyList[i]);
                }
                break;
            case RangeType.RandomClm:
                // Adds up targetPriority for each column before drawing one; for example, a member
                // at 0 with priority 2 and one at 3 with priority 1 give column 0 a weight of 3.
                var list = new List<float> { 0f, 0f, 0f };
                for(int i =0; i < partyList.Count; i++)
                {
                    if(partyList[i].partyPos == 0 || partyList[i].partyPos == 3)
                    {
                        list[0] += partyList[i].targetPriority;
                    }
                    else if (partyList[i].partyPos == 1 || partyList[i].partyPos == 4)
                    {
                        list[1] += partyList[i].targetPriority;
                    }
                    else if (partyList[i].partyPos == 2 || partyList[i].partyPos == 5)
                    {
                        list[2] += partyList[i].targetPriority;
                    }
                }
                int randClm = GameMgr.tWeightedIndex(list);
                result.AddRange(partyList.Where(x => x.partyPos == randClm || x.partyPos == randClm+3).ToList());
                break;
            case RangeType.MyClm:
                // Maps the attacker onto its column, for example position 4 gives column 1, so
                // targets at 1 and 4.
                int myClm = (atkerPos < 3) ? atkerPos : atkerPos - 3;
                result.AddRange(partyList.Where(x => x.partyPos == myClm || x.partyPos == myClm + 3).ToList());
                break;

            case RangeType.MySelf:
                // List.Find returns null when no living member sits at atkerPos, and that null is
                // added to the result.
                result.Add(partyList.Find(x => x.partyPos == atkerPos));
                break;
            case RangeType.MyRow:
                if (atkerPos < 3)
                {
                    result.AddRange(partyList.Where(x => x.partyPos < 3).ToList());
                }
                else
                {
                    result.AddRange(partyList.Where(x => x.partyPos >= 3).ToList());
                }
                break;

            case RangeType.LowHP:
                // Takes the living member with the lowest HP rate; First throws when the side has
                // no living members.
                result.Add(partyList.OrderBy(x => x.getHpRate()).First());
                break;
            // Targets that face the attacker: every IsFront member, plus any other member whose
            // slot at partyPos - 3 holds no living member. For example, with 0 dead and 3 alive,
            // position 3 is open to attack.
            case RangeType.FaceRow:
                for(int i =0; i < partyList.Count; i++)
                {
                    if (partyList[i].IsFront)
                    {
                        result.Add(partyList[i]);
                    }
                    else
                    {
                        var findTarget = partyList.FindIndex(x => x.partyPos == partyList[i].partyPos - 3);
                        if (findTarget == -1)
                        {
                            result.Add(partyList[i]);
                        }
                        else if (!partyList[findTarget].IsAlive)
                        {
                            result.Add(partyList[i]);
                        }
                    }
                }
                
                break;
            // Builds the same facing set as FaceRow, then keeps one member picked at random from
            // it.
            case RangeType.FaceRandom:
                for (int i = 0; i < partyList.Count; i++)
                {
                    if (partyList[i].IsFront)
                    {
                        result.Add(partyList[i]);
                    }
                    else
                    {
                        var findTarget = partyList.FindIndex(x => x.partyPos == partyList[i].partyPos - 3);
                        if (findTarget == -1)
                        {
                            result.Add(partyList[i]);
                        }
                        else if (!partyList[findTarget].IsAlive)
                        {
                            result.Add(partyList[i]);
                        }
                    }
                }
                if (result.Count > 0)
                {
                    CharAttr faceTarget = result[Random.Range(0, result.Count)];
                    result.Clear();
                    result.Add(faceTarget);
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// On the last floor, a stage with a boss party gets the fixed party and the second BGM track.
    /// Any other floor gets maxEnemyNum random enemies: the first always at position 1, and the
    /// rest in slots 0, 2, 3, 4 and 5 in shuffled order.
    /// </summary>
    public List<CharAttr> createEnemy()
    {
        if (crntFloorNum == maxFloorNum && crntSDR._bossParty.Count > 0)
        {
            AudioMgr.Instance.playBGM(2);
            return createFixedEnemyParty();
        }
        else
        {
            List<CharAttr> result = new List<CharAttr>();

            var tmpPos = new List<int> { 0, 2, 3, 4, 5 };
            // Sorting by a new Guid for each slot shuffles the five free positions.
            tmpPos = tmpPos.OrderBy(x => System.Guid.NewGuid()).ToList();

            for (int i = 0; i < maxEnemyNum; i++)
            {
                CharAttr attr = new CharAttr();
                attr.actorType = ActorType.Enemy;
                if (i == 0)
                {
                    attr.partyPos = 1;
                }
                else
                {
                    attr.partyPos = tmpPos[i - 1];
                }

                EnemyDataRow edr = EnemyData.Instance.GetRow(crntSDR._enemy[Random.Range(0, crntSDR._enemy.Count)]);
                // The class row key comes from the enemy's _enemyClass combined with its _classVal
                // entry for the current difficulty.
                EnemyClassDataRow ecdr = EnemyClassData.Instance.GetRow(edr._enemyClass + edr._classVal[DngnMgr.Instance.crntDifficulty]);
                attr.setAttrForEnemy(edr, ecdr, getStageLv());
                attr.readyForBattle();

                attr.actList[1].actName = edr._skl1[GameMgr.Instance.getLangIndex()];
                attr.actList[2].actName = edr._skl2[GameMgr.Instance.getLangIndex()];

                // Only random enemies get _powOffset added to skills 1 and 2; boss parties keep
                // their base power.
                attr.actList[1].basePow += edr._powOffset[0];
                attr.actList[2].basePow += edr._powOffset[1];

                result.Add(attr);
            }

            return result;
        }
    }

    /// <summary>
    /// Places each boss at the matching index of _bossPos, so _bossParty and _bossPos must have the
    /// same length.
    /// </summary>
    public List<CharAttr> createFixedEnemyParty()
    {
        List<CharAttr> result = new List<CharAttr>();

        for (int i = 0; i < crntSDR._bossParty.Count; i++)
        {
            CharAttr attr = new CharAttr();
            attr.actorType = ActorType.Enemy;
            attr.partyPos = crntSDR._bossPos[i];

            EnemyDataRow edr = EnemyData.Instance.GetRow(crntSDR._bossParty[i]);
            EnemyClassDataRow ecdr = EnemyClassData.Instance.GetRow(edr._enemyClass + edr._classVal[DngnMgr.Instance.crntDifficulty]);
            attr.setAttrForEnemy(edr, ecdr, getStageLv());
            attr.readyForBattle();

            attr.actList[1].actName = edr._skl1[GameMgr.Instance.getLangIndex()];
            attr.actList[2].actName = edr._skl2[GameMgr.Instance.getLangIndex()];
            result.Add(attr);
        }

        return result;
    }

    public void Log(string str)
    {
        btlPnl.Log(str);
    }
    #endregion

    #region FSM Set
    /// <summary>
    /// Clears the battle state and drops the state machine. crntEnemy becomes null until doInit or
    /// doAssendAsync builds a new enemy list.
    /// </summary>
    public void doWait()
    {
        if (cDoAction != null)
        {
            StopCoroutine(cDoAction);
        }
        crntSDR = null;
        crntEnemy = null;
        allActor.Clear();
        nextAct.Clear();
        fsm = null;
    }

    /// <summary>
    /// Builds the first floor: enemies are added to allActor before players, and that order sets
    /// the action order in doElapse. Players are rebuilt from the party and readied. The clock and
    /// the auto counters are reset, and the battle panel gets the stage name, background and both
    /// sides.
    /// </summary>
    public void doInit()
    {
        crntEnemy = createEnemy();

        allActor.AddRange(crntEnemy);
        crntPlayer.Clear();
        crntPlayer.AddRange(PlayerMgr.Instance.clonePartyList());
        for (int i = 0; i < crntPlayer.Count; i++)
        {
            crntPlayer[i].readyForBattle();
        }
        allActor.AddRange(crntPlayer);

        totalTime = 0;
        autoSklIndex = 0;
        autoSklInterval = 0;

        StageDataRow sdr = StageData.Instance.GetRow(string.Format("dngn{0}_{1}", crntDngnID, crntStageID));
        btlPnl.setPnl(sdr._name[GameMgr.Instance.getLangIndex()], DBMgr.Instance.getBgSpr(crntDngnID), crntEnemy, crntPlayer);

        fsm.SetState(State.Elapse, btlInterval);
    }

    /// <summary>
    /// One tick of the clock. A wiped player side is checked first, so if both sides are down the
    /// battle is a loss; then a wiped enemy side, then escape.
    /// </summary>
    public void doElapse()
    {
        if (crntPlayer.Count(x => x.IsAlive) == 0)
        {
            stopBattle(false);
            return;
        }
        if (crntEnemy.Count(x => x.IsAlive) == 0)
        {
            stopBattle(true);
            return;
        }

        if (isEscaped)
        {
            stopBattle(false, run: true);
            return;
        }

        // A normal tick is one. In skip mode the clock jumps to the smallest waitTime among living
        // actors, with a minimum of 1. For example, waits of 3, 5 and 7 take 3 from every actor
        // and add 3 to totalTime.
        int min = 1;
        if (isSkipped)
        {
            min = allActor.Where(x => x.IsAlive).Min(x => x.waitTime);
            if(min == 0)
            {
                min = 1;
            }
        }
        for (int i =0; i < allActor.Count; i++)
        {
            allActor[i].elapseWaitTime(min);
        }
        totalTime += min;

        // In auto mode a button is tried once more than four ticks have built up. A ready button
        // is used, and the same index stays current. If it is not ready, the later buttons are
        // scanned and the first ready one becomes current; a scan that finds none sets the index
        // to 6, which ends auto use.
        if (isAuto && autoSklIndex < 6)
        {
            autoSklInterval += min;
            if(autoSklInterval > 4)
            {
                if (btlPnl.playerBtns[autoSklIndex].ReadyForAuto)
                {
                    btlPnl.useSkl(autoSklIndex);
                }
                else
                {
                    for(int i =autoSklIndex+1; i < 6;i++)
                    {
                        if (btlPnl.playerBtns[i].ReadyForAuto)
                        {
                            autoSklIndex = i;
                            break;
                        }
                        else
                        {
                            autoSklIndex = 6;
                        }
                    }
                }
                autoSklInterval = 0;
            }
        }

        // Checked after the clock moves, so a skip jump can push totalTime past 120 in one step.
        if(totalTime > 120)
        {
            stopBattle(false, timeUp: true);
            return;
        }

        btlPnl.updatePlayer();
        btlPnl.updateEnemy();

        // Only living actors with ActionNum above zero give an action, in allActor order.
        nextAct = allActor.Where(x => x.IsAlive && x.ActionNum > 0).Select(x => x.getNextAct()).ToList();

        fsm.SetState(State.Action, btlInterval);
    }

    /// <summary>
    /// Stops any action coroutine still running, so that only one plays the queue.
    /// </summary>
    public void doAction()
    {
        if (cDoAction != null)
        {
            StopCoroutine(cDoAction);
        }

        cDoAction = StartCoroutine(doActionAsync());
    }

    /// <summary>
    /// Plays each valid queued action in turn. An active skill first shows its name and adds extra
    /// waits. The actor's flash and attack animations run, then doAction applies the effect and
    /// returns one popup string per target, matched by index. Invalid actions are skipped and add
    /// no wait.
    /// </summary>
    public IEnumerator doActionAsync()
    {
        for (int i =0; i < nextAct.Count;i++)
        {
            if (nextAct[i].IsValid)
            {
                switch (nextAct[i].actor.actorType)
                {
                    case ActorType.Player:
                        btlPnl.updatePlayer(nextAct[i].actor.partyPos);

                        if (nextAct[i].isActiveSkl)
                        {
                            ViewMgr.Instance.showPlayerSklMsg(nextAct[i].actName);
                            yield return customWait(btlInterval * 2);
                            btlPnl.animPlayer(nextAct[i].actor.partyPos, ActorAnim.Flash, btlInterval);
                            AudioMgr.Instance.requestSfx(SfxType.PlayerSkill);
                            yield return customWait(btlInterval);
                        }

                        btlPnl.animPlayer(nextAct[i].actor.partyPos, ActorAnim.Attack, btlInterval);

                        if (nextAct[i].targetType == TargetType.Foe)
                        {
                            AudioMgr.Instance.requestSfx(SfxType.GiveDamage);
                        }
                        break;

                    case ActorType.Enemy:
                        if (nextAct[i].isActiveSkl)
                        {
                            // At normal speed the enemy skill banner stays 0.6 seconds; faster
                            // speeds use three intervals, so 0.1 gives 0.3.
                            ViewMgr.Instance.showEnemySklMsg(nextAct[i].actName, btlInterval >= 0.2f ? 0.6f : btlInterval * 3f);
                            yield return customWait(btlInterval * 2);
                            AudioMgr.Instance.requestSfx(SfxType.EnemySkill);
                        }
                        btlPnl.animEnemy(nextAct[i].actor.partyPos, ActorAnim.Flash, btlInterval);
                        yield return customWait(btlInterval);
                        btlPnl.animEnemy(nextAct[i].actor.partyPos, ActorAnim.Attack, btlInterval);

                        if (nextAct[i].targetType == TargetType.Foe)
                        {
                            AudioMgr.Instance.requestSfx(SfxType.TakeDamage);
                        }
                        break;
                }

                string[] result = nextAct[i].doAction();
                for (int j =0; j < nextAct[i].target.Count; j++)
                {
                    switch (nextAct[i].target[j].actorType)
                    {
                        case ActorType.Player:
                            btlPnl.animPlayer(nextAct[i].target[j].partyPos, ActorAnim.TakeDmg, btlInterval);
                            ViewMgr.Instance.showPopupOnChar(ActorType.Player, nextAct[i].target[j].partyPos, result[j], PopupType.Normal, 0);
                            btlPnl.updatePlayer(nextAct[i].target[j].partyPos);
                            break;

                        case ActorType.Enemy:
                            btlPnl.animEnemy(nextAct[i].target[j].partyPos, ActorAnim.TakeDmg, btlInterval);
                            ViewMgr.Instance.showPopupOnChar(ActorType.Enemy, nextAct[i].target[j].partyPos, result[j], PopupType.Normal, 0);
                            btlPnl.updateEnemy(nextAct[i].target[j].partyPos);
                            break;
                    }
                }
                if (nextAct[i].isActiveSkl)
                {
                    yield return customWait(btlInterval * 2);
                }

                if(nextAct[i].actor.actorType == ActorType.Enemy)
                {
                    // After acting, an enemy rerolls its next skill index with weights 60, 40 and
                    // 20.
                    nextAct[i].actor.nextSkl = GameMgr.tWeightedIndex(new List<float> { 60, 40, 20 });
                }

                //Check Enemy Dead
                if (crntEnemy.Count(x => x.IsAlive) == 0)
                {
                    stopBattle(true);
                }
                //Check Player Dead
                if (crntPlayer.Count(x => x.IsAlive) == 0)
                {
                    stopBattle(false);
                }
                //Check escape
                if (isEscaped)
                {
                    stopBattle(false, run: true);
                }


                yield return customWait(btlInterval);
            }
        }

        // Once the whole queue has played, the clock resumes with no extra delay.
        fsm.SetState(State.Elapse, 0);
    }

    /// <summary>
    /// Stops the action coroutine and any earlier floor change before starting a new one.
    /// </summary>
    public void doAssend()
    {
        if (cDoAction != null)
        {
            StopCoroutine(cDoAction);
        }
        if (cDoAssend != null)
        {
            StopCoroutine(cDoAssend);
        }

        cDoAssend = StartCoroutine(doAssendAsync());
    }

    /// <summary>
    /// Moves to the next floor. After a short pause, every living player with the targetDeath
    /// passive heals by its targetDeath0 tier value as a percentage of HP, for example tier 10
    /// heals 10 percent. Players carry their current HP into the new floor. The enemies, the clock
    /// and the state machine are rebuilt, but the auto counters are kept.
    /// </summary>
    public IEnumerator doAssendAsync()
    {
        yield return customWait(btlInterval * 2);
        for(int i = 0; i < crntPlayer.Count; i++)
        {
            if (crntPlayer[i].IsAlive && crntPlayer[i].hasPSkl("targetDeath"))
            {
                int tierVal = crntPlayer[i].getTotalPsklTierVal("targetDeath0");
                int healVal = crntPlayer[i].healHPByRate(tierVal * 0.01f);
                ViewMgr.Instance.showPopupOnChar(crntPlayer[i].actorType, crntPlayer[i].partyPos, "<#0f0>"+healVal, PopupType.Normal, 0);
                btlPnl.updatePlayer(crntPlayer[i].partyPos);
            }
        }

        allActor.Clear();
        nextAct.Clear();
        fsm = new FSMforBattle();
        fsm.initFSM();

        crntEnemy = createEnemy();
        allActor.AddRange(crntEnemy);
        allActor.AddRange(crntPlayer);
        totalTime = 0;

        btlPnl.updatePnl();
        btlPnl.setEnemy(crntEnemy);

        fsm.SetState(State.Elapse, btlInterval);
    }

    /// <summary>
    /// Stops every battle coroutine so that none can change state after the end sequence starts.
    /// </summary>
    public void doEnd()
    {
        if (cDoAction != null)
        {
            StopCoroutine(cDoAction);
        }
        if (cDoAssend != null)
        {
            StopCoroutine(cDoAssend);
        }
        if(cDoEndBattle != null)
        {
            StopCoroutine(cDoEndBattle);
        }

        cDoEndBattle = StartCoroutine(doEndAsync());
    }

    /// <summary>
    /// Records the party for the result screen. It waits a fixed second that skip mode does not
    /// shorten, then shows the result panel, closes the battle panel and requests Wait.
    /// </summary>
    public IEnumerator doEndAsync()
    {
        btlResultPnl.setPastParty(crntPlayer);
        yield return new WaitForSeconds(1);
        btlPnl.showSkipPnl(false);
        btlResultPnl.setPnl(true);
        btlPnl.closePnl();

        fsm.SetState(State.Wait);
    }

    /// <summary>
    /// Every battle wait goes through this method, so skip mode caps each one at 0.1 seconds
    /// whatever interval is asked for.
    /// </summary>
    public IEnumerator customWait(float interval)
    {
        if (isSkipped)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(interval);
        }
    }

    public void updateBtlPnl()
    {
        
    }
    #endregion
}
