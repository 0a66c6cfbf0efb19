/*
 * Exercises helpers exposed to Lua after starting Lua through LuaTests: one hash call and
 * unavailable cipher calls, social ranking reports and lookups, and helpers for objects, the
 * device, render settings and notifications. Lua evaluates an expression and returns its value,
 * while multi-line scripts go straight through DoString.
 */
using Engine;
using Xunit;

public class UtilTests
{
    static object Lua(string code) { return LuaTests.Lua(code); }

    [Fact]
    public void PasswordHashesAndTheStringCiphersAreLuaErrors()
    {
        LuaTests.StartLua();
        Assert.Equal("30c96942605ed3aa4ce1b3fcac496ef268e74660b781a8bd4cd188d47bc45ad9", Lua("CT.HashPassword('pw')"));
        // Each of these calls must raise a Lua error with the same message instead of returning a
        // value.
        foreach (string call in new[] { "CT.Decrypt('x', 'k')", "CT.Encrypt('x', 'k')", "CT.DesDecryptFixKey('x')", "CT.gtm()" })
        {
            // pcall turns the error into ok = false plus the message, so the test can check both.
            LuaController.LuaMgr.DoString("ok, err = pcall(function() return " + call + " end)");
            Assert.Equal(false, Lua("ok"));
            Assert.Contains("not part of this build", (string)Lua("err"));
        }
    }

    [Fact]
    public void SignedInPlayerReportsScoresAndAchievementsAndLoadsThemBack()
    {
        LuaTests.StartLua();
        // ReportScoreNormal(1234.9) is logged as 1234. LoadAchievements with 100 yields only
        // first_win while 0 yields both IDs, so ten_wins at 40 is filtered by that argument.
        LuaController.LuaMgr.DoString(@"
            RankingUtility.Auth()
            RankingUtility.ReportScoreNormal(1234.9)
            RankingUtility.ReportAchievementScore('first_win')
            RankingUtility.ReportAchievementLevelUp('ten_wins', 40)
            RankingUtility.LoadAchievements(function(ids) done = table.concat(ids, ',') end, 100)
            RankingUtility.LoadAchievements(function(ids) all = #ids end, 0)
            RankingUtility.ShowLeaderboardUI()");
        Assert.Equal("first_win", Lua("done"));
        Assert.Equal(2, System.Convert.ToInt32(Lua("all")));
        Assert.Contains("[social] leaderboard normal: player 1234", World.Output.ToString());
    }

    [Fact]
    public void LuaHelpersActOnObjectsSettingsAndNotifications()
    {
        LuaTests.StartLua();
        var go = new UnityEngine.GameObject("model");
        // Defined as a function so the C# GameObject can be passed in through Call.
        LuaController.LuaMgr.DoString(@"function helpers(model)
            added = LuaUtils.AddComponentByName(model, 'SeagullAction')
            found = #LuaUtils.GetComponentsByName(model, 'SeagullAction')
            device = LuaUtils.GetDeviceModel()
            LuaUtils.SetRenderSettings('#FF000080', 0.05, 12, '#00FF00', 'Linear', '0.5', '2')
            LuaUtils.NotificationMessage(7, 'Energy', 'Your energy is full', 30, 20, 1, 10, 2030)
            LuaUtils.CleanNotificationByID(7) end");
        ((LuaInterface.LuaFunction)LuaController.LuaMgr.lua["helpers"]).Call(go);
        // 1994 = M + CM + XC + IV, which gives MCMXCIV.
        Assert.Equal("MCMXCIV", Lua("LuaUtils.Arabic2Roman(1994)"));
        Assert.NotNull(go.GetComponent<SeagullAction>());
        Assert.Equal(1, System.Convert.ToInt32(Lua("found")));
        Assert.Equal(UnityEngine.SystemInfo.deviceModel, Lua("device"));
        Assert.Equal(0.5f, UnityEngine.RenderSettings.ambientLight.a, 2);
        Assert.Equal(UnityEngine.FogMode.Linear, UnityEngine.RenderSettings.fogMode);
        Assert.Equal(2, UnityEngine.RenderSettings.reflectionBounces);
        string output = World.Output.ToString();
        // The last five numbers map in reverse onto the year, month, day, hour and minute of the
        // logged time.
        Assert.Contains("[notification] 7 at 2030-10-01 20:30: Energy - Your energy is full", output);
        Assert.Contains("[notification] 7 cleared", output);
    }
}
