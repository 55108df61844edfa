/*
 * Drives Tick on the shared engine clock: one-shot actions fire by due time, loops catch up every
 * missed period, and Stop and Play pause without losing elapsed delay.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TickTests
{
    [Fact]
    public void ActionsFireInDueOrderWhateverOrderTheyWereAdded()
    {
        EngineHost.Reset();
        var tick = new Tick(1f, 10);
        var fired = new List<int>();
        foreach (int delay in new[] { 6000, 4000, 30, 3000, 5000, 10, 2000, 20 })
        {
            // Each closure captures its own iteration's delay, so the list records which action
            // fired.
            tick.Invoke(o => fired.Add(delay), delay);
        }

        EngineHost.Wait(7);

        Assert.Equal(new[] { 10, 20, 30, 2000, 3000, 4000, 5000, 6000 }, fired);
    }

    [Fact]
    public void LoopCatchesUpMissedPeriodsAndCountsItsRuns()
    {
        EngineHost.Reset();
        var tick = new Tick(1f, 10);
        int runs = 0;
        var fired = new List<string>();
        TimeAction loop = tick.InvokeLoop(o => runs++, 0, 10);
        tick.InvokeLoop(o => fired.Add("loop"), 0, 20);
        tick.Invoke(o => fired.Add("once"), 30);

        EngineHost.Wait(1);

        // Period 10 over one second runs at 0, 10, … 1000, which is 101 runs.
        Assert.Equal(101, loop.time);
        Assert.Equal(loop.time, runs);
        // These actions are due at 0, 20, 30 and 40, so the once action falls between loops.
        Assert.Equal(new[] { "loop", "loop", "once", "loop" }, fired.GetRange(0, 4));
    }

    [Fact]
    public void StopAndPlayPauseAndResumeKeepingTheRemainingDelay()
    {
        EngineHost.Reset();
        var tick = new Tick(1f, 10);
        int fired = 0;
        tick.Invoke(o => fired++, 1000);

        EngineHost.Wait(0.5f);
        tick.Stop();
        EngineHost.Wait(2);
        tick.Play();
        // Only 0.5 plus 0.4 seconds have run toward the 1000 delay, and the paused 2 seconds do
        // not count.
        EngineHost.Wait(0.4f);
        Assert.Equal(0, fired);

        EngineHost.Wait(0.2f);
        Assert.Equal(1, fired);
    }
}
