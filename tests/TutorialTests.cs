/*
 * Plays the tutorial with typed clicks and checks, through the HUD day bar and the game day, that
 * the clock stands still while a guide or first-use tip is open and runs once it closes. Walk
 * holds the guided path as click and wait pairs, and Tutored replays it to reach the company list.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>The tutorial's guided clicks, from the first tip to the batch purchase.</summary>
    public static readonly string[] Walk =
    {
        "click Button(Clone)", "wait 1", "click ComItem(Clone)/Button", "wait 1", "click Button(Clone)", "wait 1",
        "click batchBuy", "wait 1", "click BuyRawItem(Clone)/add1", "wait 1", "click btnbuy", "wait 1",
    };

    /// <summary>A new game past the tutorial, back on the company list.</summary>
    public static PlayerInfo Tutored()
    {
        PlayerInfo player = TestGame.NewGame();
        TestGame.Run(Walk);
        TestGame.Run("click Bottom/Back", "wait 1");
        return player;
    }

    /// <summary>The HUD's day bar, which moves while the clock runs.</summary>
    private static float DayBar()
    {
        return GameCenter.Single.homeFrame.transform.Find("RollLabel/progress").GetComponent<Image>().fillAmount;
    }

    [Fact]
    public void TheGuideLeadsFromTheFirstCompanyToBatchBuyingThenTheClockRuns()
    {
        PlayerInfo player = TestGame.NewGame();
        Assert.Contains("Hand \"目标\"", TestGame.Show());
        // Steps two entries at a time, one click with its wait.
        for (int i = 0; i < Walk.Length; i += 2)
        {
            TestGame.Run(Walk[i], Walk[i + 1]);
            // The last step ends the guide, so the frozen bar is checked only before it.
            if (i < Walk.Length - 2)
            {
                float bar = DayBar();
                TestGame.Run("wait 1");
                Assert.Equal(bar, DayBar());
            }
        }

        Assert.Equal(4, player.unLockManage.GetGuideStep());
        // The batch purchase added 100 of item 101.
        Assert.Equal(100, player.packet.getNum("101"));
        string show = TestGame.Show();
        // The leading spaces and trailing newline match Guide only as a whole line of the output.
        Assert.DoesNotContain("  Guide\n", show);
        Assert.DoesNotContain("BuyRawPanel\n", show);
        float stopped = DayBar();
        TestGame.Run("wait 1");
        Assert.NotEqual(stopped, DayBar());
        TestGame.Run("click Bottom/Back", "wait 20");
        // Twenty seconds with the clock running reaches day 2.
        Assert.Equal(2, player.GameTime().Day);
    }

    [Fact]
    public void TenMissedClicksHideTheGuideAndTheClockRunsOn()
    {
        PlayerInfo player = TestGame.NewGame();
        TestGame.Run("click Button(Clone)", "wait 1");
        for (int i = 0; i < 9; i++)
        {
            TestGame.Run("click Head/Box");
        }
        // Nine missed clicks still leave the guide up; the tenth hides it.
        Assert.Contains("  Guide\n", TestGame.Show());

        TestGame.Run("click Head/Box", "wait 20");

        Assert.DoesNotContain("  Guide\n", TestGame.Show());
        Assert.Equal(2, player.GameTime().Day);
        TestGame.Run("click ComItem(Clone)/Button", "wait 1");
        Assert.Contains("contect \"生产与销售", TestGame.Show());
    }

    [Fact]
    public void AFirstUseTipShowsOncePerSaveAndPausesTheClockUntilConfirmed()
    {
        PlayerInfo player = Tutored();
        TestGame.Run("click btnStock", "wait 30");
        Assert.Contains("contect \"医院：", TestGame.Show());
        // Thirty seconds under the open tip still leaves day 1.
        Assert.Equal(1, player.GameTime().Day);

        TestGame.Run("click Button(Clone)", "wait 1", "click btnCompany", "wait 1", "click btnStock", "wait 20");
        Assert.DoesNotContain("HintPanel", TestGame.Show());
        Assert.Equal(2, player.GameTime().Day);

        // Rebooting on the same data folder reloads the save, so the tip's once-only state must
        // persist in it.
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 3", "click btnStock", "wait 1");
        Assert.DoesNotContain("HintPanel", TestGame.Show());
    }
}
