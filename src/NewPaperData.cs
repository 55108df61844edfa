/*
 * One page of a newspaper the start and end animations show: its headline and its date.
 */
using System;

[Serializable]
public class NewPaperData
{
    public string title;
    public DateTime time;
}
