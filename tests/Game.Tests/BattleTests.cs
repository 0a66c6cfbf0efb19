using Battle;
using FSM;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>S1 unpacks the package, then S5 starts the debug battle and fights to its first wave.</summary>
    static BattleManager StartDebugBattle()
    {
        string data = World.Start("S1");
        Assert.True(World.RunUntil(() => World.Scene == "S2"));
        World.Start("S5", data);
        Assert.True(World.RunUntil(() => BattleManager.Instance != null && BattleManager.Instance.bState == BattleManager.BattleState.Battle));
        return BattleManager.Instance;
    }

    [Fact]
    public void DebugBattleAtS5RunsBothWavesToAWin()
    {
        BattleManager bm = StartDebugBattle();
        Assert.True(World.RunUntil(() => bm.bState == BattleManager.BattleState.End, 20000));
        Assert.True(bm.isWin);
        Assert.Equal(1, bm.battleIndex);
        World.RunUntil(() => false, 2);
        string output = World.Output.ToString();
        Assert.Contains("[battle] setBattleIndex(2/2)", output);
        Assert.Contains("[battle] result: win", output);
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void DamageIsAttackPlusValueLessDefenceAndPassiveBuffsScaleStats()
    {
        BattleManager bm = StartDebugBattle();
        RoleBase enemy = bm.curTeam2[0];
        // Hero H1001: attack 120; slash HA1001: x1.0 + 10; enemy S2001: defence 20.
        Assert.Equal(110, bm.hero1.skillActiveArray[0].getEffectValue(enemy, 0));
        // S1001's passive B1001 gives team 1 defence x1.2 (hero 40 -> 48); enemies keep theirs.
        Assert.Equal(48, (int)bm.hero1.PhysicalDef);
        Assert.Equal(20, (int)enemy.PhysicalDef);
    }

    [Fact]
    public void PoisonHoldsForItsRoundsThenExpires()
    {
        BattleManager bm = StartDebugBattle();
        bm.hero1.addBuffs(new[] { "BF001" }, bm.curTeam2[0]);
        Assert.True(bm.hero1.isInBuffState(Buff.TYPE.POISON));
        World.RunUntil(() => false, 150 * 60 / 50 - 10);
        Assert.True(bm.hero1.isInBuffState(Buff.TYPE.POISON));
        World.RunUntil(() => false, 20);
        Assert.False(bm.hero1.isInBuffState(Buff.TYPE.POISON));
    }

    [Fact]
    public void HeroSkillNeedsItsRageAndSpendsIt()
    {
        BattleManager bm = StartDebugBattle();
        BattleLua.setAutoPlayer(false);
        World.RunUntil(() => bm.hero1.isReadBattle && !bm.hero1.isInRealease);
        bm.nuqi[0][Profession.type1] = 99;
        Assert.False(BattleLua.useHeroSkill(0));
        bm.nuqi[0][Profession.type1] = 130;
        Assert.True(BattleLua.useHeroSkill(0));
        Assert.Equal(0, bm.nuqi[0][Profession.type1]);
    }

    [Fact]
    public void TimeOutLosesAndTeamOneTakesTheLosePose()
    {
        BattleManager bm = StartDebugBattle();
        BattleLua.timeOut();
        Assert.Equal(BattleManager.BattleState.End, bm.bState);
        Assert.False(bm.isWin);
        Assert.True(World.RunUntil(() => bm.hero1.curSkillAni == "lose", 120));
    }

    class Probe : FSMState
    {
        public string log = "";
        public Probe(StateID id) { stateID = id; }
        public override void Enter(FSMState pre) { log += "enter;"; }
        public override void Exit(FSMState next) { log += "exit;"; }
    }

    [Fact]
    public void MachineFollowsOnlyListedTransitionsAndRestoresASavedState()
    {
        var m = new FSMMachine(null);
        Probe standby = new Probe(StateID.Standby), skill = new Probe(StateID.Skill);
        standby.AddTransition(Transition.ToSkill, StateID.Skill);
        m.AddState(standby);
        m.AddState(skill);
        m.PerformTransition(Transition.ToDead);
        Assert.Equal(StateID.Standby, m.CurrentStateID);
        m.PerformTransition(Transition.ToSkill);
        Assert.Equal(StateID.Skill, m.CurrentStateID);
        Assert.Equal("exit;", standby.log);
        Assert.Equal("enter;", skill.log);
        m.nullCurrentState();
        m.PerformTransition(Transition.ToStandby);
        Assert.Equal(StateID.NullStateID, m.CurrentStateID);
        m.reCurrentState();
        Assert.Equal(StateID.Skill, m.CurrentStateID);
    }
}
