using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The debug battle's overlay (added to the battle camera): the wave, the phase, both teams'
    /// numbers and team 1's rage, printed when they change, then the result.
    /// </summary>
    public class BattleGUI : MonoBehaviour
    {
        private string shown;

        void Update()
        {
            BattleManager bm = BattleManager.Instance;
            if (bm == null || bm.battleIndex < 0)
            {
                return;
            }
            string s;
            if (bm.bState == BattleManager.BattleState.End)
            {
                s = "result: " + (bm.isWin ? "win" : "lose");
            }
            else
            {
                s = "wave " + (bm.battleIndex + 1) + "/" + bm.numOfBattle + " " + bm.bState + ", team 1: " + bm.team1.Count
                    + ", enemies: " + bm.curTeam2.Count + ", rage " + bm.nuqi[0][Profession.type1] + "/" + bm.nuqi[0][Profession.type2] + "/" + bm.nuqi[0][Profession.type3];
            }
            if (s != shown)
            {
                shown = s;
                Debug.Log("[battle] " + s);
            }
        }
    }
}
