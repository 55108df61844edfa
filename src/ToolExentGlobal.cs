/*
 * The ToolExent extensions that files outside MellaZo's imports call (number units and saved
 * dates), forwarded to MellaZo.ToolExent.
 */
using System;
using SaveDataPacket;

public static class ToolExentGlobal
{
    public static string ToUnitString(this double num, string format = "")
    {
        return MellaZo.ToolExent.ToUnitString(num, format);
    }

    public static string ToUnitString(this long num, string format = "")
    {
        return MellaZo.ToolExent.ToUnitString(num, format);
    }

    public static DateTime ToDateTime(this SaveTime time)
    {
        return MellaZo.ToolExent.ToDateTime(time);
    }

    public static SaveTime SaveTimeParse(this DateTime date)
    {
        return MellaZo.ToolExent.SaveTimeParse(date);
    }
}
