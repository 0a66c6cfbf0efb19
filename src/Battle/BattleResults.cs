using System.Collections.Generic;
using LuaInterface;

namespace Battle
{
    /// <summary>
    /// What one battle produced: the damage each role dealt (team 1, and each wave's enemies),
    /// the enemies shown on the result screen; sent to the Lua battle UI at the end.
    /// </summary>
    public class BattleResults
    {
        public int sourceMode;
        public string stageId;
        public LuaTable otherData;
        public Dictionary<string, int> outputNumDic1 = new Dictionary<string, int>();
        public Dictionary<string, int>[] outputNumDic2Arr;
        public List<string> bigHeadIds = new List<string>();

        public void init(int sourceMode, string stageId, LuaTable otherData)
        {
            this.sourceMode = sourceMode;
            this.stageId = stageId;
            this.otherData = otherData;
            outputNumDic2Arr = new Dictionary<string, int>[BattleManager.battleData.numOfBattle];
            for (int i = 0; i < outputNumDic2Arr.Length; i++)
            {
                outputNumDic2Arr[i] = new Dictionary<string, int>();
            }
        }

        public void setBigHeadId(string battleId)
        {
            bigHeadIds.Add(battleId);
        }

        /// <summary>Adds damage to its source's count (nothing when the source is unknown).</summary>
        public void setOutputNum(RoleBase source, int num)
        {
            if (source == null)
            {
                return;
            }
            Dictionary<string, int> dic = source.myTeam == 1 ? outputNumDic1 : outputNumDic2Arr[BattleManager.Instance.battleIndex];
            int old;
            dic.TryGetValue(source.battleId, out old);
            dic[source.battleId] = old + num;
        }

        /// <summary>
        /// showBattleResults(isWin, stageId, sourceMode, { "battleId=damage"... }, otherData,
        /// { { "battleId=damage"... } for each wave's enemies }, { bigHeadId... })
        /// </summary>
        public void sendToLua(bool isWin)
        {
            string[][] output2 = new string[outputNumDic2Arr.Length][];
            for (int i = 0; i < outputNumDic2Arr.Length; i++)
            {
                output2[i] = toStrings(outputNumDic2Arr[i]);
            }
            BattleLua.report("showBattleResults", isWin, stageId, sourceMode, toStrings(outputNumDic1), otherData, output2, bigHeadIds.ToArray());
        }

        private static string[] toStrings(Dictionary<string, int> dic)
        {
            List<string> output = new List<string>();
            foreach (KeyValuePair<string, int> kv in dic)
            {
                output.Add(kv.Key + "=" + kv.Value);
            }
            return output.ToArray();
        }
    }
}
