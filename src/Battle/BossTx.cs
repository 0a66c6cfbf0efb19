/*
 * Plays a numbered sequence of states on the object's own Animator, one after another. Play resets
 * to state "0" and sets isPlay; Update then polls every frame and, once the current state has
 * passed its end and is the expected one, moves to the next index, stopping when layer 0 lacks
 * that state.
 */
using UnityEngine;

namespace Battle
{
	/**
	 * Boss演绎动画
	 */
	public class BossTx : MonoBehaviour
	{
		/// <summary>
		/// Clips are named "0", "1", "2"… on layer 0; each Play starts at "0" and advances
		/// until a name is missing.
		/// </summary>
		Animator animator ;
		AnimatorStateInfo curAnimatorState;
		bool isPlay;
		int curIndex;
		string curAniName;

		void Start ()
		{

		}

		void Update ()
		{

			if(isPlay&&isAnimatorEnd()){
				playNext();
			}

		}

		public void Play(){
			animator =  this.GetComponent<Animator>();
			if(animator!=null){
				curIndex = 0;
				curAniName = curIndex.ToString();
				animator.Play(curAniName);
				isPlay = true;
			}
		}

		void playNext(){
			curIndex++;
			curAniName = curIndex.ToString();
			if(animator.HasState(0,Animator.StringToHash(curAniName))){
				animator.Play(curAniName);
			}else{
				isPlay = false;
			}
		}

		bool isAnimatorEnd ()
		{
			curAnimatorState = animator.GetCurrentAnimatorStateInfo (0);
			// The name check keeps the previous clip's finished state, which can still be reported
			// just after Play, from advancing the sequence twice.
			if (curAnimatorState.normalizedTime > 1.0f && curAnimatorState.IsName(curAniName)) {
				return true;
			}
			return false;
		}
	}


}
