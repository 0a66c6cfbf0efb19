/*
 * These tests start the Lua side the way S3 does and use it through the bindings. StartLua unpacks
 * the package, puts an AssetLoader and LuaController on a kept object, loads the dependency data,
 * then starts Lua; Run drives a coroutine on a host until it has finished, and Lua evaluates an
 * expression. The tests cover calling C# from Lua, Lua errors, audio volumes, event handlers,
 * counting bundle references and loading assets again after their bundles are unloaded.
 */
using System.Collections;
using LuaInterface;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

public class LuaTests
{
    /// <summary>Unpacks the package (S1), then starts Lua on a kept object as S3 does.</summary>
    internal static AssetLoader StartLua()
    {
        World.Start("S1");
        World.RunUntil(() => World.Scene == "S2");
        // The object is kept across scene loads, like the one S3 makes.
        var kept = new GameObject("DontDestroy");
        Object.DontDestroyOnLoad(kept);
        AssetLoader loader = kept.AddComponent<AssetLoader>();
        // initDep has to finish before initAllDep and the Lua start use the dependency data.
        Run(loader, loader.initDep());
        loader.initAllDep();
        kept.AddComponent<LuaController>().InitLuaController();
        return loader;
    }

    internal static void Run(MonoBehaviour host, IEnumerator routine)
    {
        bool done = false;
        // Then sets done only after the routine has run to its end.
        host.StartCoroutine(Then(routine, () => done = true));
        Assert.True(World.RunUntil(() => done));
    }

    static IEnumerator Then(IEnumerator e, System.Action done)
    {
        yield return e;
        done();
    }

    /// <summary>
    /// "return " is put in front so DoString hands back the value; null means there was no result.
    /// </summary>
    internal static object Lua(string code) { return LuaController.LuaMgr.DoString("return " + code)?.FirstOrDefault(); }

    [Fact]
    public void MainRunsFromItsBundleAndLuaReachesTheBindings()
    {
        StartLua();
        Assert.Contains("[lua] main.txt loaded", World.Output.ToString());
        LuaController.LuaMgr.DoString("Cons.SCREEN_W = 1500 Dabuger.Dabug.isEnable = true Dabuger.Dabug.Log('from lua')");
        Assert.Equal(1500, Cons.SCREEN_W);
        Assert.Contains("from lua", World.Output.ToString());
        LuaConfigInfo.setLuaConfig(new Configs.GameConfig { channelInfo = { channel = "2" } });
        Assert.Equal("2", Lua("LuaConfigInfo.getChannel()"));
        Assert.Equal(true, Lua("Engine.AssetLoader.Instance:loadMusicClip('main') ~= nil"));
    }

    [Fact]
    public void WrongArgumentCountIsALuaErrorAndTheProgramGoesOn()
    {
        StartLua();
        // A wrong argument count makes pcall give false rather than stopping the program.
        Assert.Equal(false, Lua("pcall(Cons.InitGameConst, 1)"));
        Assert.Equal(false, Lua("pcall(Engine.LuaEventTrigger.Add, 'not an object', 3, print)"));
        // Without pcall the error is printed as a LuaException, and the next line shows the
        // interpreter still works.
        LuaController.LuaMgr.DoString("Cons.InitGameConst(1)");
        Assert.Contains("LuaException", World.Output.ToString());
        Assert.Equal(2.0, System.Convert.ToDouble(Lua("1 + 1")));
    }

    [Fact]
    public void AudioPlaysMusicAndSoundsAtTheirOwnVolumes()
    {
        StartLua();
        new GameObject("Camera").AddComponent<AudioListener>();
        LuaController.LuaMgr.DoString("AudioPlayer.SetMusicVolume(0.5) AudioPlayer.SetSoundVolume(0.8) AudioPlayer.PlayMusic('main') AudioPlayer.PlaySound('click')");
        string output = World.Output.ToString();
        Assert.Contains("[audio] music main (volume 0.5)", output);
        // The click sound plays at 0.4, not at the 0.8 set for sounds.
        Assert.Contains("[audio] sound click (volume 0.4)", output);
        LuaController.LuaMgr.DoString("AudioPlayer.SetAudioMute(true)");
        Assert.True(((AudioSource)Object.FindObjectOfType(typeof(AudioSource))).mute);
    }

    [Fact]
    public void ClickReachesTheLuaHandlerWithSelfObjectAndData()
    {
        StartLua();
        var button = new GameObject("button");
        // Add's last table becomes self and the one before it obj, so a click with no data gives
        // "s" .. "o" .. "nil" = "sonil".
        LuaController.LuaMgr.DoString(@"function listen(button)
            Engine.LuaEventTrigger.Add(button, Engine.LuaEventTrigger.Trigger.OnClick, function(self, obj, data) got = self.n .. obj.n .. tostring(data) end, { n = 'o' }, { n = 's' })
            Engine.LuaEventTrigger.Add(button, Engine.LuaEventTrigger.Trigger.OnPress, function(self, obj, data) pressed = data end) end");
        ((LuaFunction)LuaController.LuaMgr.lua["listen"]).Call(button);
        button.SendMessage("OnClick");
        // The pressed state, true, reaches the handler as its data.
        button.SendMessage("OnPress", true);
        Assert.Equal("sonil", Lua("got"));
        Assert.Equal(true, Lua("pressed"));
    }

    [Fact]
    public void BundlesOpenWithDependenciesAndAreCountedUntilCleaned()
    {
        AssetLoader loader = StartLua();
        // The bundle comes first, followed by its dependency.
        Assert.Equal(new[] { "arts_uiroot", "arts_commonres" }, loader.GetBundleDep2("arts_uiroot"));
        Run(loader, loader.OpenBundle("arts_uiroot"));
        Run(loader, loader.OpenBundle("arts_uiroot"));
        // Each open counts its dependency again, so two opens give arts_commonres a count of 2.
        Assert.Equal(2, loader.openedBundles["arts_commonres"].refCount);
        loader.CleanBundle("arts_uiroot");
        // Cleaning once takes one count off and leaves the bundle open.
        Assert.Equal(1, loader.openedBundles["arts_uiroot"].refCount);
        loader.AddCommonBundle("audio_music");
        Run(loader, loader.OpenBundle("audio_music"));
        // CleanUp keeps bundles marked as common and closes the others.
        loader.CleanUp();
        Assert.True(loader.openedBundles.ContainsKey("audio_music"));
        Assert.False(loader.openedBundles.ContainsKey("arts_uiroot"));
        loader.StartCoroutine(loader.OpenBundle("audio_outsound"));
        // Two opens still in progress count twice, so the bundle closes only at the second clean.
        loader.StartCoroutine(loader.OpenBundle("audio_outsound"));
        World.RunUntil(() => false, 3);
        loader.CleanBundle("audio_outsound");
        Assert.True(loader.openedBundles.ContainsKey("audio_outsound"));
        loader.CleanBundle("audio_outsound");
        Assert.False(loader.openedBundles.ContainsKey("audio_outsound"));
    }

    [Fact]
    public void AssetsLoadAgainAfterTheirBundlesAreUnloaded()
    {
        AssetLoader loader = StartLua();
        loader.loadAsset("Arts/UIRoot/UIRoot.prefab");
        // After its bundle is cleaned, and again after everything is unloaded, the asset has to
        // load once more by reopening its bundle.
        loader.CleanBundleByAssetName("Arts/UIRoot/UIRoot.prefab");
        Assert.True(loader.loadAsset("Arts/UIRoot/UIRoot.prefab") != null);
        loader.RealUnloadAll();
        Assert.True(loader.loadAsset("Arts/UIRoot/UIRoot.prefab") != null);
    }
}
