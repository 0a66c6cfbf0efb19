using System.Collections;
using System.Collections.Generic;
using Dabuger;
using Engine;
using LuaInterface;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The battle's bridge to Lua. Lua drives the battle through the control calls (data, start,
    /// pause, hero skills, time-out); the battle reports to calLua, the Lua battle UI table: each
    /// report calls calLua's function of the same name with calLua first. Without calLua (the
    /// debug battle) a report is printed; a set... report only when its value changes.
    /// </summary>
    public class BattleLua
    {
        public static LuaTable calLua;
        private static Dictionary<string, string> lastReport = new Dictionary<string, string>();

        public static void report(string func, params object[] args)
        {
            LuaFunction f = calLua == null ? null : calLua[func] as LuaFunction;
            if (f != null)
            {
                object[] a = new object[args.Length + 1];
                a[0] = calLua;
                args.CopyTo(a, 1);
                f.Call(a);
                return;
            }
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is string[])
                {
                    parts[i] = string.Join(" ", (string[])args[i]);
                }
                else
                {
                    parts[i] = args[i] + "";
                }
            }
            string text = string.Join(", ", parts);
            string key = func + (args.Length > 0 ? args[0] + "" : "");
            string old;
            if (!func.StartsWith("set") || !lastReport.TryGetValue(key, out old) || old != text)
            {
                lastReport[key] = text;
                Debug.Log("[battle] " + func + "(" + text + ")");
            }
        }

        public static void setBattleData(LuaTable data)
        {
            BattleManager.initData(data);
        }

        /// <summary>Starts the battle scene's manager; the debug battle first reads the package's
        /// asset table, which the boot scenes read otherwise.</summary>
        public static void startBattle()
        {
            if (BattleManager.isDebug && AssetLoader.Instance.assetsConfig == null)
            {
                AssetLoader.Instance.StartCoroutine(debugStart());
                return;
            }
            new GameObject("BattleManager").AddComponent<BattleManager>();
        }

        private static IEnumerator debugStart()
        {
            yield return AssetLoader.Instance.StartCoroutine(AssetLoader.Instance.initDep());
            startBattle();
        }

        /// <summary>Stops or resumes the whole fight (time, animations, shakes).</summary>
        public static void pauseBattle(bool b)
        {
            BattleManager.Instance.setPause(b);
        }

        /// <summary>Freezes or resumes the fighters, teleports and the timer while time runs on.</summary>
        public static void pauseBattleLogic(bool b)
        {
            BattleManager.Instance.setPause2(b);
        }

        public static bool useHeroSkill(int index)
        {
            Hero hero = BattleManager.Instance == null ? null : BattleManager.Instance.hero1;
            return hero != null && !hero.isDead && BattleManager.Instance.bState == BattleManager.BattleState.Battle && hero.useSpecialSkill(index, false);
        }

        /// <summary>The battle timer ran out: the player loses.</summary>
        public static void timeOut()
        {
            BattleManager.Instance.loseBattle();
        }

        public static void setAutoPlayer(bool b)
        {
            BattleManager.Instance.setAutoPlayer(b);
        }

        public static void setSystemPrint(bool b)
        {
            Dabug.isEnable = b;
        }

        public static void setItemUIPos(GameObject go)
        {
            DropBoxUI.ItemUI = go;
        }

        public static void setBossHp(GameObject go)
        {
            BattleManager.bossHp = go;
        }

        /// <summary>Leaving the battle: the UI table goes.</summary>
        public static void Destroy()
        {
            calLua = null;
            lastReport.Clear();
        }

        public static int getItemValue(string itemId)
        {
            return int.Parse(JsonReader.Instance.getData("items")[itemId]["value"].ToString());
        }

        public static string getItemSprite(string itemId)
        {
            return JsonReader.Instance.getData("items")[itemId]["icon"].ToString();
        }

        public static void setItemPicByItemId(GameObject go, string itemId)
        {
            go.GetComponent<UISprite>().spriteName = getItemSprite(itemId);
        }

        public static void sendBattleResultsToLua(string func, LuaTable results) { report(func, results); }
        public static void setAutoType(bool isAuto) { report("setAutoType", isAuto); }
        public static void setTimeStart(bool isStart) { report("setTimeStart", isStart); }
        public static void resetTime() { report("resetTime"); }
        public static void setBattleIndex(string index) { report("setBattleIndex", index); }
        public static void setSkillIcon(int index, string icon) { report("setSkillIcon", index, icon); }
        public static void setSkillNeedNuqi(int index, string skillId, int powerType, int powerNum) { report("setSkillNeedNuqi", index, skillId, powerType, powerNum); }
        public static void setCurNuqi(int type, int value) { report("setCurNuqi", type, value); }
        public static void setHeroDead(bool isDead) { report("setHeroDead", isDead); }
        public static void setSkillCanUse(int index, bool canUse) { report("setSkillCanUse", index, canUse); }
        public static void addMoneyNum(int num) { report("addMoneyNum", num); }
        public static void addItemNum(int num) { report("addItemNum", num); }
    }
}
