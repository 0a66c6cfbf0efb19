/*
 * Creates ordinary battle roles from the soldier table and does their upkeep on each physics step.
 * creatSoldier(string) loads the model prefab and wraps it under an empty root that carries the
 * role, material and data components. It then initialises them in order and registers the normal
 * skills. The BattleRoleData overload builds on it and then overwrites the stats. Each fixed
 * update advances the last-time counter, cooldowns and buffs, while createFSM wires the allowed
 * state transitions and freshSkillCD rewinds every skill's cooldown.
 */
using UnityEngine;
using System;
using LitJson;

namespace Battle
{
	public class Soldier : RoleBase
	{
		public static Soldier creatSoldier(string id)
		{
			try
			{
				// The table is loaded before the id check, so an empty id still loads it and then
				// returns null.
				JsonData jsonSoldier = JsonReader.Instance.getData("soldier");
				if ( string.IsNullOrEmpty( id))
				{
					return null;
				}
				JsonData jData = jsonSoldier[id];
				
				string prefName = jData["model"].ToString();
				
				GameObject soldierO = Engine.AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/" + prefName + "/" + prefName  + ".prefab") as GameObject;
				// If the model prefab is missing, the id is logged and a fixed fallback prefab is
				// used, so the role is still built.
				if(soldierO == null)
				{
					Dabuger.Dabug.Log("id=="+id);
					soldierO = Engine.AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/war_a01/war_a01.prefab") as GameObject;
				}
				
				GameObject modelO = GameObject.Instantiate(soldierO) as GameObject;
				modelO.name = prefName;
				
				if( modelO.GetComponent<SkillEvent>() == null)
				{
					modelO.AddComponent<SkillEvent>();
				}			
				
				//先关闭，修改骨骼Transform后，重新开启，init初始化
				modelO.SetActive( false);
				GameObject o = new GameObject();
				
				modelO.transform.parent = o.transform;
				modelO.transform.localPosition = Vector3.zero;
				modelO.transform.localRotation = Quaternion.identity;
				
				//初始化数据
				Soldier soldier = o.AddComponent<Soldier>();
				soldier.myMaterial = o.AddComponent<RoleMaterial>();
				soldier.myData = o.AddComponent<roleData>();
				soldier.myData.initSoldierData(id);
				// init runs while the model is inactive, but material init must follow
				// SetActive(true) because GetComponentsInChildren skips inactive renderers by
				// default.
				soldier.init();
				
				modelO.SetActive( true);
				soldier.myMaterial.init ();
				
				// Here skills are added after activation, through the base addSkill.
				for ( int i = 0; i < soldier.myData.normalSkills.Length; i++)
				{
					soldier.addSkill( soldier.myData.normalSkills[i]);
				}
				return soldier;
				
			}
			catch(System.Exception e)
			{
				// Any exception thrown while building is logged, and the caller gets null.
				Dabuger.Dabug.Log("e:" + e);
				return null;
			}
		}
		
		//修改敌人和队友属性
		public static Soldier creatSoldier(BattleData.BattleRoleData battleRoleData)
		{
			// A null from the id overload passes straight through without any stats applied.
			Soldier r = creatSoldier(battleRoleData.id);
			if( r != null)
			{
				r.set5wei( battleRoleData.num, battleRoleData.hp, battleRoleData.atk, battleRoleData.def,
				battleRoleData.mAtk, battleRoleData.mDef);

				// curHP is copied only when it is positive; 0 or less keeps the current value.
				if (battleRoleData.curHP >0) {
					r.curHP = battleRoleData.curHP;
				}
				r.setOtherAttrs( battleRoleData);
			}
			return r;
		}

		#region Start Update
		protected override void myAwake()
		{
		}

		protected override void myStart()
		{
			
		}
		
		protected override void myOnDisable()
		{
			
		}


		private void updateCD()
		{	
			//数据重的cd
			for(int i=0; i<skillActiveArray.Count; i++)
			{
				SkillActive skillActive = skillActiveArray[i];
				if(skillActive != null)
				{
					skillActive.updateCurCD();
				}
			}
		}
		
		private void updateBuff()
		{
			//属性buff
			for(int i=0; i<propertyBuffArray.Count; i++)
			{
				Buff buff = propertyBuffArray[i];
				// Null slots are skipped, not removed.
				if(buff != null)
				{
					buff.update();
				}
			}
			
			//效果buff
			for(int i=0; i<effectBuffArray.Count; i++)
			{
				Buff buff = effectBuffArray[i];
				if(buff != null)
				{
					buff.update();
				}
			}
		}
		
		protected override void myUpdate()
		{
		}
		
		
		protected override void myFixUpdate()
		{
			// Runs in this order each fixed step: the last-time counter, then cooldowns, then
			// property buffs before effect buffs.
			updateLastTime();
			updateCD();
			updateBuff();
		}
		#endregion

		#region FSM
		public override void createFSM()
		{
			//状态现在拥有者
			fsm = new FSM.FSMMachine(this);
			// Standby can be reached from every state except Win and Lose, which have no outgoing
			// transitions. Dead can leave only to Standby, Skill or itself.
			StateStandby standby = new StateStandby( fsm);
			standby.AddTransition( Transition.ToMove, StateID.Move);
			standby.AddTransition( Transition.ToAttack, StateID.Attack);
			standby.AddTransition( Transition.ToHurt, StateID.Hurt);
			standby.AddTransition( Transition.ToDead, StateID.Dead);
			standby.AddTransition( Transition.ToSkill, StateID.Skill);
			standby.AddTransition( Transition.ToWin, StateID.Win);
			standby.AddTransition( Transition.ToLose, StateID.Lose);
			standby.AddTransition( Transition.ToVertigo, StateID.Vertigo);
			StateMove move = new StateMove( fsm);
			move.AddTransition( Transition.ToStandby, StateID.Standby);
			move.AddTransition( Transition.ToHurt, StateID.Hurt);
			move.AddTransition( Transition.ToDead, StateID.Dead);
			move.AddTransition( Transition.ToWin, StateID.Win);
			move.AddTransition( Transition.ToLose, StateID.Lose);
			move.AddTransition( Transition.ToVertigo, StateID.Vertigo);
			StateVertigo vertigo = new StateVertigo( fsm);
			vertigo.AddTransition( Transition.ToStandby, StateID.Standby);
			vertigo.AddTransition( Transition.ToHurt, StateID.Hurt);
			vertigo.AddTransition( Transition.ToDead, StateID.Dead);
			vertigo.AddTransition( Transition.ToWin, StateID.Win);
			vertigo.AddTransition( Transition.ToLose, StateID.Lose);
			StateAttack attack = new StateAttack( fsm);
			attack.AddTransition( Transition.ToStandby, StateID.Standby);
			attack.AddTransition( Transition.ToHurt, StateID.Hurt);
			attack.AddTransition( Transition.ToDead, StateID.Dead);
			attack.AddTransition( Transition.ToVertigo, StateID.Vertigo);
			StateHurt hurt = new StateHurt( fsm);
			hurt.AddTransition( Transition.ToStandby, StateID.Standby);
			hurt.AddTransition( Transition.ToHurt, StateID.Hurt);
			hurt.AddTransition( Transition.ToDead, StateID.Dead);
			hurt.AddTransition( Transition.ToVertigo, StateID.Vertigo);
			StateSkill skill = new StateSkill( fsm);
			skill.AddTransition( Transition.ToStandby, StateID.Standby);
			skill.AddTransition( Transition.ToHurt, StateID.Hurt);
			skill.AddTransition( Transition.ToDead, StateID.Dead);
			skill.AddTransition( Transition.ToVertigo, StateID.Vertigo);
			skill.AddTransition( Transition.ToSkill, StateID.Skill);
			StateDead dead = new StateDead( fsm);
			dead.AddTransition( Transition.ToStandby, StateID.Standby);
			dead.AddTransition( Transition.ToSkill, StateID.Skill);
			dead.AddTransition( Transition.ToDead, StateID.Dead);
			StateWin win = new StateWin( fsm);
			StateLose lose = new StateLose( fsm);
			fsm.AddState( standby);
			fsm.AddState( move);
			fsm.AddState( vertigo);
			fsm.AddState( attack);
			fsm.AddState( hurt);
			fsm.AddState( skill);
			fsm.AddState( dead);
			fsm.AddState( win);
			fsm.AddState( lose);
		}
		#endregion





		/// <summary>
		/// Clears curActiveSkillArray, then puts every skill back to its preCD with readyIndex 0.
		/// </summary>
		public override void freshSkillCD()
		{
			//被动技能移除重置
			curActiveSkillArray.Clear();

			//刷新
			for ( int i = 0; i < skillActiveArray.Count; i++)
			{
				SkillActive skillActive = skillActiveArray[i];
				skillActive.curCD = skillActive.myData.preCD;
				skillActive.readyIndex = 0;
			}
		}
	}
}
