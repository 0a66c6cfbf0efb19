/*
 * These tests boot the whole game against a local HTTP server from World.StartServer and follow it
 * from the update check through Lua start-up, the tick loop, scene loading, the China SDK and
 * Lua-driven battles. Most of them boot to S3, then run Lua through LuaController and check the
 * printed output, the files in the data folder or values read back from Lua. xUnit makes a new
 * instance for each test, so the constructor clears statics left by earlier launches, and Dispose
 * turns downloading off again and closes the server.
 */
using System;
using System.IO;
using System.Net;
using Engine;
using UnityEngine;
using Xunit;

public class FlowTests : IDisposable
{
    /// <summary>
    /// Set by each test, so that Dispose can close the server it started.
    /// </summary>
    HttpListener server;

    /// <summary>What one launch leaves in statics is cleared, as a return to S1 does.</summary>
    public FlowTests()
    {
        // This runs before each test, because xUnit builds a new instance per test.
        MainTick.Destroy();
        Battle.BattleManager.isDebug = false;
    }

    public void Dispose()
    {
        // Tests that turn downloading on would otherwise leave it on for the ones that follow.
        Cons.isDownLoad = false;
        if (server != null) server.Close();
    }

    /// <summary>
    /// Runs the code for its side effects and throws away what it returns.
    /// </summary>
    static void Lua(string code) { LuaController.LuaMgr.DoString(code); }

    [Fact]
    public void UpdateCheckDownloadsChangedFilesDeletesRemovedOnesAndSavesTheVersion()
    {
        // In the version list, A adds a file and D deletes one; here the served arts_extra holds
        // its own name as its content, as the read below checks.
        server = World.StartServer("101 A arts_extra\n101 D arts_uipanels_prefabs_ui_chat\n", "arts_extra");
        Cons.isDownLoad = true;
        string data = World.Boot(server);
        Assert.Equal("arts_extra", File.ReadAllText(Path.Combine(data, "arts_extra")));
        Assert.False(File.Exists(Path.Combine(data, "arts_uipanels_prefabs_ui_chat")));
        // Only after a full update is the new version written to UserConfig.xml.
        Assert.Contains("Version=\"101\"", File.ReadAllText(Path.Combine(data, "UserConfig.xml")));
        Assert.Contains("S2UI/Login_Update/num: 100%", World.Output.ToString());
    }

    [Fact]
    public void AFailedDownloadOrSizeListKeepsTheOldVersionAndGoesOnToS3()
    {
        // The list asks for sub/arts_extra, which the server does not have, so the download fails
        // and version 100 stays.
        server = World.StartServer("101 A sub/arts_extra\n", "arts_extra");
        Cons.isDownLoad = true;
        string data = World.Boot(server);
        Assert.Contains("Version=\"100\"", File.ReadAllText(Path.Combine(data, "UserConfig.xml")));

        // The second half boots again to test a size list that cannot be fetched.
        MainTick.Destroy();
        data = World.Start("S1");
        World.RunUntil(() => World.Scene == "S2");
        string config = Path.Combine(data, "GameConfig.xml");
        // The update path is pointed at a folder the server lacks, and the default address is
        // swapped for the server's one prefix, which Single needs to be the only one.
        File.WriteAllText(config, File.ReadAllText(config).Replace("8765/update/", "8765/none/").Replace("http://127.0.0.1:8765/", System.Linq.Enumerable.Single(server.Prefixes)));
        // The output is given as the failure message, so a failed wait shows what the game
        // printed.
        Assert.True(World.Wait(() => World.Scene == "S3"), World.Output.ToString());
        Assert.Contains("Version=\"100\"", File.ReadAllText(Path.Combine(data, "UserConfig.xml")));
    }

    [Fact]
    public void ForcedUpdateShowsThePanelWhoseButtonOpensTheUrl()
    {
        // F marks a forced update, and its last field is the URL the store button should open.
        server = World.StartServer("101 F http://127.0.0.1/store\n");
        World.Boot(server, "S2");
        Assert.True(World.Wait(() => GameObject.Find("S2UI/Login_Update/store_widget/denglu") != null));
        GameObject.Find("S2UI/Login_Update/store_widget/denglu").SendMessage("OnClick");
        // Opening a URL prints it with a [url] mark, which is what the click is checked by.
        Assert.Contains("[url] http://127.0.0.1/store", World.Output.ToString());
    }

    [Fact]
    public void GameStartRunsLuaAndInitialisesTheChinaSdkAndPush()
    {
        server = World.StartServer("");
        World.Boot(server);
        // The wait is not asserted; the checks after it tell what went missing.
        World.RunUntil(() => World.Output.ToString().Contains("chinaInitBack"), 10);
        string output = World.Output.ToString();
        // LuaController has to live on the kept DontDestroy object, so that it outlives scene
        // loads.
        Assert.Same(DontDestroy.Instance, LuaController.Instance.gameObject);
        Assert.Contains("[lua] main.txt loaded", output);
        Assert.Contains("[jpush] initialised for S3", output);
        Assert.Contains("[lua] call_lua_obj.chinaInitBack(nil, nil)", output);
        Assert.True(Cons.isInitSDK);
    }

    [Fact]
    public void MainTickCallsLuaEachSecondBeatsTheServerAndPassesPauseAndEscape()
    {
        server = World.StartServer("");
        World.Boot(server);
        // With this sid set, the heartbeat below carries "sid":5.
        NetHttp.SID = 5;
        // Setting IsStart makes the first callTick happen at once, which is why ticks is already 1
        // on the next line.
        Lua("ticks = 0 call_lua_obj.callTick = function() ticks = ticks + 1 end"
            + " call_lua_obj.onApplicationPause = function(_, p) paused = p end MainTick.IsStart = true");
        Assert.Equal(1.0, LuaController.LuaMgr.lua["ticks"]);
        // Lua numbers come back as doubles, so the counts are compared as 2.0 and 3.0.
        Assert.True(World.RunUntil(() => 2.0.Equals(LuaController.LuaMgr.lua["ticks"]), 61));
        World.RunUntil(() => false, 62);
        Assert.Equal(3.0, LuaController.LuaMgr.lua["ticks"]);
        // The heartbeat posts code 3001 to /game/ with the sid set above.
        Assert.True(World.Wait(() => World.Output.ToString().Contains("/game/ 3001 {\"sid\":5,")));
        PlayerLoop.Pause(true);
        // The pause flag reaches Lua as 1 or 0, not as a boolean.
        Assert.Equal(1.0, LuaController.LuaMgr.lua["paused"]);
        PlayerLoop.Pause(false);
        Assert.Equal(0.0, LuaController.LuaMgr.lua["paused"]);
        // Escape asks the player loop to quit, and the Android exit call is printed on the way.
        Input.PressKey(KeyCode.Escape);
        World.RunUntil(() => PlayerLoop.QuitRequested, 3);
        Assert.Contains("[android] unityExit()", World.Output.ToString());
    }

    [Fact]
    public void LuaBehaviourRunsTheTableFunctionsInItsMask()
    {
        server = World.StartServer("");
        World.Boot(server);
        // Mask 1|2|8 covers Awake, Start and FixedUpdate but not Update; the second Add gives a
        // mask to a table that has no functions at all.
        Lua("tbl = { n = {} } for _, e in ipairs({'Awake', 'Start', 'Update', 'FixedUpdate'}) do tbl[e] = function(self) self.n[e] = (self.n[e] or 0) + 1 end end"
            + " go = UnityEngine.Object.Instantiate(Engine.AssetLoader.Instance:loadAsset('Arts/UIRoot/UIRoot.prefab'))"
            + " Engine.LuaBehaviour.Add(go, 1 | 2 | 8, 'tbl') bare = {} added = pcall(Engine.LuaBehaviour.Add, go, 1 | 4 | 32, 'bare')");
        // A condition that never holds just runs six steps.
        World.RunUntil(() => false, 6);
        Assert.Equal(1.0, LuaController.LuaMgr.lua["tbl.n.Awake"]);
        Assert.Equal(1.0, LuaController.LuaMgr.lua["tbl.n.Start"]);
        Assert.Null(LuaController.LuaMgr.lua["tbl.n.Update"]);
        // Over those six steps Awake and Start run once each and FixedUpdate five times, while
        // Update, being outside the mask, never runs.
        Assert.Equal(5.0, LuaController.LuaMgr.lua["tbl.n.FixedUpdate"]);
        // Masked events without a Lua function are skipped, and destroying releases the table.
        Assert.Equal(true, LuaController.LuaMgr.lua["added"]);
        UnityEngine.Object.Destroy((GameObject)LuaController.LuaMgr.lua["go"]);
        World.RunUntil(() => false, 1);
        // Once the object is destroyed, the table no longer holds a gameObject.
        Assert.Null(LuaController.LuaMgr.lua["bare.gameObject"]);
    }

    [Fact]
    public void SceneLoadingShowsProgressOpensTheDataAndStartsTheSceneLua()
    {
        server = World.StartServer("");
        World.Boot(server);
        // Level 2 loads the Stage scene with the given assets, bundles and tips shown on the
        // loading screen.
        Lua("SLoading.LoadLevelAsync(2, 0, { assets = { 'Arts/LoadingResD/Loading_d.prefab' }, bundles = { 'arts_skybox' } }, { 'tip one', 'tip two', 'tip three', 'tip four' })");
        Assert.True(World.RunUntil(() => World.Scene == "Stage"));
        string output = World.Output.ToString();
        // Only the tip prefix is matched, since any of the four tips may be shown.
        Assert.Contains("Loading_S/tip/Label: tip ", output);
        Assert.Contains("Loading_S/Slider/num: 90%", output);
        // The loading art's bundle is opened while the scene loads.
        Assert.True(AssetLoader.Instance.openedBundles.ContainsKey("arts_loadingresd"));
        World.RunUntil(() => false, 2);
        Assert.Contains("[lua] stage_obj.Start()", World.Output.ToString());

        // Level 7 goes back to S1, and the kept DontDestroy object has to be gone then.
        Lua("SLoading.LoadLevelAsync(7, 0, nil, nil)");
        Assert.True(World.RunUntil(() => World.Scene == "S1"));
        Assert.Null(GameObject.Find("DontDestroy"));
    }

    [Fact]
    public void ChinaSdkLoginAndPayReachLuaAndLogoutReturnsToS1()
    {
        server = World.StartServer("");
        World.Boot(server);
        // Login hands its user id to Lua, and the pay attempt is answered with a failure that
        // names the product.
        Lua("ChinaSDK.Login('user-1') ChinaSDK.Pay(60, 10, 'gem60', 'Gems', 'sixty', 6.0, 1, 'r1', 'Role', 3, 's1', 'Server', '0', 'o1', 'http://127.0.0.1/n', '')");
        World.RunUntil(() => false, 3);
        string output = World.Output.ToString();
        Assert.Contains("[lua] call_lua_obj.chinaOnLoginSuccess(nil, user-1)", output);
        Assert.Contains("[lua] call_lua_obj.chinaOnPayFailure(nil, unpaid: gem60)", output);
        Lua("ChinaSDK.Logout()");
        // Logging out takes the game back to S1.
        Assert.True(World.RunUntil(() => World.Scene == "S1"));
    }

    [Fact]
    public void BattleFromLuaLoadsItsBundlesFightsAndReportsTheResultsToLua()
    {
        server = World.StartServer("");
        World.Boot(server);
        // The battle table gives the hero, one teammate and a single wave of one soldier, with
        // auto battle on.
        Lua("BLoading.LoadLevelAsync({ sourceMode = 1, stageId = '7', stage = 'stage01', cameraPref = 'BattleCamera', sceneAudio = 'battle', isAutoBattle = true,"
            + " hero = { id = 'H1001', hp = 1600, atk = 120, def = 40, mAtk = 110, mDef = 30 }, team = { { id = 'S1001', hp = 700, atk = 70, def = 30, mAtk = 20, mDef = 20 } },"
            + " waves = { { team = { { id = 'S2001', hp = 300, atk = 40, def = 20, mAtk = 10, mDef = 10, gold = 10 } } } } })");
        Assert.True(World.RunUntil(() => World.Scene == "S5"));
        // The role art bundle the battle needs is open by the time S5 has loaded.
        Assert.True(AssetLoader.Instance.openedBundles.ContainsKey("arts_battleres_roles_war_a01"));
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("showBattleResults"), 20000));
        string output = World.Output.ToString();
        Assert.Contains("[lua] s5_lua_obj.Start()", output);
        Assert.Contains("[lua] battle_ui.setBattleIndex(1/1)", output);
        Assert.Contains("[lua] battle_ui.showBattleResults(true, 7, 1, ", output);
        // Team 1's damage, otherData, then the wave's enemy damage and the big-head ids.
        Assert.Matches(@"showBattleResults\(true, 7, 1, .*, nil, S200100=\d+, S200100\)", output);
    }

    [Fact]
    public void LuaControlsTheBattlePauseHeroSkillTimeOutAndDropsFlyToTheCounter()
    {
        server = World.StartServer("");
        World.Boot(server);
        // Wave one has a weak enemy that drops an item; wave two has one of 90000 HP, so that the
        // battle stays running for the controls below.
        Lua("BLoading.LoadLevelAsync({ stageId = '8', stage = 'stage01', cameraPref = 'BattleCamera', sceneAudio = 'battle', isAutoBattle = false,"
            + " hero = { id = 'H1001', hp = 1600, atk = 120, def = 40, mAtk = 110, mDef = 30 }, team = { { id = 'S1001', hp = 700, atk = 70, def = 30, mAtk = 20, mDef = 20 } },"
            + " waves = { { team = { { id = 'S2001', hp = 60, atk = 1, def = 0, mAtk = 1, mDef = 0, items = { { code = 'I1001', num = 1 } } } } },"
            + " { team = { { id = 'S2001', hp = 90000, atk = 1, def = 0, mAtk = 1, mDef = 0 } } } } })");
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("setBattleIndex(2/2)"), 20000));
        // The dropped item flies to the counter, which reports one item, and the box art is gone
        // afterwards.
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("battle_ui.addItemNum(1)"), 600));
        World.RunUntil(() => false, 2);
        Assert.Null(GameObject.Find("box_cartoon(Clone)"));

        Battle.BattleManager bm = Battle.BattleManager.Instance;
        Assert.True(World.RunUntil(() => bm.bState == Battle.BattleManager.BattleState.Battle, 2000));
        Lua("Battle.BattleLua.pauseBattle(true)");
        // While the battle is paused, the enemy's HP must not change over 300 steps.
        int hp = bm.curTeam2[0].curHP;
        World.RunUntil(() => false, 300);
        Assert.Equal(hp, (int)bm.curTeam2[0].curHP);
        Lua("Battle.BattleLua.pauseBattle(false)");
        // After unpausing, the wait ends as soon as the enemy loses HP.
        World.RunUntil(() => (int)bm.curTeam2[0].curHP < hp, 600);
        Assert.True((int)bm.curTeam2[0].curHP < hp);
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("battle_ui.setSkillCanUse(0, true)"), 6000));
        // The second use in a row must fail, because the skill cannot be used again straight away.
        Lua("used = Battle.BattleLua.useHeroSkill(0) again = Battle.BattleLua.useHeroSkill(0)");
        Assert.Equal(true, LuaController.LuaMgr.lua["used"]);
        Assert.Equal(false, LuaController.LuaMgr.lua["again"]);
        // A time out ends the battle as a loss, reported for stage 8.
        Lua("Battle.BattleLua.timeOut()");
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("[lua] battle_ui.showBattleResults(false, 8, "), 600));
    }
}
