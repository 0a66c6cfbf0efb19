/*
 * Drives the S1 scene as it unpacks the packaged files into the data folder and then moves on to
 * S2. The package list is read once from the build's streaming folder, and each test compares the
 * data folder against it. The tests also cover the version check that skips or repeats the copy,
 * an unpack that fails partway, and fitting the screen to the 1136x640 design.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class S1Tests
{
    static readonly string[] package = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets/Pkgs/Android")).Select(Path.GetFileName).ToArray();

    [Fact]
    public void FirstLaunchUnpacksThePackageAndGoesToS2()
    {
        string data = World.Start("S1");
        Assert.True(World.RunUntil(() => World.Scene == "S2"));
        Assert.Contains("ulua_lua", package);
        foreach (string f in package) Assert.True(File.Exists(Path.Combine(data, f)), f);
        Assert.Contains("Version=\"100\"", File.ReadAllText(Path.Combine(data, "UserConfig.xml")));
        Assert.Contains("Slider/num: 100%", World.Output.ToString());
    }

    [Fact]
    public void SameVersionSkipsTheCopyAndANewVersionCopiesAgain()
    {
        string data = World.Start("S1");
        World.RunUntil(() => World.Scene == "S2");
        // The marker shows whether a later launch wiped the data folder.
        File.WriteAllText(Path.Combine(data, "marker"), "");

        World.Start("S1", data);
        // The shorter limit of 5 checks that a matching version reaches S2 without copying.
        Assert.True(World.RunUntil(() => World.Scene == "S2", 5));
        Assert.True(File.Exists(Path.Combine(data, "marker")));

        string config = Path.Combine(data, "GameConfig.xml");
        // Lowering the stored version to 99 makes it older than the packaged 100, so the next
        // launch must copy again, removing the marker and restoring the version.
        File.WriteAllText(config, File.ReadAllText(config).Replace("Version=\"100\"", "Version=\"99\""));
        World.Start("S1", data);
        Assert.True(World.RunUntil(() => World.Scene == "S2"));
        Assert.False(File.Exists(Path.Combine(data, "marker")));
        Assert.Contains("Version=\"100\"", File.ReadAllText(config));
    }

    [Fact]
    public void AFileThatFailsToLoadStopsTheUnpackAndTheNextLaunchCopiesAgain()
    {
        string home = System.AppContext.BaseDirectory, streaming = World.NewDataFolder();
        Directory.CreateDirectory(Path.Combine(streaming, "Pkgs/Android"));
        // Every packaged file except audio_sound is copied into a private streaming folder, so
        // loading that one file fails.
        foreach (string f in package.Where(f => f != "audio_sound"))
            File.Copy(Path.Combine(home, "StreamingAssets/Pkgs/Android", f), Path.Combine(streaming, "Pkgs/Android", f));
        string data = World.NewDataFolder();
        PlayerLoop.Setup(Path.Combine(home, "Assets"), streaming, data);
        PlayerLoop.LoadFirstScene("S1");
        World.RunUntil(() => World.Scene == "S2", 300);
        // Even after a limit of 300 the scene stays on S1, and audio_sound is never written.
        Assert.Equal("S1", World.Scene);
        Assert.False(File.Exists(Path.Combine(data, "audio_sound")));

        // Relaunching with the normal streaming folder must redo the copy, which the non-empty
        // audio_sound proves.
        World.Start("S1", data);
        Assert.True(World.RunUntil(() => World.Scene == "S2"));
        Assert.NotEqual(0, new FileInfo(Path.Combine(data, "audio_sound")).Length);
    }

    /// <summary>
    /// Wider than 1136:640 keeps the height: 2340*640/1080 = 1386, giving 1386x640. Narrower keeps
    /// the width: 768*1136/1024 = 852, giving 1136x852.
    /// </summary>
    [Theory]
    [InlineData(2340, 1080, 1386, 640)]
    [InlineData(1024, 768, 1136, 852)]
    public void ScreenIsFittedToThe1136x640Design(int w, int h, int fitW, int fitH)
    {
        Screen.width = w; Screen.height = h;
        // Screen is static, so its size is restored even if start-up throws.
        try { World.Start("S1"); }
        finally { Screen.width = 1136; Screen.height = 640; }
        Assert.Equal(fitW, Cons.SCREEN_W);
        Assert.Equal(fitH, Cons.SCREEN_H);
        Assert.Equal(fitW, GameObject.Find("S1UI/Login_Loading/bg").GetComponent<UISprite>().width);
    }
}
