using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does, on a fresh writable folder, and drives it with the host's commands.
/// The engine and the singletons are static, so every test shares one collection.
/// </summary>
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    protected readonly string writable = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Start();
    }

    /// <summary>A start of the player on the same writable folder, with nothing booted yet.</summary>
    protected void Start()
    {
        StandIn.Clear();
        StandIn.SetFolders(Host.FindAssets(), writable);
        Application.logMessageReceived += (condition, stackTrace, type) => log.Add(type == LogType.Log ? condition : type + ": " + condition);
    }

    /// <summary>Quits the running game and boots it again on the same folder.</summary>
    protected void Restart(bool showDebugPanel = false)
    {
        StandIn.Quit();
        Start();
        Host.Boot(showDebugPanel);
    }

    public void Dispose()
    {
        StandIn.Quit();
        StandIn.Clear();
        Directory.Delete(writable, true);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Host.Run(command));
    }

    protected GameObject Find(string name)
    {
        Transform t = StandIn.FindActive(name);
        return t == null ? null : t.gameObject;
    }

    protected T Get<T>(string name)
    {
        GameObject go = Find(name);
        Assert.True(go != null, "no active " + name);
        return go.GetComponent<T>();
    }

    /// <summary>The guide is marked done, so a start goes straight to the menus.</summary>
    protected void SkipGuide()
    {
        PlayerPrefs.SetInt("GuideDone", 1);
    }
}
