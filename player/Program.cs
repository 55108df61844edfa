/*
 * The start: does the host's part that Unity would do and no more. It registers the scenes "Init"
 * and "Home", built in code as their scene files would hold them, loads "Init" and hands the typed
 * commands of standard input to the engine stand-in. The game's server address is this machine,
 * on the port in GMSERVER_PORT (8989 when unset).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.InputEncoding = System.Text.Encoding.UTF8;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        SceneManager.LoadScene("Init");
        EngineHost.Run(Console.In, Console.Out);
    }
}

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Init", BuildInit);
        EngineHost.RegisterScene("Home", BuildHome);
    }

    /// <summary>
    /// The game's screens stay on the Init scene's canvas, which GameCenter keeps; Home adds the
    /// popup canvas, drawn over it, whose PopupUIManage loads the hint window the game then uses.
    /// </summary>
    private static void BuildHome()
    {
        GameObject popup = ScreenCanvas("Popup");
        popup.AddComponent<PopupUIManage>();
        popup.SetActive(true);
    }

    /// <summary>A root canvas over the whole screen, inactive until its Inspector values are set.</summary>
    private static GameObject ScreenCanvas(string name)
    {
        GameObject canvas = new GameObject(name);
        canvas.SetActive(false);
        RectTransform rect = (RectTransform)canvas.transform;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    /// <summary>
    /// The root canvas carries GameCenter, InitScene with AssetsLoadScript, and HttpManage; the
    /// tutorial overlay, on a nested canvas sorted on top, is stretched over it. Inspector values
    /// are set before the scene wakes.
    /// </summary>
    private static void BuildInit()
    {
        GameObject canvas = ScreenCanvas("Canvas");
        canvas.AddComponent<GameCenter>();
        canvas.AddComponent<AssetsLoadScript>();
        canvas.AddComponent<InitScene>().Mask = Resources.Load<Sprite>("Mask");
        HttpManage http = canvas.AddComponent<HttpManage>();
        // The game's server is the stand-in on this machine (stubs/GmServer), on GMSERVER_PORT.
        http.ipAddress = HttpManage.AddressEnum.loopback;
        http.port = Environment.GetEnvironmentVariable("GMSERVER_PORT") ?? http.port;

        GameObject guide = new GameObject("Guide");
        guide.transform.SetParent(canvas.transform, false);
        ((RectTransform)guide.transform).sizeDelta = ((RectTransform)canvas.transform).sizeDelta;
        guide.AddComponent<Image>();
        // Its own canvas sorts it over the panels that GameCenter loads later.
        Canvas overlay = guide.AddComponent<Canvas>();
        overlay.overrideSorting = true;
        overlay.sortingOrder = 1;
        guide.AddComponent<Guide>();

        canvas.SetActive(true);
    }
}
