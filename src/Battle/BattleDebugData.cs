namespace Battle
{
    /// <summary>
    /// The debug battle S5 runs when it starts without the kept DontDestroy object (no battle data
    /// from Lua): team 1 (hero first) against the waves, each led by its hero or monster; the
    /// stats come from the role tables.
    /// </summary>
    public static class BattleDebugData
    {
        /// <summary>1: the normal waves; anything else: the boss wave.</summary>
        public static int BattleType = 1;
        public static string stage = "stage01";
        public static string cameraPref = "BattleCamera";
        public static string sceneAudio = "battle";
        public static int gold = 10;
        /// <summary>The hero uses its special skills by itself when the rage allows.</summary>
        public static bool isAutoBattle = true;
        public static string[] team1 = { "H1001", "S1001", "S1002" };
        public static string[][] waves = { new[] { "S2001", "S2001" }, new[] { "H2001", "S2001", "S2002" } };
        public static string[] bossWave = { "M3001", "S2001" };
    }
}
