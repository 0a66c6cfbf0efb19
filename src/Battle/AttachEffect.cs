/*
 * Spawns an effect prefab under a role's transform and destroys it once a non-looping animation on
 * layer 0 has played through. creatAttachEff finds the point by name. creatHurtEff uses the given
 * point, or the role's own transform when that is null. Both go through creat, which loads the
 * prefab, parents it at zero offset and adds this component. Awake then caches the Animator that
 * Update watches.
 */
using UnityEngine;
using Engine;

namespace Battle
{
    /// <summary>
    /// An effect prefab (Arts/BattleRes/Effs/Prefabs) fixed to a point of a role: skill casts and
    /// hits. A one-shot effect goes when its animation ends; a looping one stays until removed.
    /// </summary>
    public class AttachEffect : MonoBehaviour
    {
        private Animator animator;

        public static AttachEffect creatAttachEff(string effName, RoleBase role, string posName)
        {
            return creat(effName, role.getPoint(posName));
        }

        public static AttachEffect creatHurtEff(string effName, RoleBase role, Transform point)
        {
            return creat(effName, point != null ? point : role.myTrans);
        }

        private static AttachEffect creat(string effName, Transform point)
        {
            // An empty name or "0" means no effect, so the caller gets null, just as it does when
            // the prefab fails to load.
            if (string.IsNullOrEmpty(effName) || effName == "0")
            {
                return null;
            }
            GameObject prefab = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + effName + ".prefab") as GameObject;
            if (prefab == null)
            {
                return null;
            }
            GameObject go = Instantiate(prefab) as GameObject;
            // Zero local position and rotation put the effect exactly on the point, and the
            // parenting makes it follow the point as it moves.
            go.transform.parent = point;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            return go.AddComponent<AttachEffect>();
        }

        public void setAniSpeed(float s)
        {
            if (animator != null)
            {
                animator.speed = s;
            }
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        void Update()
        {
            if (animator == null)
            {
                return;
            }
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            // normalizedTime passes 1 after one full play of a non-looping state, so a value such
            // as 1.02 destroys the effect. An effect without an Animator is never destroyed here.
            if (!info.loop && info.normalizedTime > 1f)
            {
                Destroy(gameObject);
            }
        }
    }
}
