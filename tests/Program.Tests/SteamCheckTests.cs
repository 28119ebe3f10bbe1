/*
 * Checks SteamCheck with a steam_appid.txt present and no Steam client: the first frame deletes
 * the file without quitting, and quit is requested within 61 further frames.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SteamCheckTests : EngineTest
{
    [Fact]
    public void WithSteamAppIdAndNoSteamClientTheGameQuitsOneSecondLater()
    {
        string previous = Directory.GetCurrentDirectory();
        // The file is written by relative path, so it lands in dataFolder; the finally restores
        // the directory for later tests.
        Directory.SetCurrentDirectory(dataFolder);
        try
        {
            File.WriteAllText("steam_appid.txt", "0");
            Scenes.Make<SteamCheck>("SteamCheck");

            Engine.Step();
            Assert.False(File.Exists("steam_appid.txt"));
            Assert.False(Engine.QuitRequested);

            Engine.Run(61);
            Assert.True(Engine.QuitRequested);
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
        }
    }
}
