namespace Battle
{
    public enum StateID
    {
        NullStateID = 0,
        Standby,
        Move,
        Attack,
        Hurt,
        Dead,
        Skill,
        SkillSpecial,
        Vertigo,
        Win,
        Lose,
        StartAct,
        Fangshe,
    }

    public enum Transition
    {
        ToStandby,
        ToMove,
        ToAttack,
        ToHurt,
        ToDead,
        ToSkill,
        ToSkillSpecial,
        ToVertigo,
        ToWin,
        ToLose,
        ToStartAct,
        ToFangshe,
    }

    /// <summary>Animations of a role; each name is the Animator state it plays.</summary>
    public enum AniID
    {
        none = -1,
        idle = 100,
        run,
        attack,
        dead,
        hurt,
        win,
        lose,
        vertigo,
        start,
    }

    /// <summary>Rage pools: type1..type3 are the three shown to the player (1..3 in Lua).</summary>
    public enum Profession
    {
        type_null = 0,
        type1 = 1,
        type2 = 2,
        type3 = 3,
        type_all = 4,
    }
}
