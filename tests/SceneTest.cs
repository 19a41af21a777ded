using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays its own scene, with what the stand-in writes kept in log, and ends play after.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected SceneTest()
    {
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Engine.EndPlay();
        Console.SetOut(stdout);
    }

    protected static void Play(int frames, float deltaTime = 0.5f)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(deltaTime);
        }
    }
}
