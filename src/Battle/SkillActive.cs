/*
 * Runs one active skill of a battle role, from loading its settings to landing its effects.
 * initData fills a SkillData from the JSON table row keyed by Id, and updateCurCD counts that
 * cooldown down and calls ready() to queue the skill on its role. Each later release() call
 * performs one stage, advancing releaseIndex, picking targets through findReleaseTarget,
 * findMoveTarget and sortReleaseTarget, and landing effects through effectRole or effectArea or by
 * handing off to Bullet, Teleport or BulletBig. Child skills named in the row are built by
 * addInheritSkills into lists that fire at the start of each stage or after each affected target.
 * addInheritSkills must run after initData, since it reads myData.inheritSkill, and before
 * release(), whose checkInheritSkillList1 iterates inheritSkillList1 without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using LitJson;
using Dabuger;
namespace Battle
{
    /// <summary>
    /// Id and myRole, which the constructors assign, are not declared in this class and so come
    /// from SkillBase; every member below reads the owning role through myRole.
    /// </summary>
    public class SkillActive : SkillBase
    {
        /// <summary>
        /// initData fills this with Enum.Parse on the table text, which accepts either a member
        /// name or its number, so the numbers in the trailing comments are what a numeric cell maps
        /// to; a number with no member still parses without error.
        /// </summary>
        public enum TRIGGER_TYPE
        {
            ATK, //0攻击触发
            AUTOMATED, //1自动cd
            MISS, //2//无法触发
            SELF_DIE, //3自己死亡时
            SOMEONE_DIE,//4别人死亡时
            START,//5开始释放
            HP30PERCENT,//6//扣到30%时
            HP50PERCENT,//7//扣到50%时
            MAGIC_ATTACK,//8//被法术攻击
            SELF_APPEAR,//9//出现时
            SELF_HURT,//10//即将受攻击
            SELF_HURT_0,//11//即将受攻击时，伤害为0触发
        }
        /// <summary>
        /// In updateCurCD only ATK and AUTOMATED let the countdown queue the skill; release skips
        /// the battle-state gate for START; initData marks the one-shot triggers through
        /// releaseOnce.
        /// </summary>
        public TRIGGER_TYPE triggerType;
        /// <summary>
        /// Selects which branch of the switch in release() delivers the skill, and in
        /// realReleaseChild whether a child acts directly or through a projectile or teleport.
        /// </summary>
        public enum RELEASE_TYPE
        {
            NONE = -1,
            MELEE, //0近战
            BULLET, //1飞弹
            TELEPORT, //2闪现
            BULLPORT, //3瞬飞弹
            BIGBULLET, //4大招飞弹
            BLINK_MELEE, //5近战闪现
            BULLET_BACK,//6飞弹返回
            THROUGH_ALL,//7穿透全部
            BLINK_POS_MELEE,//8翻转位置近战
            RUN_TELEPORT,//9闪现跑过去
        }
        /// <summary>
        /// Stays NONE until initData parses the row, and NONE in release() means the skill acts
        /// directly (pets and copies) with no travel.
        /// </summary>
        public RELEASE_TYPE releaseType = RELEASE_TYPE.NONE;
        /// <summary>
        /// Chooses the candidate list: findMoveTarget and findReleaseTarget map ALL to team1 plus
        /// curTeam2, while getCenterOfCrowd maps ALL to RoleBase.allRoleList and has no branch for
        /// SELF or ENEMY_POISON.
        /// </summary>
        public enum TARGET_TYPE
        {
            NONE = -1,
            FRIENDLY, //0 我方
            ENEMY, //1 敌方
            SELF, //2 自身
            ALL, //3 全体
            ENEMY_POISON,//4 中毒的敌人
        }
        public TARGET_TYPE targetType = TARGET_TYPE.NONE;
        /// <summary>
        /// Chooses how a target is picked from the candidate list; members with no case in a switch
        /// below fall to its default branch, which is a random pick in findMoveTarget and the
        /// unchanged order in sortReleaseTarget. SKILL_CHILD is pinned to 21, so 14 to 20 are
        /// unused numbers.
        /// </summary>
        public enum SCOPE_TYPE
        {
            NONE = -1,
            RANDOM, //0 随机
            DISTANCE_MIN,//1 距离自己最近的    最近的单位
            DISTANCE_MAX,//2 距离自己最远的    滚到最后一个
            SELF,   //3  自己
            HP_MIN,//4  血量最少的
            AREA,//5  特殊选择：以自己为中心{effectOdds：伤害倍率，effectValue1：伤害数值，effectValue2：位移值}
            HP_MAX,//6  血量最多的
            TTT7,
            HERO_FIRST, //8 除了英雄按距离，如果有英雄，拉住打英雄
            TTT9,
            ALL, //10 全体
            HP_PERCENT_MIN,//11 血量百分比最小
            CROWD_CENTER,//12 全体中心点
            TTT13,
            SKILL_CHILD = 21,//技能继承出来的子技能
        }
        public SCOPE_TYPE scopeType = SCOPE_TYPE.NONE;
        /// <summary>
        /// Read only by isHited, where MUST skips the roll, ATK and SKILL subtract physical or
        /// magical dodge, and DEBUFF depends on the target's debuff state.
        /// </summary>
        public enum HIT_TYPE
        {
            MUST = 0,//必定命中
            ATK = 1,//物理
            SKILL = 2,//法术
            DEBUFF = 3,//压制
        }
        public HIT_TYPE hitType;
        /// <summary>
        /// Decides both the number getEffectValue computes and what effectRole does with it on the
        /// target; the pet and copy members are also checked by release() to spawn units.
        /// </summary>
        public enum EFFECT_TYPE
        {
            DAMAGE = -1,
            NONE = 0,
            PHYSICAL_DAMAGE = 1, //物理伤害
            MAGICAL_DAMAGE = 2, //法术伤害
            CURE = 3, //治疗
            RELIVE = 4, //复活
            DEL_DEBUFFS = 5, //清除debuff
            DEL_BUFFS = 6, //清除buff
            PET_DIE = 7, //小兵系
            PET_NOT_DIE = 8, //克隆小恶魔，在background中
            DEL_SHIELD = 9, //移除护盾
            SKILL_UP = 10, //技能数值提升{effectOdds：提升比例，effectValue1：提升数值}
            PET_SELF = 11, //镜像怪                                          
            COPY_SOLDIER = 12,//召唤一个友方随机战斗单位
        }
        public EFFECT_TYPE effectType;
        /// <summary>
        /// Declared ahead of its enum, which C# allows; effectArea and releaseChild read it to
        /// choose the shape used for area selection.
        /// </summary>
        public EFFECT_AREA_TYPE effectAreaType;
        /// <summary>
        /// Only HALF_CIRCLE and CIRCLE pick targets by shape in effectArea and releaseChild, both
        /// using effectAreaNum[0] as the radius.
        /// </summary>
        public enum EFFECT_AREA_TYPE
        {
            NO = 0,//无
            HALF_CIRCLE = 1, //半圆 上半圆
            CIRCLE = 2, //  整圆 
            RECTANGULAR = 3,//矩形
            JUMP = 4,//瞬移跳
        }
        /// <summary>
        /// Null until initData runs; updateCurCD returns early on null, but most other members
        /// dereference it directly.
        /// </summary>
        public SkillData myData=null;
        /// <summary>
        /// Remaining cooldown ticks; initData sets it to preCD, and updateCurCD lowers it by one
        /// per call and queues the skill when it reaches zero.
        /// </summary>
        public int curCD=0;
        /// <summary>
        /// Set by initData for the HP30PERCENT, HP50PERCENT, SELF_DIE and START triggers, marking
        /// skills meant to fire a single time.
        /// </summary>
        public bool releaseOnce=false;
        public int releaseCount=0;
        /// <summary>
        /// Counts whether updateCurCD has queued this skill before; the first time it rises from 0
        /// to 1 and afterwards stays at 1.
        /// </summary>
        public int readyIndex = 0;
        /// <summary>
        /// Indexes hurtEffect and hurtAudio in effectRole; both reads are bounds-checked, so an
        /// index past either array simply plays nothing.
        /// </summary>
        public int curSkillActionIndex=0;
        /// <summary>
        /// The cooldown divided by the product of every SKILL_CD buff with positive effectOdds;
        /// buffs at zero or below are skipped, so the divisor is never zero. Example: CD 10 with
        /// buffs 2.0 and 1.25 gives a multiplier of 2.5 and a result of 4.
        /// </summary>
        public int buffCd
        {
            get
            {
                float cdMultiplier = 1.0f;
                // Reads myRole and myData with no null checks, so the property needs an owning
                // role and a loaded skill.
                for (int i = 0; i < myRole.propertyBuffArray.Count; i++)
                {
                    if (myRole.propertyBuffArray[i].type == Buff.TYPE.SKILL_CD && myRole.propertyBuffArray[i].effectOdds > 0)
                    {
                        cdMultiplier *= myRole.propertyBuffArray[i].effectOdds;
                    }
                }

                // The int cast truncates: CD 10 with a single 3.0 buff is 3.33 and becomes 3, and
                // CD 1 with a 2.0 buff becomes 0.
                return (int)(myData.CD / cdMultiplier);
            }
        }
        /// <summary>
        /// Children whose cTriggerType equals SkillData.cTriggerType_1; checkInheritSkillList1
        /// fires them with no target at the start of every release() stage.
        /// </summary>
        List<SkillActive> inheritSkillList1;
        /// <summary>
        /// Children whose cTriggerType equals SkillData.cTriggerType_2; checkInheritSkillList2
        /// fires them after each target effectRole handles, and also when a stage has no target or
        /// no area shape.
        /// </summary>
        List<SkillActive> inheritSkillList2;
        /// <summary>
        /// Children with any other cTriggerType; this class fills the list but never fires it.
        /// </summary>
        public List<SkillActive> inheritSkillList0;
        /// <summary>
        /// Stage counter for a multi-stage release: ready() sets it to 0 and each release() call
        /// that passes the state gate adds one. It gates the kill-free rage gain to stage 0,
        /// chooses the BLINK stages, and indexes effectPercent in getEffectValue.
        /// </summary>
        public int releaseIndex=0;
        /// <summary>
        /// Last value computed by effectRole for a target; children with isInheritData read their
        /// parent's copy instead of computing their own.
        /// </summary>
        int curEffectValue = 0;
        /// <summary>
        /// The parent skill, set by addInheritSkill for children and null for top-level skills;
        /// effectRole uses it for inherited values.
        /// </summary>
        public SkillActive mainSkill;
        /// <summary>
        /// Static, so every SkillActive shares one count; effectRole lowers it by one each time a
        /// RELIVE effect lands and then asks BattleManager to check results.
        /// </summary>
        public static int UsingDeadReliveCount = 0;//有多少复活技能的影响中
        /// <summary>
        /// Leaves myData null, so initData must run before the skill can release or count down.
        /// </summary>
        public SkillActive() { Id = string.Empty; myRole = null; }
        public SkillActive(string id, RoleBase role) { Id = id; myRole = role; }
        /// <summary>
        /// Returns whether this skill lands on target. For ATK and SKILL a roll from 0 to 99 is
        /// compared with the caster's HitOdds as a percent times the skill's hitOdds minus the
        /// target's dodge. Example: HitOdds 100, hitOdds 90, MissOdds 10 gives a threshold of 80,
        /// so rolls 0 to 79 hit (80%); a threshold at or below 0 never hits and one above 99 always
        /// does.
        /// </summary>
        public bool isHited(RoleBase target)
        {
            if (hitType == HIT_TYPE.MUST)
                return true;
            if (hitType == HIT_TYPE.ATK)
                return (BattleManager.battleRandom.Next(0, 100) < myRole.HitOdds / 100f * myData.hitOdds - target.MissOdds);
            else if (hitType == HIT_TYPE.SKILL)
                return (BattleManager.battleRandom.Next(0, 100) < myRole.HitOdds / 100f * myData.hitOdds - target.MissOddsMagical);
            else if (hitType == HIT_TYPE.DEBUFF)
            {
                // DEBUFF hits exactly when the target is already under a debuff, with no roll; any
                // HIT_TYPE number outside 0 to 3 uses the magical formula of the final else.
                if (target.isInDebuff())
                    return true;
                else
                    return false;
            }
            else
                return (BattleManager.battleRandom.Next(0, 100) < myRole.HitOdds / 100f * myData.hitOdds - target.MissOddsMagical);
        }
        /// <summary>
        /// Rolls 0 to 99 against CritOdds used as a percent: CritOdds 25 crits on rolls 0 to 24,
        /// and 100 or more always crits.
        /// </summary>
        public bool isCrit() { return (BattleManager.battleRandom.Next(0, 100) < myRole.CritOdds); }
        /// <summary>
        /// Remembered by initData so addInheritSkill can load child skills from the same table as
        /// their parent.
        /// </summary>
        protected string tableName = string.Empty;
        public AniID aniId = AniID.none;
        /// <summary>
        /// Loads the row keyed by Id from the named table into a fresh SkillData and the enum
        /// fields. Any exception while reading, such as a parse failure, is caught below, so fields
        /// read before the failure keep their new values and all later ones keep their defaults.
        /// </summary>
        public void initData(string tableName)
        {
            this.tableName = tableName;
            JsonData table = JsonReader.Instance.getData(tableName);
            myData = new SkillData();
            try
            {
                JsonData row = table[this.Id];
                myData.id = this.Id;
                myData.name = row["name"].ToString();
                // Enum fields are parsed before curCD and releaseOnce are set, so a bad enum cell
                // leaves the skill with a zero cooldown counter and no one-shot flag.
                releaseType = (RELEASE_TYPE)Enum.Parse(typeof(RELEASE_TYPE), row["releaseType"].ToString());
                triggerType = (TRIGGER_TYPE)Enum.Parse(typeof(TRIGGER_TYPE), row["triggerType"].ToString());
                targetType = (TARGET_TYPE)Enum.Parse(typeof(TARGET_TYPE), row["targetType"].ToString());
                scopeType = (SCOPE_TYPE)Enum.Parse(typeof(SCOPE_TYPE), row["scopeType"].ToString());
                myData.targetNum = int.Parse(row["targetNum"].ToString());
                // Floats use InvariantCulture so a cell like 1.5 parses the same on devices whose
                // locale writes a decimal comma.
                myData.distance = float.Parse(row["distance"].ToString(), CultureInfo.InvariantCulture);
                myData.releaseNum = int.Parse(row["releaseNum"].ToString());
                effectType = (EFFECT_TYPE)Enum.Parse(typeof(EFFECT_TYPE), row["effectType"].ToString());
                effectAreaType = (EFFECT_AREA_TYPE)Enum.Parse(typeof(EFFECT_AREA_TYPE), row["effectAreaType"].ToString());

                myData.preCD = int.Parse(row["preCD"].ToString());
                // A zero preCD becomes 1 because updateCurCD only counts down while curCD is above
                // 0; left at 0 the skill would never be queued, while 1 queues it on the first
                // updateCurCD call.
                if (myData.preCD == 0)
                {
                    myData.preCD = 1;
                }
                myData.CD = int.Parse(row["CD"].ToString());
                // A zero CD is likewise raised to 1, so buffCd never starts from a zero base.
                if (myData.CD == 0)
                {
                    myData.CD = 1;
                }
                // The table stores a percent: 150 becomes 1.5, used as the attack multiplier in
                // getEffectValue and as the attribute rate handed to pets in release().
                myData.effectOdds = int.Parse(row["effectOdds"].ToString()) / 100f;
                // Flat amount added in getEffectValue; release() also passes it to effectPet and
                // copySoldier as the spawned unit's lastTime.
                myData.effectValue = int.Parse(row["effectValue"].ToString());
                hitType = (HIT_TYPE)Enum.Parse(typeof(HIT_TYPE), row["hitType"].ToString());
                // Percent scale: 90 means the caster's HitOdds is weighted by 0.9 before dodge is
                // subtracted in isHited.
                myData.hitOdds = int.Parse(row["hitOdds"].ToString());
                myData.mpSelfAdd = int.Parse(row["mpSelfAdd"].ToString());
                myData.mpKillAdd = int.Parse(row["mpKillAdd"].ToString());

                // Split always yields at least one part, so the X value is always parsed: 0.5&1
                // gives driftX 0.5 and driftY 1, 0.5 alone sets only driftX, and an empty cell
                // makes float.Parse throw and ends loading here.
                string[] parts = row["drift"].ToString().Split('&');
                if (parts.Length > 0)
                {
                    myData.driftX = float.Parse(parts[0], CultureInfo.InvariantCulture);
                    if (parts.Length > 1)
                    {
                        myData.driftY = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                }

                myData.skillAction = row["skillAction"].ToString().Split('&');//技能动作
                // Area parameters; effectArea and releaseChild read index 0 as the radius, so a
                // shaped skill needs at least one number here.
                parts = row["effectAreaNum"].ToString().Split('&');
                myData.effectAreaNum=new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)//范围参数 .0
                {
                    myData.effectAreaNum[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                // Per-stage damage percents: 30&70 gives effectPercent [30, 70], so getEffectValue
                // scales stage 0 to 30% of the base and stage 1 to 70%; stages past the end get
                // the full base.
                parts = row["actionOdds"].ToString().Split('&');
                myData.effectPercent=new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)//各个段的伤害比
                {
                    myData.effectPercent[i] = int.Parse(parts[i]);
                }
                // Buff group ids handed to addBuffs for every target effectRole does not miss; an
                // empty cell yields one empty entry.
                parts = row["buffGroups"].ToString().Split('&');
                myData.buffGroups = new string[parts.Length];
                for (int i = 0; i < parts.Length; i++)//关联的buff
                {
                    myData.buffGroups[i] = parts[i];
                }
                // Child skill ids; an empty cell yields one empty string, which addInheritSkill
                // ignores just like the id 0.
                parts = row["inheritSkill"].ToString().Split('&');
                myData.inheritSkill = new string[parts.Length];
                for (int i = 0; i < parts.Length; i++)//继承的技能
                {
                    myData.inheritSkill[i] = parts[i];
                }
                // Compared with SkillData.cTriggerType_1 and cTriggerType_2 in addInheritSkill to
                // decide which list this skill joins when it is a child.
                myData.cTriggerType = int.Parse(row["cTriggerType"].ToString());//继承的技能触发时间
                myData.isInheritData = int.Parse(row["isInheritData"].ToString());//继承父技能的参数
                myData.isInheritTarget = int.Parse(row["isInheritTarget"].ToString());//子技能和父技能目标必须相同

                // Summon id that effectPet passes to Soldier.creatSoldier.
                myData.summon = row["summon"].ToString();//召唤生物

                // Only the value 1 makes effectRole shake a damaged target.
                myData.isSmallShake = int.Parse(row["isSmallShake"].ToString());//是否震动
                myData.attachEffect1 = row["attachEffect1"].ToString().Split('&');//攻方释放特效
                myData.attachPos1 = row["attachPos1"].ToString().Split('&');//攻方释放特效位置
                myData.attachEffect2 = row["attachEffect2"].ToString().Split('&');//攻方2释放特效
                myData.attachPos2 = row["attachPos2"].ToString().Split('&');//攻方2释放特效位置
                myData.hurtEffect = row["hurtEffect"].ToString().Split('&');//受击特效
                myData.bulletEffect = row["bulletEffect"].ToString();//子弹特效
                myData.bulletPos = row["bulletPos"].ToString();//子弹特效绑点
                // Passed to BulletBig.startMove for BIGBULLET releases.
                myData.bulletType = int.Parse(row["bulletType"].ToString());//子弹类型
                myData.bulletSpeed = float.Parse(row["bulletSpeed"].ToString(), CultureInfo.InvariantCulture);//子弹速度
                myData.teleportEffect = row["teleportEffect"].ToString();//闪现特效
                myData.teleportPos = row["teleportPos"].ToString();//闪现特效绑点

                myData.skillAudio = row["skillAudio"].ToString().Split('&');//释放语音列表
                myData.hurtAudio = row["hurtAudio"].ToString().Split('&');//受击语音列表
                myData.teleportAudio = row["teleportAudio"].ToString();//闪现音效
                // Set only after every column parsed, so a row that failed anywhere above leaves
                // curCD at 0 and updateCurCD can never queue the skill.
                curCD = myData.preCD;

                // These triggers fire once per battle, so the skill is flagged as one-shot.
                if (triggerType == TRIGGER_TYPE.HP30PERCENT || triggerType == TRIGGER_TYPE.HP50PERCENT || triggerType == TRIGGER_TYPE.SELF_DIE || triggerType == TRIGGER_TYPE.START)
                {//30%、50%、自己死亡时、开始时，发一次就行
                    releaseOnce = true;
                }
            }
            catch (Exception e)
            {
                // The error is logged with the skill Id and not rethrown, so initData always
                // returns normally even when the row is incomplete.
                Dabug.LogError(this.Id + " err===" + e);
            }
        }
        /// <summary>
        /// Rebuilds all three child lists, discarding any children from an earlier call, then
        /// creates one child per id in myData.inheritSkill. A talent whose oldId equals the id
        /// swaps in its newId first; arr may be null, in which case ids are used as listed.
        /// Example: inheritSkill [201, 0] with a talent 201 to 305 builds child 305 and skips 0.
        /// </summary>
        public void addInheritSkills(List<Talent> arr)
        {
            inheritSkillList0 = new List<SkillActive>();
            inheritSkillList1 = new List<SkillActive>();
            inheritSkillList2 = new List<SkillActive>();
            for (int i = 0; i < myData.inheritSkill.Length; i++)
            {
                string skillId = myData.inheritSkill[i];
                if (arr != null)
                {
                    for (int j = 0; j < arr.Count; j++)
                    {
                        // The first matching talent wins and the swap is a single step, so a
                        // talent mapping 305 onward is not applied to an id that was itself
                        // swapped to 305.
                        if (skillId == arr[j].oldId)
                        {
                            skillId = arr[j].newId;
                            break;
                        }
                    }
                }
                addInheritSkill(skillId);
            }
        }
        /// <summary>
        /// Builds one child that shares the owner role and table and points back through mainSkill;
        /// ids that are empty or 0 are skipped. The child gets no children of its own, so its
        /// inheritSkillList2 stays null, which checkInheritSkillList2 tolerates.
        /// </summary>
        private void addInheritSkill(string skillId)
        {
            if (string.IsNullOrEmpty(skillId) || skillId == "0")
            {
                return;
            }
            SkillActive skill = new SkillActive(skillId, myRole);
            skill.initData(this.tableName);
            skill.mainSkill = this;
            // Routing uses the child's own cTriggerType column, read by its initData above.
            if (skill.myData.cTriggerType == SkillData.cTriggerType_1)
            {
                inheritSkillList1.Add(skill);
            }
            else if (skill.myData.cTriggerType == SkillData.cTriggerType_2)
            {
                inheritSkillList2.Add(skill);
            }
            else
            {
                inheritSkillList0.Add(skill);
            }
        }
        //更新冷却时间
        public virtual void updateCurCD()
        {
            // Each call is one tick. With preCD 3 the calls leave curCD at 2, 1, then 0, and the
            // third call queues the skill. ready() does not reset curCD, so later calls do nothing
            // until curCD is given a new positive value.
            if (myData == null)
                return;
            // Both ATK and AUTOMATED count down and queue the ability when the
            // count reaches zero. Both branches call ready(); readyIndex only records that it has
            // been queued before.
            if (triggerType == TRIGGER_TYPE.AUTOMATED || triggerType == TRIGGER_TYPE.ATK)
            {//自动触发
                if (curCD > 0)
                {
                    curCD--;
                    if (curCD <= 0)
                    {
                        if (readyIndex == 0)
                        {
                            readyIndex++;
                            ready();
                        }
                        else
                        {
                            ready();
                        }
                    }
                }
            }
            else
            {//手动，放不了，冷却时间减和没减是一样的，所以开战为0就行了
                // Other trigger types only count down here and are never queued by this method.
                if (curCD > 0)
                {
                    curCD--;
                }
            }
        }

        //查找移动的目标
        public RoleBase findMoveTarget()
        {
            // Picks a single target: the candidate list comes from targetType and the choice from
            // scopeType via the overload below. SELF returns the caster directly with no scope
            // rule and no dead check; NONE and unlisted types return null.
            RoleBase role = null;
            List<RoleBase> list = null;
            switch (targetType)
            {
                case TARGET_TYPE.NONE:
                    break;
                case TARGET_TYPE.FRIENDLY:
                    list = myRole.getTeamMate();
                    break;
                case TARGET_TYPE.ENEMY:
                    list = myRole.getTeamAnemy();
                    break;
                case TARGET_TYPE.ENEMY_POISON:
                    list = myRole.getTeamAnemyPoison();
                    break;
                case TARGET_TYPE.SELF:
                    role = myRole;
                    break;
                // A new list is built so that adding both teams does not change either team list.
                case TARGET_TYPE.ALL:
                    list = new List<RoleBase>();
                    list.AddRange(BattleManager.Instance.team1);
                    list.AddRange(BattleManager.Instance.curTeam2);
                    break;
                default:
                    break;
            }
            if (list != null)
                role = findMoveTarget(list);

            if (list == null || role == null)
            {
                Dabug.Log("寻找目标失败！");
            }
            return role;
        }
        //根据算法查找移动的目标
        public RoleBase findMoveTarget(List<RoleBase> list)
        {
            // Every branch skips dead roles and roles with noPointTo, and returns null when the
            // list is empty or nobody qualifies.
            RoleBase role = null;
            switch (scopeType)
            {
                case SCOPE_TYPE.NONE:
                    break;
                // Starts at a random index and walks the list once in a circle, taking the first
                // eligible role. Example: with 4 roles and a start of 2 the order is 2, 3, 0, 1;
                // with [dead, A, B] starts 0 and 1 both yield A, so A is picked two times in
                // three.
                case SCOPE_TYPE.RANDOM:
                    if (list.Count > 0)
                    {
                        int index = BattleManager.battleRandom.Next(0, list.Count);
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[index];
                            index++;
                            if (index >= list.Count)
                            {
                                // Wraps the index back to the front once it passes the last role.
                                index = index - list.Count;
                            }
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            role = roleTmp;
                            break;
                        }
                    }
                    break;
                case SCOPE_TYPE.DISTANCE_MIN:
                    //第一个目标
                    if (list.Count > 0)
                    {
                        // Starting at 100 means roles 100 or more units away on the xz plane are
                        // never picked; on equal distances the earlier role in the list is kept.
                        float distance = 100;
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[i];
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            float dist = BattleUtils.v3Distance_xz(roleTmp.myTrans.position, myRole.myTrans.position);
                            if (dist < distance)
                            {
                                distance = dist;
                                role = roleTmp;
                            }
                        }
                    }
                    break;
                case SCOPE_TYPE.DISTANCE_MAX:
                    //第一个目标
                    if (list.Count > 0)
                    {
                        // Starting at -1 lets any distance, even 0, win; ties keep the earlier
                        // role.
                        float distance = -1;
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[i];
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            float dist = BattleUtils.v3Distance_xz(roleTmp.myTrans.position, myRole.myTrans.position);
                            if (dist > distance)
                            {
                                distance = dist;
                                role = roleTmp;
                            }
                        }
                    }
                    break;
                case SCOPE_TYPE.HP_MIN:
                    if (list.Count > 0)
                    {
                        // curHP is truncated to int before comparing, so 10.9 and 10.2 tie and the
                        // earlier role is kept.
                        int hp = int.MaxValue;
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[i];
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            int h = (int)roleTmp.curHP;
                            if (h < hp)
                            {
                                hp = h;
                                role = roleTmp;
                            }
                        }
                    }
                    break;
                case SCOPE_TYPE.HP_MAX:
                    if (list.Count > 0)
                    {
                        // Starting at 0 means a role whose truncated HP is 0, such as curHP 0.6,
                        // is never picked by this rule.
                        int hp = 0;
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[i];
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            int h = (int)roleTmp.curHP;
                            if (h > hp)
                            {
                                hp = h;
                                role = roleTmp;
                            }
                        }
                    }
                    break;
                // Nearest role wins unless an eligible role flagged isHero1 or isHero2 is met
                // first in list order, in which case that hero is taken at once whatever its
                // distance.
                case SCOPE_TYPE.HERO_FIRST:
                    if (list.Count > 0)
                    {
                        float distance = Int32.MaxValue;
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[i];
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            if (roleTmp.isHero1 || roleTmp.isHero2)
                            {
                                role = roleTmp;
                                break;
                            }
                            float dist = BattleUtils.v3Distance_xz(roleTmp.myTrans.position, myRole.myTrans.position);
                            if (dist < distance)
                            {
                                distance = dist;
                                role = roleTmp;
                            }
                        }
                    }
                    break;
                // Scopes with no case of their own, including AREA, ALL and the TTT members, pick
                // at random exactly like RANDOM.
                default:
                    if (list.Count > 0)
                    {
                        int index = BattleManager.battleRandom.Next(0, list.Count);
                        for (int i = 0; i < list.Count; i++)
                        {
                            RoleBase roleTmp = list[index];
                            index++;
                            if (index >= list.Count)
                            {
                                index = index - list.Count;
                            }
                            if (roleTmp.isDead)
                            {
                                continue;
                            }
                            if (roleTmp.noPointTo)
                            {
                                continue;
                            }
                            role = roleTmp;
                            break;
                        }
                    }
                    break;
            }
            return role;
        }
        //查找释放的目标
        public List<RoleBase> findReleaseTarget()
        {
            // Builds the candidate list for release targets without filtering anyone; callers skip
            // dead or noPointTo roles themselves. SELF and ALL get new lists, while the other
            // types hand back whatever the role's team getters return; NONE yields null.
            List<RoleBase> list = null;
            switch (targetType)
            {
                case TARGET_TYPE.NONE:
                    break;
                case TARGET_TYPE.FRIENDLY:
                    list = myRole.getTeamMate();
                    break;
                case TARGET_TYPE.ENEMY_POISON:
                    list = myRole.getTeamAnemyPoison();
                    break;
                case TARGET_TYPE.ENEMY:
                    list = myRole.getTeamAnemy();
                    break;
                case TARGET_TYPE.SELF:
                    list = new List<RoleBase>();
                    list.Add(myRole);
                    break;
                case TARGET_TYPE.ALL:
                    list = new List<RoleBase>();
                    list.AddRange(BattleManager.Instance.team1);
                    list.AddRange(BattleManager.Instance.curTeam2);
                    break;
                default:
                    break;
            }
            return list;
        }
        //根据技能的算法选择释放目标
        public List<RoleBase> sortReleaseTarget(List<RoleBase> list)
        {
            // Works on a copy so the order of the passed list is left as it was. List.Sort is not
            // stable, so tied roles may come out in any order.
            List<RoleBase> newList = new List<RoleBase>();
            newList.AddRange(list);
            switch (scopeType)
            {
                case SCOPE_TYPE.NONE:
                    break;
                case SCOPE_TYPE.DISTANCE_MIN:
                    newList.Sort(sortCompare_distanceMin);
                    break;
                case SCOPE_TYPE.DISTANCE_MAX:
                    newList.Sort(sortCompare_distanceMax);
                    break;
                case SCOPE_TYPE.HP_MIN:
                    newList.Sort(sortCompare_hpMin);
                    break;
                case SCOPE_TYPE.HP_MAX:
                    newList.Sort(sortCompare_hpMax);
                    break;
                case SCOPE_TYPE.RANDOM:
                    // Rebuilds the copy by inserting each role at a random slot from 0 to the
                    // current count, which gives a uniform shuffle: the third role, for instance,
                    // lands at 0, 1 or 2 with one chance in three each.
                    newList.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        newList.Insert(BattleManager.battleRandom.Next(0, (newList.Count + 1)), list[i]);
                    }
                    break;
                default:
                    break;
            }
            return newList;
        }
        //人群中心，全体人的几何中心
        public Vector3 getCenterOfCrowd()
        {
            // Averages the positions of living roles in the chosen group and returns that point.
            // Example: living roles at (0,0,0) and (4,0,2) give (2,0,1). With no living role, or a
            // targetType other than FRIENDLY, ENEMY or ALL, the origin is returned.
            List<RoleBase> list = null;
            switch (targetType)
            {
                case TARGET_TYPE.NONE:
                    break;
                case TARGET_TYPE.FRIENDLY:
                    list = myRole.getTeamMate();
                    break;
                case TARGET_TYPE.ENEMY:
                    list = myRole.getTeamAnemy();
                    break;
                case TARGET_TYPE.ALL:
                    // Unlike the target finders, ALL here reads RoleBase.allRoleList, which
                    // effectPet and copySoldier also append spawned units to.
                    list = RoleBase.allRoleList;
                    break;
                default:
                    break;
            }
            Vector3 pos = new Vector3(0, 0, 0);
            float x = 0;
            float y = 0;
            float z = 0;
            int count = 0;
            if (list != null)
            {
                foreach (RoleBase role in list)
                {
                    if (role.isDead)
                    {//死亡的不算
                        continue;
                    }
                    x += role.myTrans.position.x;
                    y += role.myTrans.position.y;
                    z += role.myTrans.position.z;
                    count++;
                }
            }
            if (count != 0)
            {
                pos.x = x / count;
                pos.y = y / count;
                pos.z = z / count;
            }
            return pos;
        }
        //释放技能
        public void release(RoleBase tmpRole)
        {
            // Runs one stage of the skill. Outside the battle state only START skills may release,
            // and an early return here also leaves releaseIndex unchanged.
            if (triggerType != TRIGGER_TYPE.START)
            {//开始释放技能时，战前的技能，不加nuqi
                if (BattleManager.Instance.bState != BattleManager.BattleState.Battle)
                {
                    return;
                }
            }
            // Rage from using the skill is added only on stage 0, so a three-stage skill grants it
            // once per activation.
            if (releaseIndex == 0)
            {
                BattleManager.Instance.addNuqi(myRole.myTeam, myRole.myData.profession, myData.mpSelfAdd);
            }
            // Type-1 children fire with no target on every stage, before this stage's own effect,
            // so children that inherit data see the previous stage's value.
            checkInheritSkillList1();
            // With no target given, the caster's current moveTarget is used; it may still be null.
            if (tmpRole == null)
                tmpRole = myRole.moveTarget;
            List<RoleBase> list;
            switch (releaseType)
            {
                // Only the pet and copy effect types act on this path; any other effectType
                // releases nothing here.
                case RELEASE_TYPE.NONE://直接生效
                    //生小恶魔
                    if (effectType == EFFECT_TYPE.PET_NOT_DIE || effectType == EFFECT_TYPE.PET_DIE || effectType == EFFECT_TYPE.PET_SELF)
                    {
                        effectPet(effectType, triggerType, myData.effectValue, myData.effectOdds);
                    }
                    else if (effectType == EFFECT_TYPE.COPY_SOLDIER)
                    {
                        // The copied soldier is drawn at random from battleData.teamData1 whatever
                        // the caster's team; with that list empty a regular pet is summoned from
                        // the summon column instead.
                        if (BattleManager.battleData.teamData1.Count > 0)
                        {
                            int dataIndex = BattleManager.battleRandom.Next(0, BattleManager.battleData.teamData1.Count);
                            BattleData.BattleRoleData roleData = BattleManager.battleData.teamData1[dataIndex];
                            // The copy gets effectValue as its lifetime and no attribute scaling.
                            copySoldier(roleData, effectType, triggerType, myData.effectValue);
                        }
                        else
                        {
                            effectPet(effectType, triggerType, myData.effectValue, myData.effectOdds);
                        }
                    }
                    break;
                case RELEASE_TYPE.MELEE://近战
                    // Without an area shape only the one target is affected; a null target there
                    // still fires the type-2 children with the caster.
                    if (effectAreaType == EFFECT_AREA_TYPE.NO)
                    {
                        effectRole(tmpRole, releaseIndex, myRole.myTrans.position);
                    }
                    else
                    {
                        list = findReleaseTarget();
                        if (list == null || list.Count == 0)
                        {
                            break;
                        }
                        // Area melee is centred on the caster and aimed along the caster's facing.
                        effectArea(myRole.myTrans.position, myRole.myTrans.forward, list, releaseIndex);
                    }
                    break;
                case RELEASE_TYPE.BULLET://释放飞行道具
                case RELEASE_TYPE.BULLPORT://瞬发飞行道具
                case RELEASE_TYPE.BULLET_BACK://飞行器返回
                    list = findReleaseTarget();
                    if (list != null)
                    {
                        // ALL and NONE scopes send one projectile to every eligible candidate.
                        if (scopeType == SCOPE_TYPE.ALL || scopeType == SCOPE_TYPE.NONE)
                        {//全体单位
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].isDead)
                                {
                                    continue;
                                }
                                if (list[i].noPointTo)
                                {
                                    continue;
                                }
                                Bullet.creatBullet(this, list[i]);
                            }
                        }
                        else if (scopeType == SCOPE_TYPE.AREA)
                        {//范围类技能，不追踪目标直接根据方向释放，效果为落点为效果范围中心点
                            // AREA aims at a point myData.distance units ahead of the caster
                            // instead of at a role.
                            Vector3 roleTarget = myRole.myTrans.position + myRole.myTrans.forward * myData.distance;
                            Bullet.creatBullet(this, roleTarget);
                        }
                        else if (scopeType == SCOPE_TYPE.CROWD_CENTER)
                        {
                            Vector3 roleTarget = getCenterOfCrowd();
                            Bullet.creatBullet(this, roleTarget);
                        }
                        else
                        {
                            // With targetNum 1 a single projectile goes out; from the second stage
                            // on the target is chosen again by findMoveTarget instead of reusing
                            // tmpRole, and a null result is passed along as it is.
                            if (myData.targetNum == 1)
                            {//释放只有1个目标时
                                if (releaseIndex > 0)
                                {//连击和喷火，找距离最近的目标
                                    tmpRole = findMoveTarget();
                                }
                                Bullet.creatBullet(this, tmpRole);
                            }
                            else
                            {//群攻
                                // Multi-target: candidates are ordered by scope and the first
                                // targetNum eligible ones are hit. Example: targetNum 3 with the
                                // second sorted role dead sends projectiles to the first, third
                                // and fourth.
                                List<RoleBase> newList = sortReleaseTarget(list);
                                int targetCount = 0;
                                for (int i = 0; i < newList.Count; i++)
                                {
                                    if (targetCount < myData.targetNum)
                                    {
                                        if (newList[i].isDead)
                                        {
                                            continue;
                                        }
                                        if (newList[i].noPointTo)
                                        {
                                            continue;
                                        }
                                        Bullet.creatBullet(this, newList[i]);
                                        targetCount++;
                                    }
                                }

                            }
                        }
                    }
                    break;
                // Same selection rules as the projectile branch, but each target gets a Teleport
                // instead of a Bullet.
                case RELEASE_TYPE.TELEPORT://闪现
                    list = findReleaseTarget();
                    if (list != null)
                    {
                        if (scopeType == SCOPE_TYPE.ALL || scopeType == SCOPE_TYPE.NONE)
                        {//全体单位
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].isDead)
                                {
                                    continue;
                                }
                                if (list[i].noPointTo)
                                {
                                    continue;
                                }
                                Teleport.creatTeleport(this, list[i]);
                            }
                        }
                        else if (scopeType == SCOPE_TYPE.AREA)
                        {//范围类技能，不追踪目标直接根据方向释放，具体的由Teleport控制类判段
                            Vector3 roleTarget = myRole.myTrans.position + myRole.myTrans.forward * myData.distance;
                            Teleport.creatTeleport(this, roleTarget);
                        }
                        else if (scopeType == SCOPE_TYPE.CROWD_CENTER)
                        {
                            Vector3 roleTarget = getCenterOfCrowd();
                            Teleport.creatTeleport(this, roleTarget);
                        }
                        else
                        {
                            if (myData.targetNum == 1)
                            {//释放只有1个目标时
                                if (releaseIndex > 0)
                                {//连击和喷火，找距离最近的目标
                                    tmpRole = findMoveTarget();
                                }
                                // A null target is only logged; creatTeleport still receives it.
                                if (tmpRole == null)
                                {
                                    Dabug.Log("闪击技能，释放目标为null！");
                                }
                                Teleport.creatTeleport(this, tmpRole);
                            }
                            else
                            {//群攻
                                List<RoleBase> newList = sortReleaseTarget(list);
                                int targetCount = 0;
                                for (int i = 0; i < newList.Count; i++)
                                {
                                    if (targetCount < myData.targetNum)
                                    {
                                        if (newList[i].isDead)
                                        {
                                            continue;
                                        }
                                        if (newList[i].noPointTo)
                                        {
                                            continue;
                                        }
                                        Teleport.creatTeleport(this, newList[i]);
                                        targetCount++;
                                    }
                                }

                            }
                        }
                    }
                    break;
                // BIGBULLET ignores targets and scope; the big bullet is created, initialised,
                // then launched with the row's bulletType.
                case RELEASE_TYPE.BIGBULLET:
                    BulletBig bullet = BulletBig.creatBulletBig(this);
                    // A skill without a bullet effect builds no bullet.
                    if (bullet == null)
                    {
                        break;
                    }
                    bullet.init();
                    bullet.startMove(myData.bulletType);
                    break;
                // Two stages: stage 0 moves the caster next to the target and stage 1 lands the
                // hit; further stages do nothing. Without a target neither stage acts.
                case RELEASE_TYPE.BLINK_MELEE://近战闪烁
                    if (tmpRole != null)
                    {
                        if (releaseIndex == 0)
                        {
                            // Big bosses are not blinked to, so against them the caster attacks
                            // from where it stands.
                            if (tmpRole.isBigBoss() == false)
                            {
                                myRole.stopSmallShake();
                                Vector3 pos = new Vector3(1.8f, 0, 0);
                                // The caster lands 1.8 units along x on the far side of the target
                                // from where it started: caster x 10 and target x 4 puts the
                                // caster at 2.2, and caster x 1 puts it at 5.8.
                                if (myRole.myTrans.position.x > tmpRole.myTrans.position.x)
                                {
                                    myRole.myTrans.position = tmpRole.myTrans.position - pos;
                                }
                                else
                                {
                                    myRole.myTrans.position = tmpRole.myTrans.position + pos;
                                }
                                myRole.myTrans.LookAt(BattleUtils.v3_xz(tmpRole.myTrans.position));
                            }
                        }
                        else if (releaseIndex == 1)
                        {
                            if (effectAreaType == EFFECT_AREA_TYPE.NO)
                            {
                                effectRole(tmpRole, releaseIndex, myRole.myTrans.position);
                            }
                            else
                            {
                                list = findReleaseTarget();
                                if (list == null || list.Count == 0)
                                {
                                    break;
                                }
                                effectArea(myRole.myTrans.position, myRole.myTrans.forward, list, releaseIndex);
                            }
                        }
                    }
                    break;
                // Hits every candidate inside a strip 2 units either side of the caster in z and
                // ahead of it in x along its facing, then moves the caster past the farthest one
                // hit.
                case RELEASE_TYPE.THROUGH_ALL://穿透全体单位
                    list = findReleaseTarget();
                    if (list != null)
                    {
                        RoleBase farthestRole = null;
                        float maxDistanceX = 0;
                        // Facing with a positive x component is treated as facing +x; zero or
                        // negative x uses the mirrored branch below.
                        if (myRole.myTrans.forward.x > 0)
                        {
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                RoleBase target = list[i];
                                // Example: caster at (0,0,0) facing +x with targets at (3,0,1),
                                // (6,0,-1.5) and (5,0,3): the first two are hit, the third is
                                // outside the strip, and the farthest is the one at x 6.
                                if (target.myTrans.position.z > myRole.myTrans.position.z - 2)
                                {
                                    if (target.myTrans.position.z < myRole.myTrans.position.z + 2)
                                    {
                                        if (target.myTrans.position.x > myRole.myTrans.position.x)
                                        {
                                            effectRole(target, releaseIndex, myRole.myTrans.position);
                                            float x = (target.myTrans.position.x - myRole.myTrans.position.x);
                                            if (x > maxDistanceX)
                                            {
                                                maxDistanceX = x;
                                                farthestRole = target;
                                            }
                                        }
                                    }
                                }

                            }
                            if (farthestRole != null)
                            {//瞬移到最前面的目标前面
                                Vector3 pos = myRole.myTrans.position;
                                myRole.stopSmallShake();
                                if (farthestRole.isBigBoss() == false)
                                {
                                    // Past an ordinary farthest target the caster lands 1.5 beyond
                                    // it (x 7.5 in the example); before a big boss it stops 1.5
                                    // short (x 4.5).
                                    pos.x = farthestRole.myTrans.position.x + 1.5f;
                                }
                                else
                                {
                                    pos.x = farthestRole.myTrans.position.x - 1.5f;
                                }
                                myRole.myTrans.position = pos;
                            }
                        }
                        else
                        {
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                RoleBase target = list[i];
                                if (target.myTrans.position.z > myRole.myTrans.position.z - 2)
                                {
                                    if (target.myTrans.position.z < myRole.myTrans.position.z + 2)
                                    {
                                        if (target.myTrans.position.x < myRole.myTrans.position.x)
                                        {
                                            effectRole(target, releaseIndex, myRole.myTrans.position);
                                            float x = (myRole.myTrans.position.x - target.myTrans.position.x);
                                            if (x > maxDistanceX)
                                            {
                                                maxDistanceX = x;
                                                farthestRole = target;
                                            }
                                        }
                                    }
                                }

                            }
                            if (farthestRole != null)
                            {//瞬移到最前面的目标前面
                                Vector3 pos = myRole.myTrans.position;
                                myRole.stopSmallShake();
                                if (farthestRole.isBigBoss() == false)
                                {
                                    // Mirrored for facing -x: 1.5 beyond an ordinary target means
                                    // a smaller x, and a boss stops the caster 1.5 short on the
                                    // larger-x side.
                                    pos.x = farthestRole.myTrans.position.x - 1.5f;
                                }
                                else
                                {
                                    pos.x = farthestRole.myTrans.position.x + 1.5f;
                                }
                                myRole.myTrans.position = pos;
                            }
                        }
                    }
                    break;
                case RELEASE_TYPE.BLINK_POS_MELEE://近战闪烁;章鱼BOSS特殊
                    Dabug.Log("<color=red>释放了章鱼这个特殊技能！</color>");
                    // Stage 0 only repositions the caster, stage 1 hits, later stages do nothing.
                    if (releaseIndex == 0)
                    {
                        myRole.stopSmallShake();
                        Vector3 pos = myRole.myTrans.position;
                        // Mirrors the caster's x across the middle of the current stage bounds:
                        // left 0, right 20 and x 5 give x 15.
                        pos.x = BattleManager.Instance.getCurLeft() + BattleManager.Instance.getCurRight() - pos.x;
                        myRole.myTrans.position = pos;
                    }
                    else if (releaseIndex == 1)
                    {
                        list = findReleaseTarget();
                        if (list != null)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].isDead)
                                {
                                    continue;
                                }
                                if (list[i].noPointTo)
                                {
                                    continue;
                                }
                                // Stage 1 passes stage index 0, so damage is scaled by
                                // effectPercent[0] rather than the second entry.
                                effectRole(list[i], 0, myRole.myTrans.position);
                            }
                        }
                    }
                    break;
                case RELEASE_TYPE.RUN_TELEPORT://闪现跑过去
                    break;
                default:
                    break;
            }
            // Every call that passed the state gate advances the stage, including branches that
            // broke out early or did nothing.
            releaseIndex++;
        }

        public Vector3 getForward()
        {
            return myRole.myTrans.forward;
        }
        //获得技能的作用效果 
        public int getEffectValue(RoleBase role, int releaseI)
        {
            // A null target yields 0; effect types without a case also yield 0.
            if (role == null)
                return 0;
            float value = 0;
            switch (effectType)
            {
                case EFFECT_TYPE.NONE:
                    break;
                case EFFECT_TYPE.PHYSICAL_DAMAGE://物理伤害
                    // Physical: attack times effectOdds plus the flat value, scaled by this
                    // stage's percent, minus the target's defence reduced by penetration and
                    // weighted by BattleData.defWeightCoefficient. Example: attack 200, odds 1.5,
                    // value 20 gives 320; stage percent 50 gives 160; defence 100 with penetration
                    // 0.2 then subtracts 80 times that coefficient.
                    value = myRole.PhysicalAtk * myData.effectOdds + myData.effectValue;
                    if (releaseI < myData.effectPercent.Length)
                    {
                        // value is a float here, so the percent scaling does not truncate: 333 at
                        // 50 gives 166.5.
                        value = value * myData.effectPercent[releaseI] / 100;
                    }
                    // Nothing clamps the result, so strong defence can make it negative; the final
                    // int cast truncates toward zero.
                    value -= role.PhysicalDef * (1.0f - myRole.PhysicalPenetration) * BattleData.defWeightCoefficient;
                    break;
                case EFFECT_TYPE.MAGICAL_DAMAGE://魔法伤害
                    value = myRole.MagicalAtk * myData.effectOdds + myData.effectValue;
                    if (releaseI < myData.effectPercent.Length)
                    {
                        value = value * myData.effectPercent[releaseI] / 100;
                    }
                    value -= role.MagicalDef * (1.0f - myRole.MagicalPenetration) * BattleData.defWeightCoefficient;
                    break;
                case EFFECT_TYPE.CURE://治疗
                    // Healing uses magical attack with the same odds, flat value and stage
                    // percent, but subtracts no defence.
                    value = myRole.MagicalAtk * myData.effectOdds + myData.effectValue;
                    if (releaseI < myData.effectPercent.Length)
                    {
                        value = value * myData.effectPercent[releaseI] / 100;
                    }
                    break;
                case EFFECT_TYPE.RELIVE:
                    break;
                case EFFECT_TYPE.PET_DIE:
                case EFFECT_TYPE.PET_NOT_DIE:
                case EFFECT_TYPE.PET_SELF:
                case EFFECT_TYPE.COPY_SOLDIER:
                    // Summon types return the flat effectValue unchanged.
                    value = myData.effectValue;//召唤小兵，属性收外部影响
                    break;
            }
            return (int)value;
        }
        //获得技能的作用效果 
        public int getEffectValue2(RoleBase role)
        {
            // Returns the target's defence after the caster's penetration, without the weighting
            // coefficient used in getEffectValue: defence 100 with penetration 0.25 gives 75.
            if (role == null)
                return 0;
            float value = 0;
            switch (effectType)
            {
                case EFFECT_TYPE.NONE:
                    break;
                case EFFECT_TYPE.PHYSICAL_DAMAGE://物理伤害
                    value = role.PhysicalDef*(1.0f - myRole.PhysicalPenetration);
                    break;
                case EFFECT_TYPE.MAGICAL_DAMAGE://魔法伤害
                    value = role.MagicalDef*(1.0f - myRole.MagicalPenetration);
                    break;
                case EFFECT_TYPE.CURE://治疗
                    break;
                case EFFECT_TYPE.RELIVE:
                    break;
            }
            return (int)value;
        }
        //作用范围生效。一般人群类的才用 
        public void effectArea(Vector3 pos, Vector3 forward, List<RoleBase> list, int releaseIndex)
        {
            // Hits every role in the list that falls inside the shape centred at pos and aimed
            // along forward, passing the stage index through. The list is walked from the end, so
            // a role removed from it at or after the current index during effectRole does not
            // cause another role to be skipped.
            if (list == null)
                return;
            switch (effectAreaType)
            {
                case EFFECT_AREA_TYPE.HALF_CIRCLE:///半圆 上半圆
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        RoleBase role = list[i];
                        // An angle limit of 90 degrees either side of forward covers the front
                        // half-disc of radius effectAreaNum[0].
                        if (CheckCircle(pos, forward, role, 90, myData.effectAreaNum[0]))
                        {
                            effectRole(role, releaseIndex, pos);
                        }
                    }
                    break;
                case EFFECT_AREA_TYPE.CIRCLE:// 整圆  
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        RoleBase role = list[i];
                        // 180 degrees covers every direction, so this is a full disc of the same
                        // radius.
                        if (CheckCircle(pos, forward, role, 180, myData.effectAreaNum[0]))
                        {
                            effectRole(role, releaseIndex, pos);
                        }
                    }
                    break;
                case EFFECT_AREA_TYPE.RECTANGULAR://矩形
                    break;
                default:
                    // With no shape to test, only the type-2 children fire, using the caster as
                    // their target.
                    checkInheritSkillList2(myRole);//自身的子技能特殊释放
                    break;
            }
        }
        //释放效果，作用于每一个目标 releaseIndex 第几段
        //pos 技能效果是以谁为中心的位置
        public void effectRole(RoleBase role, int releaseIndex, Vector3 effectPos)
        {
            // With no target the type-2 children still fire, using the caster, and nothing else
            // happens.
            if (role == null)
            {
                checkInheritSkillList2(myRole);//自身的子技能特殊释放
                return;
            }
            // A miss shows the miss text and lets the target answer with its MISS-trigger skill;
            // it returns before any value, buff or child skill is applied.
            bool isHit = isHited(role);
            if (!isHit)
            {
                role.startShowMissUI();
                role.useSpecialSkill(TRIGGER_TYPE.MISS);
                return;
            }
            // A child that inherits data copies its parent's latest value. Type-2 children fire
            // from the parent's effectRole after that value is computed, so they reuse the number
            // the parent just computed for the same target.
            if (mainSkill != null && myData.isInheritData == SkillData.isInheritData_yes)
            {
                curEffectValue = mainSkill.curEffectValue;
            }
            else
            {
                curEffectValue = getEffectValue(role, releaseIndex);
            }

            switch (effectType)
            {
                case EFFECT_TYPE.NONE:
                    break;
                case EFFECT_TYPE.PHYSICAL_DAMAGE://物理伤害
                    if (isHit)
                    {
                        // The target's SELF_HURT skill reacts before damage; damage is then
                        // applied only when releaseSpecialSkill_SELF_HURT_0 returns zero or less
                        // for this value.
                        role.releaseSpecialSkill(TRIGGER_TYPE.SELF_HURT);
                        if (role.releaseSpecialSkill_SELF_HURT_0(curEffectValue) <= 0)
                        {
                            // Truncated HP is compared across the hit so kill rage is paid only
                            // when this hit takes the target from above 0 to 0 or below: curHP 30
                            // and 50 damage pays it, a target already at 0 does not.
                            int hpBefore = (int)role.curHP;
                            // The final flag is true only for MELEE releases; BLINK_MELEE hits,
                            // projectiles and children pass false.
                            role.getHurt(curEffectValue, isCrit(), (int)myRole.CritMultiple, EFFECT_TYPE.PHYSICAL_DAMAGE, myRole, (releaseType == RELEASE_TYPE.MELEE));
                            int hpAfter = (int)role.curHP;
                            if (hpBefore > 0 && hpAfter <= 0)
                            {//杀了一个人nuqi增加
                                BattleManager.Instance.addNuqi(myRole.myTeam, myRole.myData.profession, myData.mpKillAdd);
                            }
                        }
                        if (myData.isSmallShake == 1)
                        {
                            role.smallShake();
                        }
                        // Knockback is measured from effectPos, which is the caster's position for
                        // direct hits and the shape centre for area hits.
                        role.getDrift(effectPos, myData.driftX, myData.driftY);

                        if (curSkillActionIndex < myData.hurtEffect.Length)
                        {
                            role.hurtEffect(myData.hurtEffect[curSkillActionIndex]);
                        }
                        if (curSkillActionIndex < myData.hurtAudio.Length)
                        {
                            role.playHurtAudio(myData.hurtAudio[curSkillActionIndex]);
                        }
                    }
                    break;
                case EFFECT_TYPE.MAGICAL_DAMAGE://魔法伤害
                    if (isHit)
                    {
                        role.releaseSpecialSkill(TRIGGER_TYPE.SELF_HURT);
                        if (role.releaseSpecialSkill_SELF_HURT_0(curEffectValue) <= 0)
                        {
                            int hpBefore = (int)role.curHP;
                            role.getHurt(curEffectValue, isCrit(), (int)myRole.CritMultiple, EFFECT_TYPE.MAGICAL_DAMAGE, myRole, (releaseType == RELEASE_TYPE.MELEE));
                            int hpAfter = (int)role.curHP;
                            if (hpBefore > 0 && hpAfter <= 0)
                            {//杀了一个人nuqi增加
                                BattleManager.Instance.addNuqi(myRole.myTeam, myRole.myData.profession, myData.mpKillAdd);
                            }
                        }
                        if (myData.isSmallShake == 1)
                        {
                            role.smallShake();
                        }
                        role.getDrift(effectPos, myData.driftX, myData.driftY);

                        if (curSkillActionIndex < myData.hurtEffect.Length)
                        {
                            role.hurtEffect(myData.hurtEffect[curSkillActionIndex]);
                        }
                        if (curSkillActionIndex < myData.hurtAudio.Length)
                        {
                            role.playHurtAudio(myData.hurtAudio[curSkillActionIndex]);
                        }
                    }
                    break;
                case EFFECT_TYPE.CURE://治疗
                    // Healing also rolls for a crit with the caster's crit multiplier.
                    role.getCure(curEffectValue, isCrit(), (int)myRole.CritMultiple);
                    break;
                case EFFECT_TYPE.RELIVE://复活
                    // Revives the target and releases one unit of the shared relive count before
                    // the battle result is checked again.
                    role.getRelive();
                    UsingDeadReliveCount--;
                    BattleManager.Instance.checkResults();
                    break;
                case EFFECT_TYPE.PET_DIE://小精灵蛋，死亡
                    break;
                case EFFECT_TYPE.DEL_BUFFS://移除可消除的buff
                    // The argument selects the group: 0 for buffs here, 1 for debuffs below.
                    role.delBuffs(0);
                    break;
                case EFFECT_TYPE.DEL_DEBUFFS://移除可消除的debuff
                    role.delBuffs(1);
                    break;
                case EFFECT_TYPE.DEL_SHIELD:
                    role.clearShieldBuff();
                    break;
                case EFFECT_TYPE.SKILL_UP:
                    role.soldierAllSkillUp();
                    break;
                default:
                    break;
            }
            // Reached for every target that was not missed, whatever the effect type, so type-2
            // children also follow heals and buff removals.
            checkInheritSkillList2(role);//自身的子技能特殊释放
            // Buffs listed in buffGroups are applied with the caster as their source after every
            // non-missed effect, including NONE.
            role.addBuffs(myData.buffGroups, myRole, tmpBuffValue);
        }
        //生小恶魔
        public Soldier effectPet(EFFECT_TYPE etype, TRIGGER_TYPE tType, int lastTime, float attrRate)
        {
            // Allowed in the Start and Battle states.
            if (BattleManager.Instance.bState != BattleManager.BattleState.Battle && BattleManager.Instance.bState != BattleManager.BattleState.Start)
            {
                return null;
            }
            // Summons a pet from the summon id, gives it the caster's stats scaled by attrRate and
            // the caster's other attributes, places it by the rules below, and registers it with
            // the caster, its team and RoleBase.allRoleList before it announces its appearance.
            // Returns null outside the Start and Battle states or when no soldier is created.
            Soldier soldier = Soldier.creatSoldier(myData.summon);
            if (soldier == null)
            {
                return null;
            }

            soldier.setPet5wei(myRole.number, (int)myRole.HpMax, (int)myRole.PhysicalAtk, (int)myRole.PhysicalDef,
                (int)myRole.MagicalAtk, (int)myRole.MagicalDef, etype, attrRate);

            soldier.copyOtherAttrs(myRole);

            soldier.gameObject.SetActive(true);
            soldier.isActive = true;
            // This first placement is replaced by the position chosen below before the method
            // returns.
            soldier.myTrans.position = myRole.myTrans.position + myRole.myTrans.forward * myData.distance;
            soldier.name = myRole.name + "_pet";
            soldier.myTeam = myRole.myTeam;
            soldier.creatRoleUI();
            soldier.isPet = true;
            soldier.myMaster = myRole;
            soldier.petEType = etype;
            soldier.lastTime = lastTime;
            soldier.battleId = myRole.battleId + "_pet";
            if (myRole.myPets == null)
            {
                myRole.myPets = new List<Soldier>();
            }
            myRole.myPets.Add(soldier);
            Vector3 pos;
            // Placement is chosen in order: a mirror pet, then the SELF_DIE and SOMEONE_DIE
            // triggers, then timed pets ahead of the caster, and otherwise a spot behind the
            // caster.
            if (etype == EFFECT_TYPE.PET_SELF)
            {
                pos = myRole.myTrans.position;
                // Team 1 puts the mirror pet distance units toward +x and other teams toward -x: x
                // 5 with distance 2 gives 7 or 3.
                if (myRole.myTeam == 1)
                {
                    pos.x += myData.distance;
                }
                else
                {
                    pos.x -= myData.distance;
                }
                // The caster is frozen and taken off stage while its mirror fights; the pet's end
                // callback myMasterBack is wired to run when the pet ends.
                myRole.setAniSpeed(0);
                myRole.setOutStage(true);
                soldier.endCallback = soldier.myMasterBack;
                soldier.isReadBattle = true;
            }
            else if (tType == TRIGGER_TYPE.SELF_DIE)
            {
                // A pet summoned on its owner's death appears where the owner stands.
                pos = myRole.myTrans.position;
                soldier.isReadBattle = true;
            }
            else if (tType == TRIGGER_TYPE.SOMEONE_DIE)
            {
                Vector3 center = BattleManager.Instance.getStageCenter();
                Vector3 dir = (myRole.myTrans.position - center).normalized;
                // Offsets tmpPos half a unit away from the stage centre toward the caster's side:
                // caster at (4,0,0) and centre at the origin give tmpPos plus (0.5,0,0).
                pos = tmpPos + dir * 0.5f;
            }
            else if (soldier.lastTime > 0)
            {
                pos = myRole.myTrans.position + myRole.getCurForward() * myData.distance;
            }
            else
            {//不是死亡时作用的小兵，则排到队尾
                // Placed 1.1 units back along z from the caster.
                pos = myRole.myTrans.position + new Vector3(0, 0, -1.1f);
            }
            soldier.myTrans.position = pos;
            // Team 1 joins team1; any other team number joins curTeam2.
            if (myRole.myTeam == 1)
                BattleManager.Instance.team1.Add(soldier);
            else
                BattleManager.Instance.curTeam2.Add(soldier);
            RoleBase.allRoleList.Add(soldier);
            soldier.releaseSpecialSkill(TRIGGER_TYPE.SELF_APPEAR);
            // Given the state check at entry this only happens in the Start state: a timed pet
            // summoned before battle is set to die later.
            if (BattleManager.Instance.bState != BattleManager.BattleState.Battle && soldier.lastTime > 0)
            {
                soldier.setLaterDead();
            }

            return soldier;
        }
        //复制一个对方的随机小兵  copySoldier
        public Soldier copySoldier(BattleData.BattleRoleData roleDataTmp, EFFECT_TYPE etype, TRIGGER_TYPE tType, int lastTime)
        {
            // Spawns a copy built from a battle role record; unlike effectPet it requires the
            // Battle state and keeps the record's own stats, with no scaling or copied attributes.
            if (BattleManager.Instance.bState != BattleManager.BattleState.Battle)
            {
                return null;
            }

            Soldier soldier = Soldier.creatSoldier(roleDataTmp);
            if (soldier == null)
            {
                return null;
            }
            // Position, team, pet flags and lifetime are set exactly as in effectPet, and the
            // final position again replaces this first one.
            soldier.gameObject.SetActive(true);
            soldier.isActive = true;
            soldier.myTrans.position = myRole.myTrans.position + myRole.myTrans.forward * myData.distance;
            soldier.name = myRole.name + "_pet";
            soldier.myTeam = myRole.myTeam;
            soldier.creatRoleUI();
            soldier.isPet = true;
            soldier.myMaster = myRole;
            soldier.petEType = etype;
            soldier.lastTime = lastTime;
            soldier.battleId = myRole.battleId + "_pet";

            if (myRole.myPets == null)
            {
                myRole.myPets = new List<Soldier>();
            }
            myRole.myPets.Add(soldier);
            Vector3 pos;
            // From release() etype is always COPY_SOLDIER, so the mirror branch is skipped and the
            // later trigger and lifetime rules decide placement.
            if (etype == EFFECT_TYPE.PET_SELF)
            {
                pos = myRole.myTrans.position;
                if (myRole.myTeam == 1)
                {
                    pos.x += myData.distance;
                }
                else
                {
                    pos.x -= myData.distance;
                }
                myRole.setAniSpeed(0);
                myRole.setOutStage(true);
                soldier.endCallback = soldier.myMasterBack;
                soldier.isReadBattle = true;
            }
            else if (tType == TRIGGER_TYPE.SELF_DIE)
            {
                pos = myRole.myTrans.position;
                soldier.isReadBattle = true;
            }
            else if (tType == TRIGGER_TYPE.SOMEONE_DIE)
            {
                Vector3 center = BattleManager.Instance.getStageCenter();
                Vector3 dir = (myRole.myTrans.position - center).normalized;
                pos = tmpPos + dir * 0.5f;
            }
            else if (soldier.lastTime > 0)
            {
                pos = myRole.myTrans.position + myRole.getCurForward() * myData.distance;
            }
            else
            {//不是死亡时作用的小兵，则排到队尾
                pos = myRole.myTrans.position + new Vector3(0, 0, -1.1f);
            }
            soldier.myTrans.position = pos;
            if (myRole.myTeam == 1)
                BattleManager.Instance.team1.Add(soldier);
            else
                BattleManager.Instance.curTeam2.Add(soldier);
            RoleBase.allRoleList.Add(soldier);
            soldier.releaseSpecialSkill(TRIGGER_TYPE.SELF_APPEAR);
            // The entry check already requires the Battle state, so this condition is never true
            // here.
            if (BattleManager.Instance.bState != BattleManager.BattleState.Battle && soldier.lastTime > 0)
            {
                soldier.setLaterDead();
            }

            return soldier;
        }
        //被动结算
        public void logic()
        {

        }
        //派遣到战场等待释放
        public void ready()
        {
            // Restarts the stage counter so the next release() call is stage 0, then hands the
            // skill to the role's current-skill queue.
            releaseIndex = 0;
            myRole.addCurSkill(this);
        }
        private void realReleaseChild(RoleBase targetRole)
        {
            // Rage is paid on every child release, so a child reaching three targets pays
            // mpSelfAdd three times.
            BattleManager.Instance.addNuqi(myRole.myTeam, myRole.myData.profession, myData.mpSelfAdd);
            // NONE and MELEE children act at once with stage index 0; TELEPORT and the three
            // projectile types launch toward the target; any other release type grants the rage
            // and does nothing more.
            if (releaseType == RELEASE_TYPE.NONE || releaseType == RELEASE_TYPE.MELEE)
            {//直接效果，不用飞行道具
                effectRole(targetRole, 0, myRole.myTrans.position);
            }
            else if (releaseType == RELEASE_TYPE.TELEPORT)
            {
                Teleport.creatTeleport(this, targetRole);
            }
            else if (releaseType == RELEASE_TYPE.BULLET)
            {
                Bullet.creatBullet(this, targetRole);
            }
            else if (releaseType == RELEASE_TYPE.BULLPORT)
            {
                Bullet.creatBullet(this, targetRole);
            }
            else if (releaseType == RELEASE_TYPE.BULLET_BACK)
            {
                Bullet.creatBullet(this, targetRole);
            }
        }
        public void releaseChild(RoleBase targetRole)
        {
            // The same target as the parent is used, which may be null; effectRole on null only
            // tries the child's type-2 list, which is null for children.
            if (myData.isInheritTarget == SkillData.isInheritTarget_yes)
            {//一样的目标
                realReleaseChild(targetRole);
            }
            else
            {//目标不一样，特殊算法
                // Otherwise the child finds its own candidates from its targetType.
                List<RoleBase> list = findReleaseTarget();
                // SKILL_CHILD searches around the parent's target position (the caster's when
                // there is none), using the caster's facing. Area types without a shape here do
                // nothing.
                if (scopeType == SCOPE_TYPE.SKILL_CHILD && list != null)
                {
                    if (targetRole == null)
                        targetRole = myRole;
                    switch (effectAreaType)
                    {
                        case EFFECT_AREA_TYPE.HALF_CIRCLE:///半圆 上半圆
                            for (int i = 0; i < list.Count; i++)
                            {
                                RoleBase role = list[i];
                                // Shapes are centred on the parent's target but aimed along the
                                // caster's facing.
                                if (CheckCircle(targetRole.myTrans.position, getForward(), role, 90, myData.effectAreaNum[0]))
                                {
                                    realReleaseChild(role);
                                }
                            }
                            break;
                        case EFFECT_AREA_TYPE.CIRCLE:// 整圆  
                            for (int i = 0; i < list.Count; i++)
                            {
                                RoleBase role = list[i];
                                if (CheckCircle(targetRole.myTrans.position, getForward(), role, 180, myData.effectAreaNum[0]))
                                {
                                    realReleaseChild(role);
                                }
                            }
                            break;
                        case EFFECT_AREA_TYPE.RECTANGULAR://矩形
                            break;
                    }
                }
                else if (list != null)
                {
                    // The remaining branches mirror release(): ALL and NONE reach every eligible
                    // candidate, AREA fires at a point ahead, and other scopes take the first
                    // targetNum eligible roles after sorting.
                    if (scopeType == SCOPE_TYPE.ALL || scopeType == SCOPE_TYPE.NONE)
                    {//全体单位
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].isDead)
                            {
                                continue;
                            }
                            if (list[i].noPointTo)
                            {
                                continue;
                            }
                            realReleaseChild(list[i]);
                        }
                    }
                    else if (scopeType == SCOPE_TYPE.AREA)
                    {//范围类技能，不追踪目标直接根据方向释放，效果为落点为效果范围中心点
                        // The caster is first turned to face getCurForward, so the point distance
                        // units ahead follows the current forward; AREA children always teleport,
                        // whatever their release type.
                        myRole.myTrans.LookAt(myRole.myTrans.position + myRole.getCurForward());
                        Vector3 roleTarget = myRole.myTrans.position + myRole.myTrans.forward * myData.distance;
                        Teleport.creatTeleport(this, roleTarget);
                    }
                    else
                    {
                        List<RoleBase> newList = sortReleaseTarget(list);
                        int targetCount = 0;
                        for (int i = 0; i < newList.Count; i++)
                        {
                            if (targetCount < myData.targetNum)
                            {
                                if (newList[i].isDead)
                                {
                                    continue;
                                }
                                if (newList[i].noPointTo)
                                {
                                    continue;
                                }
                                realReleaseChild(newList[i]);
                                targetCount++;
                            }
                        }

                    }
                }
            }
        }

        //释放inheritSkillList1里面的所有技能
        void checkInheritSkillList1()
        {
            // No null check: addInheritSkills must have run on this skill first, or release()
            // fails here.
            for (int n = 0; n < inheritSkillList1.Count; n++)
            {
                // Children get a null target, so those inheriting the target use none and the rest
                // search on their own.
                inheritSkillList1[n].releaseChild(null);//不指定目标
            }
        }
        //释放inheritSkillList2里面的所有技能
        void checkInheritSkillList2(RoleBase role)
        {
            // Children built by addInheritSkill never get their own lists, so this returns quietly
            // for them.
            if (inheritSkillList2 == null)
            {
                return;
            }
            for (int n = 0; n < inheritSkillList2.Count; n++)
            {
                inheritSkillList2[n].releaseChild(role);
            }
        }

        /// <summary>
        /// True when the role is within _dis of pos on the xz plane and the flattened direction to
        /// it is at most _angle degrees from forward. Example: radius 3 and a role 2 units straight
        /// behind give 180 degrees, excluded at 90 and included at 180.
        /// </summary>
        public bool CheckCircle(Vector3 pos, Vector3 forward, RoleBase enemy, float _angle, float _dis)
        {
            if (BattleUtils.v3Distance_xz(enemy.myTrans.position, pos) > _dis)
                return false;
            // A role exactly at pos gives a zero vector, for which Vector3.Angle returns 0, so it
            // always counts as inside.
            Vector3 v = enemy.transform.position - pos; v.y = 0; v = v.normalized;
            float fAngle = Vector3.Angle(forward, v);//计算怪物与buff方向夹角
            if (fAngle > _angle)
                return false;
            return true;

        }
        /// <summary>
        /// These sort comparers return 0 for ties.
        /// </summary>
        private int sortCompare_distanceMin(RoleBase role1, RoleBase role2)
        {
            // Orders nearer roles first on the xz plane from the caster; distances are recomputed
            // on every comparison.
            int re = 0;
            if (BattleUtils.v3Distance_xz(role1.myTrans.position, myRole.myTrans.position) < BattleUtils.v3Distance_xz(role2.myTrans.position, myRole.myTrans.position))
            {
                re = -1;
            }
            else if (BattleUtils.v3Distance_xz(role1.myTrans.position, myRole.myTrans.position) > BattleUtils.v3Distance_xz(role2.myTrans.position, myRole.myTrans.position))
            {
                re = 1;
            }
            return re;
        }
        /// <summary>
        /// Orders farther roles first, the reverse of the comparer above.
        /// </summary>
        private int sortCompare_distanceMax(RoleBase role1, RoleBase role2)
        {
            int re = 0;
            if (BattleUtils.v3Distance_xz(role1.myTrans.position, myRole.myTrans.position) > BattleUtils.v3Distance_xz(role2.myTrans.position, myRole.myTrans.position))
            {
                re = -1;
            }
            else if (BattleUtils.v3Distance_xz(role1.myTrans.position, myRole.myTrans.position) < BattleUtils.v3Distance_xz(role2.myTrans.position, myRole.myTrans.position))
            {
                re = 1;
            }
            return re;
        }
        /// <summary>
        /// Orders lower truncated HP first, so 10.9 and 10.2 compare equal.
        /// </summary>
        private int sortCompare_hpMin(RoleBase role1, RoleBase role2)
        {
            int re = 0;
            if ((int)role1.curHP < (int)role2.curHP)
            {
                re = -1;
            }
            else if ((int)role1.curHP > (int)role2.curHP)
            {
                re = 1;
            }
            return re;
        }
        /// <summary>
        /// Orders higher truncated HP first, again treating 10.9 and 10.2 as equal.
        /// </summary>
        private int sortCompare_hpMax(RoleBase role1, RoleBase role2)
        {
            int re = 0;
            if ((int)role1.curHP > (int)role2.curHP)
            {
                re = -1;
            }
            else if ((int)role1.curHP < (int)role2.curHP)
            {
                re = 1;
            }
            return re;
        }
    }
}
