/*
 * These tests check the battle rules by driving the game through the World harness: each one
 * unpacks the package at S1, starts the debug battle in S5 with the unpacked data and runs until
 * the first wave is fighting. It then works directly on the live BattleManager, its heroes,
 * enemies, skills and buffs, and reads stats, HP or the printed log. Tests that change shared
 * statics, such as the current culture or BattleDebugData's teams, restore them in a finally block
 * so later tests start from the defaults. The last test builds its own actor and needs no battle.
 */
using System.Collections.Generic;
using System.Globalization;
using Battle;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>S1 unpacks the package, then S5 starts the debug battle and fights to its first wave.</summary>
    static BattleManager StartDebugBattle()
    {
        // World.Start gives the folder the package was unpacked into; S5 is started with it so the
        // battle reads those tables.
        string data = World.Start("S1");
        Assert.True(World.RunUntil(() => World.Scene == "S2"));
        World.Start("S5", data);
        // Both the manager and its Battle state are required, because the instance exists before
        // the first wave has lined up.
        Assert.True(World.RunUntil(() => BattleManager.Instance != null && BattleManager.Instance.bState == BattleManager.BattleState.Battle));
        return BattleManager.Instance;
    }

    [Fact]
    public void DebugBattleAtS5RunsBothWavesToAWin()
    {
        BattleManager bm = StartDebugBattle();
        // The raised bound leaves room for both waves to be fought out.
        Assert.True(World.RunUntil(() => bm.bState == BattleManager.BattleState.End, 20000));
        Assert.True(bm.isWin);
        // battleIndex counts from zero, so the second of two waves is 1 while the log prints it as
        // 2/2.
        Assert.Equal(1, bm.battleIndex);
        // The condition never holds, so this only runs two more steps to let the result lines be
        // printed before the output is read.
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
        // The slash gives 120 x 1.0 + 10 = 130, and the enemy's defence of 20 leaves 110.
        RoleBase enemy = bm.curTeam2[0];
        // Hero H1001: attack 120; slash HA1001: x1.0 + 10; enemy S2001: defence 20.
        Assert.Equal(110, bm.hero1.skillActiveArray[0].getEffectValue(enemy, 0));
        // S1001's passive B1001 gives team 1 defence x1.2 (hero 40 -> 48); enemies keep theirs.
        Assert.Equal(48, (int)bm.hero1.PhysicalDef);
        // The passive scales team 1 only: the hero's 40 becomes 40 x 1.2 = 48, while the enemy's
        // defence stays at 20.
        Assert.Equal(20, (int)enemy.PhysicalDef);
    }

    [Fact]
    public void PoisonDealsItsWholeTotalInTicksThenExpires()
    {
        BattleManager bm = StartDebugBattle();
        // The poison is put on the hero, with the first enemy as its source.
        Buff poison = bm.hero1.addBuff("BF001", bm.curTeam2[0], 0);
        int hp = bm.hero1.curHP;
        // The first 30 updates give exactly one tick, so the HP lost after them is the damage of
        // one tick.
        for (int i = 0; i < 30; i++)
        {
            poison.update();
        }
        int tick = hp - bm.hero1.curHP;
        Assert.True(tick > 0);
        // After 150 updates in all, five ticks have landed, and the role is still poisoned until
        // the next update ends the buff.
        for (int i = 30; i < 150; i++)
        {
            poison.update();
        }
        Assert.Equal(5 * tick, hp - bm.hero1.curHP);
        Assert.True(bm.hero1.isInBuffState(Buff.TYPE.POISON));
        poison.update();
        Assert.False(bm.hero1.isInBuffState(Buff.TYPE.POISON));
    }

    [Fact]
    public void TwoStunsHoldTheRoleUntilTheLastOneEnds()
    {
        BattleManager bm = StartDebugBattle();
        Buff first = bm.hero1.addBuff("BF004", bm.curTeam2[0], 0);
        Buff second = bm.hero1.addBuff("BF005", bm.curTeam2[0], 0);
        // Removing one stun while the other still holds must leave the role unable to move.
        bm.hero1.delBuff(first);
        Assert.True(bm.hero1.cantMove);
        bm.hero1.delBuff(second);
        Assert.False(bm.hero1.cantMove);
    }

    [Fact]
    public void ADelayedAreaHitUsesThePercentOfTheStageThatReleasedIt()
    {
        BattleManager bm = StartDebugBattle();
        SkillActive thunder = bm.hero1.skillHeroActiveArray[0];
        RoleBase enemy = bm.curTeam2[0];
        // Only stage 0 gets a percent; the teleport is made while stage 0 is the released stage,
        // and releaseIndex then moves on before the hit lands.
        thunder.myData.effectPercent = new[] { 50 };
        thunder.releaseIndex = 0;
        Teleport strike = Teleport.creatTeleport(thunder, enemy);
        thunder.releaseIndex = 1;
        int hp = enemy.curHP;
        strike.effect();
        // The damage must match stage 0's value, so the strike keeps the stage it was created in.
        Assert.Equal(thunder.getEffectValue(enemy, 0), hp - enemy.curHP);
    }

    [Fact]
    public void TargetsWithEqualHpKeepTheirListOrder()
    {
        BattleManager bm = StartDebugBattle();
        List<RoleBase> roles = new List<RoleBase>(bm.team1);
        roles.AddRange(bm.curTeam2);
        foreach (RoleBase role in roles)
        {
            // With every HP equal, both sorts below must keep the input order, so the ordering has
            // to be stable.
            role.curHP = 100;
        }
        SkillActive slash = bm.hero1.skillActiveArray[0];
        slash.scopeType = SkillActive.SCOPE_TYPE.HP_MIN;
        Assert.Equal(roles, slash.sortReleaseTarget(roles));
        // A passive skill is built on its own here, so that its sort can be tested apart from the
        // hero's active skills.
        SkillPassive passive = new SkillPassive("B1001", bm.hero1);
        passive.scopeType = SkillPassive.SCOPE_TYPE.HP_MAX;
        Assert.Equal(roles, passive.sortReleaseTarget(roles));
    }

    [Fact]
    public void AChildSkillWithoutAParentTargetHitsAroundItsCasterAndSkipsUntargetableRoles()
    {
        BattleManager bm = StartDebugBattle();
        SkillActive child = bm.hero1.skillActiveArray[0];
        RoleBase first = bm.curTeam2[0];
        RoleBase hidden = bm.curTeam2[1];
        child.scopeType = SkillActive.SCOPE_TYPE.SKILL_CHILD;
        child.effectAreaType = SkillActive.EFFECT_AREA_TYPE.CIRCLE;
        child.myData.effectAreaNum = new[] { 100f };
        int hp = first.curHP;
        // With no parent target, the 100-wide circle is centred on the caster and must still reach
        // the first enemy.
        child.releaseChild(null);
        Assert.True(first.curHP < hp);
        child.scopeType = SkillActive.SCOPE_TYPE.ALL;
        // A role marked noPointTo must come out of the ALL scope unharmed.
        hidden.noPointTo = true;
        hp = hidden.curHP;
        child.releaseChild(null);
        Assert.Equal(hp, (int)hidden.curHP);
    }

    [Fact]
    public void SkillDecimalsReadTheSameOnACommaDecimalLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The comma decimal sign of this culture must not change how the skill distance is read
        // from the tables; finally puts the old culture back.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            BattleManager bm = StartDebugBattle();
            // Other tests run under the old culture, so it has to be restored even when this
            // assert fails.
            Assert.Equal(1.5f, bm.hero1.skillActiveArray[0].myData.distance);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TeamsOfAHeroAndFiveSoldiersTakeTheirPlacesAndFight()
    {
        string[] team1 = BattleDebugData.team1;
        string[][] waves = BattleDebugData.waves;
        // BattleDebugData's teams are shared statics, so the old ones are kept here and put back
        // in finally.
        BattleDebugData.team1 = new[] { "H1001", "S1001", "S1002", "S1001", "S1002", "S1001" };
        BattleDebugData.waves = new[] { new[] { "H2001", "S2001", "S2002", "S2001", "S2002", "S2001" } };
        try
        {
            BattleManager bm = StartDebugBattle();
            Assert.Equal(6, bm.team1.Count);
            Assert.Equal(6, bm.curTeam2.Count);
            // The sixth of each side lines up at its field's edge, not at the world origin.
            Assert.True(bm.team1[5].moveTo == new Vector3(bm.getCurLeft(), 0, bm.battleZ));
            // Both sixth places are checked against the edges that getCurLeft and getCurRight
            // give, at the battle's Z.
            Assert.True(bm.curTeam2[5].moveTo == new Vector3(bm.getCurRight(), 0, bm.battleZ));
        }
        finally
        {
            BattleDebugData.team1 = team1;
            BattleDebugData.waves = waves;
        }
    }

    [Fact]
    public void ABulletSkillWithoutBulletArtFiresNothing()
    {
        BattleManager bm = StartDebugBattle();
        SkillActive skill = bm.hero1.skillActiveArray[0];
        // A bulletEffect of "0" means the skill has no bullet art, so both overloads, aimed at a
        // role and aimed at a point, must give null.
        skill.myData.bulletEffect = "0";
        Assert.Null(Bullet.creatBullet(skill, bm.curTeam2[0]));
        Assert.Null(Bullet.creatBullet(skill, Vector3.zero));
    }

    [Fact]
    public void BuffArtWithoutAnimatorIntroAndOutroShowsThenGoes()
    {
        BattleManager bm = StartDebugBattle();
        Transform point = bm.hero1.myTrans;
        // eff_arrow has no Animator; eff_hit has one.
        buffEffect eff = buffEffect.creatbuffEff("eff_hit", bm.hero1, point, "eff_arrow", point, "eff_arrow", point);
        GameObject art = null;
        // The loop keeps the last child of the effect's transform, which is the art whose
        // activeSelf is watched.
        foreach (Transform t in eff.transform)
        {
            art = t.gameObject;
        }
        eff.enter();
        Assert.True(World.RunUntil(() => art.activeSelf, 10));
        eff.exit();
        // After exit the effect destroys itself; Unity's equality makes a destroyed object compare
        // equal to null.
        Assert.True(World.RunUntil(() => eff == null, 10));
        Assert.DoesNotContain("[exception]", World.Output.ToString());
    }

    [Fact]
    public void ARefreshedShieldIsTakenBackWholeWhenItEnds()
    {
        BattleManager bm = StartDebugBattle();
        // A shield of BF001's 40 (its effectValue, with no source role).
        LitJson.JsonData buffs = JsonReader.Instance.getData("buff");
        // BF001 is copied through a JSON round trip, so setting the copy's type leaves BF001
        // itself unchanged.
        buffs["BF_SHIELD"] = LitJson.JsonMapper.ToObject(buffs["BF001"].ToJson());
        buffs["BF_SHIELD"]["type"] = "SHIELD";
        bm.hero1.addBuff("BF_SHIELD", null, 0);
        bm.hero1.addBuff("BF_SHIELD", null, 0);
        // Each add stacks a further 40 onto the shield: 2 x 40 = 80.
        Assert.Equal(80, (int)bm.hero1.curAllShield);
        bm.hero1.delBuff("BF_SHIELD");
        // Removing the buff by its id must take the whole 80 back, not only the last 40.
        Assert.Equal(0, (int)bm.hero1.curAllShield);
    }

    [Fact]
    public void AHitStopLetsTheRoleMoveAgainAndAMissingStunArtIsNoFault()
    {
        BattleManager bm = StartDebugBattle();
        Animator animator = bm.hero1.myTempTrans.GetComponent<Animator>();
        bm.hero1.startBlowFeeling();
        // The hit stop freezes the animator at speed 0 at once.
        Assert.Equal(0f, animator.speed);
        Assert.True(World.RunUntil(() => animator.speed == 1f, 30));
        // The hero has no stun art, so this call must finish without throwing.
        bm.hero1.delVertigoEffect();
    }

    [Fact]
    public void AnActorFollowsItsAnimatorStateAndRestartsTheSameState()
    {
        World.Start("S1");
        GameObject go = new GameObject("actor");
        Animator animator = go.AddComponent<Animator>();
        animator.states.Add(new AnimatorState { name = "idle" });
        animator.states.Add(new AnimatorState { name = "run" });
        BaseActor actor = go.AddComponent<BaseActor>();
        // A condition that never holds just runs five steps, enough for the actor to settle and
        // its clip time to advance.
        World.RunUntil(() => false, 5);
        Assert.Equal(BaseActor.STATE_ID.idle, actor.curState);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0);
        actor.changeAnimatorState(BaseActor.STATE_ID.idle);
        // Asking for the state the actor is already in restarts it, so the clip time goes back to
        // 0.
        Assert.Equal(0f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }
}
