/*
 * Holds the setup of one battle for the battle code to read: stage files and lighting, team 1's
 * hero and soldiers, and for each enemy wave a hero, soldiers and their drops. init copies all of
 * this from a Lua table. debugInit and debugBossInit build it from BattleDebugData, with every
 * role at its table's base stats. Waves live in two parallel arrays indexed 0 to numOfBattle - 1,
 * which setWaves always allocates together. Stage buffs are applied later through
 * stageBuff.addBuff, against whatever BattleManager's teams hold at that moment.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// One battle's setup: the stage, team 1 (a hero and soldiers) and the enemy waves, each with
    /// an optional hero and its soldiers and drops. Filled from Lua's battle data (init) or from
    /// BattleDebugData (debugInit, debugBossInit).
    /// </summary>
    public class BattleData
    {
        /// <summary>
        /// These six names are the only keys that role() copies from a role's attrs table into
        /// otherAttrs.
        /// </summary>
        public const string BATTLE_ATTR_TYPE_CRIT_CHANCE = "critChance";
        public const string BATTLE_ATTR_TYPE_CRIT_HURT = "critHurt";
        public const string BATTLE_ATTR_TYPE_DODGE = "dodge";
        public const string BATTLE_ATTR_TYPE_HIT_RATIO = "hitRatio";
        public const string BATTLE_ATTR_TYPE_PHYSICAL_PEN = "physicalPen";
        public const string BATTLE_ATTR_TYPE_MAGIC_PEN = "magicPen";
        public static string BATTLE_UI_TEXT_MESS_MISS_01 = "Miss";
        public static string BATTLE_UI_TEXT_MESS_MISS_02 = "Absorb";
        /// <summary>How much of the target's defence a hit loses to (damage = attack - defence x this).</summary>
        public static float defWeightCoefficient = 1f;

        public class roleDrops
        {
            public int gold;
            public List<dropItem> items = new List<dropItem>();
        }

        public class dropItem
        {
            public string code;
            public int num;
        }

        public class BattleRoleData
        {
            public string id;
            public List<string> talents = new List<string>();
            /// <summary>
            /// num is 100 when nothing sets it. curHP and bigHeadIndex start at 0.
            /// </summary>
            public int num = 100, hp, atk, def, mAtk, mDef, curHP, bigHeadIndex;
            public Dictionary<string, int> otherAttrs = new Dictionary<string, int>();
            public roleDrops myDrops;

            /// <summary>A role at its table's base stats (hero, soldier or monster by id).</summary>
            public static BattleRoleData fromTable(string id)
            {
                // Looks up the row for id in the table that BattleManager picks for that id, then
                // parses the text of each stat. A missing column or a non-integer value throws.
                // num stays 100, and curHP, talents and drops stay empty.
                LitJson.JsonData row = JsonReader.Instance.getData(BattleManager.getRoleTableNameById(id))[id];
                return new BattleRoleData
                {
                    id = id,
                    hp = int.Parse(row["hpMax"].ToString()),
                    atk = int.Parse(row["physicalAttack"].ToString()),
                    def = int.Parse(row["physicalDefence"].ToString()),
                    mAtk = int.Parse(row["magicalAttack"].ToString()),
                    mDef = int.Parse(row["magicalDefence"].ToString()),
                };
            }
        }

        /// <summary>Buffs the stage puts on every living member of one team at each wave.</summary>
        public class stageBuff
        {
            /// <summary>
            /// 1 selects team1. Any other value selects curTeam2, the current wave's enemies.
            /// </summary>
            public int team;
            public string[] buffIds;

            public void addBuff()
            {
                List<RoleBase> list = team == 1 ? BattleManager.Instance.team1 : BattleManager.Instance.curTeam2;
                // Iterating over a copy lets the team list change while the buffs are added.
                foreach (RoleBase r in list.ToArray())
                {
                    r.addBuffs(buffIds, r);
                }
            }
        }

        public int sourceMode;
        public string stageId;
        public LuaTable otherData;
        /// <summary>
        /// The number of waves, which is also the length of heroData2Arr and teamData2Arr.
        /// </summary>
        public int numOfBattle;
        public bool isAutoBattle;
        public List<stageBuff> stageBuffs = new List<stageBuff>();

        public bool isFog;
        public Color fogColor = new Color(0.5f, 0.5f, 0.5f);
        public float startDistance = 10f, endDistance = 60f;
        public Color skyColor = new Color(0.8f, 0.8f, 0.8f), equatorColor = new Color(0.6f, 0.6f, 0.6f), groundColor = new Color(0.4f, 0.4f, 0.4f);
        public string cameraPref, stagePath, stageFile, skyBoxMat, sceneAudio;

        public BattleRoleData heroData1;
        public List<BattleRoleData> teamData1 = new List<BattleRoleData>();
        /// <summary>
        /// Empty arrays rather than null, so a BattleData that was never filled has zero waves.
        /// </summary>
        public BattleRoleData[] heroData2Arr = new BattleRoleData[0];
        public List<BattleRoleData>[] teamData2Arr = new List<BattleRoleData>[0];

        /// <summary>
        /// From Lua: { sourceMode, stageId, stage, cameraPref, sceneAudio, skyBox, isAutoBattle,
        /// otherData, hero = role, team = { role... }, waves = { { hero = role, team = { role... } }... },
        /// buffs = { { team, ids = { id... } }... } }; a role is { id, num, hp, atk, def, mAtk, mDef,
        /// curHP, talents = { id... }, attrs = { name = value }, gold, items = { { code, num }... } }.
        /// </summary>
        public void init(LuaTable data)
        {
            // Lua tables count from 1, so Lua wave i lands at index i - 1. setWaves must run
            // before that loop so the arrays exist.
            sourceMode = num(data["sourceMode"]);
            stageId = str(data["stageId"]);
            otherData = data["otherData"] as LuaTable;
            setStage(str(data["stage"]), str(data["cameraPref"]), str(data["sceneAudio"]));
            skyBoxMat = str(data["skyBox"]);
            // Only a boolean true turns this on. A number 1 or the string "true" leaves it false.
            isAutoBattle = true.Equals(data["isAutoBattle"]);
            heroData1 = role(data["hero"] as LuaTable);
            teamData1 = roles(data["team"] as LuaTable);
            // waves is required: when it is missing, waves.Count throws. A wave without a hero
            // leaves null in heroData2Arr.
            LuaTable waves = (LuaTable)data["waves"];
            setWaves(waves.Count);
            for (int i = 0; i < numOfBattle; i++)
            {
                LuaTable w = (LuaTable)waves[i + 1];
                heroData2Arr[i] = role(w["hero"] as LuaTable);
                teamData2Arr[i] = roles(w["team"] as LuaTable);
            }
            LuaTable buffs = data["buffs"] as LuaTable;
            // buffs is optional. An entry such as { team = 2, ids = { "b1", "b2" } } becomes a
            // stageBuff for team 2 with buffIds ["b1", "b2"].
            for (int i = 1; buffs != null && i <= buffs.Count; i++)
            {
                LuaTable b = (LuaTable)buffs[i];
                LuaTable ids = (LuaTable)b["ids"];
                stageBuff sb = new stageBuff { team = num(b["team"]), buffIds = new string[ids.Count] };
                for (int j = 0; j < ids.Count; j++)
                {
                    sb.buffIds[j] = str(ids[j + 1]);
                }
                stageBuffs.Add(sb);
            }
        }

        /// <summary>
        /// Leaves skyBoxMat, otherData, sourceMode and stageBuffs at their defaults, since
        /// BattleDebugData supplies only the stage, the teams and the waves.
        /// </summary>
        public void debugInit()
        {
            setStage(BattleDebugData.stage, BattleDebugData.cameraPref, BattleDebugData.sceneAudio);
            setTeam1();
            setWaves(BattleDebugData.waves.Length);
            for (int i = 0; i < numOfBattle; i++)
            {
                setWave(i, BattleDebugData.waves[i]);
            }
        }

        public void debugBossInit()
        {
            setStage(BattleDebugData.stage, BattleDebugData.cameraPref, BattleDebugData.sceneAudio);
            setTeam1();
            setWaves(1);
            setWave(0, BattleDebugData.bossWave);
        }

        private void setStage(string stage, string camera, string audio)
        {
            stageFile = stage;
            // The stage name serves as both folder and file: "S01" gives "S01/S01".
            stagePath = stage + "/" + stage;
            cameraPref = camera;
            sceneAudio = audio;
        }

        private void setTeam1()
        {
            isAutoBattle = BattleDebugData.isAutoBattle;
            // team1[0] is the hero and the remaining ids are soldiers, so an empty team1 throws.
            heroData1 = BattleRoleData.fromTable(BattleDebugData.team1[0]);
            for (int i = 1; i < BattleDebugData.team1.Length; i++)
            {
                teamData1.Add(BattleRoleData.fromTable(BattleDebugData.team1[i]));
            }
        }

        private void setWaves(int n)
        {
            // Replaces both arrays with n empty slots, which drops any waves set before.
            numOfBattle = n;
            heroData2Arr = new BattleRoleData[n];
            teamData2Arr = new List<BattleRoleData>[n];
        }

        /// <summary>A debug wave: a hero or monster id leads it, soldiers follow; each drops some gold.</summary>
        private void setWave(int i, string[] ids)
        {
            teamData2Arr[i] = new List<BattleRoleData>();
            foreach (string id in ids)
            {
                BattleRoleData r = BattleRoleData.fromTable(id);
                // Every debug role drops the same gold and no items.
                r.myDrops = new roleDrops { gold = BattleDebugData.gold };
                // Ids starting with "S" are soldiers. Any other id becomes the wave's hero, and a
                // later one replaces an earlier one. For example, { "M1", "S2", "S3" } gives hero
                // M1 and soldiers S2 and S3.
                if (id.StartsWith("S"))
                {
                    teamData2Arr[i].Add(r);
                }
                else
                {
                    heroData2Arr[i] = r;
                }
            }
        }

        private static string str(object o)
        {
            return o == null ? string.Empty : o.ToString();
        }

        private static int num(object o)
        {
            // Convert.ToInt32 rounds a fractional number to the nearest integer, with halves going
            // to even (2.5 gives 2, 3.5 gives 4). Text that is not a number throws.
            return o == null ? 0 : Convert.ToInt32(o);
        }

        private static List<BattleRoleData> roles(LuaTable t)
        {
            List<BattleRoleData> list = new List<BattleRoleData>();
            // A null table gives an empty list. Entries are read from index 1 to Count.
            for (int i = 1; t != null && i <= t.Count; i++)
            {
                list.Add(role((LuaTable)t[i]));
            }
            return list;
        }

        private static BattleRoleData role(LuaTable t)
        {
            if (t == null)
            {
                return null;
            }
            BattleRoleData r = new BattleRoleData
            {
                id = str(t["id"]), num = t["num"] == null ? 100 : num(t["num"]), hp = num(t["hp"]), atk = num(t["atk"]),
                def = num(t["def"]), mAtk = num(t["mAtk"]), mDef = num(t["mDef"]), curHP = num(t["curHP"]),
                bigHeadIndex = num(t["bigHeadIndex"]),
            };
            LuaTable talents = t["talents"] as LuaTable;
            for (int i = 1; talents != null && i <= talents.Count; i++)
            {
                r.talents.Add(str(talents[i]));
            }
            LuaTable attrs = t["attrs"] as LuaTable;
            foreach (string k in new[] { BATTLE_ATTR_TYPE_CRIT_CHANCE, BATTLE_ATTR_TYPE_CRIT_HURT, BATTLE_ATTR_TYPE_DODGE, BATTLE_ATTR_TYPE_HIT_RATIO, BATTLE_ATTR_TYPE_PHYSICAL_PEN, BATTLE_ATTR_TYPE_MAGIC_PEN })
            {
                // Only attributes that are present get an entry, so a missing one is absent from
                // otherAttrs rather than stored as 0.
                if (attrs != null && attrs[k] != null)
                {
                    r.otherAttrs[k] = num(attrs[k]);
                }
            }
            LuaTable items = t["items"] as LuaTable;
            // Drops exist only when gold or items is given, and myDrops stays null otherwise. Gold
            // alone gives no items, and items alone give 0 gold.
            if (t["gold"] != null || items != null)
            {
                r.myDrops = new roleDrops { gold = num(t["gold"]) };
                for (int i = 1; items != null && i <= items.Count; i++)
                {
                    LuaTable it = (LuaTable)items[i];
                    r.myDrops.items.Add(new dropItem { code = str(it["code"]), num = num(it["num"]) });
                }
            }
            return r;
        }
    }
}
