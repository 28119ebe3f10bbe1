using System;
using System.IO;
using UnityEngine;

// Base of every test: a fresh engine, and a data folder of its own for saves and preferences.
public abstract class EngineTest : IDisposable
{
    protected readonly string dataFolder;
    protected readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected EngineTest()
    {
        dataFolder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataFolder);
        Environment.SetEnvironmentVariable("PROGRAM_DATA", dataFolder);
        Console.SetOut(output);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Directory.Delete(dataFolder, true);
    }
}
