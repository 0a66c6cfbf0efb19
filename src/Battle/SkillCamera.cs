using UnityEngine;

namespace Battle
{
    /// <summary>The hero's close-up camera rig: plays the camera move named like the hero's skill animation.</summary>
    public class SkillCamera : MonoBehaviour
    {
        public void play(string aniName)
        {
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.Play(aniName, 0, 0);
            }
        }
    }
}
