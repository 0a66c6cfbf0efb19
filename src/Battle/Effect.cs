/*
 * Spawns a one-shot visual effect from a named prefab at a given position. Each frame it checks
 * the Animator's current layer-0 state and destroys the object once that state has played past its
 * end.
 */
using UnityEngine;

namespace Battle
{
	/**
	 * 特效
	 */
	public class Effect : MonoBehaviour
	{
		Animator animator;
		AnimatorStateInfo curAnimatorState;

		/**
		 * 根据预设名创建特效
		 */
		public static Effect creatEffect (string prefName, Vector3 pos)
		{
			GameObject bulletObj = Engine.AssetLoader.Instance.loadAsset ("Arts/BattleRes/Effs/Prefabs/" + prefName + ".prefab") as GameObject;
			GameObject newObj = Object.Instantiate (bulletObj) as GameObject;
			Effect effect = newObj.AddComponent<Effect>();
			newObj.transform.position = pos;
			return effect;
		}


		void Awake ()
		{
			animator = this.GetComponent<Animator> ();
			curAnimatorState = animator.GetCurrentAnimatorStateInfo (0);
		}

		void Start ()
		{

		}

		void Update ()
		{
			if (isAnimatorEnd ()) {
				Destroy (this.gameObject);
			}
		}

		public bool isAnimatorEnd ()
		{
			curAnimatorState = animator.GetCurrentAnimatorStateInfo (0);
			// A value above 1 means one full loop has played, so a looping state is also removed
			// after its first cycle.
			if (curAnimatorState.normalizedTime > 1.0f) {
				return true;
			}
			return false;
		}

	}

}
