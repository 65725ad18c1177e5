/*
 * Builds a state machine over State in which each state's start action is a BattleMgr singleton
 * method. No state has an update or complete action. After registering the states it switches to
 * Wait.
 */
using System;
using UnityEngine;

[Serializable]
public class FSMforBattle : StateMachine<State>
{
    public FSMforBattle()
    {}

    /// <summary>
    /// Calling this twice throws, because Add rejects keys that are already registered.
    /// </summary>
    public void initFSM()
    {
        Add(State.Wait  , SingletonMonoBehaviour<BattleMgr>.Instance.doWait, null, null);
        Add(State.Init  , SingletonMonoBehaviour<BattleMgr>.Instance.doInit, null, null);
        Add(State.Assend, SingletonMonoBehaviour<BattleMgr>.Instance.doAssend, null, null);
        Add(State.Elapse, SingletonMonoBehaviour<BattleMgr>.Instance.doElapse, null, null);
        Add(State.Action, SingletonMonoBehaviour<BattleMgr>.Instance.doAction, null, null);
        Add(State.End   , SingletonMonoBehaviour<BattleMgr>.Instance.doEnd, null, null);

        SetState(State.Wait);    
    }
}
