/*
 * One timer set on a Tick: when it is due, how often it repeats (0 for once) and its callback.
 * time counts how many times it has run, counted before each run.
 */
using System;

public class TimeAction
{
    public int time;

    internal Action<object> callBack;
    internal long due;
    internal int period;
    internal long order;
}
