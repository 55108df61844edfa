/*
 * Tracks cooldowns for four incentive awards, with one slot in data.Data per AdAwardType value,
 * indexed by the enum's integer value. Each slot holds the period in which that award was last
 * claimed: a week index or a calendar month. A new slot holds -1. JudgeIsCD reports an award as
 * available when the current period differs from the stored one, and SetTime stores the current
 * period after a claim. Save hands back the same data object for persisting.
 */
using System;
using SaveDataPacket;
using UnityEngine;

public class AwardManage
{

    /// <summary>
    /// Slot count. Indexing by (int)id assumes every AdAwardType used here casts into
    /// 0..awardNum-1.
    /// </summary>
    public const int awardNum = 4;
    public AwardData data;
    public PlayerInfo play;

    //激励奖励类型：1周年工资，2年金，3回溯点数，4定向邀请函

    public AwardManage(PlayerInfo play)
    {
        data = new AwardData();
        this.play = play;
        for (int i = 0; i < awardNum; i++)
        {
            // -1 never equals a week index (0 or more) or a month (1–12), so every award starts
            // available.
            data.Data.Add(-1);
        }
    }

    public AwardManage(PlayerInfo play, AwardData data)
    {
        this.play = play;
        // Null loaded data is replaced by an empty object. Its empty list is padded by JudgeIsCD
        // before any indexing.
        this.data = data ?? new AwardData();
    }

    /// <summary>
    /// 结算
    /// </summary>
    public void Account()
    {

    }
    /// <summary>
    /// 判断是否能领取奖励
    /// </summary>
    public bool JudgeIsCD(AdAwardType id)
    {
        if (data.Data.Count == 0)//为了兼容老版本
        {
            for (int i = 0; i < awardNum; i++)
            {
                data.Data.Add(-1);
            }

        }

        switch (id)
        {
            case AdAwardType.money:
                {
                    // Week index: the elapsed days are rounded up, then integer-divided by 7. For
                    // example, 10.5 days gives 11, and 11 / 7 = 1, so the award reopens once per
                    // seven-day block.
                    int ereaNum = (int)Math.Ceiling((play.GameTime() - Unit.StartTime).TotalDays) / 7;
                    if (ereaNum !=data.Data[(int)id] )
                    {
                        return true;
                    }
                    return false;
                }
            case AdAwardType.hp:
                {
                    // Only the month number is compared, so the same month in a later year counts
                    // as the same period.
                    int month = play.GameTime().Month;
                    if (month != data.Data[(int)id])
                    {
                        return true;
                    }
                    return false;
                }
            case AdAwardType.timeback:
                {
                    // At 10 or more time-back uses in AchievesManage, this award is available
                    // whatever the week.
                    if (ObjectManage.GM.GetObject<AchievesManage>().GetTimeBackTimes() >= 10)
                    {
                        return true;
                    }
                    int ereaNum = (int)Math.Ceiling((play.GameTime() - Unit.StartTime).TotalDays) / 7;
                    if (ereaNum != data.Data[(int)id])
                    {
                        return true;
                    }
                    return false;
                }
            case AdAwardType.Indinvitation:
                {
                    int month = play.GameTime().Month;
                    if (month != data.Data[(int)id])
                    {
                        return true;
                    }
                    return false;
                }
            default:
                break;
        }
        return false;

    }

    /// <summary>
    /// Writes the same period value that JudgeIsCD compares, so the next check returns false until
    /// the week or month changes.
    /// </summary>
    public void SetTime(AdAwardType id)
    {
        switch (id)
        {
            case AdAwardType.money:
                {
                    int ereaNum = (int)Math.Ceiling((play.GameTime() - Unit.StartTime).TotalDays) / 7;
                    data.Data[(int)id] = ereaNum;
                    break;
                }
            case AdAwardType.hp:
                {
                    int month = play.GameTime().Month;
                    data.Data[(int)id] = month;
                    break;
                }
            case AdAwardType.timeback:
                {
                    

                    int ereaNum = (int)Math.Ceiling((play.GameTime() - Unit.StartTime).TotalDays) / 7;
                    data.Data[(int)id] = ereaNum;
                    break;
                }
            case AdAwardType.Indinvitation:
                {
                    int month = play.GameTime().Month;
                    data.Data[(int)id] = month;
                    break;
                }
            default:
                break;
        }
    }



    public AwardData Save()
    {
        return data;
    }



}
