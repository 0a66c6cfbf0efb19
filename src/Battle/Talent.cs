/*
 * Hero talent read from the "hero_talent" row keyed by Id. The row holds a target group, buff
 * group ids and four skill-replacement ids, which are kept as plain strings. addBuff gives the
 * buff groups to every role in the chosen group. Unlike SkillPassive, it does no sorting and
 * applies no count limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Dabuger;
namespace Battle
{
    /// <summary>
    /// 天赋
    /// </summary>
    public class Talent
    {
		private string Id;
		private Hero myRole;

		/// 使用目标类型
		public TARGET_TYPE targetType;
		public enum TARGET_TYPE
		{
			NONE = -1,  //无目标
			FRIENDLY = 0,  //友军
			ENEMY = 1,  //敌军
			SELF = 2,  //自身
			ALL = 3,   //所有
		}

		/// 增加BuffGroupID
		public string[] buffGroupIds;


		//替换技能（包括技能条中技能的替换、技能池（可以释放的技能组）中技能的替换）
		public string oldId;
		public string newId;
		public string specialOldId;
		public string specialNewId;

		public Talent(string id, Hero role)
		{
			Id = id;
			myRole = role;
		}
		public void initData()
		{
			LitJson.JsonData talentTable = JsonReader.Instance.getData("hero_talent");
			try
			{
				LitJson.JsonData jd = talentTable[Id];
				targetType = (TARGET_TYPE)Enum.Parse(typeof(TARGET_TYPE), jd["targetType"].ToString());
				buffGroupIds = jd["buffGroupIds"].ToString().Split('&');
				oldId = jd["oldId"].ToString();
				newId = jd["newId"].ToString();
				specialOldId = jd["specialOldId"].ToString();
				specialNewId = jd["specialNewId"].ToString();
			}
			catch (Exception ex)
			{
				// The log line does not include Id, so a failed row cannot be told apart from
				// others by this message.
				Dabug.LogError("err===" + ex);
			}
		}

        /// <summary>
        /// 加BUFF
		/// 天赋技能只负责加BUFF 
		/// 类似套装技能这种独一无二的、频率低的给英雄写专门的逻辑代码
        /// </summary>
        public void addBuff()
        {

			List<RoleBase> team = null;
			switch (targetType)
			{
				case TARGET_TYPE.NONE:
					break;
				case TARGET_TYPE.FRIENDLY:
					team = myRole.getTeamMate();
					break;
				case TARGET_TYPE.ENEMY:
					team = myRole.getTeamAnemy();
					break;
				case TARGET_TYPE.SELF:

					// SELF buffs the hero directly and leaves team null, so the loop below is
					// skipped.
					myRole.addBuffs(buffGroupIds, myRole);
					break;
				case TARGET_TYPE.ALL:
					team = new List<RoleBase>();
					// ALL covers team1 and curTeam2 together, and every role in both is buffed.
					team.AddRange(BattleManager.Instance.team1);
					team.AddRange(BattleManager.Instance.curTeam2);
					break;
			}
			if (team != null)
			{
				for (int i = 0; i < team.Count; i++)
				{
					team[i].addBuffs(buffGroupIds, myRole);
				}
			}

		}
	}
}
