/*
 * Drives the game's clocks on the main thread. It makes itself on first use (a GameObject with this
 * component, kept across scene loads). Each frame it advances every live Tick by the frame's game
 * time, runs their due timers, then runs the actions that were waiting in queueAction when it got
 * to them; actions queued meanwhile wait for the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TickManage : MonoBehaviour
{
    static TickManage single;
    private readonly List<Tick> ticks = new List<Tick>();
    private readonly Queue<Action> actions = new Queue<Action>();
    private Tick deaultTick;

    private static TickManage Single
    {
        get
        {
            if (single == null)
            {
                GameObject go = new GameObject(typeof(TickManage).ToString());
                DontDestroyOnLoad(go);
                single = go.AddComponent<TickManage>();
            }
            return single;
        }
    }

    /// <summary>
    /// The shared Tick for UI timers; pausing the game doesn't stop it.
    /// </summary>
    public static Tick DeaultTick
    {
        get
        {
            TickManage manage = Single;
            if (manage.deaultTick == null)
            {
                manage.deaultTick = new Tick(1f, 10);
            }
            return manage.deaultTick;
        }
    }

    /// <summary>
    /// Actions to run later on the main thread, in the order queued.
    /// </summary>
    public static Queue<Action> queueAction
    {
        get
        {
            return Single.actions;
        }
    }

    internal static void AddTick(Tick tick)
    {
        Single.ticks.Add(tick);
    }

    internal static void RemoveTick(Tick tick)
    {
        if (single != null)
        {
            single.ticks.Remove(tick);
        }
    }

    private void Update()
    {
        Tick[] live = ticks.ToArray();
        foreach (Tick tick in live)
        {
            tick.Advance(Time.deltaTime);
        }
        foreach (Tick tick in live)
        {
            tick.RunDue();
        }
        for (int i = actions.Count; i > 0 && actions.Count > 0; i--)
        {
            actions.Dequeue()();
        }
    }
}
