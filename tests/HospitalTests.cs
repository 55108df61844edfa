/*
 * Checks the hospital screen's treatments and billing on a tutored game. Operations and medicine
 * are refused or accepted depending on the hospital state string. Tech upgrades are paid from
 * personal cash and finish after some days. The monthly bill is either paid from personal cash or,
 * when cash falls short, doubles the daily loss and blocks treatment. Each test reaches the screen
 * through AtHospital, then drives clicks and waits with TestGame and reads HospitalManage fields
 * directly.
 */
using Xunit;

public class HospitalTests
{
    /// <summary>Past the tutorial, on the hospital screen with its tip confirmed.</summary>
    private static PlayerInfo AtHospital()
    {
        PlayerInfo player = TutorialTests.Tutored();
        // Opens the hospital screen and confirms its first-use tip with Button(Clone).
        TestGame.Run("click btnStock", "wait 1", "click Button(Clone)", "wait 1");
        return player;
    }

    [Fact]
    public void AnOperationIsBilledAndRestoresHealthOnceTheObservationEnds()
    {
        PlayerInfo player = AtHospital();
        HospitalManage hospital = player.hospital;
        TestGame.Run("click BtnOperation", "wait 1");
        // In the starting state an operation is refused with a hint, and opTime stays 0.
        Assert.Contains("contect \"当前状态下无法进行手术治疗\"", TestGame.Show());
        Assert.Equal(0, hospital.opTime);

        // Closing the hint and waiting 140 seconds moves the state to 3, in which medicine is
        // declined as unnecessary and an operation is accepted.
        TestGame.Run("click Button(Clone)", "wait 140");
        TestGame.CloseHints();
        Assert.Equal("3", hospital.State);
        TestGame.Run("click BtnMedcine", "wait 1");
        Assert.Contains("contect \"当前状态正常，无需使用\"", TestGame.Show());
        TestGame.Run("click Button(Clone)", "wait 1", "click BtnOperation", "wait 1");

        // An accepted operation sets state 2 and bills opMoney once; the label shows the total and
        // the count, here 1万 over one operation.
        Assert.Equal("2", hospital.State);
        Assert.Equal(hospital.opMoney, hospital.totalOpMoney);
        Assert.Contains("opMoney \"1万(共1次)\"", TestGame.Show());
        // Sixty seconds later the observation ends and the state is back at 3.
        TestGame.Run("wait 60");
        Assert.Equal("3", hospital.State);
        // The surgery's gain tops the health up to its maximum; that day's loss follows.
        Assert.Equal(hospital.MaxHp - hospital.hosDown, hospital.hosHp);
    }

    [Fact]
    public void MedicineStopsAWorseningAndAddsItsFeeToTheBill()
    {
        PlayerInfo player = AtHospital();
        HospitalManage hospital = player.hospital;
        // State 4 is set directly; medicine must bring it back to 3 and add medMoney to the total.
        hospital.State = "4";
        TestGame.Run("click BtnMedcine", "wait 1");

        Assert.Equal("3", hospital.State);
        Assert.Equal(hospital.medMoney, hospital.totalMedMoney);
        Assert.Contains("contect \"药物使用成功,抑制病情恶化\"", TestGame.Show());
    }

    [Fact]
    public void ATechUpgradeIsPaidFromPersonalCashAndCompletesAfterItsDays()
    {
        PlayerInfo player = AtHospital();
        HospitalManage hospital = player.hospital;
        double cash = player.flowMoney;
        int medcine = hospital.hosMedcine;
        // The third upgrade item costs 6000 from flowMoney and shows three days remaining.
        TestGame.Run("click item(Clone)#3/Button", "wait 1");
        Assert.Equal(cash - 6000, player.flowMoney);
        Assert.Contains("Maxlv \"剩余3天\"", TestGame.Show());

        // After 60 seconds, upgrade 103 is at level 1, has added 2 to hosMedcine, and its title
        // shows the next level, 2.
        TestGame.Run("wait 60");
        Assert.Equal(1, hospital.GetDataById("103").Lv);
        Assert.Equal(medcine + 2, hospital.hosMedcine);
        Assert.Contains("name \"药物研发   等级:2\"", TestGame.Show());

        // Leaving only 100 in cash makes the first upgrade unaffordable; the hint refers to
        // company funds, and upgrade 101 stays at level 0.
        player.UseMoney(player.flowMoney - 100);
        TestGame.Run("click item(Clone)/Button", "wait 1");
        Assert.Contains("contect \"个人资金不足，可从公司资金中转出到个人资金\"", TestGame.Show());
        Assert.Equal(0, hospital.GetDataById("101").Lv);
    }

    [Fact]
    public void TheMonthlyBillIsTakenFromPersonalCashOnTheFifth()
    {
        PlayerInfo player = AtHospital();
        HospitalManage hospital = player.hospital;
        // 640 seconds reach the date checked below, with a bill due and health below its maximum;
        // the next 60 seconds cross the payment day.
        TestGame.Run("wait 640");
        Assert.Equal(new System.DateTime(1970, 2, 2), player.GameTime());
        float bill = hospital.lastTotalMoney;
        Assert.True(bill > 0);
        Assert.True(hospital.hosHp < hospital.MaxHp);
        double cash = player.flowMoney;

        TestGame.Run("wait 60");

        Assert.True(hospital.isPay);
        // The whole bill leaves flowMoney, and lastTotalMoney is reset to 0.
        Assert.Equal(cash - bill, player.flowMoney);
        Assert.Equal(0, hospital.lastTotalMoney);
    }

    [Fact]
    public void ABillThePersonalCashCannotPayDoublesTheLossAndStopsTreatment()
    {
        PlayerInfo player = AtHospital();
        HospitalManage hospital = player.hospital;
        TestGame.Run("wait 640");
        // Cash is cut to 100 before the bill falls due, so the payment fails.
        player.UseMoney(player.flowMoney - 100);
        int down = hospital.hosDown;

        TestGame.Run("wait 60");
        TestGame.CloseHints();
        TestGame.Run("click BtnOperation", "wait 1");

        Assert.False(hospital.isPay);
        Assert.True(hospital.lastTotalMoney > 0);
        // The daily loss at least doubles, the equipment label reports the shortfall, and an
        // operation is refused until the bill is settled.
        Assert.True(hospital.hosDown >= down * 2);
        string show = TestGame.Show();
        Assert.Contains("(余额不足,设备停行)", show);
        Assert.Contains("contect \"请先结算上月帐单\"", show);
    }
}
