/*
 * Drives a tutored game through TestGame scripts and checks the home frame. Each bottom button
 * must open exactly one screen and light only its own button. The HUD must show the day, personal
 * money and charm after some play. Clicks, popups and muting must go through MusicManage. Each
 * test starts from TutorialTests.Tutored or TestGame.Boot and reads results from the text dump
 * that show returns.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HomeFrameTests
{
    [Fact]
    public void EachBottomButtonShowsItsScreenAndLightsUp()
    {
        TutorialTests.Tutored();
        // Each row pairs a bottom button name with the root object its screen adds to the dump;
        // the screen names are matched exactly as the game spells them.
        string[,] screens =
        {
            { "btnStock", "HospitalPanel(Clone)" }, { "btnAchieve", "AchievePanel(Clone)" }, { "btnBar", "BarPanel(Clone)" },
            { "btnInvest", "InvestPanel(Clone)" }, { "btnCompany", "CommpanyList(Clone)" },
        };
        for (int i = 0; i < screens.GetLength(0); i++)
        {
            // After the screen opens, clicking Button(Clone) confirms its first-use tip before the
            // dump is taken.
            string show = TestGame.Run("click " + screens[i, 0], "wait 1", "click Button(Clone)", "wait 1", "show");
            for (int j = 0; j < screens.GetLength(0); j++)
            {
                // The screen must be present for the clicked row and absent for every other row,
                // so opening one screen also closes the one before it; the leading two-space
                // indent pins the match to one depth of the dump.
                Assert.Equal(i == j, show.Contains("\n  " + screens[j, 1] + "\n"));
                // A lit button is dumped with an Image child directly under it, and only the
                // clicked button may show that.
                Assert.Equal(i == j, Regex.IsMatch(show, screens[j, 0] + @" \[button\]\n +Image\n"));
            }
        }
    }

    [Fact]
    public void TheHudKeepsDateMoneyAndCharmCurrent()
    {
        PlayerInfo player = TutorialTests.Tutored();
        // Opens the bar, takes the first item and then the fourth, and waits 19 seconds, which by
        // the next assertion brings the date to day 2.
        TestGame.Run("click btnBar", "wait 1", "click BarItem(Clone)/Button", "wait 1", "click BarItem(Clone)#4/Button", "wait 19");

        string show = TestGame.Show();
        Assert.Contains("Day \"2\"", show);
        // Money is shown in units of 10000 with two decimals and the 万 suffix; for example,
        // flowMoney 123456 gives 12.3456, shown as 12.35万.
        Assert.Contains("NowMoney \"" + (player.flowMoney / 10000).ToString("F2") + "万\"", show);
        // Charm is the NowMoney label nested under lab3 and is printed without formatting.
        Assert.Contains("lab3\n          NowMoney \"" + player.GetCharm() + "\"", show);
        Assert.True(player.GetCharm() > 0);
    }

    [Fact]
    public void ClicksAndPopupsPlayTheirClipsThroughMusicManageAndAPopupDimsTheScreen()
    {
        TutorialTests.Tutored();
        // Clicking the ticker opens the message popup, which should play both the click clip and
        // the pop clip.
        TestGame.Run("click RollLabel");

        // Reads the names of the clips held by the sources in the Default pool.
        string[] clips = MusicManage.Single.SongEffect[MusicType.Default].Select(s => s.clip.name).ToArray();
        Assert.Contains("audio/Click", clips);
        Assert.Contains("audio/Pop", clips);
        // The popup's mask must be black at 70 percent opacity.
        Color mask = GameCenter.Single.messagePanel.mask.GetComponent<UnityEngine.UI.Image>().color;
        Assert.Equal(new[] { 0f, 0f, 0f, 0.7f }, new[] { mask.r, mask.g, mask.b, mask.a });
    }

    [Fact]
    public void MutingHoldsForNewSourcesAndTheCleanupForgetsTheSourcesItDestroys()
    {
        // Boots without starting a game, so only the MusicManage state is involved.
        TestGame.Boot();
        MusicManage music = MusicManage.Single;
        AudioClip clip = Resources.Load<AudioClip>("audio/Click");
        // SetMute also applies to sources created after the call.
        music.SetMute(true);
        Assert.True(music.AddMuicPlay(clip).mute);

        music.SetMute(false);
        // After AllSetMute(true), each of seven new sources comes out muted, even though
        // SetMute(false) came first.
        music.AllSetMute(true);
        for (int i = 0; i < 7; i++)
        {
            Assert.True(music.AddMuicPlay(clip).mute);
        }
        // After 11 seconds the cleanup trims the Default pool to MaxNum sources, and the static
        // allAudio list must hold the same sources, so the destroyed ones are gone from both.
        TestGame.Run("wait 11");
        Assert.Equal(music.MaxNum, music.SongEffect[MusicType.Default].Count);
        Assert.Equal(music.SongEffect[MusicType.Default], MusicManage.allAudio);
    }
}
