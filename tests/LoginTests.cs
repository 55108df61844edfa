/*
 * Starts the GmServer program as a separate process and checks that continuing a game saved past
 * the tutorial creates an account and logs in through it. StartServer reads the port from the
 * server's first output line. The test hands that port over in GMSERVER_PORT, and the finally
 * block clears the variable and kills the process even when an assertion fails.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>The server stand-in on a free local port.</summary>
    private static Process StartServer(out string port)
    {
        // The argument 0 lets the server pick a free port; the port is cut out after the last
        // colon with the trailing slash removed, so a line ending in :5123/ gives 5123.
        var start = new ProcessStartInfo("dotnet", "\"" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "GmServer.dll") + "\" 0") { RedirectStandardOutput = true };
        Process server = Process.Start(start);
        string ready = server.StandardOutput.ReadLine();
        port = ready.Substring(ready.LastIndexOf(':') + 1).TrimEnd('/');
        return server;
    }

    [Fact]
    public void AGameContinuedPastTheTutorialCreatesAnAccountAndLogsIn()
    {
        using Process server = StartServer(out string port);
        System.Environment.SetEnvironmentVariable("GMSERVER_PORT", port);
        try
        {
            PlayerInfo player = TestGame.NewGame();
            // Four guide steps take the saved game past the tutorial.
            for (int i = 0; i < 4; i++)
            {
                player.unLockManage.StepGuide();
            }
            player.SaveData();
            // Clearing loginData shows that the login data comes from the continue below.
            Unit.loginData = null;

            TestGame.Boot(TestGame.DataDir);
            TestGame.Run("click btnContinue", "wait 1");

            Assert.True(PlayerPrefs.HasKey("id"));
            Assert.NotNull(Unit.loginData);
            Assert.Equal(false, Unit.loginData["can_daily_charge"]);
            // After a second boot, the stored id appears in the dump.
            TestGame.Boot(TestGame.DataDir);
            Assert.Contains("_" + PlayerPrefs.GetString("id") + "\"", TestGame.Show());
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GMSERVER_PORT", null);
            server.Kill();
        }
    }
}
