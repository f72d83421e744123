using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the example's main menu afresh for each test and keeps what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Scenes.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The number of logged lines that contain text.
    /// </summary>
    protected int Logged(string text)
    {
        return log.ToString().Split('\n').Count(line => line.Contains(text));
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Two frames: one that carries out a requested load, one that starts the new scene.
    /// </summary>
    protected static void Frames()
    {
        Scenes.Wait(2 * Scenes.Step);
    }

    protected static void EnterLevel(int number)
    {
        Find<MainMenu>().PlayButtonClick();
        Frames();
        Find<BoxesMenu>().BoxClick();
        Frames();
        Find<LevelsMenu>().LevelClick(number);
        Frames();
    }
}
