/*
 * Runs a multi-wave battle scene as a single MonoBehaviour whose instance is published through the
 * static Instance. Start reads the static battleData (filled by initData, or built locally in
 * debug mode), sets up the stage, spawns the player's hero and soldiers plus one enemy list per
 * wave, sorts and places them, then calls newBattle to open wave 0. Each wave moves through Start,
 * Move and Battle: startMove gives every role a target, someBodyMoveEnd counts arrivals, and
 * FixedUpdate waits 20 ticks before calling startBattle. During Battle, FixedUpdate releases
 * queued skills one at a time per team, and checkResults either opens the next wave or calls
 * loseBattle. Per-team rage (nuqi), the pause and speed switches, and battleResults are shared
 * state that BattleLua mirrors to the UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// Awake stores the live instance in the static Instance and OnDestroy clears it, so one battle
    /// scene is expected at a time. The static battleData must already exist when Start runs,
    /// unless isDebug makes Start build it.
    /// </summary>
    public class BattleManager : MonoBehaviour
    {
        /// <summary>
        /// Phase of the current wave. newBattle sets Start, startMove sets Move, startBattle sets
        /// Battle, and winBattle or loseBattle set End. updateSkillList only drains the skill
        /// queues while the state is Battle.
        /// </summary>
        public enum BattleState
        {
            Start,                  //开始战斗
            Move,                   //移动中
            Battle,                 //战斗中
            End                     //结算
        };

        public static string UIPath = "Arts/BattleRes/BattleUI/";

        /// <summary>
        /// Built by initData and cleared by clearData. Start copies numOfBattle, isAutoBattle and
        /// stageBuffs from it, and creatRole reads all role data from it, so it must be set before
        /// the scene starts.
        /// </summary>
        public static BattleData battleData;
        /// <summary>
        /// Receives a damage entry for each spawned role's battleId in creatRole (skipped in
        /// debug), and showBattleResults passes it to Lua together with isWin.
        /// </summary>
        public static BattleResults battleResults;
        /// <summary>
        /// Guard so that only the first winBattle or loseBattle call reports a result. Start resets
        /// it to false after opening the first wave.
        /// </summary>
        public static bool isHaveBattleResult = false;
        /// <summary>
        /// When true, Start instantiates its own UI root and debug battle data, and creatRole and
        /// showBattleResults skip every battleResults call.
        /// </summary>
        public static bool isDebug = false;

        /// <summary>
        /// Copied from battleData in Start. newBattle declares a win once battleIndex reaches this
        /// count.
        /// </summary>
        public int numOfBattle = 0;     //这场有多少波战斗    
        /// <summary>
        /// Stays at -1 until the first newBattle call, which increments it before use, so the first
        /// wave is index 0. curTeam2, curHero2 and the placement getters all index with it.
        /// </summary>
        public int battleIndex = -1;    //当前战斗位置

        /// <summary>
        /// Handed by creatRole to the first big-boss enemy hero through creatBossHP and then set to
        /// null, so later bosses in the same battle receive null.
        /// </summary>
        public static GameObject bossHp;

        public BattleState bState;      //当前战斗状态

        public bool isPause = false;    //暂停
        public bool isSlow = false;     //慢速（一半速度）

        /// <summary>
        /// Created in Awake and set to null in OnDestroy, so it exists only while a battle scene is
        /// alive.
        /// </summary>
        public static System.Random battleRandom;

        public bool isAutoBattle = false;                           //自动战斗模式是否开启
        /// <summary>
        /// Copied from battleData in Start. newBattle calls addBuff on every entry at each wave
        /// start, so this must be a list, even an empty one, and not null.
        /// </summary>
        public List<BattleData.stageBuff> stageBuffs = null;        //战场Buff

        /// <summary>
        /// Stays null when battleData.heroData1 is null, which is why most methods check it before
        /// use.
        /// </summary>
        public Hero hero1;              //主角1

        //技能列表，同一时间只执行一个
        public List<SkillActive> skillList1 = new List<SkillActive>();      //队伍1
        /// <summary>
        /// Both lists are filled by skillListAdd and drained from the front, one skill per
        /// skillListGap ticks, by updateSkillList.
        /// </summary>
        public List<SkillActive> skillList2 = new List<SkillActive>();      //队伍2
        /// <summary>
        /// Number of FixedUpdate ticks between two releases from the same team's queue.
        /// </summary>
        private int skillListGap = 30;

        private float battleDisGap = 11.0f;                          //战场间距

        /// <summary>
        /// Five (x, z) offsets, one per formation slot, looked up by indexInFormation.
        /// formation1.Length counts all 10 floats, so Length / 2 is the 5-row limit used in the
        /// bounds checks. Team 1 offsets grow toward negative x, away from the enemy.
        /// </summary>
        private float[,] formation1 = new float[,] { { 0f, 0f }, { -1.5f, 2.2f }, { -3f, -1.1f }, { -4.5f, 1f }, { -6f, -0.1f } };            //编队1
        /// <summary>
        /// Mirror of formation1 with positive x offsets, applied from the right edge of the wave
        /// (getCurRight), where team 2 lines up.
        /// </summary>
        private float[,] formation2 = new float[,] { { 0f, 0f }, { 1.5f, 2.2f }, { 3f, -1.1f }, { 4.5f, 1f }, { 6f, -0.1f } };                //编队2
        /// <summary>
        /// Base z for every role. Formation z offsets are added to it, and the crowd-centre helpers
        /// default to it.
        /// </summary>
        public float battleZ = 6.0f;                               //战斗z值
        /// <summary>
        /// Gap between team 1's anchor and team 2's anchor in a wave. halfDistanceOfBattle must
        /// stay at half this value for getCurMiddle and getStageCenter to land midway.
        /// </summary>
        private float distanceOfBattle = 12.0f;                     //放置队伍的两点间距
        private float halfDistanceOfBattle = 6.0f;                  //放置队伍的两点间距一半的值

        /// <summary>
        /// Left anchor x of each wave, filled by creatStage from the stage prefab. sortRole,
        /// startMove and the placement getters index it by wave.
        /// </summary>
        private float[] placePointX = new float[3];                 //放置队伍的两点的X轴坐标

        public bool isWin = true;          //胜利失败

        /// <summary>
        /// Two dictionaries: index 0 for team 1 and index 1 for team 2, reached as team - 1. Awake
        /// seeds both with all five Profession keys set to 0.
        /// </summary>
        public List<Dictionary<Profession, int>> nuqi = new List<Dictionary<Profession, int>>();        //怒气值

        /// <summary>
        /// Every role spawned for each team, across all waves. creatRole fills these at the same
        /// time as team1 and team2.
        /// </summary>
        public List<RoleBase> team1All = new List<RoleBase>();     //队伍1（召唤不在前4个位置）
        public List<RoleBase> team2All = new List<RoleBase>();     //队伍2（召唤不在前4个位置）

        /// <summary>
        /// Sorted by sortRole, and each role's position in the sorted list becomes its
        /// indexInFormation. checkResults treats an empty team1 as a loss.
        /// </summary>
        public List<RoleBase> team1 = new List<RoleBase>();     //队伍1（召唤不在前4个位置）
        /// <summary>
        /// One entry per wave, holding null when that wave has no hero, so that hero2[i] always
        /// belongs to the same wave as team2[i].
        /// </summary>
        public List<Hero> hero2 = new List<Hero>();             //存放每组的英雄
        /// <summary>
        /// Fixed at 10 wave slots. creatRole fills the first numOfBattle of them, and loops over
        /// the array stop at the first null slot.
        /// </summary>
        public List<RoleBase>[] team2 = new List<RoleBase>[10];//队伍2（召唤不在前4个位置）

        /// <summary>
        /// Indexes the list directly, so reading it while battleIndex is -1 or past the last wave
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public Hero curHero2
        {
            get
            {
                return hero2[battleIndex];
            }
        }
        /// <summary>
        /// An array read, so battleIndex -1 throws IndexOutOfRangeException. A slot that creatRole
        /// has not filled returns null.
        /// </summary>
        public List<RoleBase> curTeam2
        {
            get
            {
                return team2[battleIndex];
            }
        }
        /// <summary>
        /// Averages the x of the living members of team 1, or of the current wave for any other
        /// team value, and keeps y at 0 and z at battleZ. Example: living roles at x 2 and 4 give
        /// (3, 0, battleZ). An empty or fully dead list returns (0, 0, battleZ).
        /// </summary>
        public Vector3 getMiddleOfCrowd(int team)
        {
            List<RoleBase> list;
            if (team == 1)
                list = team1;
            else
                list = curTeam2;


            Vector3 point = new Vector3(0, 0, battleZ);
            float x = 0;
            int num = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].isDead)
                {
                    continue;
                }

                x += list[i].myTrans.position.x;
                num++;
            }

            if (num == 0)
            {
                return point;
            }
            point.x = x / num;

            return point;
        }
        /// <summary>
        /// Same choice of list as getMiddleOfCrowd, but averages all three axes of the living
        /// members. With nobody alive the result is (0, 0, battleZ), so the z value jumps when the
        /// last member dies.
        /// </summary>
        public Vector3 getCenterOfCrowd(int team)
        {
            List<RoleBase> list;
            if (team == 1)
                list = team1;
            else
                list = curTeam2;

            Vector3 point = new Vector3(0, 0, battleZ);

            float x = 0;
            float y = 0;
            float z = 0;

            int num = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].isDead)
                {
                    continue;
                }

                x += list[i].myTrans.position.x;
                y += list[i].myTrans.position.y;
                z += list[i].myTrans.position.z;
                num++;
            }

            if (num != 0)
            {
                point.x = x / num;
                point.y = y / num;
                point.z = z / num;
            }

            return point;
        }

        public float getCurLeft()
        {
            // placePointX has 3 entries, so these field getters only work for waves 0 to 2.
            return placePointX[battleIndex];
        }
        /// <summary>
        /// Team 2's line for the current wave. Example with the default anchors in wave 1: 0 + 12 =
        /// 12.
        /// </summary>
        public float getCurRight()
        {
            return placePointX[battleIndex] + distanceOfBattle;
        }
        /// <summary>
        /// Midpoint between the two anchors. Example with the default anchors in wave 0: -11 + 6 =
        /// -5.
        /// </summary>
        public float getCurMiddle()
        {
            return placePointX[battleIndex] + halfDistanceOfBattle;
        }
        /// <summary>
        /// Same x as getCurMiddle, placed at ground height and at battleZ.
        /// </summary>
        public Vector3 getStageCenter()
        {
            return new Vector3(placePointX[battleIndex] + halfDistanceOfBattle, 0, battleZ);
        }

        /// <summary>
        /// Changes only the player hero's auto-skill flag. isAutoBattle and the enemy heroes are
        /// left untouched.
        /// </summary>
        public void setAutoPlayer(bool b)
        {
            if (hero1 != null)
            {
                hero1.isAutoUseSkill = b;
            }
        }

        /// <summary>
        /// Written in Awake and cleared in OnDestroy. Callers get null outside a live battle scene.
        /// </summary>
        private static BattleManager instance;
        public static BattleManager Instance
        {
            get { return instance; }
        }

        public static UIPanel battleUIPanel;
        public static Camera battleUICamera;
        /// <summary>
        /// Called from Start with the root5/PanelCity panel and the root5/Camera camera.
        /// </summary>
        private static void setBattleUIPanel(UIPanel p, Camera c)
        {
            battleUIPanel = p;
            battleUICamera = c;
        }

        public bool is2X = false;
        public bool isPauseAll = false;

        /// <summary>
        /// Counts FixedUpdate ticks while isReadyBattle is true. FixedUpdate calls startBattle at
        /// 20 and then resets it.
        /// </summary>
        private int readyBattleCount = 0;
        /// <summary>
        /// Set by someBodyMoveEnd once arrivals reach the size of RoleBase.allRoleList, and cleared
        /// by FixedUpdate when the countdown ends.
        /// </summary>
        private bool isReadyBattle = false;
		/// <summary>
		/// The stage prefab's optional Boss_point child. Start moves big-boss heroes there when it
		/// exists.
		/// </summary>
		private Transform bossPoint;
        private Transform cameraPoint;
        /// <summary>
        /// One BossTx component is added for each Animator under Boss_tx_point. Stays null when the
        /// stage has no such child, and newBattle plays all of them at each wave start.
        /// </summary>
        private List<BossTx> bossTxs;
        /// <summary>
        /// Must run before the battle scene's Start. It builds BattleData from the Lua table, then
        /// initialises the results with the source mode, stage id and extra data just read.
        /// </summary>
        public static void initData(LuaInterface.LuaTable data)
        {
            battleData = new BattleData();
            battleData.init(data);
            battleResults = new BattleResults();
            battleResults.init(battleData.sourceMode, battleData.stageId, battleData.otherData);
        }
        /// <summary>
        /// Start reads battleData, so a non-debug battle scene needs initData to run again before
        /// it starts.
        /// </summary>
        public static void clearData()
        {
            battleData = null;
            battleResults = null;
        }

        //---角色id---//
        public static string getRoleTableNameById(string id)
        {
            // Chooses the table by the first letter of the id: S gives soldier, H gives hero, M
            // gives monster, and any other start gives string.Empty. A null id throws.
            string tableName = string.Empty;
            if (id.StartsWith("S"))
            {
                tableName = "soldier";
            }
            else if (id.StartsWith("H"))
            {
                tableName = "hero";
            }
            else if (id.StartsWith("M"))
            {
                tableName = "monster";
            }

            return tableName;
        }

        //---技能列表，按先到先执行原则---//
        public void skillListAdd(SkillActive skill, int teamId)
        {
            // Queues only AUTOMATED and START skills and drops every other trigger type. teamId 1
            // goes to skillList1, and every other value goes to skillList2.
            if (skill.triggerType==SkillActive.TRIGGER_TYPE.AUTOMATED || skill.triggerType==SkillActive.TRIGGER_TYPE.START)
            {
                if (teamId == 1)
                {
                    skillList1.Add(skill);
                }
                else
                {
                    skillList2.Add(skill);
                }
            }
            
             
        }

        //---向量相等---//
        public static bool isEqualV3Zero(Vector3 v)
        {
            // Squared-length test, so a vector counts as zero when its length is below the square
            // root of 0.05, about 0.224.
            return v.sqrMagnitude < 0.05f;
        }

        public static bool isClose(Vector3 v1, Vector3 v2)
        {
            // startMove uses this to count roles that already stand on their target as arrived at
            // once.
            return BattleUtils.v3Distance_xz(v1, v2) < 0.01f;
        }

        //游戏加速
        public float timeScale = 1.0f;
        /// <summary>
        /// Set by setSlow to (int)(1 / timeScale): 1 at normal speed and 2 at half speed.
        /// </summary>
        public int timeCount = 1;       //skillListGap加速后，技能列表的执行间隔    1/timeScale
        /// <summary>
        /// Both counters start at 45, above skillListGap's 30, so the first skill queued in a wave
        /// fires on the first Battle tick. clearBattle restores them to 45 for each wave.
        /// </summary>
        private int fixUpdateCount1 = 45;
        private int fixUpdateCount2 = 45;

        /// <summary>
        /// Also changes Unity's global Time.timeScale, and that lowers how often FixedUpdate runs
        /// per real second, so the skill-queue gap and the 20-tick ready countdown stretch too.
        /// </summary>
        public void setSlow(bool b)
        {
            if (b)
            {
                timeScale = 0.5f;
                UnityEngine.Time.timeScale = 0.5f;
            }
            else
            {
                timeScale = 1.0f;
                UnityEngine.Time.timeScale = 1.0f;
            }

            timeCount = (int)(1.0f / timeScale);
            isSlow = b;
        }

        /// <summary>
        /// Flips only isPause. FixedUpdate then skips the skill queue and the ready countdown,
        /// while Time.timeScale and animation speeds stay unchanged.
        /// </summary>
        public void setPause0(bool b)
        {
            isPause = b;
        }
        /// <summary>
        /// Freezes the whole game through Time.timeScale 0 and pauses the camera shake. Resuming
        /// sets Time.timeScale to 1 whatever isSlow holds.
        /// </summary>
        public void setPause(bool b)
        {
            if (b)
            {
                UnityEngine.Time.timeScale = 0;
            }
            else
            {
                UnityEngine.Time.timeScale = 1;
            }

            isPause = b;
            BattleCamera.Instance.pauseShake(b);
        }
        /// <summary>
        /// Pauses by setting the animation speed of team 1, the current wave and both shadow
        /// attendants to 0, and by stopping teleports and the Lua timer, without touching
        /// Time.timeScale. It returns at once before the first wave, because curTeam2 cannot be
        /// read while battleIndex is -1.
        /// </summary>
        public void setPause2(bool b)
        {
            if (battleIndex < 0)
            {
                return;
            }
            if (b)
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(0f);
                }

                if (curTeam2 != null)
                {
                    for (int i = 0; i < curTeam2.Count; i++)
                    {
                        curTeam2[i].setAniSpeed(0f);
                    }
                }
                if (hero1 != null && hero1.shadowAttendant != null)
                {
                    hero1.shadowAttendant.setAniSpeed(0f);
                }
                if (curHero2 != null && curHero2.shadowAttendant != null)
                {
                    curHero2.shadowAttendant.setAniSpeed(0f);
                }
            }
            else
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(1f);
                }

                for (int i = 0; i < curTeam2.Count; i++)
                {
                    curTeam2[i].setAniSpeed(1f);
                }
                if (hero1 != null && hero1.shadowAttendant != null)
                {
                    hero1.shadowAttendant.setAniSpeed(1f);
                }
                if (curHero2 != null && curHero2.shadowAttendant != null)
                {
                    curHero2.shadowAttendant.setAniSpeed(1f);
                }
            }
            Teleport.pauseAllTeleport(b);
            BattleLua.setTimeStart(!b);
            isPause = b;
        }

        /// <summary>
        /// Sets animation speed to 2 or 1 on team 1 and on the enemies of every created wave,
        /// including later waves, stopping at the first empty team2 slot. Only animation speed
        /// changes; Time.timeScale does not.
        /// </summary>
        public void set2X(bool b)
        {
            if (b)
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(2f);
                }
                for (int i = 0; i < team2.Length; i++)
                {
                    if (team2[i] == null)
                    {
                        break;
                    }

                    for (int j = 0; j < team2[i].Count; j++)
                    {
                        team2[i][j].setAniSpeed(2f);
                    }
                }
            }
            else
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(1f);
                }
                for (int i = 0; i < team2.Length; i++)
                {
                    if (team2[i] == null)
                    {
                        break;
                    }

                    for (int j = 0; j < team2[i].Count; j++)
                    {
                        team2[i][j].setAniSpeed(1f);
                    }
                }
            }

            is2X = b;
        }



        /// <summary>
        /// Like setPause2 but leaves shadow attendants and the Lua timer alone. curTeam2 is read
        /// without a null check here, so battleIndex has to point at a created wave.
        /// </summary>
        public void pauseAll(bool b)
        {
            if (b)
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(0f);
                }

                for (int i = 0; i < curTeam2.Count; i++)
                {
                    curTeam2[i].setAniSpeed(0);
                }
            }
            else
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    team1[i].setAniSpeed(1f);
                }

                for (int i = 0; i < curTeam2.Count; i++)
                {
                    curTeam2[i].setAniSpeed(1);
                }
            }
            Teleport.pauseAllTeleport(b);

            isPause = b;
        }

        /// <summary>
        /// Same as pauseAll, except roles whose isHero1 flag is set keep animating, and curTeam2 is
        /// checked for null first.
        /// </summary>
        public void pauseAllExceptHero(bool b)
        {
            if (b)
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    if(team1[i].isHero1)
                    {
                        continue;
                    }
                    team1[i].setAniSpeed(0f);
                }

                if (curTeam2 != null)
                {
                    for (int i = 0; i < curTeam2.Count; i++)
                    {
                        curTeam2[i].setAniSpeed(0);
                    }
                }
            }
            else
            {
                for (int i = 0; i < team1.Count; i++)
                {
                    if(team1[i].isHero1)
                    {
                        continue;
                    }
                    team1[i].setAniSpeed(1f);
                }

                if (curTeam2 != null)
                {
                    for (int i = 0; i < curTeam2.Count; i++)
                    {
                        curTeam2[i].setAniSpeed(1);
                    }
                }
            }
            Teleport.pauseAllTeleport(b);

            isPause = b;
        }

        //---怒气值---//
        public void clearNuqi(int team)
        {
            // Resets only type1 to type3. The type_all and type_null entries are not touched.
            clearNuqi(team, Profession.type1);
            clearNuqi(team, Profession.type2);
            clearNuqi(team, Profession.type3);
        }
        /// <summary>
        /// team 1 maps to nuqi[0] and team 2 to nuqi[1]. Any other team value is outside the list
        /// and throws.
        /// </summary>
        public void clearNuqi(int team, Profession p)
        {
            Instance.nuqi[team - 1][p] = 0;
        }
        /// <summary>
        /// type_null is ignored. type_all adds num to each of type1, type2 and type3, not to a
        /// type_all entry. Only team 1 changes are pushed to BattleLua, and only they re-check the
        /// hero's skill buttons. Example: team 1 holding 5/0/0 gets type_all 10 and ends at
        /// 15/10/10, with three setCurNuqi calls.
        /// </summary>
        public void addNuqi(int team, Profession p, int num)
        {
            if (p == Profession.type_null)
                return;

            if (p == Profession.type_all)
            {
                nuqi[team - 1][Profession.type1] += num;
                nuqi[team - 1][Profession.type2] += num;
                nuqi[team - 1][Profession.type3] += num;

                if (team == 1)
                {
                    BattleLua.setCurNuqi(1, nuqi[0][Profession.type1]);
                    BattleLua.setCurNuqi(2, nuqi[0][Profession.type2]);
                    BattleLua.setCurNuqi(3, nuqi[0][Profession.type3]);

                    checkHero1CanUseSkill();
                }
            }
            else
            {
                nuqi[team - 1][p] += num;

                if (team == 1)
                {
                    BattleLua.setCurNuqi((int)p, nuqi[0][p]);

                    checkHero1CanUseSkill();
                }
            }
        }
        /// <summary>
        /// Enables skill slot i when team 1's rage for that skill's powerType is at least powerNum
        /// and hero1.canUseSkill agrees. Example: powerNum 50 with 40 rage disables the slot.
        /// Because Awake seeds every Profession key, the lookup cannot miss.
        /// </summary>
        public void checkHero1CanUseSkill()
        {
            if (hero1 == null)
            {
                return;
            }

            for (int i = 0; i < hero1.skillHeroActiveArray.Count; i++)
            {
                SkillActiveHero sha = hero1.skillHeroActiveArray[i];
                if (sha.powerNum <= nuqi[0][sha.powerType] && hero1.canUseSkill(sha))
                {
                    BattleLua.setSkillCanUse(i, true);
                }
                else
                {
                    BattleLua.setSkillCanUse(i, false);
                }
            }
        }

        /// <summary>
        /// Unity runs Awake before Start, so Instance, battleRandom and the rage tables are ready
        /// before creatRole and newBattle use them. Seeding every key with 0 lets addNuqi use +=
        /// without a missing-key exception.
        /// </summary>
        void Awake()
        {
            instance = this;
            battleRandom = new System.Random();

            Dictionary<Profession, int> dic = new Dictionary<Profession, int>();
            dic.Add(Profession.type_all, 0);
            dic.Add(Profession.type_null, 0);
            dic.Add(Profession.type1, 0);
            dic.Add(Profession.type2, 0);
            dic.Add(Profession.type3, 0);
            nuqi.Add(dic);
            Dictionary<Profession, int> dic2 = new Dictionary<Profession, int>();
            dic2.Add(Profession.type_all, 0);
            dic2.Add(Profession.type_null, 0);
            dic2.Add(Profession.type1, 0);
            dic2.Add(Profession.type2, 0);
            dic2.Add(Profession.type3, 0);
            nuqi.Add(dic2);
        }

        /// <summary>
        /// Order matters: the UI panel is looked up first, creatStage fills placePointX and
        /// bossPoint, creatRole spawns and places the roles, the hero UI is set up, and newBattle
        /// then opens wave 0.
        /// </summary>
        void Start()
        {
            // Debug mode creates a UI root named root5 so the Find calls below succeed. BattleType
            // 1 uses debugInit, and any other value uses debugBossInit.
            if (isDebug)
            {
                GameObject root = Engine.AssetLoader.Instance.loadAsset("Arts/UIRoot/UIRoot.prefab") as GameObject;
                GameObject g = GameObject.Instantiate(root) as GameObject;
                g.name = "root5";

                battleData = new BattleData();
                if (BattleDebugData.BattleType == 1)
                {
                    battleData.debugInit();
                }
                else
                {
                    battleData.debugBossInit();
                }
            }

            // Needs objects at root5/PanelCity and root5/Camera. If GameObject.Find returns null,
            // the GetComponent call throws.
            setBattleUIPanel(GameObject.Find("root5/PanelCity").GetComponent<UIPanel>(), GameObject.Find("root5/Camera").GetComponent<Camera>());

            // Reset so that the first newBattle increments it to 0.
            battleIndex = -1;

            numOfBattle = battleData.numOfBattle;
            isAutoBattle = battleData.isAutoBattle;
            stageBuffs = battleData.stageBuffs;

            // creatStage must run first because sortRole, called at the end of creatRole, places
            // roles from placePointX, and the boss move below needs bossPoint.
            creatStage();
            creatRole();
            if (hero1 != null)
            {
                hero1.isHero1 = true;

                // Registers each hero skill's id, rage type and cost with the UI and starts every
                // slot disabled. addNuqi and checkHero1CanUseSkill enable slots as rage builds up.
                for (int i = 0; i < hero1.skillHeroActiveArray.Count; i++)
                {
                    SkillActiveHero sha = hero1.skillHeroActiveArray[i];
                    BattleLua.setSkillNeedNuqi(i, sha.Id, (int)sha.powerType, sha.powerNum);
                    BattleLua.setSkillCanUse(i, false);
                }

                BattleLua.setSkillIcon(0, hero1.myData.skillIcon1);
                BattleLua.setSkillIcon(1, hero1.myData.skillIcon2);
                BattleLua.setSkillIcon(2, hero1.myData.skillIcon3);
            }

            // Marks every enemy hero and moves big bosses onto the stage's Boss_point, overriding
            // the slot that sortRole gave them. startMove later keeps a big boss where it stands.
            for (int i = 0; i < hero2.Count; i++)
            {
                if (hero2[i] != null)
                {
                    hero2[i].isHero2 = true;
                    if (hero2[i].isBigBoss())
                    {
                        if (bossPoint != null)
                        {
                            hero2[i].transform.position = bossPoint.position;
                        }
                    }
                }
            }

            // The rage display starts at 0, and newBattle then adds each hero's mpInit through
            // addNuqi.
            BattleLua.setCurNuqi(1, 0);
            BattleLua.setCurNuqi(2, 0);
            BattleLua.setCurNuqi(3, 0);

            BattleLua.setAutoType(isAutoBattle);

            newBattle();

            // Cleared last, after newBattle has already opened the first wave.
            isHaveBattleResult = false;
        }

        /// <summary>
        /// Clears the statics and the shared role, teleport and drop-box lists so the next battle
        /// scene starts empty. battleData and battleResults are cleared separately by clearData.
        /// </summary>
        void OnDestroy()
        {
            battleRandom = null;
            instance = null;
            battleUIPanel = null;
            battleUICamera = null;
            RoleBase.allRoleList.Clear();
            Teleport.TeleportArray.Clear();
            DropBox.boxes.Clear();
        }

        void Update()
        {
            
        }
        //每fixUpdateCount=第skillListIndex个动作执行
        private void updateSkillList()
        {
            // Each team has its own tick counter, and a counter only advances while its queue
            // holds skills. Trace with gap 30: a release sets the counter to 0 and the ++ makes it
            // 1, so the next release happens 30 ticks later. A counter left below 30 when a queue
            // empties makes the next queued skill wait for the rest of the gap.
            if (bState == BattleState.Battle)
            {
                if (skillList1.Count > 0)
                {
                    if (fixUpdateCount1 >= skillListGap)
                    {
                        fixUpdateCount1 = 0;
                        {
                            SkillActive skill = skillList1[0];
                            skill.ready();
                            skillList1.RemoveAt(0);
                        }
                    }

                    fixUpdateCount1++;
                }

                if (skillList2.Count > 0)
                {
                    if (fixUpdateCount2 >= skillListGap)
                    {
                        fixUpdateCount2 = 0;
                        {
                            SkillActive skill = skillList2[0];
                            skill.ready();
                            skillList2.RemoveAt(0);
                        }
                    }

                    fixUpdateCount2++;
                }
            }
        }
        /// <summary>
        /// Everything stops while isPause is set. Otherwise the skill queues are served first, then
        /// the countdown that calls startBattle 20 ticks after every role reported arrival.
        /// </summary>
        private void FixedUpdate()
        {
            if (isPause)
                return;

            updateSkillList();

            if (isReadyBattle)
            {
                readyBattleCount++;
                if (readyBattleCount >= 20)
                {
                    startBattle();
                    readyBattleCount = 0;
                    isReadyBattle = false;
                }
            }
        }

        void initDatas()
        {
        }

        /// <summary>
        /// Applies lighting first. Fog settings apply only when isFog is set, while trilight
        /// ambient colours from battleData are always applied.
        /// </summary>
        private void creatStage()
        {
            //设置摄像机
            RenderSettings.fog = battleData.isFog;
            if (battleData.isFog)
            {
                RenderSettings.fogMode = FogMode.Linear;
                RenderSettings.fogColor = battleData.fogColor;
                RenderSettings.fogStartDistance = battleData.startDistance;
                RenderSettings.fogEndDistance = battleData.endDistance;
            }

            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientSkyColor = battleData.skyColor;
            RenderSettings.ambientEquatorColor = battleData.equatorColor;
            RenderSettings.ambientGroundColor = battleData.groundColor;

            // Loads an optional camera prefab from Resources under ScenePrefabs/. In debug mode a
            // BattleGUI component is also added to BattleCamera.Instance's object.
            if (!string.IsNullOrEmpty(battleData.cameraPref))
            {
                //新摄像机（次世代特效）
                GameObject p = Resources.Load<GameObject>("ScenePrefabs/" + battleData.cameraPref);

                if (p != null)
                {
                    GameObject go = (GameObject)GameObject.Instantiate(p);

                    if (isDebug)
                    {
                        BattleCamera.Instance.gameObject.AddComponent<BattleGUI>();
                    }
                }
            }

            if (!string.IsNullOrEmpty(battleData.stagePath))
            {
                GameObject stagePrefab = Engine.AssetLoader.Instance.loadAsset("Arts/BattleRes/Stages/" + battleData.stagePath + ".prefab") as GameObject;
                if (stagePrefab != null)
                {
                    GameObject go = (GameObject)GameObject.Instantiate(stagePrefab);

                    //添加战场
                    for (int i = 0; i < placePointX.Length; i++)
                    {
                        // Mass_point1 to Mass_point3 give each wave's left anchor. A missing child
                        // falls back to -11 + i * 11, giving -11, 0 and 11 for waves 0, 1 and 2.
                        Transform t = go.transform.FindChild("Mass_point" + (i + 1));
                        if (t != null)
                        {
                            placePointX[i] = t.position.x;
                        }
                        else
                        {
                            placePointX[i] = -11 + i * 11;
                        }
                    }

                    // FindChild looks for the named child directly under the stage root and
                    // returns null when it is absent. Later code checks each of these for null.
                    bossPoint = go.transform.FindChild("Boss_point");
                    cameraPoint = go.transform.FindChild("Camera_point");

                    Transform bossTxPoint = go.transform.FindChild("Boss_tx_point");
                    if (bossTxPoint != null)
                    {
                        Animator[] anis = bossTxPoint.GetComponentsInChildren<Animator>();
                        bossTxs = new List<BossTx>();

                        for(int i = 0; i < anis.Length; i++)
                        {
                            bossTxs.Add(anis[i].gameObject.AddComponent<BossTx>());
                        }
                    }

                    // Places the camera at Camera_point if the stage has one. Otherwise it keeps y
                    // and z and centres x on wave 0: placePointX[0] + 6.
                    if(BattleCamera.Instance!=null)
                    {
                        if(cameraPoint!=null)
                        {
                            BattleCamera.Instance.transform.position = cameraPoint.position;
                        }
                        else
                        {
                            Vector3 camV3 = BattleCamera.Instance.transform.position;
                            camV3.x = placePointX[0] + halfDistanceOfBattle;
                            BattleCamera.Instance.transform.position = camV3;
                        }
                    }
                }
            }

            // The skybox and the scene music are both optional and are skipped when their names
            // are empty.
            if (!string.IsNullOrEmpty(battleData.skyBoxMat))
            {
                Material mat = Engine.AssetLoader.Instance.loadAsset("Arts/Skybox/Res/Materials/" + battleData.skyBoxMat + ".mat", typeof(Material)) as Material;

                if (mat != null)
                {
                    RenderSettings.skybox = mat;
                }
            }

            if (!string.IsNullOrEmpty(battleData.sceneAudio))
            {
                AudioPlayer.PlayMusic(battleData.sceneAudio);
            }
        }

        /// <summary>
        /// Team 1 roles are activated here, while enemies stay inactive until newBattle opens their
        /// wave. Every battleId is used as a key with Dictionary.Add in the results, so a repeated
        /// id throws.
        /// </summary>
        void creatRole()
        {
            BattleData.BattleRoleData d1 = battleData.heroData1;
            if (d1 != null)
            {
                hero1 = Hero.creatHero(d1);
                hero1.myTeam = 1;
                hero1.name = "hero";
                hero1.gameObject.SetActive(true);
                hero1.isActive = true;
                hero1.creatRoleUI();
                hero1.creatCircle();
                if (isAutoBattle)
                {
                    hero1.isAutoUseSkill = true;
                }
                else
                {
                    hero1.isAutoUseSkill = false;
                }

                team1.Add(hero1);
                team1All.Add(hero1);
                // Unique key for the player hero's damage total in outputNumDic1.
                hero1.battleId = Hero.battleIdStart + hero1.myData.ID;
                if (!isDebug)
                {
                    battleResults.outputNumDic1.Add(hero1.battleId, 0);//输出伤害
                }
                hero1.creatAttendant();
            }

            // A soldier whose creatSoldier call returns null is skipped, but the index i still
            // counts it, so names and battleIds keep their data position.
            for (int i = 0; i < battleData.teamData1.Count; i++)
            {
                BattleData.BattleRoleData sd1 = battleData.teamData1[i];
                Soldier s1 = Soldier.creatSoldier(sd1);
                if(s1==null)
                {
                    continue;
                }

                float px = 0;
                float pz = 0;
                if (i < formation1.Length / 2)
                {
                    px = formation1[i, 0];
                    pz = formation1[i, 1];
                }

                s1.myTeam = 1;

                s1.name = "role_" + i.ToString();
                s1.gameObject.SetActive(true);
                s1.isActive = true;
                s1.creatRoleUI();
                team1.Add(s1);
                team1All.Add(s1);
                // Built from the data ID and the data index i, so soldiers that share an ID still
                // get distinct damage keys.
                s1.battleId = s1.myData.ID + 0 + i;

                if (!isDebug)
                {
                    battleResults.outputNumDic1.Add(s1.battleId, 0);//输出伤害
                }
            }
			
			// Builds one enemy list per wave. hero2 receives null for a wave without a hero so its
			// indices stay aligned with team2.
			for (int i = 0; i < numOfBattle; i++)
            {
                team2[i] = new List<RoleBase>();
                BattleData.BattleRoleData d2 = battleData.heroData2Arr[i];
                if (d2 != null)
                {
                    Hero hero2 = Hero.creatHero(d2);
                    hero2.myTeam = 2;
                    hero2.name = "hero_" + i;
                    // A big boss gets the shared boss HP bar instead of the role UI and circle
                    // that other enemy heroes receive.
                    if (hero2.isBigBoss())
                    {
                        hero2.creatBossHP(bossHp);
                        bossHp = null;
                    }
                    else
                    {
                        hero2.creatRoleUI();
                        hero2.creatCircle();
                    }
                    hero2.isAutoUseSkill = true;
                    this.hero2.Add(hero2);
                    team2[i].Add(hero2);
                    team2All.Add(hero2);
                    // The wave index times 10 is folded into the key because every wave has its
                    // own dictionary in outputNumDic2Arr.
                    hero2.battleId = Hero.battleIdStart + hero2.myData.ID + i * 10 + 0;
                    hero2.myDrops = d2.myDrops;

                    if (!isDebug)
                    {
                        battleResults.outputNumDic2Arr[i].Add(hero2.battleId, 0);//输出伤害
                    }
                }
                else
                {
                    this.hero2.Add(null);
                }

                //---创建小兵---//
                for (int j = 0; j < battleData.teamData2Arr[i].Count; j++)
                {
                    BattleData.BattleRoleData sd2 = battleData.teamData2Arr[i][j];
                    Soldier s2 = Soldier.creatSoldier(sd2);

                    if(s2==null)
                    {
                        continue;
                    }

                    float px = 0;
                    float pz = 0;
                    if (j < formation2.Length / 2)
                    {
                        px = formation2[j, 0];
                        pz = formation2[j, 1];
                    }

                    s2.myTeam = 2;

                    s2.name = "enemy_" + i + "_" + j;
                    s2.creatRoleUI();
                    // In a wave without a hero, only the last soldier entry in the data gets a
                    // circle.
                    if (this.hero2[i] == null && j == battleData.teamData2Arr[i].Count - 1)
                    {
                        s2.creatCircle();
                    }
                    team2[i].Add(s2);
                    team2All.Add(s2);
                    // Wave index times 10 plus the slot index j. Example: wave 1, slot 2 adds 12
                    // to the data ID.
                    s2.battleId = s2.myData.ID + i * 10 + j;
                    s2.bigHeadIndex = sd2.bigHeadIndex;
                    s2.myDrops = sd2.myDrops;

                    if (!isDebug)
                    {
                        battleResults.outputNumDic2Arr[i].Add(s2.battleId, 0);//输出伤害
                        battleResults.setBigHeadId(s2.battleId);
                    }
                }



            }

            //---按位置排序---//
            sortRole();
        }
        /// <summary>
        /// Sorts team 1 and each created wave, then makes each role's place in the sorted list its
        /// indexInFormation and puts it on the ground. Team 1 starts at wave 0's anchor, and wave
        /// i's enemies start at their own wave's right edge, already in position.
        /// </summary>
        private void sortRole()
        {
            team1.Sort(sortCompare);

            for (int i = 0; i < this.team2.Length; i++)
            {
                if (team2[i] == null)
                {
                    break;
                }

                team2[i].Sort(sortCompare);


            }

            for (int i = 0; i < team1.Count; i++)
            {
                team1[i].indexInFormation = i;

                // Roles past the five formation slots stand at offset 0, as in creatRole.
                float px = 0;
                float pz = 0;
                if (i < formation1.Length / 2)
                {
                    px = formation1[i, 0];
                    pz = formation1[i, 1];
                }
                // Example with the default anchors, slot 1: x = -11 - 1.5 = -12.5 and z = 6 + 2.2
                // = 8.2.
                team1[i].myTrans.position = new Vector3(placePointX[0] + px, 0, battleZ + pz);
            }

            for (int i = 0; i < this.team2.Length; i++)
            {
                if (team2[i] == null)
                {
                    break;
                }

                for (int j = 0; j < team2[i].Count; j++)
                {
                    team2[i][j].indexInFormation = j;

                    float px = 0;
                    float pz = 0;
                    if (j < formation2.Length / 2)
                    {
                        px = formation2[j, 0];
                        pz = formation2[j, 1];
                    }
                    // Example with the default anchors, wave 1, slot 1: x = 0 + 12 + 1.5 = 13.5
                    // and z = 8.2.
                    team2[i][j].myTrans.position = new Vector3(placePointX[i] + distanceOfBattle + px, 0, battleZ + pz);


                }
            }


        }

        /// <summary>
        /// Sorts ascending by location. Roles sharing a location are ordered by string.Compare on
        /// their IDs, which uses culture-sensitive comparison.
        /// </summary>
        private int sortCompare(RoleBase role1, RoleBase role2)
        {
            if (role1.myData.location < role2.myData.location)
            {
                return -1;
            }
            if (role1.myData.location > role2.myData.location)
            {
                return 1;
            }

            // Returns 0 only when location and ID are both equal.
            return string.Compare(role1.myData.ID, role2.myData.ID);
        }

        /// <summary>
        /// Resets the arrival count, then gives every team 1 role and every role of the current
        /// wave a moveTo target. Roles already on their target are reported as arrived at once.
        /// </summary>
        private void startMove()
        {
            bState = BattleState.Move;
            moveCount = 0;

            //---队伍1---//
            for (int i = 0; i < team1.Count; i++)
            {
                RoleBase r1 = team1[i];
                float pointX = 0;
                float pointZ = 0;

                // A negative indexInFormation makes the role follow its master: it takes the
                // master's moveTo as it stands right now, 1.1 units lower in z. Without a master
                // it keeps its old target.
                if (r1.indexInFormation < 0)
                {
                    if (r1.myMaster != null)
                    {
                        r1.moveTo = r1.myMaster.moveTo + new Vector3(0, 0, -1.1f);
                    }
                }
                else if (r1.indexInFormation < this.formation1.Length / 2)
                {
                    pointX = formation1[r1.indexInFormation, 0];
                    pointZ = formation1[r1.indexInFormation, 1];
                    // Example in wave 1 with the default anchors, slot 2: (0 - 3, 0, 6 - 1.1) =
                    // (-3, 0, 4.9).
                    r1.moveTo = new Vector3(getCurLeft() + pointX, 0, battleZ + pointZ);

                }
                else
                {
                    // Roles past the five formation slots line up at offset 0.
                    r1.moveTo = new Vector3(getCurLeft(), 0, battleZ);
                }

                // Without this call a role already standing on its target would never be counted,
                // and the wave could not start.
                if (isClose(r1.myTrans.position, r1.moveTo))
                {
                    someBodyMoveEnd(r1);
                }

                r1.isReadBattle = false;
            }

            //---队伍2（召唤不在前4个位置）---//
            for (int i = 0; i < this.team2[this.battleIndex].Count; i++)
            {
                RoleBase r2 = team2[this.battleIndex][i];
                float pointX = 0;
                float pointZ = 0;

                if (r2.indexInFormation < 0)
                {
                    if (r2.myMaster != null)
                    {
                        r2.moveTo = r2.myMaster.moveTo + new Vector3(0, 0, -1.1f);
                    }
                }
                else if (r2.indexInFormation < this.formation2.Length / 2)
                {
                    if (r2.isBigBoss())
                    {
                        r2.moveTo = r2.myTrans.position;
                    }
                    else
                    {
                        pointX = formation2[r2.indexInFormation, 0];
                        pointZ = formation2[r2.indexInFormation, 1];
                        r2.moveTo = new Vector3(getCurRight() + pointX, 0, battleZ + pointZ);
                    }
                }
                else
                {
                    r2.moveTo = new Vector3(getCurRight(), 0, battleZ);
                }

                if (isClose(r2.myTrans.position, r2.moveTo))
                {
                    someBodyMoveEnd(r2);
                }


                // Big bosses keep their current position as the target, so they are marked ready
                // for battle right away and were already counted by the isClose check above.
                if (r2.isBigBoss())
                {
                    r2.isReadBattle = true;
                }
                else
                {
                    r2.isReadBattle = false;
                }

            }

            // Shadow attendants follow their hero's new target, 1.66 units ahead of the player
            // hero or 1.67 behind the enemy hero on x.
            if (hero1 != null && Hero.isShadowMaster(hero1))
            {
                hero1.shadowAttendant.moveTo = hero1.moveTo + new Vector3(1.66f, 0, 0);
                hero1.shadowAttendant.isReadBattle = false;
            }

            if (curHero2 != null && Hero.isShadowMaster(curHero2))
            {
                curHero2.shadowAttendant.moveTo = curHero2.moveTo - new Vector3(1.67f, 0, 0);
                curHero2.shadowAttendant.isReadBattle = false;
            }
        }

        /// <summary>
        /// Arrivals counted by someBodyMoveEnd. startMove resets it for each wave.
        /// </summary>
        public int moveCount = 0;
        public int fangsheCount = 0;
        /// <summary>
        /// A role with isStartAct set plays its entrance first: ToFangshe for a shadow master,
        /// ToStartAct otherwise. It is counted only when someBodyFangsheEnd or someBodyStartActEnd
        /// clears the flag and calls back here.
        /// </summary>
        public void someBodyMoveEnd(RoleBase role)
        {
            if (role.isStartAct)
            {
                if(Hero.isShadowMaster(role))
                    role.SetTransition(Transition.ToFangshe);
                else
                    role.SetTransition(Transition.ToStartAct);
            }
            else
            {
                moveCount++;
            }

            // Compared with allRoleList, which newBattle refreshes before startMove. Example: with
            // 7 roles listed, the 7th counted arrival starts the ready countdown.
            if (moveCount >= RoleBase.allRoleList.Count)
            {
                isReadyBattle = true;
            }
        }
        /// <summary>
        /// Clears the entrance flag and lowers fangsheCount, then counts the role as arrived.
        /// </summary>
        public void someBodyFangsheEnd(RoleBase role)
        {
            role.isStartAct = false;
            fangsheCount--;
            someBodyMoveEnd(role);
        }
        public void someBodyStartActEnd(RoleBase role)
        {
            role.isStartAct = false;
            someBodyMoveEnd(role);
        }
        /// <summary>
        /// Switches the camera, state and Lua timer to fighting.
        /// </summary>
        private void startBattle()
        {
            BattleCamera.Instance.playForward();
            bState = BattleState.Battle;
            BattleLua.setTimeStart(true);

            // A wave without enemies advances straight to the next wave, or to the win.
            if (curTeam2.Count == 0)
            {
                newBattle();
                return;
            }
        }

        /// <summary>
        /// Debug mode has no battleResults, so nothing is sent.
        /// </summary>
        private void showBattleResults()
        {
            if (!isDebug)
            {
                battleResults.sendToLua(isWin);

                BattleLua.setTimeStart(false);
            }
        }

        /// <summary>
        /// No result is decided while a death-revive is pending. team1 is checked first, so if both
        /// sides are empty the battle is lost. An empty current wave calls newBattle, which opens
        /// the next wave or wins after the last.
        /// </summary>
        public void checkResults()
        {
            if(SkillActive.UsingDeadReliveCount>0)
            {
                //正在等待死亡复活，暂时不做胜败判定
                return;
            }
            // Goes through Instance rather than this, so it acts on the live scene's manager.
            if (BattleManager.Instance.team1.Count == 0)
            {
                BattleManager.Instance.loseBattle();
            }
            else if (BattleManager.Instance.curTeam2 != null && BattleManager.Instance.curTeam2.Count == 0)
            {
                BattleManager.Instance.newBattle();
            }
        }
        /// <summary>
        /// Repeat calls do nothing once a result has been recorded.
        /// </summary>
        public void winBattle()
        {
            if (isHaveBattleResult)
            {
                return;
            }

            bState = BattleState.End;
            isWin = true;
            isHaveBattleResult = true;

            showBattleResults();
        }

        /// <summary>
        /// Same guard as winBattle.
        /// </summary>
        public void loseBattle()
        {
            if (isHaveBattleResult)
            {
                return;
            }

            bState = BattleState.End;
            isWin = false;

            // Enemies of the current wave with a positive lastTime are switched to delayed death.
            for (int i = 0; i < curTeam2.Count; i++)
            {
                //---设置延迟死亡---//
                if (curTeam2[i].lastTime > 0)
                {
                    curTeam2[i].setLaterDead();
                }
            }

            isHaveBattleResult = true;
            showBattleResults();
        }

        /// <summary>
        /// Opens the next wave or ends the battle with a win. Order matters: queues and team 1
        /// state are cleared before the index advances, the role list is refreshed before startMove
        /// counts arrivals against it, and opening effects happen last.
        /// </summary>
        public void newBattle()
        {
            bState = BattleState.Start;

            // Reset so a revive counter left over from the last wave cannot block checkResults.
            SkillActive.UsingDeadReliveCount = 0;

            clearBattle();
            DropBox.openAllDropBox();

            // Goes from -1 to 0 on the first call, so the block below runs once per battle.
            this.battleIndex = this.battleIndex + 1;


            BattleLua.setTimeStart(false);
            // START skills for team 1 run in reverse list order, and the player hero gets its
            // starting rage of mpInit for each of the three types.
            if (battleIndex == 0)
            {
                for (int i = team1.Count - 1; i >= 0; i--)
                {
                    team1[i].releaseSpecialSkill(SkillActive.TRIGGER_TYPE.START);
                }

                if (hero1 != null)
                {
                    addNuqi(hero1.myTeam, Profession.type1, hero1.myData.mpInit);
                    addNuqi(hero1.myTeam, Profession.type2, hero1.myData.mpInit);
                    addNuqi(hero1.myTeam, Profession.type3, hero1.myData.mpInit);
                }
            }



            if (battleIndex < numOfBattle)
            {
                BattleLua.resetTime();
                // Shows a one-based wave label. Example: battleIndex 1 of 3 waves shows "2/3".
                BattleLua.setBattleIndex(((this.battleIndex + 1).ToString() + "/" + numOfBattle.ToString()));
                if (battleIndex > 0)
                {
                    BattleCamera.Instance.moveNext();
                }

                // Enemies of the wave are made active here, then their START skills are released,
                // again from the end of the list.
                for (int i = curTeam2.Count - 1; i >= 0; i--)
                {
                    curTeam2[i].gameObject.SetActive(true);
                    curTeam2[i].isActive = true;

                    curTeam2[i].releaseSpecialSkill(SkillActive.TRIGGER_TYPE.START);
                }

                if (curHero2 != null)
                {
                    addNuqi(curHero2.myTeam, Profession.type1, curHero2.myData.mpInit);
                    addNuqi(curHero2.myTeam, Profession.type2, curHero2.myData.mpInit);
                    addNuqi(curHero2.myTeam, Profession.type3, curHero2.myData.mpInit);
                }

                if (hero1 != null)
                {
                    hero1.talentBuffJob();
                }
                if (curHero2 != null)
                {
                    curHero2.talentBuffJob();
                }

                //---天赋增加Buff---//
                for (int i = team1.Count - 1; i >= 0; i--)
                {
                    team1[i].passiveBuffJob();
                }

                for (int i = curTeam2.Count - 1; i >= 0; i--)
                {
                    curTeam2[i].passiveBuffJob();
                }

                //---增加Buff---//
                for (int i = 0; i < stageBuffs.Count; i++)
                {
                    stageBuffs[i].addBuff();
                }

                //---开战第一波补满血---//
                //幻梦战场不需要回血
                if (battleIndex == 0 && battleData.sourceMode != 4)
                {
                    if (hero1 != null)
                    {
                        hero1.curHpToHpMax();
                    }
                    if (curHero2 != null)
                    {
                        curHero2.curHpToHpMax();
                    }
                    for (int i = team1.Count - 1; i >= 0; i--)
                    {
                        team1[i].curHpToHpMax();
                    }
                    for (int i = curTeam2.Count - 1; i >= 0; i--)
                    {
                        curTeam2[i].curHpToHpMax();
                    }
                }
                //---end---//

                RoleBase.freshAllRoleList();

                if (curHero2 != null)
                {
                    curHero2.creatAttendant();
                }

                // Runs after RoleBase.freshAllRoleList above, so the arrival count is compared
                // against the roles present in this wave.
                startMove();
                if (bossTxs != null)
                {
                    for (int i = 0; i < bossTxs.Count; i++)
                    {
                        bossTxs[i].Play();
                    }
                }
            }
            else
            {
                // Steps back to the last real wave so curTeam2 and curHero2 stay valid for
                // loseBattle, pause and result code after the win.
                this.battleIndex = this.battleIndex - 1;
                winBattle();
            }
        }
        /// <summary>
        /// Resets only team 1 and the queues, since the enemy side changes with each wave.
        /// </summary>
        private void clearBattle()
        {
            skillList1.Clear();
            skillList2.Clear();

            // Restored above skillListGap so the first skill queued in the next wave fires at
            // once.
            fixUpdateCount1 = 45;
            fixUpdateCount2 = 45;

            if (hero1 != null)
            {
                hero1.curActiveSkill = null;
                hero1.curHeroActiveSkill = null;
                hero1.moveTarget = null;
                hero1.freshSkillCD();
                hero1.clearBuffAll();
            }

            // Team 1 roles with a positive lastTime are set to delayed death. All others drop
            // their current skill and move target and have cooldowns refreshed and buffs cleared.
            for (int i = 0; i < team1.Count; i++)
            {
                //---设置延迟死亡---//
                if (team1[i].lastTime > 0)
                {
                    team1[i].setLaterDead();
                }
                else
                {
                    team1[i].curActiveSkill = null;
                    team1[i].moveTarget = null;

                    team1[i].freshSkillCD();

                    team1[i].clearBuffAll();
                }
            }
        }
        /// <summary>
        /// Gives every role a chance to react to a death through releaseSpecialSkill_somebodyDie.
        /// </summary>
        public void checkAllSpecialSkill_somebodyDie(RoleBase dieRole)
        {
            // Iterates over a copy so handlers can add roles to or remove roles from allRoleList
            // without breaking the foreach, which would throw if the list it walks changed.
            List<RoleBase> roleListCopy = new List<RoleBase>();
            roleListCopy.AddRange(RoleBase.allRoleList);
            foreach (RoleBase r in roleListCopy)
            {
                r.releaseSpecialSkill_somebodyDie(dieRole);
            }
        }

    }
}
