/*
 * A game clock with timers, in milliseconds: Invoke runs a callback once after a delay, InvokeLoop
 * after a delay and then every period. TickManage advances every live Tick by each frame's game
 * time (times the time scale), in whole ticks, and the callbacks that came due then run in due
 * order, those due at the same moment in the order they were set; a loop that fell behind runs
 * once for each period it missed. Stop and Play pause and resume the clock, so pending timers keep
 * what is left of their delay. Destroy stops it for good.
 */
using System;
using System.Collections.Generic;

public class Tick
{
    private readonly float timeScale;
    private readonly int tickMs;
    private readonly List<TimeAction> actions = new List<TimeAction>();
    private long now;//the clock in ms, a whole number of ticks
    private double rest;//milliseconds short of a whole tick
    private long order;
    private bool isPlay = true;
    private bool isDestroy;

    public Tick(float timeScale, int tickMs)
    {
        this.timeScale = timeScale;
        this.tickMs = Math.Max(1, tickMs);
        TickManage.AddTick(this);
    }

    public TimeAction Invoke(Action<object> callBack, int delayMs)
    {
        return Add(callBack, delayMs, 0);
    }

    /// <summary>
    /// A period shorter than a tick runs once a tick.
    /// </summary>
    public TimeAction InvokeLoop(Action<object> callBack, int delayMs, int periodMs)
    {
        return Add(callBack, delayMs, Math.Max(periodMs, tickMs));
    }

    private TimeAction Add(Action<object> callBack, int delayMs, int periodMs)
    {
        TimeAction action = new TimeAction()
        {
            callBack = callBack,
            due = now + Math.Max(0, delayMs),
            period = periodMs,
            order = order++
        };
        if (!isDestroy)
        {
            actions.Add(action);
        }
        return action;
    }

    /// <summary>
    /// Does nothing for null or for a timer that has already finished.
    /// </summary>
    public void ClearInvoke(TimeAction action)
    {
        if (action != null)
        {
            actions.Remove(action);
        }
    }

    public void Stop()
    {
        isPlay = false;
    }

    public void Play()
    {
        if (!isDestroy)
        {
            isPlay = true;
        }
    }

    public void Destroy()
    {
        isDestroy = true;
        isPlay = false;
        actions.Clear();
        TickManage.RemoveTick(this);
    }

    internal void Advance(float deltaTime)
    {
        if (!isPlay)
        {
            return;
        }
        rest += deltaTime * 1000d * timeScale;
        long ticks = (long)(rest / tickMs);
        now += ticks * tickMs;
        rest -= ticks * tickMs;
    }

    /// <summary>
    /// Runs what is due, one at a time, so a callback may set, clear, stop or destroy on this Tick.
    /// </summary>
    internal void RunDue()
    {
        while (isPlay)
        {
            TimeAction next = null;
            foreach (TimeAction action in actions)
            {
                if (action.due <= now && (next == null || action.due < next.due || (action.due == next.due && action.order < next.order)))
                {
                    next = action;
                }
            }
            if (next == null)
            {
                return;
            }
            if (next.period > 0)
            {
                next.due += next.period;
                next.order = order++;
            }
            else
            {
                actions.Remove(next);
            }
            next.time++;
            next.callBack(next);
        }
    }
}
