/*
 * Builds and runs a role that owns a second model, shadowSnake, with its own Animator, and plays
 * three scripted hero skills frame by frame. The factory assembles the role object with its
 * material, data and skills, then spawns the snake and starts its run state. A releaseSkillN call
 * stores the skill, sets curSkillIndex, resets the step to 0 and nulls the FSM's current state.
 * myUpdate then dispatches to the matching skillLogicN each frame, and its step counter moves
 * through animation and movement phases until skillLogicEnd clears the indices and calls
 * fsm.reCurrentState. Skill cooldowns tick in fixed update only while no hero skill is running.
 */
using UnityEngine;
using System.Collections.Generic;

//boss影从
namespace Battle
{
	public class ShadowAttendant : Soldier
	{
		/// <summary>
		/// A separate instance that is not parented to the role, so the skill steps set its
		/// position and rotation in world space.
		/// </summary>
		public GameObject shadowSnake;
		public Transform shadowSnakeTrans;
		
		private Animator shadowSnakeAni;
		private AnimatorStateInfo shadowSnakeAniState;
		
		/// <summary>
		/// Holds the name of the last state passed to changeSnakeAnimatorState, which isSnakeAniEnd
		/// compares against.
		/// </summary>
		public string curSnakeAni = string.Empty;
		
		//英雄技能
		public bool isInHeroSkill;
		private SkillActiveHero curHeroSkill;
		/// <summary>
		/// curSkillIndex picks which skillLogic myUpdate runs (0 for none, 1 to 3 for the skills),
		/// and curSkillIndexStep is the phase inside that skill.
		/// </summary>
		private int curSkillIndex;
		private int curSkillIndexStep;
		
		//英雄技能1动作控制
		//y轴 上升速度
		private float flyUpSpeed = 20;
		//y轴 下降速度
		private float flyDownSpeed = 30;
		//y轴 飞行高度
		private float flyHigh = 10;
		
		/// <summary>
		/// A per-frame offset that is reused; only y is ever written, so x and z stay 0 and the fly
		/// phases move the snake straight up or down.
		/// </summary>
		private Vector3 flyStep = new Vector3(0,0,0);
		
		/// <summary>
		/// Builds the model under an empty root, attaches role, material and data components, and
		/// registers skills. It then reactivates the model and creates the snake.
		/// </summary>
		public static ShadowAttendant creatShadowAttendant()
		{
			GameObject soldierO = Engine.AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/hero_02_fs/hero_02_fs.prefab") as GameObject;
			GameObject modelO = GameObject.Instantiate(soldierO) as GameObject;
			modelO.name = "hero_02_fs";
			
			if( modelO.GetComponent<SkillEvent>() == null)
			{
				modelO.AddComponent<SkillEvent>();
			}

			//先关闭，修改骨骼Transform后，重新开启，init初始化
			modelO.SetActive( false);
			// This empty root carries the role components, and the model sits under it at zero
			// local offset, so moving the root moves the model.
			GameObject o = new GameObject();
			
			modelO.transform.parent = o.transform;
			modelO.transform.localPosition = Vector3.zero;
			modelO.transform.localRotation = Quaternion.identity;

			// 初始化数据
			ShadowAttendant shadowAttendant = o.AddComponent<ShadowAttendant>();
			shadowAttendant.myMaterial = o.AddComponent<RoleMaterial>();
			shadowAttendant.myData = o.AddComponent<roleData>();
			// Sets the data directly without a table lookup; the single normal skill it lists is
			// registered by the loop below.
			shadowAttendant.myData.initShadowAttendant();
			
			shadowAttendant.init();
			for ( int i = 0; i < shadowAttendant.myData.normalSkills.Length; i++)
			{
				shadowAttendant.addSkill( shadowAttendant.myData.normalSkills[i]);
			}

			modelO.SetActive( true);
			// Material init must come after SetActive(true), because GetComponentsInChildren by
			// default skips renderers on inactive objects and would miss the model's renderers.
			shadowAttendant.myMaterial.init ();
			shadowAttendant.isActive = true;
			shadowAttendant.shadowSnake = GameObject.Instantiate(Engine.AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/hero_02_pet/hero_02_pet.prefab") as GameObject) as GameObject;
			shadowAttendant.shadowSnakeTrans = shadowAttendant.shadowSnake.transform;
			
			shadowAttendant.shadowSnakeAni = shadowAttendant.shadowSnake.GetComponent<Animator>();
			shadowAttendant.shadowSnakeAniState = shadowAttendant.shadowSnakeAni.GetCurrentAnimatorStateInfo( 0);

			shadowAttendant.changeSnakeAnimatorState("run");
			
			return shadowAttendant;
		}

		//蛇形鬼影Update
		#region Update
		public bool isSnakeAniEnd()
		{
			// Returns true only once the snake's layer-0 state has run past one full play
			// (normalizedTime > 1) and is also the state last requested. The name check keeps an
			// earlier, finished state from counting as the end of the new one.
			shadowSnakeAniState = shadowSnakeAni.GetCurrentAnimatorStateInfo( 0);
			if ( shadowSnakeAniState.normalizedTime > 1 && shadowSnakeAniState.IsName( curSnakeAni))
			{
				return true;
			}

			return false;
		}

		public void changeSnakeAnimatorState( string stateName)
		{
			if ( string.IsNullOrEmpty(stateName))
			{
				return;
			}
			shadowSnakeAniState = shadowSnakeAni.GetCurrentAnimatorStateInfo( 0);
			curSnakeAni = stateName;
			// Always restarts at normalized time 0 on layer 0, even if the same state is already
			// playing.
			shadowSnakeAni.Play( stateName, 0, 0 );
		}
		#endregion


		//阎影Update
		#region Update
		public override void addSkill( string skillId)
		{
			// Empty ids and the id "0" are skipped, so an empty entry left by splitting a table
			// field adds no skill.
			if ( string.IsNullOrEmpty(skillId) || skillId == "0")
			{
				return;
			}

			// Loads the skill's data from the hero_skill table, passes it to the SkillActive
			// overload, and also appends it to skillActiveArray, which updateCD walks.
			SkillActive skillActive = new SkillActive(skillId, this);				
			skillActive.initData("hero_skill");
			skillActive.addInheritSkills( null);
			
			this.addSkill(skillActive);
			skillActiveArray.Add(skillActive);
		}

		protected override void myUpdate()
		{
			// These steps run in Update, so their movement uses the frame's deltaTime; index 0
			// does nothing.
			switch (curSkillIndex)
			{
				case 0:break;
				case 1:skillLogic1();break;
				case 2:skillLogic2();break;
				case 3:skillLogic3();break;
			}
		}

		protected override void myFixUpdate()
		{
			// Unlike Soldier.myFixUpdate, this runs no updateLastTime or buff update, only
			// cooldowns.
			updateCD();
		}
		
		private void updateCD()
		{	
			// Cooldowns stay frozen for the whole hero skill, from releaseSkillN until
			// skillLogicEnd.
			if(isInHeroSkill)
			{
				return;
			}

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
		#endregion


		//阎影FSM
		#region FSM 创建
		public override void createFSM()
		{
			//状态现在拥有者
			fsm = new FSM.FSMMachine(this);
			// The transition table matches Soldier.createFSM except that Dead has no ToSkill
			// transition. Win and Lose get no outgoing transitions.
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

		#region HeroSkill989 ReleaseHeroSkill
		/// <summary>
		/// This is the only way to advance a step from outside; skillLogic3 waits in step 2 until
		/// it is called.
		/// </summary>
		public void curSkillIndexStepAdd()
		{
			curSkillIndexStep++;
		}

		/// <summary>
		/// Each release call restarts at step 0 even if a skill is midway. Nulling the FSM state is
		/// undone by fsm.reCurrentState in skillLogicEnd.
		/// </summary>
		public void releaseSkill1(SkillActiveHero skill)
		{
			curHeroSkill = skill;
			curSkillIndex = 1;
			curSkillIndexStep = 0;
			isInHeroSkill = true;
			
			fsm.nullCurrentState();
		}
		
		public void releaseSkill2(SkillActiveHero skill)
		{
			curHeroSkill = skill;
			curSkillIndex = 2;
			curSkillIndexStep = 0;
			isInHeroSkill = true;
			
			fsm.nullCurrentState();
		}
		
		public void releaseSkill3(SkillActiveHero skill)
		{
			curHeroSkill = skill;
			curSkillIndex = 3;
			curSkillIndexStep = 0;
			isInHeroSkill = true;
			
			fsm.nullCurrentState();
		}
		#endregion

		#region HeroSkill989 ReleaseHeroSkill Logic
		/// <summary>
		/// The phases are: play chu and wait for it, raise the snake, place it above tmpPos, drop
		/// it, land the role there, then play jin and finish. Each frame runs one phase, so instant
		/// phases such as step 0 and step 3 still take one frame each.
		/// </summary>
		private void skillLogic1()
		{
			switch (curSkillIndexStep)
			{
				case 0:
				{
					changeAnimatorState("chu");
					curSkillIndexStep++;
				}
				break;
				
				case 1:
				{
					if(isAnimatorEnd())
					{
						// The snake starts at the role's position, plays skill_2 at double
						// animator speed and is tilted -90 degrees on x while it rises.
						shadowSnakeTrans.position = myTrans.position;
						shadowSnake.gameObject.SetActive(true);
						changeSnakeAnimatorState("skill_2");
						shadowSnakeAni.speed = 2;
						shadowSnakeTrans.rotation = Quaternion.Euler(new Vector3( -90,0,0));
						
						Effect.creatEffect("TX_fayingshi_yingtuji_02",shadowSnakeTrans.position);
						
						curSkillIndexStep++;
					}
				}
				break;
				
				case 2:
				{
					// At 20 units per second and a 60 fps frame of about 0.0167 s, y gains about
					// 0.33 per frame. Starting from 0, it passes flyHigh of 10 after about 31
					// frames, roughly half a second.
					flyStep.y = UnityEngine.Time.deltaTime * flyUpSpeed;
					shadowSnakeTrans.position += flyStep;
					
					if (shadowSnakeTrans.position.y > flyHigh)
					{
						curSkillIndexStep++;
					}
				}
				break;
				
				case 3:
				{
					shadowSnakeTrans.rotation = Quaternion.Euler(new Vector3(90,0,0));
					// The snake flips to +90 degrees on x and jumps straight above the skill's
					// tmpPos at flyHigh, ready to fall.
					shadowSnakeTrans.position = new Vector3(curHeroSkill.tmpPos.x,flyHigh,curHeroSkill.tmpPos.z);
					curSkillIndexStep++;
				}
				break;
				
				case 4:
				{
					// Falling at 30 units per second from a height of 10, the snake goes below 0
					// after about a third of a second.
					flyStep.y = -UnityEngine.Time.deltaTime * flyDownSpeed;
					
					shadowSnakeTrans.position += flyStep;		
					
					// Once the snake is below ground, it is hidden with its animator speed back at
					// 1, and the role is set onto tmpPos at y 0.
					if (shadowSnakeTrans.position.y < 0)
					{
						curSkillIndexStep++;
						shadowSnakeAni.speed = 1;
						shadowSnake.gameObject.SetActive(false);
						curHeroSkill.creatTmpPosTeleport();
						Vector3 landPos = new Vector3(curHeroSkill.tmpPos.x,0,curHeroSkill.tmpPos.z);
						myTrans.position = landPos;
					}
				}
				break;
				
				case 5:
				{
					changeAnimatorState("jin");
					curSkillIndexStep++;
				}
				break;
				
				case 6:
				{
					if(isAnimatorEnd())
					{
						skillLogicEnd();
					}
				}
				break;
			}
		}
		
		
		
		/// <summary>
		/// The phases are: play chu and wait, spawn a Teleport and show the upright snake playing
		/// skill_3 at the role's position, wait for the snake to finish, hide it and play jin, then
		/// end. The role never moves.
		/// </summary>
		private void skillLogic2()
		{
			switch (curSkillIndexStep)
			{
				case 0:
				{
					changeAnimatorState("chu");
					curSkillIndexStep++;
				}
				break;
				
				case 1:
				{
					if(isAnimatorEnd())
					{
						// The position is read once, so the Teleport and the snake share the same
						// point.
						Vector3 skillPosition = myTrans.position;
						Teleport.creatTeleport(curHeroSkill,skillPosition);
						shadowSnakeTrans.rotation = Quaternion.Euler(new Vector3(0,0,0));
						shadowSnakeTrans.position = skillPosition;
						shadowSnake.SetActive(true);
						changeSnakeAnimatorState("skill_3");
						
						curSkillIndexStep++;
					}
				}
				break;
				
				case 2:
				{
					if(isSnakeAniEnd())
					{
						shadowSnake.SetActive(false);
						changeAnimatorState("jin");
						curSkillIndexStep++;
					}
				}
				break;
				
				case 3:
				{
					if(isAnimatorEnd())
					{
						skillLogicEnd();
					}
				}
				break;
			}
		}
		
		
		/// <summary>
		/// The phases are: play chu and wait, buff the nearest enemy, wait for an outside call,
		/// then play jin and end.
		/// </summary>
		private void skillLogic3()
		{
			switch (curSkillIndexStep)
			{
				case 0:
				{
					changeAnimatorState("chu");
					curSkillIndexStep++;
				}
				break;
				
				case 1:
				{
					if(isAnimatorEnd())
					{						
						List<RoleBase> enemies = getTeamAnemy();
						RoleBase nearest = null;
						if(enemies != null && enemies.Count>0)
						{
							// Picks the living, targetable enemy that is nearest on the xz plane.
							// Because distanceMin starts at 100, enemies at 100 or more are never
							// chosen. For example, enemies at 5 and 3 select the one at 3, and on
							// equal distances the first one found is kept.
							float distanceMin = 100;
							for(int i=0;i<enemies.Count;i++)
							{
								RoleBase player = enemies[i];
								if( player.isDead) {
									continue;
								}
								if ( player.noPointTo) {
									continue;
								}
								float distance = BattleUtils.v3Distance_xz(player.myTrans.position, myTrans.position);
								
								if(distance < distanceMin)
								{
									distanceMin = distance;
									nearest = player;
								}
							}
						}
						// If there is no candidate, no buff is applied, but the step still
						// advances.
						if(nearest!=null)
						{
							nearest.addBuffs(curHeroSkill.myData.buffGroups,myMaster,this);
						}

						curSkillIndexStep++;
					}
				}
				break;

				// Stays here until curSkillIndexStepAdd moves the step to 3; nothing in this
				// method advances it.
				case 2: {
				} break;
				
				case 3:
				{
					changeAnimatorState("jin");
					curSkillIndexStep++;
				}
				break;
				
				case 4:
				{
					if(isAnimatorEnd())
					{
						skillLogicEnd();
					}
				}
				break;
			}
		}
		#endregion



		#region common
		private void skillLogicEnd()
		{
			// A step of -1 with index 0 leaves myUpdate idle until the next release call sets both
			// again.
			curSkillIndexStep = -1;
			curSkillIndex = 0;
			changeAnimatorState("idle");
			// Clears the hero's isInRealease flag before the cooldowns and FSM resume.
			curHeroSkill.myHero.isInRealease = false;
			
			isInHeroSkill = false;
			fsm.reCurrentState();
		}

		public List<RoleBase> sortReleaseTarget( List<RoleBase> list) {
			// Sorts a copy, so the caller's list keeps its order. List.Sort is unstable, so roles
			// at equal distance may come out in any order.
			List <RoleBase> tmpList = new List<RoleBase> ();
			tmpList.AddRange( list);
			tmpList.Sort( sortCompare_distanceMin);
			return tmpList;
		}
		
		//sortReleaseTarget排序部分
		//距离近的优先
		private int sortCompare_distanceMin(RoleBase role1 , RoleBase role2)
		{
			// Returns -1, 1 or 0 by comparing the xz distances of the two roles to this role;
			// equal distances give 0.
			int result = 0;
			
			//距离 近的在前面
			if (  BattleUtils.v3Distance_xz( role1.myTrans.position, myTrans.position)  < BattleUtils.v3Distance_xz( role2.myTrans.position, myTrans.position) )
			{
				result = -1;
			}
			else if (  BattleUtils.v3Distance_xz( role1.myTrans.position, myTrans.position)  > BattleUtils.v3Distance_xz( role2.myTrans.position, myTrans.position) )
			{
				result = 1;
			}
			
			return result;
		}
		#endregion
	}
}
