/*
 * Holds one role's descriptive data, filled by one of the init methods: fixed values for the
 * shadow attendant, the soldier table, a table chosen from the id for heroes and monsters, or the
 * test table. Each table-based init looks up a LitJson row by id and reads fields in order. Any
 * exception is logged and stops the remaining reads, so fields after the failing one keep their
 * earlier values.
 */
using System;

using UnityEngine;
using LitJson;

using Dabuger;

namespace Battle
{
	public class roleData : MonoBehaviour
	{

		//id
		public string ID = string.Empty;
		public string prefName = string.Empty;
		public string headSprite = string.Empty;
		public string dieAudio = string.Empty;
		public string dieEff = string.Empty;
		public float modelD;
		public Profession profession;
		public int isBigBoss;
		public float attackD;
		public int location;
		public	int HP;
		public	int mpInit;
		public	string[] normalSkills;
		public	string[] normalSkills2;
		public	string[] specialSkills;
		public	string[] specialSkills2;
		public	string skillId1= string.Empty;
		public	string skillId2= string.Empty;
		public	string skillId3= string.Empty;
		public	string skillId4= string.Empty;

		//icon
		public string skillIcon1;
		public string skillIcon2;
		public string skillIcon3;
		public string reviveActionName = string.Empty;

		void Start ()
		{
		}

		void Update ()
		{
		}

		public void initShadowAttendant()
		{
			try
			{
				// Values are set directly with no table lookup, and only one normal skill is
				// listed.
				ID = "XXXXXXX";
				prefName = "hero_02_fs";
				modelD = 0.5f;
				profession = Profession.type_all;
				normalSkills = new string[1]{"X10002500"};
			}
			catch( Exception e)
			{
				Dabug.LogError("e:" + e);
			}
		}

		public void initSoldierData(string id){
			try
			{
				JsonData jsonSoldier = JsonReader.Instance.getData("soldier");
				JsonData jData = jsonSoldier[id];
				
				ID = id;
				prefName = jData["model"].ToString();
				headSprite = jData["head"].ToString();
				dieAudio = jData["dieAudio"].ToString();
				dieEff = jData["dieEffs"].ToString();
				modelD = 0.5f;
				profession = (Profession)System.Enum.Parse(typeof(Profession),jData["profession"].ToString());
				
				
				
				location = int.Parse(jData["location"].ToString());
				// Skill lists are split on '&': "a&b" gives two ids, and an empty field gives one
				// empty string rather than an empty array.
				normalSkills = jData["skillGroupIds"].ToString().Split('&');
				normalSkills2 = jData["skillGroupIds2"].ToString().Split('&');
				
				reviveActionName = jData["revive"].ToString();
				// An empty or "0" revive value falls back to the idle action.
				if (string.IsNullOrEmpty(reviveActionName) || reviveActionName == "0") {
					reviveActionName = "idle";
				}
			}catch(Exception e){
				Dabug.LogError("e:" + e);
			}
		}

		public void initHeroData(string id)
		{
			try
			{
				string tableName = BattleManager.getRoleTableNameById(id);
				JsonData jsonHero = JsonReader.Instance.getData(tableName);
				JsonData jData = jsonHero[id];
				
				ID = id;
				prefName = jData["model"].ToString();
				headSprite = jData["head"].ToString();
				dieAudio = jData["dieAudio"].ToString();
				modelD = 0.5f;
				profession = Profession.type_all;
				
				// isBoss is read only from the monster table. A value of 1 sets attackD to 3; any
				// other value leaves attackD unchanged.
				if (tableName == "monster")
				{
					isBigBoss = int.Parse( jData["isBoss"].ToString());
					
					if (isBigBoss == 1)
					{
						attackD = 3;
					}
				}
				
				location = int.Parse(jData["location"].ToString());
				mpInit = int.Parse(jData["mpInit"].ToString());
				normalSkills = jData["skillgroup"].ToString().Split('&');
				specialSkills = jData["specialSkillGroup"].ToString().Split('&');
				normalSkills2 = jData["skillGroup2"].ToString().Split('&');
				specialSkills2 = jData["specialSkillGroup2"].ToString().Split('&');
				
				if (tableName == "hero")
				{
					// Skill icons are read only for rows from the hero table.
					skillIcon1 = jData["skillIcon1"].ToString();
					skillIcon2 = jData["skillIcon2"].ToString();
					skillIcon3 = jData["skillIcon3"].ToString();
				}
				reviveActionName = jData["revive"].ToString();
				if (string.IsNullOrEmpty(reviveActionName) || reviveActionName == "0") {
					reviveActionName = "idle";
				}
			}catch(Exception e){
				Dabug.LogError("e:" + e);
			}
		}

		public void initTest(string id)
		{
			try
			{
				JsonData jsonTest = JsonReader.Instance.getData("test");
				JsonData jData = jsonTest[id];
	
				prefName = jData["model"].ToString();
				// Invariant culture makes a value like "0.5" parse the same way under any system
				// locale.
				modelD =  float.Parse(jData["modelD"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
				HP = int.Parse(jData["hp"].ToString());
				skillId1 = jData["skill1"].ToString();
				skillId2 = jData["skill2"].ToString();
				skillId3 = jData["skill3"].ToString();
				skillId4 = jData["skill4"].ToString();
				
			}catch(Exception e){
				Dabug.LogError("e:" + e);
			}
		}
	}
}
