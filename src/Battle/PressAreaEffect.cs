using UnityEngine;
using Engine;

namespace Battle
{
    /// <summary>
    /// The aiming marker of a two-press hero skill: shown over the enemy crowd on the first press;
    /// the second press casts at its position (Hero.releaseSkillStep2 removes it).
    /// </summary>
    public class PressAreaEffect : MonoBehaviour
    {
        public static PressAreaEffect curEff;

        public static PressAreaEffect creatPressAreaEff(string prefabName)
        {
            GameObject prefab = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + prefabName + ".prefab") as GameObject;
            GameObject go = prefab != null ? Instantiate(prefab) as GameObject : new GameObject(prefabName);
            curEff = go.AddComponent<PressAreaEffect>();
            return curEff;
        }

        /// <summary>Puts the marker on the middle of the enemy crowd, where the aim starts.</summary>
        public void StartMove()
        {
            transform.position = BattleManager.Instance.getMiddleOfCrowd(2);
        }
    }
}
