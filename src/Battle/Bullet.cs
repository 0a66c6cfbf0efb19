/*
 * Spawns a skill projectile, flies it to a role or point, and applies the skill on arrival. The
 * creatBullet overloads load the skill's effect prefab at the caster's bullet point, set a target
 * role or position, and call startMove, which picks straight, jumping or Bezier flight from the
 * bullet type. For BULLET_BACK the bullet instead starts at the target and flies back to the
 * caster. FixedUpdate advances it each physics step unless the battle is paused. On arrival
 * effect() spawns a Teleport or hits the caster, one role or an area, and the bullet is destroyed
 * or, when jumping, retargeted.
 */
using UnityEngine;
using System.Collections.Generic;
using Dabuger;

namespace Battle
{
	public class Bullet : MonoBehaviour
	{
		public const int TYPE_NORMAL = 0;
		public const int TYPE_ARROW1 = 1;
		public const int TYPE_ARROW2 = 2;
		public const int TYPE_ARROW3 = 3;

		public const int TYPE_JUMP = 4;
		public const int TYPE_ARROW4 = 5;
		public const int TYPE_ARROW5 = 6;

		Bezier myBezier;
		bool isBezier;
		bool isJump;
		/// <summary>
		/// Counts hits of a jump bullet; startMove sets it to 1 so the first target already counts.
		/// </summary>
		int jumpIndex;
		SkillActive mySkill;
		int releaseIndex;
		RoleBase myTarget;
		Vector3 myTargetPos;
		Vector3 myForward;
		Transform myTrans;
		Vector3 direction;
		/// <summary>
		/// Distance moved per FixedUpdate on straight and jump flights; startMove replaces the
		/// default with bulletSpeed for those types.
		/// </summary>
		float moveStep = 0.05f;
		/// <summary>
		/// Vertical lift given to both Bezier control points.
		/// </summary>
		float h = 3f;
		/// <summary>
		/// For Bezier types this holds bulletSpeed, used either as the step count itself
		/// (BULLET_BACK) or as steps per unit of distance.
		/// </summary>
		float BezierMaxCount = 10;
		bool isStart;

		/// <summary>
		/// Returns null when the skill has no bullet effect ("" or "0"); the overloads below then
		/// return null too.
		/// </summary>
		public static Bullet creatBullet (SkillActive skill)
		{
			string effName = skill.myData.bulletEffect;
			if (string.IsNullOrEmpty (effName) || effName == "0") {
				return null;
			}
			GameObject bulletObj = Engine.AssetLoader.Instance.loadAsset ("Arts/BattleRes/Effs/Prefabs/" + effName + ".prefab") as GameObject;
			if (bulletObj == null) {
				Dabug.Log ("No prefab of " + effName);
				// A missing effect prefab falls back to a shared error bullet, so a bullet is
				// still produced.
				bulletObj = Engine.AssetLoader.Instance.loadAsset ("Arts/BattleRes/Effs/Prefabs/errBullet.prefab") as GameObject;
			}
			GameObject newObj = Object.Instantiate (bulletObj, skill.myRole.getPoint (skill.myData.bulletPos).position, skill.myRole.getPoint (skill.myData.bulletPos).rotation) as GameObject;
			Bullet bullet = newObj.AddComponent<Bullet> ();
			bullet.mySkill = skill;
			// The skill's releaseIndex as it was at spawn, passed with every hit this bullet
			// makes.
			bullet.releaseIndex = skill.releaseIndex;
			return bullet;
		}

		public static Bullet creatBullet (SkillActive skill, RoleBase role)
		{
			if (role == null) {
				return null;
			}
			Bullet bullet = creatBullet (skill);
			if (bullet == null) {
				return null;
			}
			if (skill.releaseType == SkillActive.RELEASE_TYPE.BULLET_BACK) {
				// Reversed flight: the bullet starts at the role's point2 and heads for the
				// caster's bullet point as it was at this moment. myTarget stays null, so the end
				// point is not tracked.
				bullet.myTrans.position = role.point2.position;
				bullet.myTargetPos = skill.myRole.getPoint (skill.myData.bulletPos).position;
			} else {
				// A tracked role: move reads its point2 again on every step, so the bullet follows
				// a moving target.
				bullet.myTarget = role;
			}
			bullet.myForward = skill.getForward ();
			bullet.startMove (skill.myData.bulletType);
			return bullet;
		}

		public static Bullet creatBullet (SkillActive skill, Vector3 pos)
		{
			Bullet bullet = creatBullet (skill);
			if (bullet == null) {
				return null;
			}
			if (skill.releaseType == SkillActive.RELEASE_TYPE.BULLET_BACK) {
				bullet.myTrans.position = pos;
				bullet.myTargetPos = skill.myRole.getPoint (skill.myData.bulletPos).position;
			} else {
				bullet.myTargetPos = pos;
			}
			bullet.myForward = skill.getForward ();
			bullet.startMove (skill.myData.bulletType);
			return bullet;
		}

		void Awake ()
		{
			myBezier = new Bezier ();
			myTrans = transform;
		}

		void Start ()
		{

		}

		void Update ()
		{
		}

		void FixedUpdate ()
		{
			// While paused the bullet neither moves nor reaches its target.
			if (BattleManager.Instance.isPause) {
				return;
			}
			move ();
		}

		void move ()
		{
			if (isStart) {
				if (isBezier)
				{
					if (!myBezier.IsEnd) {
						myTrans.position = myBezier.GetPoint ();
						myTrans.LookAt (myBezier.GetNextPoint ());
					} else {
						// Destroy takes effect at the end of the frame, so effect() below still
						// reads this bullet's final position.
						Destroy (this.gameObject);
						isStart = false;
						effect ();
					}
				} else {
					if(myTarget!=null){
						myTargetPos = myTarget.point2.position;
					}
					if (!isClose (myTrans.position, myTargetPos)) {
						myTrans.LookAt (myTargetPos);
						direction = (myTargetPos-myTrans.position).normalized;
						float dis = Vector3.Distance (myTrans.position, myTargetPos);
						// The step is clamped to the remaining distance; with moveStep 0.8 and 0.6
						// left, the bullet moves exactly 0.6.
						myTrans.position += (dis > moveStep ? moveStep : dis) * direction.normalized;
					} else {
						effect ();
						// With effectAreaNum[0] of 3: the first arrival hits and sets jumpIndex to
						// 2, the second hits and sets it to 3, and the third hits and ends the
						// flight, so three hits in all.
						if (isJump && jumpIndex < mySkill.myData.effectAreaNum [0] && myTarget != null) {
							jumpIndex++;
							myTarget = findNextTarget (myTarget.battleId);

						} else {
							Destroy (this.gameObject);
							isStart = false;
						}
					}
				}
			}
		}

		public void startMove (int bulletType)
		{
			// A type not listed keeps straight flight at the default step. ARROW2 to ARROW5 differ
			// only in the lift h.
			switch (bulletType) {
			case TYPE_NORMAL:
				moveStep = mySkill.myData.bulletSpeed;
				break;
			case TYPE_ARROW1:
				moveStep = mySkill.myData.bulletSpeed;
				break;
			case TYPE_ARROW2:
				h = 3;
				isBezier = true;
				BezierMaxCount = mySkill.myData.bulletSpeed;
				break;
			case TYPE_ARROW3:
				isBezier = true;
				h = 6;
				BezierMaxCount = mySkill.myData.bulletSpeed;
				break;
			case TYPE_ARROW4:
				isBezier = true;
				h = 1.5f;
				BezierMaxCount = mySkill.myData.bulletSpeed;
				break;
			case TYPE_ARROW5:
				isBezier = true;
				h = 0;
				BezierMaxCount = mySkill.myData.bulletSpeed;
				break;
			case TYPE_JUMP:
				isJump = true;
				moveStep = mySkill.myData.bulletSpeed;
				jumpIndex = 1;			
				break;
			}
			if (isBezier) {
				myBezier.setP0 (myTrans.position);
				if (myTarget != null) {
					myTargetPos = myTarget.point2.position;
				}
				if (mySkill.releaseType == SkillActive.RELEASE_TYPE.BULLET_BACK) {
					myBezier.setMaxCount ((int)BezierMaxCount);
				} else {
					float dis = Vector3.Distance (myTrans.position, myTargetPos);
					// The step count grows with distance: 8 units at bulletSpeed 5 passes 40 to
					// setMaxCount, with the fraction dropped by the int cast.
					myBezier.setMaxCount ((int)(dis * BezierMaxCount));
				}
				// P1 and P2 both lift the straight path by h (Bezier takes them as offsets).
				Vector3 h1 = new Vector3 (0, h, 0);
				myBezier.setP1 (h1);
				myBezier.setP2 (h1);
				if (mySkill.releaseType == SkillActive.RELEASE_TYPE.BULLET_BACK) {
					myBezier.setP3 (myTargetPos);
				} else {
					// The end point keeps the bullet's own height, so the arc lands level with
					// where it was fired, not at point2's height.
					Vector3 p3 = new Vector3(myTargetPos.x,myTrans.position.y,myTargetPos.z);
					myBezier.setP3 (p3);
				}
			}
			isStart = true;
		}

		private void effect ()
		{
			// BULLPORT hands off to a Teleport at the role or point. BULLET_BACK hits the caster.
			// Otherwise NO and JUMP areas hit the single target, and the remaining area types hit
			// around the bullet's position.
			if(mySkill.releaseType == SkillActive.RELEASE_TYPE.BULLPORT){
				if (myTarget != null) { 
					Teleport.creatTeleport (mySkill, myTarget).releaseIndex = releaseIndex;
				} else {
					Teleport.creatTeleport (mySkill, myTargetPos).releaseIndex = releaseIndex;
				}	
			}else if (mySkill.releaseType == SkillActive.RELEASE_TYPE.BULLET_BACK) {
				mySkill.effectRole (mySkill.myRole, releaseIndex, this.transform.position);
			}else{
				if (mySkill.effectAreaType == SkillActive.EFFECT_AREA_TYPE.NO || mySkill.effectAreaType == SkillActive.EFFECT_AREA_TYPE.JUMP) {
					mySkill.effectRole (myTarget, releaseIndex, this.transform.position);
				} else {
					mySkill.effectArea (this.transform.position, myForward, mySkill.findReleaseTarget (), releaseIndex);
				}
			}				
		}

		private bool isClose (Vector3 v1, Vector3 v2)
		{
			// Arrival radius is 0.5 units, measured in 3D.
			return Vector3.Distance (v1, v2) < 0.5f;
		}

		private RoleBase findNextTarget (string battleId)
		{
			RoleBase nextTarget = null;
			List<RoleBase> list = null;
			// SELF and NONE give no list, so no next target is found.
			switch (mySkill.targetType) {
			case SkillActive.TARGET_TYPE.NONE:
				break;
			case SkillActive.TARGET_TYPE.FRIENDLY:
				list = mySkill.myRole.getTeamMate ();
				break;
			case SkillActive.TARGET_TYPE.ENEMY:
				list = mySkill.myRole.getTeamAnemy ();
				break;
			case SkillActive.TARGET_TYPE.ENEMY_POISON:
				list = mySkill.myRole.getTeamAnemyPoison ();
				break;
			case SkillActive.TARGET_TYPE.ALL:
				list = new List<RoleBase> ();
				list.AddRange (BattleManager.Instance.team1);
				list.AddRange (BattleManager.Instance.curTeam2);
				break;
			}
			if (list != null) {
				nextTarget = findMoveTarget (list, battleId);
			}
			return nextTarget;	
		}

		public RoleBase findMoveTarget (List<RoleBase> list, string battleId)
		{
			RoleBase nearest = null;
			if (list.Count > 0) {
				// Only roles nearer than 10 units on the xz plane qualify. The current target,
				// dead roles and noPointTo roles are skipped, and because of the strict comparison
				// the first of two equally near roles wins.
				float maxDis = 10f;
				for (int i = 0; i < list.Count; i++) {
					RoleBase role = list [i];
					if (role.battleId == battleId) {
						continue;
					}
					if (role.isDead) {
						continue;
					}
					if (role.noPointTo) {
						continue;
					}
					float newDis = BattleUtils.v3Distance_xz (role.myTrans.position, myTrans.position);
					if (newDis < maxDis) {
						maxDis = newDis;
						nearest = role;
					}
				}
			}
			return nearest;
		}
	}


}
