/*
 * Passive skill whose only job is to hand buff groups to chosen roles. initData reads the
 * "skill_passive" row keyed by Id. addBuff then gets candidates from findReleaseTarget by
 * targetType, orders them in sortReleaseTarget by scopeType, and buffs the first targetNum of
 * them. initData must run first: until then targetNum is 0, so addBuff buffs nobody, and
 * buffGroupIds is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Dabuger;

namespace Battle
{
    /// <summary>
    /// 天赋技能
    /// </summary>
    public class SkillPassive : SkillBase
    {

        /// 目标类型
        public TARGET_TYPE targetType;
        /// <summary>
        /// ENEMY_POISON picks its candidates through getTeamAnemyPoison instead of getTeamAnemy.
        /// </summary>
        public enum TARGET_TYPE
        {
            NONE = -1,  //无目标
            FRIENDLY = 0,  //友军
            ENEMY = 1,  //敌军
            SELF = 2,  //自身
            ALL = 3,   //所有
            ENEMY_POISON=4
        }

        //目标范围

        public SCOPE_TYPE scopeType = SCOPE_TYPE.NONE;

        /// <summary>
        /// The values are not in numeric order. In sortReleaseTarget only HP_MIN, HP_MAX and RANDOM
        /// change the order; every other value keeps the candidate list's order.
        /// </summary>
        public enum SCOPE_TYPE
        {
            NONE = -1,
            RANDOM = 0,
            DISTANCE_MIN = 1,
            DISTANCE_MAX = 2,
            SELF=3,
            HP_MIN=4,
            AREA = 5,
            HP_MAX = 6,
            HP_PERCENT_MIN = 11,
            CROWD_CENTER = 12,
            HERO_FIRST =8,

            ALL = 10,
            TTT7 = 7,
            TTT9 = 9,
            TTT13 = 13,
            SKILL_CHILD = 21
        }

        /// <summary>
        /// 目标人数
        /// </summary>
        public int targetNum;

        /// <summary>
        /// 增加的BUFF组ID
        /// </summary>
        public string[] buffGroupIds;


        /// <summary>
        /// The constructor stores only the id and owner; the table is read later, in initData.
        /// </summary>
        public SkillPassive(string id, RoleBase role)
        {
            Id = id;
            myRole = role;
        }
        public void initData()
        {
            LitJson.JsonData table = JsonReader.Instance.getData("skill_passive");
            try
            {
                LitJson.JsonData jd = table[Id];
                // The table may hold either enum names or their numbers, because Enum.Parse
                // accepts both.
                targetType = (TARGET_TYPE)Enum.Parse(typeof(TARGET_TYPE), jd["targetType"].ToString());
                scopeType = (SCOPE_TYPE)Enum.Parse(typeof(SCOPE_TYPE), jd["scopeType"].ToString());
                targetNum = int.Parse(jd["targetNum"].ToString());
                buffGroupIds = jd["buffGroupIds"].ToString().Split('&');

            }
            catch (Exception ex)
            {
                // The log includes the owner's myData.ID, so myRole must be non-null here.
                Dabug.LogError(myRole.myData.ID + " " + Id + ":err===" + ex);
            }
        }

        /// <summary>
        /// 加BUFF
        /// 被动技能只负责加BUFF 
        /// 类似套装技能这种独一无二的、频率低的给英雄写专门的逻辑代码
        /// </summary>
        public void addBuff()
        {
            List<RoleBase> team = findReleaseTarget();
            // Null means targetType gave no candidate group (NONE), so nothing is buffed.
            if (team != null)
            {
                List<RoleBase> sorting = sortReleaseTarget(team);
                for (int i = 0; i < sorting.Count; i++)
                {
                    // Only the first targetNum sorted roles are buffed; for example, 5 candidates
                    // with targetNum 2 buff indices 0 and 1, and a targetNum of 0 or less buffs
                    // none.
                    if (i < targetNum)
                    {
                        sorting[i].addBuffs(buffGroupIds, myRole);
                    }
                }
            }
        }
        /// <summary>
        /// 找释放目标(方式 如：团队、敌军、比较具体的目标 、某一个角色、全体)
        /// </summary>
        /// <returns></returns>
        public List<RoleBase> findReleaseTarget()
        {
            // Stays null for NONE and for any value with no case below.
            List<RoleBase> roleList = null;
            switch (targetType)
            {
                case TARGET_TYPE.NONE:
                    break;
                case TARGET_TYPE.FRIENDLY:
                    roleList = myRole.getTeamMate();
                    break;
                case TARGET_TYPE.ENEMY_POISON:
					roleList = myRole.getTeamAnemyPoison();
					break;
				case TARGET_TYPE.ENEMY:
                    roleList = myRole.getTeamAnemy();
                    break;
                case TARGET_TYPE.SELF:
                    roleList = new List<RoleBase>();
                    roleList.Add(myRole);
                    break;
                case TARGET_TYPE.ALL:
                    // ALL lists team1 first, then curTeam2, which matters when scopeType keeps
                    // list order.
                    roleList = new List<RoleBase>();
                    roleList.AddRange(BattleManager.Instance.team1);
                    roleList.AddRange(BattleManager.Instance.curTeam2);
                    break;
            }
            return roleList; //返回目标列表
        }
        /// <summary>
        /// 优先顺序
        /// </summary>
        public List<RoleBase> sortReleaseTarget(List<RoleBase> list)
        {
            // Sorting works on a copy, so the list passed in keeps its order.
            List<RoleBase> sortList = new List<RoleBase>();
            sortList.AddRange(list);
            switch (scopeType)
            {
                case SCOPE_TYPE.NONE:
                    break;
                case SCOPE_TYPE.HP_MIN:
                    // List.Sort is not stable, so roles with equal curHP can come out in any
                    // order.
                    sortList.Sort(sortCompare_hpMin);
                    break;
                case SCOPE_TYPE.HP_MAX:
                    sortList.Sort(sortCompare_hpMax);
                    break;
                case SCOPE_TYPE.RANDOM:
                    // Random order comes from inserting each role at a random index from 0 to the
                    // current count inclusive; the third role, for example, picks one of 3
                    // positions. This draws from the shared BattleManager.battleRandom, so it
                    // moves later draws too.
                    sortList.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        sortList.Insert(BattleManager.battleRandom.Next(0, sortList.Count + 1), list[i]);
                    }
                    break;
                default:
                    break;
            }

            return sortList;
        }
        /// <summary>
        /// 按血量从小到大排序
        /// </summary>
        /// <param name="role1"></param>
        /// <param name="role2"></param>
        /// <returns></returns>
        private int sortCompare_hpMin(RoleBase role1, RoleBase role2)
        {
            // Lower curHP sorts first; for example, 30 against 80 returns -1.
            int result = 0;
            // Equal HP returns 0.
            if (role1.curHP < role2.curHP)
            {
                result = -1;
            }
            else if (role1.curHP > role2.curHP)
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// 按血量从大到小排序
        /// </summary>
        /// <param name="role1"></param>
        /// <param name="role2"></param>
        /// <returns></returns>
        private int sortCompare_hpMax(RoleBase role1, RoleBase role2)
        {
            int result = 0;
            // Reverse of sortCompare_hpMin; ties likewise return 0.
            if (role1.curHP > role2.curHP)
            {
                result = -1;
            }
            else if (role1.curHP < role2.curHP)
            {
                result = 1;
            }
            return result;
        }
    }
}
