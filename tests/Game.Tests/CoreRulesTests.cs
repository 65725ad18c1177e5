/*
 * Tests of core rules outside the character screens. They cover the state machine's frame and
 * delay timing, actor fading, damage bounds, and GameMgr helpers for sums, weighted picks and time
 * text. The timing tests reset EngineLoop and advance it by frames or seconds before checking
 * results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreRulesTests : GameTest
{
    [Fact]
    public void stateMachineStartsNewStateOnLaterFrameAndHonoursDelay()
    {
        EngineLoop.reset();
        var log = new List<string>();
        var fsm = new StateMachine<State>();
        fsm.Add(State.Init, () => log.Add("init"));
        fsm.Add(State.Elapse, () => log.Add("elapse"));
        // SetState changes the state at once but runs its start action only on a later frame.
        fsm.SetState(State.Init);
        Assert.Equal(State.Init, fsm.GetState());
        Assert.Empty(log);
        EngineLoop.runFrame();
        Assert.Equal(new[] { "init" }, log);

        // The delayed switch has not happened after 0.5 s but has after 1.1 s.
        fsm.SetState(State.Elapse, 1f);
        EngineLoop.step(0.5f);
        Assert.Equal(State.Init, fsm.GetState());
        EngineLoop.step(0.6f);
        Assert.Equal(State.Elapse, fsm.GetState());
        EngineLoop.runFrame();
        Assert.Equal(new[] { "init", "elapse" }, log);

        // The current state is Elapse, not Init, so no switch to Wait takes place.
        fsm.CheckAndSetState(State.Init, State.Wait);
        Assert.Equal(State.Elapse, fsm.GetState());

        // Two switches before a start runs start only the newer state, once; asking for the
        // current state cancels a delayed switch.
        fsm.Add(State.Action, () => log.Add("action"));
        fsm.SetState(State.Init);
        fsm.SetState(State.Action);
        EngineLoop.step(0.5f);
        Assert.Equal(new[] { "init", "elapse", "action" }, log);
        fsm.SetState(State.Init, 1f);
        fsm.SetState(State.Action);
        EngineLoop.step(1.5f);
        Assert.Equal(State.Action, fsm.GetState());
    }

    [Fact]
    public void actorShownDuringItsHideFadeStaysAndASingleIdleSpriteLoops()
    {
        EngineLoop.reset();
        var actor = new GameObject("actor").AddComponent<ActorImgCtrl>();
        actor.actorSpr = new GameObject("spr").AddComponent<UnityEngine.UI.Image>();
        actor.idle = new List<Sprite> { new Sprite() };
        // A second of idle animation with one sprite raises no error.
        EngineLoop.step(1f);
        Assert.Empty(Debug.errors);
        // The actor is shown 0.2 s into hiding. It must remain active and fully opaque white after
        // the fade time passes.
        actor.hideActor();
        EngineLoop.step(0.2f);
        actor.showActor();
        EngineLoop.step(0.5f);
        Assert.True(actor.gameObject.activeSelf);
        Assert.Equal(Color.white, actor.actorSpr.color);
    }

    [Fact]
    public void damageStaysWithinBounds()
    {
        // Damage never drops below 1 and is capped at maxDmgNum. Equal values of 100 give results
        // from 133 to 167 in every one of 200 draws.
        Assert.Equal(1, GameMgr.calcDmg(0, 1000));
        Assert.Equal(GameMgr.maxDmgNum, GameMgr.calcDmg(10000000, 0));
        var dmg = Enumerable.Range(0, 200).Select(_ => GameMgr.calcDmg(100, 100)).ToList();
        Assert.All(dmg, d => Assert.InRange(d, 133, 167));
    }

    [Fact]
    public void helpersSumPickAndFormat()
    {
        // Sums that would overflow are held at int.MaxValue.
        Assert.Equal(int.MaxValue, GameMgr.tSumInt(int.MaxValue, 5));
        Assert.Equal(7, GameMgr.tSumInt(3, 4));
        var probs = new List<float> { 0f, 1f, 0f };
        // With all the weight on index 1 and a second argument of 2, every one of 50 draws returns
        // 3.
        Assert.All(Enumerable.Range(0, 50), _ => Assert.Equal(3, GameMgr.tWeightedIndex(probs, 2)));
        var gm = new GameObject("gm").AddComponent<GameMgr>();
        // 3660 s is written as "1h 01m". Passing true adds seconds, so 5 s is written as "0h 00m
        // 05s".
        Assert.Equal("1h 01m", gm.tGetTimeStr(3660));
        Assert.Equal("0h 00m 05s", gm.tGetTimeStr(5, true));
    }
}
