/*
 * Sweeps a wide projectile along the caster's facing and hits roles in a strip as it passes them.
 * creatBulletBig spawns the prefab. init must run before startMove, since it captures the forward
 * direction that startMove and checkEffect read, and it picks the roles to test. startMove sets
 * the strip width, step length and step count. Each unpaused physics step moves it one step and
 * checks roles; after maxCount steps it resets myHero's release state, spawns teleportSkill's
 * Teleport if one is set, and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Dabuger;

namespace Battle
{
	public class BulletBig : MonoBehaviour
	{
		public const int TYPE_WIDE1 = 21;
		public const int TYPE_WIDE2 = 22;
		public const int TYPE_WIDE3 = 23;

		SkillActive mySkill;
		int releaseIndex;
		Transform myTrans;
		Vector3 myForward;
		int curCount;
		int maxCount;
		float endX;
		/// <summary>
		/// Distance per FixedUpdate, replaced with bulletSpeed by startMove.
		/// </summary>
		float moveStep = 0.3f;
		/// <summary>
		/// Half-width of the hit strip along z.
		/// </summary>
		float moveWide = 6f;
		bool isStart;
		List<RoleBase> myEffectList;
		public SkillActive teleportSkill;
		public Hero myHero;

		public static BulletBig creatBulletBig (SkillActive skill)
		{
			string effName = skill.myData.bulletEffect;
			if (string.IsNullOrEmpty (effName) || effName == "0") {
				return null;
			}
			GameObject bulletObj = Engine.AssetLoader.Instance.loadAsset ("Arts/BattleRes/Effs/Prefabs/" + effName + ".prefab") as GameObject;
			if (bulletObj == null) {
				Dabug.Log ("No prefab of " + effName);
				bulletObj = Engine.AssetLoader.Instance.loadAsset ("Arts/BattleRes/Roles/war_a02/war_a02_bullet.prefab") as GameObject;
			}
			// Created with no rotation; startMove then turns it to face +x or -x.
			GameObject newObj = Object.Instantiate (bulletObj, skill.myRole.getPoint (skill.myData.bulletPos).position, Quaternion.Euler (Vector3.zero)) as GameObject;
			BulletBig bullet = newObj.AddComponent<BulletBig> ();
			bullet.mySkill = skill;
			bullet.releaseIndex = skill.releaseIndex;
			return bullet;
		}

		public void init(){
			myForward = mySkill.myRole.myTrans.forward;
			switch (mySkill.targetType) {
			case SkillActive.TARGET_TYPE.ALL:
				myEffectList = RoleBase.allRoleList;
				break;
			case SkillActive.TARGET_TYPE.ENEMY:
				myEffectList = mySkill.myRole.getTeamAnemy ();
				break;
			case SkillActive.TARGET_TYPE.ENEMY_POISON:
				myEffectList = mySkill.myRole.getTeamAnemyPoison ();
				break;
			case SkillActive.TARGET_TYPE.FRIENDLY:
				myEffectList = mySkill.myRole.getTeamMate ();
				break;
			case SkillActive.TARGET_TYPE.NONE:
				break;
			case SkillActive.TARGET_TYPE.SELF:
				break;
			}
		}

		void Awake(){
			myTrans = transform;
		}

		void FixedUpdate() {
			if (BattleManager.Instance.isPause) {
				return;
			}
			move ();
		}
			
		void move ()
		{
			if (isStart) {
				if (curCount < maxCount) {
					curCount++;
					// Hits are tested on x only, so the sweep is treated as running along the x
					// axis.
					myTrans.position += myForward * moveStep;
					checkEffect ();
				} else {
					if (myHero != null) {
						// Resets the hero's releaseStep and clears its tmpBulletBig before the
						// bullet is destroyed.
						myHero.releaseStep = 0;
						myHero.tmpBulletBig = null;
					}
					creatTeleport();
					end();
				}
			}
		}

		void checkEffect ()
		{
			if (isForward ()) {
				for (int i = 0; i < myEffectList.Count; i++) {
					float aheadX = myEffectList [i].myTrans.position.x - myTrans.position.x;
					float offsetZ = myEffectList [i].myTrans.position.z - myTrans.position.z;
					// A role is hit when it lies less than one step ahead in x and within moveWide
					// in z. With step 0.5 and the bullet at x 2.0, a role at 2.3 is hit now, while
					// one at 2.6 is hit on the next step, after the bullet reaches 2.5.
					if (aheadX > 0 && aheadX < moveStep && Mathf.Abs (offsetZ) < moveWide) {
						mySkill.effectRole (myEffectList [i], releaseIndex, myTrans.position);
					}
				}	
			} else {
				for (int i = 0; i < myEffectList.Count; i++) {
					float aheadX =  myTrans.position.x-myEffectList [i].myTrans.position.x;
					float offsetZ = myEffectList [i].myTrans.position.z - myTrans.position.z;
					if (aheadX > 0 && aheadX < moveStep && Mathf.Abs (offsetZ) < moveWide) {
						mySkill.effectRole (myEffectList [i], releaseIndex, myTrans.position);
					}
				}	
			}
		}

		public void creatTeleport(){
			if(teleportSkill!=null){
				Teleport.creatTeleport(teleportSkill,myTrans.position);
			}
		}

		bool isForward ()
		{
			// Only the sign of x counts; a facing with x of zero or below is treated as leftward.
			return myForward.x > 0;
		}

		public void startMove (int bulletType)
		{
			switch (bulletType) {
			case TYPE_WIDE1:
				moveWide = 3f;
				break;
			case TYPE_WIDE2:
				moveWide = 6f;
				break;
			case TYPE_WIDE3:
				moveWide = 6f;
				break;
			}
			moveStep = mySkill.myData.bulletSpeed;
			if (isForward ()) {
				if (bulletType == TYPE_WIDE3) {
					// WIDE3 uses a fixed range: distance 12 at step 0.5 gives 24 steps.
					maxCount = Mathf.Abs ((int)(mySkill.myData.distance / moveStep));
				} else {
					float r = BattleManager.Instance.getCurRight () + 2; 
					// Other widths run to 2 units past the current right edge: with the edge at
					// 10, x at 1 and step 0.5, that is (12 - 1) / 0.5 = 22 steps. Abs turns a
					// negative count into a positive one when the bullet starts beyond the edge.
					maxCount = Mathf.Abs ((int)((r - this.transform.position.x) / moveStep));
				}
				myTrans.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
			} else {
				if (bulletType == TYPE_WIDE3) {
					maxCount = Mathf.Abs ((int)(mySkill.myData.distance / moveStep));
				} else {
					float l = BattleManager.Instance.getCurLeft () - 2; 
					maxCount = Mathf.Abs ((int)((this.transform.position.x - l) / moveStep));
				}
				myTrans.rotation = Quaternion.Euler (new Vector3 (0, -90, 0));
			}
			isStart = true;
			curCount = 0;
		}

		public void end(){
			isStart = false;
			Destroy(this.gameObject);
		}
	}

}
