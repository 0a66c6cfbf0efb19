/*
 * Shows a buff as up to three prefabs (an optional intro, a main effect and an optional outro),
 * sequenced by a small state field. The factory builds a holder under the target point with the
 * hidden main art inside it; the intro and outro are hidden and placed under their own points.
 * enter starts the intro (state 1) or shows the main art at once, and Update swaps the intro for
 * the main art when the intro's animation ends. exit drops a running intro, then either plays the
 * outro (state 3), which Update destroys along with the holder, or destroys the holder right away.
 */
using UnityEngine;
using Engine;
using Dabuger;

namespace Battle
{
    public class buffEffect : MonoBehaviour
    {
        GameObject art;

        GameObject art0;
        Animator animator0;
        AnimatorStateInfo curAnimatorState0;

        GameObject art1;
        Animator animator1;
        AnimatorStateInfo curAnimatorState1;

        /// <summary>
        /// 0: nothing to time, including the main art shown without an intro; 1: intro playing; 2:
        /// main art shown after the intro; 3: outro playing.
        /// </summary>
        int state = 0;

        #region creat

        /// <summary>
        /// Returns null and builds nothing when the main prefab name is empty or "0"; the intro and
        /// outro are skipped under the same rule.
        /// </summary>
        public static buffEffect creatbuffEff(string prefName, RoleBase target, Transform point, 
            string prefName0, Transform point0, string prefName1, Transform point1)
        {
            if (string.IsNullOrEmpty(prefName) || prefName == "0")
            {
                return null;
            }

            GameObject art = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + prefName + ".prefab") as GameObject;

            GameObject go = new GameObject();
            go.transform.parent = point;
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            GameObject mainArt = (GameObject)GameObject.Instantiate(art);
            // Stays hidden until enter shows it, or until the intro finishes.
            mainArt.SetActive(false);
            mainArt.transform.parent = go.transform;
            mainArt.transform.localPosition = new Vector3(0f, 0f, 0f);
            mainArt.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            buffEffect c = go.AddComponent<buffEffect>();
            c.art = mainArt;

            if (!string.IsNullOrEmpty(prefName0) && prefName0 != "0")
            {
                GameObject art0 = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + prefName0 + ".prefab") as GameObject;
                GameObject introArt = (GameObject)GameObject.Instantiate(art0);
                c.art0 = introArt;
                c.art0.SetActive(false);
                // The intro hangs under point0 rather than under the holder, so destroying the
                // holder does not remove it; exit and Update destroy it by their own calls.
                c.art0.transform.parent = point0;
                c.art0.transform.localPosition = new Vector3(0f, 0f, 0f);
                c.art0.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                // An intro or outro prefab without an Animator leaves animator0 or animator1 null;
                // the end checks then count that stage as ended.
                c.animator0 = introArt.GetComponent<Animator>();
            }
            if (!string.IsNullOrEmpty(prefName1) && prefName1 != "0")
            {
                GameObject art1 = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + prefName1 + ".prefab") as GameObject;
                GameObject outroArt = (GameObject)GameObject.Instantiate(art1);
                c.art1 = outroArt;
                c.art1.SetActive(false);
                c.art1.transform.parent = point1;
                c.art1.transform.localPosition = new Vector3(0f, 0f, 0f);
                c.art1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                c.animator1 = outroArt.GetComponent<Animator>();
            }

            return c;
        }


        #endregion

        bool isAnimatorEnd0()
        {
            if (animator0 == null)
            {
                return true;
            }
            curAnimatorState0 = animator0.GetCurrentAnimatorStateInfo(0);
            if (curAnimatorState0.normalizedTime > 1f)
            {
                return true;
            }

            return false;
        }

        bool isAnimatorEnd1()
        {
            if (animator1 == null)
            {
                return true;
            }
            curAnimatorState1 = animator1.GetCurrentAnimatorStateInfo(0);
            if (curAnimatorState1.normalizedTime > 1f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Without an intro, the main art shows at once and state stays 0, so Update has nothing to
        /// watch until exit.
        /// </summary>
        public void enter()
        {
            if (art0 != null)
            {
                state = 1;
                art0.SetActive(true);
            }
            else
            {
                art.SetActive(true);
            }
        }
        /// <summary>
        /// Ending during the intro (state 1) destroys the intro before the main art was ever shown.
        /// With an outro, the main art is hidden and Update destroys the outro and the holder once
        /// it ends; without one, the holder goes immediately.
        /// </summary>
        public void exit()
        {
            if (state == 1)
            {
                GameObject.Destroy(art0);
                art0 = null;
            }
            if (art1 != null)
            {
                state = 3;
                art.SetActive(false);
                art1.SetActive(true);
            }
            else
            {
                state = 0;
                GameObject.Destroy(gameObject);
            }
        }

        // Use this for initialization
        void Awake()
        {

        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            switch (state)
            {
                case 1:
                    // The main art appears only once the intro's animator passes one full cycle,
                    // for example at normalizedTime 1.05.
                    if (isAnimatorEnd0())
                    {
                        art.SetActive(true);
                        GameObject.Destroy(art0);
                        art0 = null;
                        state = 2;
                    }
                    break;
                // The main art stays up with nothing to time; only exit moves on from here.
                case 2:

                    break;
                case 3:
                    if (isAnimatorEnd1())
                    {
                        GameObject.Destroy(art1);
                        art1 = null;
                        state = 0;
                        GameObject.Destroy(gameObject);
                    }
                    break;
                default:
                    break;
            }

        }

    }
}
