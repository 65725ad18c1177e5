using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays on the start's own scene, with a save folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Scene scene;

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        UnityEngine.Random.InitState(7);
        Debug.errors.Clear();
    }

    /// <summary>Starts the game as a player does: title, load, tap to start.</summary>
    protected Scene startGame()
    {
        scene = Scene.build();
        scene.start();
        scene.exec("GameMgr.titlePnl");
        return scene;
    }

    protected void tap(params string[] lines) { foreach (var l in lines) scene.exec(l); }

    /// <summary>Taps on the test panel, which its switch shows first and hides after.</summary>
    protected void testTap(params string[] lines) => tap(lines.Prepend("DebugMgr.testSwitchBtn").Append("DebugMgr.testSwitchBtn").ToArray());
    protected T get<T>() where T : MonoBehaviour => scene.get<T>();
    protected PlayerMgr player => get<PlayerMgr>();
    protected DngnMgr dngn => get<DngnMgr>();

    /// <summary>The last text shown on the object at path, e.g. "ViewMgr.alartPnl.msgTMP".</summary>
    protected string text(string path) => ((TMPro.TMP_Text)scene.resolve(path)).text;

    /// <summary>Whether a line printed since mark contains s.</summary>
    protected bool shownSince(int mark, string s) => scene.output.Skip(mark).Any(l => l.Contains(s));
    protected int mark => scene.output.Count;

    protected string lang(string key) => GameMgr.Instance.getLang(key);

    public void Dispose()
    {
        UnityEngine.EngineLoop.reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
