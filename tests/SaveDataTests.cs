using Google.Protobuf;
using SaveDataPacket;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void PlayerDataWithNestedMessagesRoundTripsThroughBytes()
    {
        var company = new CompanyData { Typeid = "1", Money = 2500.5, MaxBuild = 3, Time = new SaveTime { Year = 2000, Month = 1, Day = 2 } };
        company.Industry.Add(new IndustryData { Typeid = "11", Proudctid = "101", IndutyType = IndustryType.Market, Sun = new IndustryData { Typeid = "12" } });
        var hospital = new HospitalData { HpValue = 80, NowState = "2", WorsenDay = 3 };
        hospital.SkillItem.Add(new HospitalSkill());
        var unlock = new UnLockData { GuideStep = 4, IsFirst = true };
        unlock.Data.Add("1");
        var player = new PlayerData { Name = "p", FlowMone = 100, FixedMoney = -5, Hospital = hospital, UnlockData = unlock };
        player.Industry.Add(company);

        var back = PlayerData.Parser.ParseFrom(player.ToByteArray());

        Assert.Equal(player, back);
        Assert.Equal("12", back.Industry[0].Industry[0].Sun.Typeid);
        Assert.Equal(80, back.Hospital.HpValue);
        Assert.Equal(4, back.UnlockData.GuideStep);
    }
}
