/*
 * Exercises the start screen and the save files: starting over a save, continuing, restoring from
 * the bank copy, the daily save, the time machine, both endings and quitting. Played advances days
 * with GOToNextDay and returns the data folder. Continue boots the program again on that folder
 * and presses continue, so each check compares a fresh PlayerInfo with the one that wrote the
 * files. Read decodes the first line of a save file with a protobuf parser; SaveFile.sav,
 * SaveFile.bank and BankFile.sav are inspected this way.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MellaZo;
using SaveDataPacket;
using Xunit;

/// <summary>The start screen's jobs and saving: new game, continue, restore, daily save, rewind, endings, quit.</summary>
public class SaveTests
{
    /// <summary>A new game played for some days by the game's own day change; returns its data folder.</summary>
    private static string Played(int days)
    {
        TestGame.NewGame();
        for (int i = 0; i < days; i++)
        {
            // The game's own day change writes the save files that the tests below read.
            GameCenter.Single.GOToNextDay();
        }
        return TestGame.DataDir;
    }

    /// <summary>Starts the program again on that folder and continues the saved game.</summary>
    private static string Continue(string dir)
    {
        TestGame.Boot(dir);
        return TestGame.Run("click btnContinue", "wait 1", "show");
    }

    private static string Save(string name)
    {
        return Path.Combine(TestGame.SavePath, name);
    }

    [Fact]
    public void NewGameOverASaveAsksFirstCancelKeepsTheSaveConfirmStartsAfresh()
    {
        string dir = Played(2);
        // Keeps the save's bytes to show that cancelling leaves the file untouched.
        byte[] saved = File.ReadAllBytes(Save("SaveFile.sav"));
        TestGame.Boot(dir);

        Assert.Contains("是否覆盖重新开始", TestGame.Run("click btnStart", "wait 1", "show"));
        // The second button cancels and the first confirms.
        string cancelled = TestGame.Run("click Button(Clone)#2", "wait 1", "show");
        Assert.Contains("StartScene(Clone)", cancelled);
        Assert.DoesNotContain("HintPanel(Clone)", cancelled);
        Assert.Equal(saved, File.ReadAllBytes(Save("SaveFile.sav")));

        // Confirming restarts at Unit.StartTime with the default start money and removes
        // BankFile.sav.
        TestGame.Run("click btnStart", "wait 1", "click Button(Clone)", "wait 3");
        Assert.Equal(Unit.StartTime, TestGame.Player.GameTime());
        Assert.Equal(MyConvert.StringToInt(new XmlData("DefaultValue")["start_money"]["value"]), TestGame.Player.flowMoney);
        Assert.False(File.Exists(Save("BankFile.sav")));
        Assert.Contains("Day \"1\"", TestGame.Show());
    }

    [Fact]
    public void ContinueBringsBackDateMoneyCompaniesAndMessagesAndWithoutASaveSaysSo()
    {
        string dir = Played(5);
        PlayerInfo before = TestGame.Player;
        DateTime date = before.GameTime();
        double flow = before.flowMoney, fixedMoney = before.fixedMoney;
        // Message contents are compared in order after the reload.
        string[] messages = before.message.message.Select(m => m.Content).ToArray();
        Assert.NotEmpty(messages);

        string shown = Continue(dir);

        PlayerInfo after = TestGame.Player;
        // Continuing builds a new PlayerInfo from the files.
        Assert.NotSame(before, after);
        Assert.Equal(date, after.GameTime());
        Assert.Equal(flow, after.flowMoney);
        Assert.Equal(fixedMoney, after.fixedMoney);
        Assert.Equal(messages, after.message.message.Select(m => m.Content).ToArray());
        Assert.Contains("Day \"" + date.Day + "\"", shown);
        Assert.Contains("name \"食品公司\"", shown);
        // After a few seconds the money label shows flowMoney in the ToUnitString format.
        Assert.Contains("NowMoney \"" + flow.ToUnitString("F2") + "\"", TestGame.Run("wait 4", "show"));
        Assert.Contains(MessageManage.MessageToString(after.message.message[0]), TestGame.Run("click RollLabel", "wait 1", "show"));

        // A boot without a saved game makes continue show a hint, and confirming it returns to the
        // start screen.
        TestGame.Boot();
        Assert.Contains("没有读取到存档", TestGame.Run("click btnContinue", "wait 1", "show"));
        Assert.Contains("StartScene(Clone)", TestGame.Run("click Button(Clone)", "wait 1", "show"));
    }

    [Fact]
    public void DamagedSaveRestoresFromTheBankCopyAndWithBothDamagedReturnsToTheStart()
    {
        string dir = Played(2);
        DateTime date = TestGame.Player.GameTime();
        // The unreadable save is restored from SaveFile.bank, which holds the previous day, so the
        // date goes back by one.
        File.WriteAllText(Save("SaveFile.sav"), "damaged\n");

        Assert.Contains("上次保存数据异常尝试还原", Continue(dir));
        TestGame.Run("click Button(Clone)", "wait 1");
        Assert.Equal(date.AddDays(-1), TestGame.Player.GameTime());
        Assert.Contains("HomeFrame(Clone)", TestGame.Show());

        File.WriteAllText(Save("SaveFile.sav"), "damaged\n");
        // With the bank copy empty as well, the restore fails and the game returns to the start
        // screen.
        File.WriteAllText(Save("SaveFile.bank"), "");
        Continue(dir);
        Assert.Contains("还原失败", TestGame.Run("click Button(Clone)", "wait 1", "show"));
        string start = TestGame.Run("click Button(Clone)", "wait 4", "show");
        Assert.Contains("StartScene(Clone)", start);
        Assert.DoesNotContain("HomeFrame(Clone)", start);
    }

    [Fact]
    public void EachGameDayAdvancesTheDateAndWritesTheSaveAndTheBank()
    {
        Continue(Played(1));
        DateTime date = TestGame.Player.GameTime();
        int snapshots = PlayerInfo.bankData.Data.Count;
        // real_time is the length of a game day in seconds; waiting two seconds less keeps the
        // date, and the last two seconds cross into the next day.
        float day = MyConvert.StringToInt(new XmlData("DefaultValue")["real_time"]["value"]);

        TestGame.Run("wait " + (day - 2));
        Assert.Equal(date, TestGame.Player.GameTime());
        string shown = TestGame.Run("wait 2", "show");

        Assert.Equal(date.AddDays(1), TestGame.Player.GameTime());
        Assert.Contains("Day \"" + date.AddDays(1).Day + "\"", shown);
        // After the day change, SaveFile.sav holds the new date, SaveFile.bank the old one, and
        // BankFile.sav gains one snapshot equal to the new save's line.
        Assert.Equal(date.AddDays(1), Read<PlayerData>(PlayerData.Parser, "SaveFile.sav").NowTime.ToDateTime());
        Assert.Equal(date, Read<PlayerData>(PlayerData.Parser, "SaveFile.bank").NowTime.ToDateTime());
        BankData bank = Read<BankData>(BankData.Parser, "BankFile.sav");
        Assert.Equal(snapshots + 1, bank.Data.Count);
        Assert.Equal(File.ReadAllLines(Save("SaveFile.sav"))[0], bank.Data.Last());
    }

    [Fact]
    public void ASaveWithoutHospitalOrAwardDataContinuesWithBothAfresh()
    {
        TutorialTests.Tutored();
        GameCenter.Single.GOToNextDay();
        PlayerData data = Read<PlayerData>(PlayerData.Parser, "SaveFile.sav");
        // Both parts are removed before the save is written back; continuing must rebuild them,
        // with full health and four entries showing the watch label.
        data.Hospital = null;
        data.AwardData = null;
        File.WriteAllText(Save("SaveFile.sav"), ProtobufSerializer.Serialize(data));

        Assert.Contains("HomeFrame(Clone)", Continue(TestGame.DataDir));
        Assert.Equal(TestGame.Player.hospital.MaxHp, TestGame.Player.hospital.hosHp);
        TestGame.Run("click btnBar", "wait 1");
        TestGame.CloseHints();
        Assert.Equal(4, Regex.Matches(TestGame.Show(), "Text \"观看\"").Count);
    }

    private static T Read<T>(Google.Protobuf.MessageParser<T> parser, string file) where T : Google.Protobuf.IMessage<T>
    {
        return ProtobufSerializer.DeSerialize(parser, File.ReadAllLines(Save(file))[0]);
    }

    [Fact]
    public void TimeMachineWithTenPointsOffersAtMostTenDaysAndReturnsToThatDay()
    {
        Continue(Played(12));
        PlayerInfo player = TestGame.Player;
        DateTime date = player.GameTime();
        // Twelve day changes leave 11 snapshots in the bank.
        Assert.Equal(11, PlayerInfo.bankData.Data.Count);
        TestGame.CloseHints();
        AchievesManage achieves = ObjectManage.GM.GetObject<AchievesManage>();
        // Raises the time-back counter to 10.
        while (achieves.GetTimeBackTimes() < 10)
        {
            achieves.AddTimeBackTimes();
        }
        // Cash is changed before the rewind; afterwards the HUD must still match the player's
        // flowMoney.
        player.GetMoney(12345);
        Assert.Contains("积累次数：10/10", TestGame.Run("click btnBar", "wait 4", "show"));

        // Add10 and Add1 ask for 11 days, but the count stops at 10; Minus1 then picks 9, so the
        // game goes back nine days and the counter resets to 0.
        string dialog = TestGame.Run("click BarItem(Clone)#3/Button", "wait 1", "click Add10", "click Add1", "show");
        Assert.Contains("title \"时间机器\"", dialog);
        Assert.Contains("Num \"10\"", dialog);
        TestGame.Run("click Minus1", "click OK", "wait 1");

        Assert.Equal(date.AddDays(-9), player.GameTime());
        Assert.Equal(0, achieves.GetTimeBackTimes());
        string shown = TestGame.Run("wait 4", "show");
        Assert.Contains("Day \"" + date.AddDays(-9).Day + "\"", shown);
        Assert.Contains("NowMoney \"" + player.flowMoney.ToUnitString("F2") + "\"", shown);
        Assert.Contains("积累次数：0/10", shown);

        // After the next day change, every snapshot left in the bank is at most eight days past
        // the old date.
        GameCenter.Single.GOToNextDay();
        Assert.All(Read<BankData>(BankData.Parser, "BankFile.sav").Data,
            day => Assert.True(ProtobufSerializer.DeSerialize(PlayerData.Parser, day).NowTime.ToDateTime() <= date.AddDays(-8)));
    }

    [Fact]
    public void FatherDyingEndsTheGameWithThePagesAndRemovesTheSaveUnlessARevivePillIsOwned()
    {
        Continue(Played(1));
        PlayerInfo player = TestGame.Player;
        // With one item 200 owned, the first death is undone: health is set to hospital_revive and
        // the item is used up.
        player.collect.AddItem("200", 1);
        player.hospital.hosHp = 0;
        TestGame.Run("wait 20");
        Assert.Equal(MyConvert.StringToInt(new XmlData("DefaultValue")["hospital_revive"]["value"]), player.hospital.hosHp);
        Assert.Equal(0, player.GetCollectNum("200"));
        TestGame.CloseHints();

        // With no item left, a death ends the game: the date stops, the save is deleted, and
        // clicking through the pages leads to the start screen.
        player.hospital.hosHp = 0;
        Assert.Contains("父亲因病去世", TestGame.Run("wait 20", "show"));
        DateTime died = player.GameTime();
        string over = TestGame.Run("click Button(Clone)", "wait 25", "show");
        Assert.Equal(died, player.GameTime());
        Assert.Contains("很遗憾，父亲因病去世", over);
        Assert.False(File.Exists(Save("SaveFile.sav")));
        Assert.Contains("讣告：前任Z氏集团董事长辞世", TestGame.Run("click Button(Clone)", "wait 1", "show"));

        TestGame.Run("click StartAnimationPanel(Clone)", "wait 1", "click StartAnimationPanel(Clone)", "wait 1",
            "click StartAnimationPanel(Clone)", "wait 1");
        Assert.Contains("GuoMingRiBao", TestGame.Show());
        string start = TestGame.Run("click StartAnimationPanel(Clone)", "wait 4", "show");
        Assert.Contains("btnContinue [button]", start);
        Assert.DoesNotContain("HomeFrame(Clone)", start);
        Assert.False(File.Exists(Save("SaveFile.sav")));
    }

    [Fact]
    public void RobotResearchReachingTheEndLevelShowsTheEndingPagesThenTheStart()
    {
        Continue(Played(1));
        PlayerInfo player = TestGame.Player;
        // Adds unlock 6 directly and sets every robot skill to 50 except skill 1 at 49, so the
        // AddUpdata on skill 1 finishes within 60 seconds.
        player.unLockManage.Save().Data.Add("6");
        foreach (HospitalSkill skill in player.robotManage.RaceData().Skill)
        {
            skill.Lv = skill.Id == "1" ? 49 : 50;
        }
        player.robotManage.AddUpdata("1", 0);

        Assert.Contains("机器人研究已全部完成", TestGame.Run("wait 60", "show"));
        Assert.Contains("前任Z氏集团董事长日前康复出院", TestGame.Run("click Button(Clone)", "wait 21", "show"));
        // This ending also deletes the save, and its pages lead back to the start screen.
        Assert.False(File.Exists(Save("SaveFile.sav")));

        TestGame.CloseHints();
        TestGame.Run("click StartAnimationPanel(Clone)", "wait 1", "click StartAnimationPanel(Clone)", "wait 1",
            "click StartAnimationPanel(Clone)", "wait 1", "click StartAnimationPanel(Clone)", "wait 4");
        Assert.Contains("StartScene(Clone)", TestGame.Show());
        Assert.False(File.Exists(Save("SaveFile.sav")));
    }

    [Fact]
    public void EscapeAsksBeforeQuittingCancelStaysConfirmQuits()
    {
        TestGame.Boot();
        // Escape opens the quit question: the first button cancels and HasQuit stays false, the
        // second button quits.
        Assert.Contains("是否退出游戏", TestGame.Run("key Escape", "wait 1", "show"));
        Assert.DoesNotContain("是否退出游戏", TestGame.Run("click Button(Clone)", "wait 1", "show"));
        Assert.False(UnityEngine.EngineHost.HasQuit);

        TestGame.Run("key Escape", "wait 1", "click Button(Clone)#2");
        Assert.True(UnityEngine.EngineHost.HasQuit);
    }
}
