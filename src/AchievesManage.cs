/*
 * Keeps lifetime achievement records in a settings save file that outlives single games, and
 * watches the player's game events to complete them. The constructor reads the Achieve config and
 * the save. setPlayInfo must come next: it stores the player and subscribes one handler per
 * configured achievement to the matching player event. Each handler checks its own condition,
 * calls CompleteAchieve once it holds, then removes itself. CompleteAchieve stamps the in-game
 * time, shows a popup on first completion, marks the achievement done for this game and saves. The
 * same save also holds a time-back counter that AwardManage reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SaveDataPacket;
using UnityEngine;
using MellaZo;




/// <summary>
/// 成就管理
/// </summary>
public class AchievesManage:BaseGmManage {
    /// <summary>
    /// Set only by setPlayInfo. InitAction and every handler read it, so no judging can start
    /// before setPlayInfo has run.
    /// </summary>
    private PlayerInfo play;
    /// <summary>
    /// Deserialized save root. Its Achieves_ list holds the same AchieveData instances as the
    /// dictionary below, so a change made through either one is written by Save.
    /// </summary>
    private Achieves data;

    public XmlData config;
    /// <summary>
    /// Keyed by achievement id. Load fills it from data.Achieves_, and CompleteAchieve adds new
    /// records to it and to the list together.
    /// </summary>
    public Dictionary<string, AchieveData> AchieveData;

    public AchievesManage()
    {
        config = new XmlData("Achieve");
        Load();
        AddObject<AchievesManage>(this);
    }

    public void setPlayInfo(PlayerInfo play)
    {
        this.play = play;
        InitAction();
    }




    public int GetTimeBackTimes()
    {
        return data.TimeTimes;
    }

    public void ResetTimeBackTimes()
    {
        data.TimeTimes = 0;
        Save();
    }
    /// <summary>
    /// 回溯可用次数
    /// </summary>
    public int AddTimeBackTimes()
    {
        // Counts up by one per call and wraps to 0 on reaching 4000, e.g. 3999 becomes 4000 and is
        // then reset to 0. Each change is saved at once, and the new value is returned.
        data.TimeTimes += 1;
        if (data.TimeTimes >= 4000)
            data.TimeTimes = 0;
        Save();
        return data.TimeTimes;
    }


    /// <summary>
    /// 新游戏开始
    /// </summary>
    public void StartNewGame()
    {
        // Clears only the per-game flag. Iscomplete and Time stay, so lifetime achievements
        // survive a new game. The change is written by the next Save.
        for (int i = 0; i < data.Achieves_.Count; i++)
        {
            data.Achieves_[i].ThisGameISComplete = false;
        }
    }
    //初始化判断方法
    void InitAction()
    {
      // Walks every config row. A row already completed in the current game is skipped. Any other
      // row is handed to the subscriber for its "type" string, and unknown types are ignored. Rows
      // completed in an earlier game but not this one are judged again, so CompleteAchieve can
      // refresh their time.
      var i=  config.data.GetEnumerator();
        while (i.MoveNext())
        {
            var data_ = i.Current.Value;
            string id = data_["id"];
            string type = data_["type"];
            // An id missing from the dictionary has never been completed, so it is always
            // subscribed.
            if (AchieveData.ContainsKey(id))
            {
                if (AchieveData[id].ThisGameISComplete)
                {
                    continue;
                }
            }
            switch (type)
            {
                case "1":
                    OnJudgeGameTimeAcheves(data_);
                    break;
                case "2":
                    OnJudgeCreatComAcheves(data_);
                    break;
                case "3":
                    OnJudgeComMonoeyAchieves(data_);
                    break;
                case "4":
                    OnJudgeSATLvAcheves(data_);
                    break;
                case "5":
                    OnJudgeUseMedAcheves(data_);
                    break;
                case "6":
                    OnJudgeUseOpAcheves(data_);
                    break;
                case "7":
                    OnJudgeRobotSAT_TimesAcheves(data_);
                    break;
                case "8":
                    OnJudgeHaveBuildNum(data_);
                    break;
                case "9":
                    OnJudgeHaveBuildRoomNum(data_);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 判断公司现金达成多少成就
    /// </summary>
    public void OnJudgeComMonoeyAchieves(Dictionary<string,string> config)
    {
        string id = config["id"];
        // The threshold is strict: with value "1000", an amount of 1000 does not complete the
        // achievement, but 1000.5 does.
        double value = MyConvert.StringToFloat(config["value"]);
        // Declared as null first so the anonymous method can refer to itself when it unsubscribes.
        // Every judge method below uses the same pattern.
        Action<double> onJudge = null;
        onJudge = delegate (double fl)
          {
              if (fl > value)
              {
                  CompleteAchieve(id);
                  play.JudgeGetMoney -= onJudge;
              }
          };
        play.JudgeGetMoney += onJudge;
    }

    /// <summary>
    /// 判断经营时长成就
    /// </summary>
    public void OnJudgeGameTimeAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<double> onJudge = null;
        onJudge = delegate (double fl)
        {
            // The event argument is ignored. Elapsed in-game days are compared with value - 1, so
            // value 30 completes once 29 full days have passed since Unit.StartTime.
            if ((play.GameTime() - Unit.StartTime).TotalDays >= value - 1)
            {
                CompleteAchieve(id);
                play.JudgeGameTimes -= onJudge;
            }
        };
        play.JudgeGameTimes += onJudge;
    }

    /// <summary>
    /// 创建企业名称成就
    /// </summary>
    public void OnJudgeCreatComAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        string value = config["value"];
        Action<string> onJudge = null;
        onJudge = delegate (string fl)
        {
            // The company name created must match the configured text exactly.
            if (fl == value)
            {
                CompleteAchieve(id);
                play.myPLine.JudgeCreateCom -= onJudge;
            }
        };
        play.myPLine.JudgeCreateCom += onJudge;
    }

    public void OnJudgeSATLvAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        string value =config["value"];
        // value is a ';'-separated list of "id|level" pairs. For example, "3|5;7|2" needs tech 3
        // at level 5 or more and tech 7 at level 2 or more. If any one is below its level, the
        // handler returns early and stays subscribed.
        var values= value.Split(';');
        Action onJudge = null;
        onJudge = delegate ()
         {
             for (int i = 0; i <values.Length; i++)
             {
                 var ite = values[i].Split('|');

                 if (play.SatManage.GetDataById(ite[0]).Lv < MyConvert.StringToInt(ite[1]))
                 {
                     return;
                 }
             }
             CompleteAchieve(id);
             play.SatManage.JudgeIsCompleteSat -= onJudge;
         };
        play.SatManage.JudgeIsCompleteSat += onJudge;
    }

    public void OnJudgeUseMedAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<int> onJudge = null;
        onJudge = delegate (int fl)
         {
             // The count must equal value exactly. The same exact-match rule holds for the
             // operation, robot tech and building-count handlers below.
             if (fl == value)
             {
                 CompleteAchieve(id);
                 play.hospital.JudgeMedTimes -= onJudge;
             }
         };
        play.hospital.JudgeMedTimes += onJudge;
    }

    public void OnJudgeUseOpAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<int> onJudge = null;
        onJudge = delegate (int fl)
        {
            if (fl == value)
            {
                CompleteAchieve(id);
                play.hospital.JudgeOpTimes -= onJudge;
            }
        };
        play.hospital.JudgeOpTimes += onJudge;
    }

    public void OnJudgeRobotSAT_TimesAcheves(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<int> onJudge = null;
        onJudge = delegate (int fl)
        {
            if (fl == value)
            {
                CompleteAchieve(id);
                play.robotManage.OnJudgeRobotSAT -= onJudge;
            }
        };
        play.robotManage.OnJudgeRobotSAT += onJudge;
    }
    public void OnJudgeHaveBuildNum(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<int> onJudge = null;
        onJudge = delegate (int fl)
        {
            if (fl == value)
            {
                CompleteAchieve(id);
                play.buildManage.OnJudgeBuildNum -= onJudge;
            }
        };
        play.buildManage.OnJudgeBuildNum += onJudge;
    }
    public void OnJudgeHaveBuildRoomNum(Dictionary<string, string> config)
    {
        string id = config["id"];
        int value = MyConvert.StringToInt(config["value"]);
        Action<int> onJudge = null;
        onJudge = delegate (int fl)
        {
            // Unlike the other count handlers, reaching or passing the room count completes the
            // achievement.
            if (fl >= value)
            {
                CompleteAchieve(id);
                play.buildManage.OnJudgeBuildRoomNum -= onJudge;
            }
        };
        play.buildManage.OnJudgeBuildRoomNum += onJudge;
    }



    /// <summary>
    /// Creates an empty record if the id is new. A record already completed keeps the earliest
    /// time: Time is overwritten only when the stored time is later than the current game time.
    /// Otherwise a popup is shown and the time and completion are recorded. In both branches the
    /// per-game flag is set and the save is written.
    /// </summary>
    public void CompleteAchieve(string id)
    {
     
        if (!AchieveData.ContainsKey(id))
        {
            
            AchieveData.Add(id, new AchieveData()
            {
                Id = id,
                ThisGameISComplete = false,
                Iscomplete = false
            });
            data.Achieves_.Add(AchieveData[id]);
        }

        AchieveData achieve = AchieveData[id];

        if (achieve.Iscomplete)
        {
            if (ToolExent.ToDateTime(achieve.Time) > play.GameTime())
                achieve.Time = ToolExent.toSaveTime(play.GameTime());
        }
        else
        {
            // The popup text comes from config[achieve.Id]["name"], so the id must exist in the
            // Achieve config.
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("成就达成", config[achieve.Id]["name"], new string[] {
            "确定"
                }, delegate
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();

                });
            achieve.Time = ToolExent.toSaveTime(play.GameTime());
            achieve.Iscomplete = true;
        }
        achieve.ThisGameISComplete = true;

        Save();
    }


    /// <summary>
    /// Serializes the whole data object to SettingFile.sav under the save path. Every mutating
    /// method calls it, except StartNewGame.
    /// </summary>
    public void Save()
    {
        var str = ProtobufSerializer.Serialize(data);
        RWLocalFile.WriteFile(GlobalData.SavePath(), "SettingFile.sav", str);
    }
    public void Load()
    {
        try
        {
            // Any failure to read or parse the file, such as no file yet, falls through to an
            // empty Achieves with the counter at 0.
            var str = RWLocalFile.ReadFileToString(Path.Combine(GlobalData.SavePath(), "SettingFile.sav"));
            data = ProtobufSerializer.DeSerialize<Achieves>(Achieves.Parser, str);
        }
        catch
        {
            data = new Achieves();
            data.TimeTimes = 0;
        }
        AchieveData = new Dictionary<string, AchieveData>();
        for (int i = 0; i < data.Achieves_.Count; i++)
        {
            // Dictionary.Add throws if the saved list holds the same Id twice.
            AchieveData.Add(data.Achieves_[i].Id, data.Achieves_[i]);
        }
    }
}
