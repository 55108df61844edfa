using MellaZo;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Boots the game as the player does, in a data folder of its own, and drives it with typed commands.</summary>
public static class TestGame
{
    public static string DataDir { get; private set; }

    /// <summary>From nothing to the start screen; a fresh data folder unless one is given.</summary>
    public static void Boot(string dataDir = null)
    {
        DataDir = dataDir ?? System.IO.Directory.CreateTempSubdirectory("game").FullName;
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        EngineHost.Reset();
        PopupUIbase.actionStack = null;
        Scenes.Register();
        SceneManager.LoadScene("Init");
        EngineHost.Wait(4);
    }

    /// <summary>Boots and starts a new game, past the first tip.</summary>
    public static PlayerInfo NewGame()
    {
        Boot();
        Run("click btnStart", "wait 3");
        return Player;
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output += EngineHost.Execute(command);
        }
        return output;
    }

    /// <summary>Answers every open hint with its first button, as a player reading them would.</summary>
    public static void CloseHints()
    {
        for (int i = 0; i < 20 && Show().Contains("HintPanel(Clone)"); i++)
        {
            Run("click HintPanel(Clone)/BG/Buttons/Button(Clone)", "wait 1");
        }
    }

    public static string Show()
    {
        return EngineHost.Execute("show");
    }

    public static PlayerInfo Player
    {
        get { return ObjectManage.GM.GetObject<PlayerInfo>(); }
    }

    public static string SavePath
    {
        get { return GlobalData.SavePath(); }
    }
}
