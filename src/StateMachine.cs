/*
 * Maps each state key to start, update and complete actions and switches between them using UniRx
 * timers. SetState can delay the switch. On switching, the old state's complete action runs, the
 * new key becomes current, and its start action fires after the wait. The owner calls Update to
 * drive the current state's update action, and StopFSM cancels pending timers.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class StateMachine<T> where T : struct
{
    /// <summary>
    /// 狀態
    /// <para>0, 1, 2, ...n (序列狀態)</para>
    /// </summary>
    public T crntState;
    /// <summary>
    /// This stays null until the first switch, so Update does nothing before then.
    /// </summary>
    StateBehaviour crntSB;
    IDisposable delayTimer = null, waitTimer = null;

    class StateBehaviour
    {
        private readonly Action startAct;
        private readonly Action updateAct;
        private readonly Action completeAct;

        /// <summary>
        /// Missing actions become empty lambdas so they can be invoked without null checks.
        /// </summary>
        public StateBehaviour(Action start = null, Action update = null, Action complete = null)
        {
            this.startAct = start ?? (() => {});
            this.updateAct = update ?? (() => {});
            this.completeAct = complete ?? (() => {});
        }

        public void Start()   {this.startAct();   }
        public void Update()  {this.updateAct();  }
        public void Complete(){this.completeAct();}
    }

    Dictionary<T, StateBehaviour> stateTable = new Dictionary<T, StateBehaviour>();

    public StateMachine() { }

    public void Add(T key, Action start = null, Action update = null, Action complete = null)
    {
        // Dictionary.Add throws if the key was already added.
        stateTable.Add(key, new StateBehaviour(start, update, complete));
    }

    public void SetState(T key, float delay = 0f, float wait = 0f)
    {
        // Compares with the current state, not a pending one. A new call cancels any delayed
        // switch still waiting, so the latest call wins.
        // 若Timer正在作用，停掉
        if (delayTimer != null) delayTimer.Dispose();
        if (this.crntState.Equals(key)) return;

        // A delay of exactly zero switches synchronously within this call.
        if (delay == .0f)
        {
            SetStateAndWait(key, wait);
        }
        else
        {
            delayTimer = Observable.Timer(System.TimeSpan.FromSeconds(delay))
                .Subscribe(d =>{
                    SetStateAndWait(key, wait);
                });
        }
    }

    void SetStateAndWait(T key, float wait)
    {
        // The state is checked again because a delayed switch may find it already changed when the
        // timer fires.
        if (this.crntState.Equals(key))
        {
            Debug.Log("same state : " + key);
            return;
        }

        if (crntSB != null) crntSB.Complete();        
        // An unregistered key throws here, after the old state's complete action has already run.
        crntSB = stateTable[key];
        this.crntState = key;

        // Disposing the previous timer keeps an earlier state's start action from firing after a
        // newer switch.
        if (waitTimer != null) waitTimer.Dispose();
        waitTimer = Observable.Timer(System.TimeSpan.FromSeconds(wait))
            .Subscribe(w =>{
                crntSB.Start();
            });
    }

    public void StopFSM()
    {
        if (delayTimer != null) delayTimer.Dispose();
        if (waitTimer != null) waitTimer.Dispose();
    }

    // 若目前的state與指定的同，才setNext
    public void CheckAndSetState(T crnt, T next, float delay = 0f)
    {
        if (!crntState.Equals(crnt)) return;
        SetState(next, delay);
    }

    public T GetState()
    {
        return crntState;
    }

    /// <summary>
    /// 供外部更新.
    /// </summary>
    public void Update()
    {
        if (crntSB == null) return;
        crntSB.Update();
    }

    public void Clear()
    {
        // Leaves crntState and any timers untouched, so pending timers still need StopFSM.
        stateTable.Clear();
        crntSB = null;
    }
}
