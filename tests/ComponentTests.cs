using System.IO;
using SpringGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void TimerTestLogsItsTimersInDueOrderAndSpacePausesItWithAHint()
    {
        TestGame.Boot();
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            Debug.unityLogger.logEnabled = true;
            new GameObject("test").AddComponent<global::test.test>();
            TestGame.Run("wait 6.5");
            string[] lines = log.ToString().Split('\n');
            Assert.Equal(new[] { "2", "3", "4", "5", "6" }, System.Array.FindAll(lines, l => l.Length == 1));
            Assert.StartsWith("0:::", lines[1]);
            Assert.StartsWith("0.5:::", lines[2]);

            TestGame.Run("key Space", "wait 2");
            Assert.Contains("\"kaka\"", TestGame.Show());
            int paused = log.ToString().Split('\n').Length;
            TestGame.Run("wait 2");
            Assert.Equal(paused, log.ToString().Split('\n').Length);
            TestGame.Run("click Button(Clone)", "wait 1");
            Assert.True(log.ToString().Split('\n').Length > paused);
        }
        finally
        {
            System.Console.SetOut(console);
        }
    }

    [Fact]
    public void PieGraphExampleInjectsItsFourDataSets()
    {
        EngineHost.Reset();
        var go = new GameObject("pie");
        go.SetActive(false);
        var example = go.AddComponent<PieGraphExample>();
        example.PieGraph = go.AddComponent<PieGraph>();
        go.SetActive(true);
        EngineHost.Execute("wait 0");

        Assert.Equal(new[] { 1, 2, 2, 2 }, example.PieGraph.Injected.ConvertAll(d => d.Count));
        Assert.Equal(Color.blue, example.PieGraph.Injected[2][0].Color);
        Assert.Equal(7f, example.PieGraph.Injected[3][1].Value);
    }

    [Fact]
    public void ColorPickerExampleCopiesEachPickedColourToTheImage()
    {
        EngineHost.Reset();
        var go = new GameObject("picker");
        go.SetActive(false);
        var example = go.AddComponent<ColorPickerExample>();
        example.ColorPicker = go.AddComponent<ColorPicker>();
        example.Image = new GameObject("image").AddComponent<Image>();
        go.SetActive(true);

        example.ColorPicker.Color = Color.red;

        Assert.Equal(Color.red, example.Image.color);
    }
}
