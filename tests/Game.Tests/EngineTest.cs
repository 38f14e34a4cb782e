using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Clears objects, PlayerPrefs and the time scale before each test, and catches what the game prints.
/// </summary>
public abstract class EngineTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected EngineTest()
    {
        Engine.Clear("");
        PlayerPrefs.DeleteAll();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    // Loads the level scene for the saved key and runs its first frame.
    protected static LevelScene Load(int key, bool ride = false)
    {
        PlayerPrefs.SetInt("key", key);
        var scene = new LevelScene(ride);
        scene.Frame();
        return scene;
    }

    // Past the cutscene and the description, the player clicks StartOK.
    protected static LevelScene Play(int key, bool ride = false)
    {
        LevelScene scene = Load(key, ride);
        scene.Wait(9.5f);
        Assert.True(scene.Click("StartOK"));
        return scene;
    }

    protected static Vector3 Forward(Component part)
    {
        return part.transform.rotation * Vector3.forward;
    }
}
