using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the Main scene as the example builds it, with PlayerPrefs of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        AudioSource.Played.Clear();
        Scenes.Register();
        Engine.Start("Main");
        Engine.Frame();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.FilePath);
    }

    protected static UIManager UI => Singleton<UIManager>.Instance;
    protected static GamePlay Game => Singleton<GamePlay>.Instance;
    protected static PlayerDataPersistant Player => PlayerDataPersistant.Instance;
    protected static PlayerDynamics Car => GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerDynamics>();

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Host.Do(line));
        }
    }

    /// <summary>
    /// Map, garage, booster page and start, as a player goes; waits out the countdown when asked.
    /// </summary>
    protected static void StartRace(bool waitCountdown = true)
    {
        Do("MapPage.OnClickWorld 0", "UIGaragePage.playBtn", "BoosterManager.startBtn");
        if (waitCountdown)
        {
            Do("wait 3.6");
        }
    }
}
