/*
 * Loads one hero active skill from a named JSON table and runs its release. initData reads the row
 * keyed by Id into the inherited skill fields and a fresh SkillData. It raises zero cooldowns to 1
 * and starts curCD at preCD. release() sends SOLDIER skills down the base release path with a move
 * target chosen first. Every other specialType goes through releaseSpecial, which dispatches on
 * the type to the hero, its shadowAttendant or a Teleport. tmpPos is set outside this file and
 * read only when a Teleport is placed.
 */
using System;
using System.Globalization;
using UnityEngine;
using Dabuger;
using Engine;
namespace Battle
{
	/// <summary>
	/// 角色主动技能 每个技能有自己的ID
	/// </summary>
	public class SkillActiveHero : SkillActive
	{
		//逻辑调用
		public SPECIAL_TYPE specialType = SPECIAL_TYPE.NONE;
		public Profession powerType;
		public int powerNum;

		//施放技能的英雄
		public Hero myHero; 
		public enum POWER_TYPE
		{
			NONE = 0,
			POWER_TYPE1 = 1,
			POWER_TYPE2 = 2,
			POWER_TYPE3 = 3,
		}
		public enum SPECIAL_TYPE
		{
			NONE = 0,
			SOLDIER = 1,//普通释放
			//阿澜技能
			AN_SKILL1 = 21,
			AN_SKILL2 = 22,
			AN_SKILL3 = 23,
			//蓝霸技能（部分）
			LAN_SKILL3 = 31,
			//魇娜技能
			MODAN_SKILL1 = 51,
			//皇风技能
			HUANGFENG_SKILL3 = 73,
		}
		/// <summary>
		/// myHero is null when role is not a Hero. The AN, LAN and HUANGFENG branches of
		/// releaseSpecial dereference myHero, so those skills need a Hero caster.
		/// </summary>
		public SkillActiveHero(string id, RoleBase role)
		{
			Id = id;
			myRole = role;
			myHero = role as Hero;
		}
		/// <summary>
		/// Only x and z are used: creatTmpPosTeleport replaces y with 0.
		/// </summary>
		public Vector3 tmpPos = new Vector3(); //临时坐标

		/// <summary>
		/// 数据初始化
		/// </summary>
		public void initData(string tableName)
		{
			this.tableName = tableName;
			LitJson.JsonData table = JsonReader.Instance.getData(tableName);
			// A new SkillData is assigned before the row is read, so a failed parse leaves default
			// values here rather than the previous data.
			myData = new SkillData();
			try
			{
				// If the row or any column cannot be read or parsed, the catch below stops the
				// parse at that field, and every later field keeps its default.
				LitJson.JsonData jd = table[Id];
				// Enum.Parse accepts either the member name or its numeric text, so "21" and
				// "AN_SKILL1" both give AN_SKILL1.
				specialType = (SPECIAL_TYPE)Enum.Parse(typeof(SPECIAL_TYPE), jd["specialType"].ToString());
				powerType = (Profession)Enum.Parse(typeof(Profession), jd["powerType"].ToString());
				powerNum = int.Parse(jd["powerNum"].ToString());

				myData.id = Id;
				myData.name = jd["name"].ToString();

				releaseType = (RELEASE_TYPE)Enum.Parse(typeof(RELEASE_TYPE), jd["releaseType"].ToString());
				triggerType = (TRIGGER_TYPE)Enum.Parse(typeof(TRIGGER_TYPE), jd["triggerType"].ToString());
				targetType = (TARGET_TYPE)Enum.Parse(typeof(TARGET_TYPE), jd["targetType"].ToString());
				scopeType = (SCOPE_TYPE)Enum.Parse(typeof(SCOPE_TYPE), jd["scopeType"].ToString());
				myData.targetNum = int.Parse(jd["targetNum"].ToString());

				// The invariant culture makes "2.5" parse as 2.5 whatever the device locale is.
				myData.distance = float.Parse(jd["distance"].ToString(), CultureInfo.InvariantCulture);
				myData.releaseNum = int.Parse(jd["releaseNum"].ToString());
				effectType = (EFFECT_TYPE)Enum.Parse(typeof(EFFECT_TYPE), jd["effectType"].ToString());
				effectAreaType = (EFFECT_AREA_TYPE)Enum.Parse(typeof(EFFECT_AREA_TYPE), jd["effectAreaType"].ToString());
				
				// A table value of 0 becomes 1, so the first release waits at least one unit; for
				// example "0" gives 1 and "3" stays 3.
				myData.preCD = int.Parse(jd["preCD"].ToString());
				if (myData.preCD == 0)
				{
					myData.preCD = 1;
				}
				// CD gets the same clamp: 0 is stored as 1.
				myData.CD = int.Parse(jd["CD"].ToString());
				if (myData.CD == 0)
				{
					myData.CD = 1;
				}
				// The table holds a percentage, and dividing by 100f gives a fraction without
				// integer truncation; for example 35 becomes 0.35.
				myData.effectOdds = int.Parse(jd["effectOdds"].ToString()) / 100f; //概率除以100
				myData.effectValue = int.Parse(jd["effectValue"].ToString());
				hitType = (HIT_TYPE)Enum.Parse(typeof(HIT_TYPE), jd["hitType"].ToString());
				myData.hitOdds = int.Parse(jd["hitOdds"].ToString());
				myData.mpSelfAdd = int.Parse(jd["mpSelfAdd"].ToString());

				// The driftX field is filled from the column named "drift".
				myData.driftX = float.Parse(jd["drift"].ToString(), CultureInfo.InvariantCulture);

				// Multi-value columns are '&'-joined; an empty cell splits into a one-element
				// array holding "".
				myData.skillAction = jd["skillAction"].ToString().Split('&');

				// Each part must be a number: an empty cell gives [""], float.Parse throws, and
				// the parse stops here.
				string[] effectAreaNumString = jd["effectAreaNum"].ToString().Split('&');
				myData.effectAreaNum = new float[effectAreaNumString.Length];
				for (int i = 0; i < effectAreaNumString.Length; i++)
				{
					// Decimals are read with the invariant culture, so "1.5" reads the same on a
					// comma-decimal locale.
					myData.effectAreaNum[i] = float.Parse(effectAreaNumString[i], CultureInfo.InvariantCulture);
				}

				// The "actionOdds" column fills effectPercent, one int per '&'-separated part.
				string[] actionOdds = jd["actionOdds"].ToString().Split('&');
				myData.effectPercent = new int[actionOdds.Length];
				for (int i = 0; i < actionOdds.Length; i++)
				{
					myData.effectPercent[i] = int.Parse(actionOdds[i]);
				}

				string[] buffGroup = jd["buffGroups"].ToString().Split('&');
				myData.buffGroups = new string[buffGroup.Length];
				for (int i = 0; i < buffGroup.Length; i++)
				{
					myData.buffGroups[i] = buffGroup[i];
				}
				string[] inheritSkill = jd["inheritSkill"].ToString().Split('&');
				myData.inheritSkill = new string[inheritSkill.Length];
				for (int i = 0; i < inheritSkill.Length; i++)
				{
					myData.inheritSkill[i] = inheritSkill[i];
				}
				myData.cTriggerType = int.Parse(jd["cTriggerType"].ToString());
				myData.isInheritData = int.Parse(jd["isInheritData"].ToString());
				myData.isInheritTarget = int.Parse(jd["isInheritTarget"].ToString());
				myData.summon = jd["summon"].ToString();

				myData.attachEffect1 = jd["attachEffect1"].ToString().Split('&');
				myData.attachPos1 = jd["attachPos1"].ToString().Split('&');
				myData.attachEffect2 = jd["attachEffect2"].ToString().Split('&');
				myData.attachPos2 = jd["attachPos2"].ToString().Split('&');
				myData.hurtEffect = jd["hurtEffect"].ToString().Split('&');
				myData.bulletEffect = jd["bulletEffect"].ToString();
				myData.bulletPos = jd["bulletPos"].ToString();
				myData.bulletType = int.Parse(jd["bulletType"].ToString());
				myData.bulletSpeed = float.Parse(jd["bulletSpeed"].ToString(), CultureInfo.InvariantCulture);
				myData.teleportEffect = jd["teleportEffect"].ToString();
				myData.teleportPos = jd["teleportPos"].ToString();
				myData.skillAudio = jd["skillAudio"].ToString().Split('&');
				myData.hurtAudio = jd["hurtAudio"].ToString().Split('&');
				myData.teleportAudio = jd["teleportAudio"].ToString();
				// The countdown starts from the pre-cooldown, not from the full CD.
				curCD = myData.preCD;
				// Skills triggered by an HP threshold, by the caster's death or at start are
				// flagged releaseOnce.
				if (triggerType == TRIGGER_TYPE.HP30PERCENT || triggerType == TRIGGER_TYPE.HP50PERCENT || triggerType == TRIGGER_TYPE.SELF_DIE || triggerType == TRIGGER_TYPE.START)
				{
					releaseOnce = true;
				} 

			}
			catch (Exception ex)
			{
				// The error is only logged, so the skill stays usable with partially filled data.
				Dabug.LogError("err===" + Id + "  " + ex);
			}
		}
		#region 释放技能
		public void release()
		{
			if (specialType == SPECIAL_TYPE.SOLDIER)
			{
				// The move target is set on the role before the base release(null) runs.
				myRole.moveTarget = this.findMoveTarget();
				this.release(null);
			}
			else
			{
				releaseSpecial();
			}
		}
		/// <summary>
		/// 释放特殊技能逻辑
		/// </summary>
		public void releaseSpecial()
		{
			// Outside BattleState.Battle the call returns before anything happens, including the
			// rage gain.
			if (BattleManager.Instance.bState != BattleManager.BattleState.Battle) { return; }
			// addNuqi runs with Profession.type_all and mpSelfAdd for the caster's team before the
			// type-specific branch.
			BattleManager.Instance.addNuqi(myRole.myTeam, Profession.type_all, myData.mpSelfAdd);
			switch (specialType)
			{
				#region 阿澜
				// The three AN skills are carried out by the hero's shadowAttendant, which
				// receives this skill.
				case SPECIAL_TYPE.AN_SKILL1:
					myHero.shadowAttendant.releaseSkill1(this);
					break;
				case SPECIAL_TYPE.AN_SKILL2:
					myHero.shadowAttendant.releaseSkill2(this);
					break;
				case SPECIAL_TYPE.AN_SKILL3:
                    myHero.shadowAttendant.releaseSkill3(this);
					break;
				#endregion

				#region 蓝霸
				case SPECIAL_TYPE.LAN_SKILL3:
					myHero.creatTmpBulletBig(this);
					break;
				#endregion

				#region 魇娜特殊技能
				case SPECIAL_TYPE.MODAN_SKILL1:
                    creatTmpPosTeleport();
					break;
				#endregion

				#region 皇风特殊技能
				// The hero goes off stage, a Teleport is created at tmpPos on the ground, and
				// heroJinchang is set as its end callback to bring the hero back.
				case SPECIAL_TYPE.HUANGFENG_SKILL3:
					myHero.setOutStage(true);
                    Teleport tmpTeleport = creatTmpPosTeleport();
					tmpTeleport.endCallback = heroJinchang;
					break;
				#endregion

				// NONE, SOLDIER and any unlisted value get only the rage gain above.
				default:
					break;
			}

		}
		public Teleport creatTmpPosTeleport()
		{
            // The y value is forced to 0, so the Teleport sits on the ground plane whatever height
            // tmpPos holds.
            Vector3 groundPos = new Vector3(tmpPos.x, 0, tmpPos.z);
            return Teleport.creatTeleport(this, groundPos);
		}
		public void heroJinchang()
		{
			// This undoes the setOutStage(true) from HUANGFENG_SKILL3 and clears isInRealease so
			// the hero is no longer marked as releasing.
			myHero.setOutStage(false);
			myHero.isInRealease = false;
		}
		#endregion
	}
}
