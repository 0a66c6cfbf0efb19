using Engine;
using Xunit;

public class UtilTests
{
    static object Lua(string code) { return LuaTests.Lua(code); }

    [Fact]
    public void PasswordHashesAndTheStringCiphersAreLuaErrors()
    {
        LuaTests.StartLua();
        Assert.Equal("30c952fab122c3f9759f02a6d95c3758b246b4fee239957b2d4fee46e26170c4", Lua("CT.HashPassword('pw')"));
        foreach (string call in new[] { "CT.Decrypt('x', 'k')", "CT.Encrypt('x', 'k')", "CT.DesDecryptFixKey('x')", "CT.gtm()" })
        {
            LuaController.LuaMgr.DoString("ok, err = pcall(function() return " + call + " end)");
            Assert.Equal(false, Lua("ok"));
            Assert.Contains("not part of this build", (string)Lua("err"));
        }
    }

    [Fact]
    public void SignedInPlayerReportsScoresAndAchievementsAndLoadsThemBack()
    {
        LuaTests.StartLua();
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
}
