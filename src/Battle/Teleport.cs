/*
 * Spawns a skill's teleport effect at a target role's attach point or at a world position, yawed
 * by its direction from the caster, and removes it when its animation ends. Every factory overload
 * goes through one loader that instantiates the prefab and attaches the component. The role and
 * position overloads also register the effect in TeleportArray, so pauseAllTeleport can freeze or
 * resume every live one. Update ends an effect once layer 0 of its Animator passes one cycle,
 * firing endCallback before destroying it.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Dabuger;

namespace Battle
{
    public class Teleport : MonoBehaviour
    {
        SkillActive mySkill;
        public int releaseIndex;
        RoleBase myTarget;
        Vector3 myTargetPos;
        Vector3 myForward;

        Animator animator;
        AnimatorStateInfo curAnimatorState;
        Transform myTrans;

        ParticleSystem[] particles;

        /// <summary>
        /// Entries are removed in Update when their animation ends.
        /// </summary>
        public static List<Teleport> TeleportArray = new List<Teleport>();

        /// <summary>
        /// True sets every registered effect to speed 0, pausing its animator and particles; false
        /// sets speed 1 and replays the particles.
        /// </summary>
        public static void pauseAllTeleport(bool b)
        {
            if (b)
            {
                foreach (Teleport t in TeleportArray)
                {
                    t.setAniSpeed(0);
                }
            }
            else
            {
                foreach (Teleport t in TeleportArray)
                {
                    t.setAniSpeed(1);
                }
            }
        }

        #region creat

        /// <summary>
        /// An empty or "0" effect name becomes "Eff_tele_0"; if that prefab fails to load, a fixed
        /// fallback prefab is used while the object keeps the requested name. This overload does
        /// not add the result to TeleportArray.
        /// </summary>
        public static Teleport creatTeleport(SkillActive skill)
        {
            string effectName = skill.myData.teleportEffect;
            if (string.IsNullOrEmpty(effectName) || effectName == "0")
            {
                effectName = "Eff_tele_0";
            }

            GameObject art = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + effectName + ".prefab") as GameObject;
            if (art == null)
            {
                Dabug.Log("No prefab of " + effectName);
                art = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/Eff_010_tele_01.prefab") as GameObject;
            }

            GameObject go = (GameObject)GameObject.Instantiate(art);
            go.name = effectName;
            // Awake runs inside AddComponent when the instance is active, so the Animator,
            // particles and transform are cached before the fields below are set.
            Teleport c = go.AddComponent<Teleport>();

            c.mySkill = skill;
            // The release index is captured now, so effect() uses the value from creation time
            // even if the skill has moved on; a landing bullet sets its own in its place.
            c.releaseIndex = skill.releaseIndex;

            return c;
        }

        public static Teleport creatTeleport(SkillActive skill, RoleBase role)
        {
            if (role == null)
            {
                Dabug.Log("创建闪击技能失败，因为目标为null！");
                return null;
            }

            Teleport c = creatTeleport(skill);

            c.myTarget = role;
            c.myForward = skill.getForward();
            // The effect sits on the role's point chosen by teleportPos in the skill data.
            c.transform.position = role.getPoint(skill.myData.teleportPos).position;

            // Vector3.Angle is unsigned, from 0 to 180, and is used as yaw: an effect straight
            // along +x from the caster gives 0, along -x gives 180, and along either +z or -z
            // gives 90.
            float angle = Vector3.Angle(c.transform.position - c.mySkill.myRole.myTrans.position, Vector3.right);

            c.transform.rotation = Quaternion.Euler(new Vector3(0f, angle, 0f));

            TeleportArray.Add(c);
            return c;
        }

        public static Teleport creatTeleport(SkillActive skill, Vector3 pos)
        {
            Teleport c = creatTeleport(skill);

            c.myTargetPos = pos;
            c.myForward = skill.getForward();
            c.transform.position = c.myTargetPos;

            float angle = Vector3.Angle(c.transform.position - c.mySkill.myRole.myTrans.position, Vector3.right);

            c.transform.rotation = Quaternion.Euler(new Vector3(0f, angle, 0f));
            TeleportArray.Add(c);
            return c;
        }

        #endregion

        /// <summary>
        /// NO and JUMP area types hit the single stored target at the effect's position; other
        /// types hit an area around the effect, using the forward taken at creation and the skill's
        /// own release target.
        /// </summary>
        public void effect()
        {
            if (mySkill.effectAreaType == SkillActive.EFFECT_AREA_TYPE.NO || mySkill.effectAreaType == SkillActive.EFFECT_AREA_TYPE.JUMP)
            {
                mySkill.effectRole(myTarget, releaseIndex, transform.position);
            }
            else
            {
                mySkill.effectArea(myTrans.position, myForward, mySkill.findReleaseTarget(), releaseIndex);
            }

        }

        public void playSound()
        {
            AudioPlayer.PlayBattleSound(mySkill.myData.teleportAudio);
        }

        // Use this for initialization
		void Awake () {
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                Dabug.Log("特效" + name + "没有  animator");
                Destroy(gameObject);
                return;
            }

            //特效播放控制时间轴
            particles = gameObject.GetComponentsInChildren<ParticleSystem>();


            animator.applyRootMotion = true;

            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);

            myTrans = transform;
		}

        void Start()
        {
            
        }

        /// <summary>
        /// Zero pauses the animator and every child particle system. Any other value becomes the
        /// animator speed and replays the particles; one that throws is logged and skipped, so the
        /// rest still resume.
        /// </summary>
        public void setAniSpeed(float s)
        {
            if(animator!=null)
                animator.speed = s;
            if (particles != null)
            {
                if (s == 0)
                {
                    foreach (ParticleSystem p in particles)
                    {
                        p.Pause();
                    }
                }
                else
                {
                    foreach (ParticleSystem p in particles)
                    {
                        try
                        {
                            p.Play();
                        }
                        catch 
                        {
                            Dabuger.Dabug.Log("恢复粒子播放异常！！！");
                        }
                    }
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // While the battle is paused the end check is skipped, so a frozen effect is not
            // removed mid-pause.
            if (BattleManager.Instance.isPause)
            {
                return;
            }

            if (isAnimatorEnd())
            {
                if (endCallback != null)
                {
                    endCallback();
                }
                TeleportArray.Remove(this);
                Destroy(gameObject);
            }
        }

        public bool isAnimatorEnd()
        {
            // normalizedTime counts completed loops of the current state, so 1.02 means just past
            // one full play, while exactly 1 is not yet the end.
            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
            if (curAnimatorState.normalizedTime > 1f)
            {
                return true;
            }

            return false;
        }

        public delegate void OnEndCallback();
        public OnEndCallback endCallback;

    }
}
