/*
 * Builds a playable hero from table data, loads its normal and special skills as adjusted by
 * talents, and drives its special-skill release, close-up skill camera and per-tick updates.
 * Creation starts in creatHero, which loads the model, adds the Hero, RoleMaterial and roleData
 * components, and applies talents before any skills are added so that replaced skill ids are
 * already in place. Special skills are released through useSpecialSkill or autoUseSkill into
 * releaseSkill, which spends power and then either enters the SkillSpecial state directly or runs
 * a two-call aim sequence. The releaseStep, isInRealease and curHeroActiveSkill fields carry that
 * sequence between calls. The state machine built in createFSM decides which transitions each
 * state accepts.
 */
using UnityEngine;
using FSM;
using System;
using Dabuger;
using System.Collections.Generic;
using Engine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

namespace Battle
{
	/// <summary>
	/// Hero-side RoleBase that keeps a second skill list (skillHeroActiveArray) for power-driven
	/// special skills, next to the cooldown-driven skills in skillActiveArray.
	/// </summary>
	public class Hero : RoleBase
	{
        /// <summary>
        /// Layer the hero is moved to while its skill camera plays; the skill camera's culling mask
        /// of Int32.MinValue (only bit 31 set) makes that camera render just this layer.
        /// </summary>
        private const int cameraLayer = 31;


        public static string battleIdStart = "Hero_";
        

        /// <summary>
        /// Returns null and logs the exception if any step fails, such as a missing table row,
        /// model prefab or component, so callers must check the result.
        /// </summary>
        public static Hero creatHero(string id, List<string> talents)
        {
            try
            {
                Dabug.Log("<color=red>装载一个英雄数据！id ==== " + id + "</color>");
                string tableName = BattleManager.getRoleTableNameById(id);
                JsonData roleList = JsonReader.Instance.getData(tableName);
                // Row lookup by id; the id is concatenated onto an empty string so the indexer
                // gets a string key.
                JsonData roleData = roleList["" + id];
                string model = roleData["model"].ToString();

                GameObject modelPrefab = AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/" + model + "/" + model + ".prefab") as GameObject;
                GameObject modelObj = GameObject.Instantiate(modelPrefab) as GameObject;
                modelObj.name = model;
                // Adds SkillEvent only when the prefab does not already carry one, so there is
                // never a second copy.
                if (modelObj.GetComponent<SkillEvent>() == null)
                {
                    modelObj.AddComponent<SkillEvent>();
                }
                // The model stays inactive while the Hero and its data components are added; in
                // Unity its own components do not run Awake or OnEnable until it is activated
                // again below.
                modelObj.SetActive(false);

                // Empty root object that holds the Hero components; the model is placed under it
                // with zero local offset and rotation.
                GameObject go = new GameObject();
                modelObj.transform.parent = go.transform;
                modelObj.transform.localPosition = Vector3.zero;
                modelObj.transform.localRotation = Quaternion.identity;

                
                Hero _hero = go.AddComponent<Hero>();
                _hero.myMaterial = go.AddComponent<RoleMaterial>();
                _hero.myData = go.AddComponent<roleData>();
                // Hero data must be filled before init and before talentSkillJob, which reads and
                // rewrites myData.normalSkills and myData.specialSkills.
                _hero.myData.initHeroData(id);
                _hero.init();
                
                modelObj.SetActive(true);
                _hero.myMaterial.init();

                // Big bosses start with isStartAct set, as shadow masters do in creatAttendant.
                if (_hero.isBigBoss())
                {
                    _hero.isStartAct = true;
                }
                List<string> talentNormalSkills;
                List<string> talentSpecialSkills;
                // Runs before the skill loops: talents that name an old skill overwrite it inside
                // myData's arrays, and talents with old id "0" come back in the out lists as extra
                // skills added after the base ones.
                _hero.talentSkillJob(talents, out talentNormalSkills, out talentSpecialSkills);
                for (int j = 0; j < _hero.myData.normalSkills.Length; j++)
                {
                    _hero.addSkill(_hero.myData.normalSkills[j]);
                }

                if (talentNormalSkills != null)
                {
                    for (int k = 0; k < talentNormalSkills.Count; k++)
                    {
                        _hero.addSkill(talentNormalSkills[k]);
                    }
                }
                for (int j = 0; j < _hero.myData.specialSkills.Length; j++)
                {
                    _hero.addSpecialSkill(_hero.myData.specialSkills[j]);
                }
                if (talentSpecialSkills != null)
                {
                    for (int k = 0; k < talentSpecialSkills.Count; k++)
                    {
                        _hero.addSpecialSkill(talentSpecialSkills[k]);
                    }
                }

				return _hero;
				
            }
            catch (Exception e)
            {
                Dabug.LogError("e:" + e);
				return null;
            }
		}
		
		/// <summary>
		/// Builds the hero from saved battle data and then overwrites its stats; returns null when
		/// the id-based overload fails.
		/// </summary>
		public static Hero creatHero(BattleData.BattleRoleData battleRoleData)
		{
			Hero _hero = creatHero(battleRoleData.id,battleRoleData.talents);
			if(_hero != null)
			{
				_hero.set5wei(battleRoleData.num,battleRoleData.hp,battleRoleData.atk,battleRoleData.def,battleRoleData.mAtk,battleRoleData.mDef);
                // A saved curHP of zero or less leaves curHP as it was after set5wei, so only a
                // positive saved value is carried over.
                if(battleRoleData.curHP>0)
                {
                    _hero.curHP = battleRoleData.curHP;
                }
                _hero.setOtherAttrs(battleRoleData);
            }
            return _hero;

        }
        /// <summary>
        /// Both out lists are always non-null, and empty when talents is null. Every non-empty
        /// talent id is added to myTalentArray even if its skill change finds no match. Example:
        /// normalSkills is ["101","102"]. A talent with oldId "102" and newId "205" turns it into
        /// ["101","205"]. A talent with oldId "0" and newId "300" adds "300" to normalSkills. Only
        /// the first matching slot is replaced, and an oldId that is in no slot changes nothing.
        /// </summary>
        private void talentSkillJob(List<string> talents, out List<string> normalSkills, out List<string> specialSkills)
        {
            normalSkills = new List<string>();
            specialSkills = new List<string>();
            if (talents == null)
            {
                return;
            }
            for (int i = 0; i < talents.Count; i++)
            {
                string talentId = talents[i];
                if (!string.IsNullOrEmpty(talentId))
                {
                    // The talent is bound to this hero and initialised before its ids are read; it
                    // joins myTalentArray before any addSkill call, so addInheritSkills in
                    // addSkill and addSpecialSkill sees every talent.
                    Talent talent = new Talent(talentId, this);
                    talent.initData();
                    myTalentArray.Add(talent);
                    if (talent.oldId == "0")
                    {
                        normalSkills.Add(talent.newId);
                    }
                    else
                    {
                        for (int j = 0; j < this.myData.normalSkills.Length; j++)
                        {
                            if (myData.normalSkills[j] == talent.oldId)
                            {
                                myData.normalSkills[j] = talent.newId;
                                break;
                            }
                        }
                    }
                    // Special skills follow the same rule as normal skills, using specialOldId and
                    // specialNewId against myData.specialSkills.
                    if (talent.specialOldId == "0")
                    {
                        specialSkills.Add(talent.specialNewId);
                    }
                    else
                    {
                        for (int j = 0; j < this.myData.specialSkills.Length; j++)
                        {
                            if (myData.specialSkills[j] == talent.specialOldId)
                            {
                                myData.specialSkills[j] = talent.specialNewId;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies each stored talent's buff in list order; it relies on talentSkillJob having
        /// filled myTalentArray at creation.
        /// </summary>
        public void talentBuffJob()
        {
            for(int i = 0; i < myTalentArray.Count; i++)
            {
                myTalentArray[i].addBuff();
            }
        }

        /// <summary>
        /// Shows the close-up skill camera once per hero: heroUseSkillFlashNum is raised on the
        /// first call and never lowered in this class, so later calls return early. It is also
        /// skipped in auto battle and for any hero that is not isHero1.
        /// </summary>
        public void showCamera()
        {
            if (BattleManager.Instance.isAutoBattle)
            {
                return;
            }
            if(!isHero1)
            {
                return;
            }
            if (heroUseSkillFlashNum > 0)
            {
                return;
            }
            heroUseSkillFlashNum++;
            // Everything except the hero is paused before the camera appears; hiddenCamera lifts
            // the pause.
            BattleManager.Instance.pauseAllExceptHero(true);
            // The camera prefab is loaded and set up on first use only, from a path built from the
            // hero's prefab name, and then reused.
            if (myCamera == null)
            {
                string path = myData.prefName + "/Skill_camera/battle_skill_camera";


                GameObject cameraPrefab = AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/" + path + ".prefab", typeof(GameObject)) as GameObject;
                myCamera = GameObject.Instantiate(cameraPrefab) as GameObject;
                // Int32.MinValue is 0x80000000, so the mask keeps only layer 31, the same value as
                // cameraLayer.
                myCamera.transform.FindChild("GameObject/Camera").GetComponent<Camera>().cullingMask = Int32.MinValue;
                myCamera.SetActive(false);
                mySkillCamera = myCamera.AddComponent<SkillCamera>();
            }
            // The camera is placed at the hero's current position and facing on every show.
            myCamera.transform.position = myTrans.position;
            myCamera.transform.rotation = myTrans.rotation;

            myCamera.SetActive(true);

            // The hero's whole hierarchy moves to layer 31 so that the skill camera sees it. Buff
            // effects are then put back on preLayer, so the skill camera leaves them out.
            KGFUtility.SetLayerRecursively(this.gameObject, cameraLayer);
            foreach(buffEffect effect in buffEffectDic.Values)
            {
                KGFUtility.SetLayerRecursively(effect.gameObject, preLayer);
            }
             
            if(myCircle != null)
            {
                myCircle.SetActive(false);
            }
            // The normal battle camera and the UI camera are switched off while the skill camera
            // plays; hiddenCamera switches them back on.
            BattleCamera.Instance.enabled = false;
            BattleManager.battleUICamera.gameObject.SetActive(false);


            mySkillCamera.play(curSkillAni);
            isShowMySkillCamera = true;
        }
        /// <summary>
        /// Undoes showCamera using the same auto-battle and isHero1 checks. The pause is lifted and
        /// isShowMySkillCamera is cleared even when no camera was ever created.
        /// </summary>
        public void hiddenCamera()
        {
            if (BattleManager.Instance.isAutoBattle)
            {
                return;
            }
            if (!isHero1)
            {
                return;
            }
            if (myCamera != null)
            {
                myCamera.SetActive(false);
                // Only the hero's own hierarchy goes back to preLayer; buff effects were never
                // moved off it.
                KGFUtility.SetLayerRecursively(this.gameObject, preLayer);

                BattleCamera.Instance.enabled = true;
                BattleManager.battleUICamera.gameObject.SetActive(true);

                if (myCircle != null)
                {
                    myCircle.SetActive(true);
                }
            }
            BattleManager.Instance.pauseAllExceptHero(false);
            isShowMySkillCamera = false;
        }

        /// <summary>
        /// Switches between the two skill sets: Skill_LV 0 becomes 1 and loads normalSkills2 and
        /// specialSkills2, and any other value becomes 0 and loads normalSkills and specialSkills.
        /// All skill lists are cleared first. skillHeroActiveArray is cleared only just before the
        /// special skills are added again.
        /// </summary>
        public override void soldierAllSkillUp()
        {

            skillArray.Clear();
            skillActiveArray.Clear();
            skillPassiveArray.Clear();

            curActiveSkillArray.Clear();
            storeActiveSkillArray.Clear();


            string[] normalSkills = null;
            string[] specialSkills = null;
            if (Skill_LV == 0)
            {
                Skill_LV = 1;
                normalSkills = myData.normalSkills2;
                specialSkills = myData.specialSkills2;
            }
            else
            {
                Skill_LV = 0;
                normalSkills = myData.normalSkills;
                specialSkills = myData.specialSkills;
            }

            for (int i = 0; i < normalSkills.Length; i++)
            {
                Dabug.Log(normalSkills[i]);
                addSkill(normalSkills[i]);
            }
            skillHeroActiveArray.Clear();
            for (int i = 0; i < specialSkills.Length; i++)
            {
                Dabug.Log(specialSkills[i]);
                addSpecialSkill(specialSkills[i]);
            }

        }
        /// <summary>
        /// Ids that are null, empty or "0" are skipped, so empty table slots produce no skill.
        /// </summary>
        private void addSpecialSkill(string skillId)
        {
            if(string.IsNullOrEmpty(skillId) || skillId == "0")
            {
                return;
            }
            SkillActiveHero skillHeroActive = new SkillActiveHero(skillId, this);

            Dabug.Log("<color=red>装载一个英雄技能！技能id ==== " + skillId + "</color>");
            skillHeroActive.initData("hero_skill");
            // Talent inherit skills are attached before the skill is stored, so they are present
            // when the skill is released.
            skillHeroActive.addInheritSkills(myTalentArray);
            skillHeroActiveArray.Add(skillHeroActive);
        }

        /// <summary>
        /// Releases the special skill at index. The readiness check runs only at releaseStep 0, so
        /// the second call of a two-step skill goes through even while isInRealease is set. An
        /// index at or past the list count returns false.
        /// </summary>
        public bool useSpecialSkill(int index,bool isForce)
        {

            if (releaseStep == 0)
            {
                if (!heroSkillCanRelease())
                {
                    return false;
                }
            }

            if (index < skillHeroActiveArray.Count)
            {
                return releaseSkill(skillHeroActiveArray[index],isForce);
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Returns false only when the power check fails; every other path returns true. Power is
        /// checked and the skill is recorded only at releaseStep 0, so a second call for a two-step
        /// skill spends nothing more. With isForce set, the power check and spending are skipped.
        /// </summary>
        public bool releaseSkill(SkillActiveHero skill,bool isForce)
        {

            Dabug.Log("【释放技能】:" + skill.Id);

            if (releaseStep == 0)
            {
                if (!isForce)
                {
                    // Power is indexed by team minus one and by the skill's power type; with less
                    // than powerNum stored, nothing changes.
                    if (BattleManager.Instance.nuqi[myTeam-1][skill.powerType] < skill.powerNum)
                    {
                        return false;
                    }
                    BattleManager.Instance.nuqi[myTeam - 1][skill.powerType] = skill.powerNum;
                    BattleManager.Instance.addNuqi(myTeam, skill.powerType, -skill.powerNum);
                }
                // At step 0 this skill becomes the hero's current special skill; curSkillRelease,
                // the attach-effect methods and roleSkillAudio use it before any normal skill.
                curHeroActiveSkill = skill;
            }

            switch (skill.specialType)
            {
                // Aimed skill: in auto mode it fires at once at the middle of the other team
                // (myTeam 1 targets 2, anything else targets 1). Otherwise the first call starts
                // aiming and the second call fires at the aimed spot.
                case SkillActiveHero.SPECIAL_TYPE.AN_SKILL1:
                    if (isAutoUseSkill)
                    {
                        SetTransition(Transition.ToSkillSpecial);
                        isInRealease = true;
                        curHeroActiveSkill.tmpPos = BattleManager.Instance.getMiddleOfCrowd(myTeam== 1?2 : 1);
                    }
                    else
                    {
                        if (releaseStep == 0)
                        {
                            releaseSkillStep1("miaozhunjing");
                        }
                        else if (releaseStep == 1)
                        {
                            releaseSkillStep2();
                        }
                    }
                    break;
                // Manual use takes two calls. The first enters the skill and sets releaseStep to
                // 1. The second, if a bullet was stored in tmpBulletBig, makes the teleport, ends
                // the bullet and resets the step. With no stored bullet, the second call keeps
                // releaseStep at 1.
                case SkillActiveHero.SPECIAL_TYPE.LAN_SKILL3:
                    if (isAutoUseSkill)
                    {
                        SetTransition(Transition.ToSkillSpecial);
                        isInRealease = true;
                        
                    }
                    else
                    {
                        if (releaseStep == 0)
                        {
                            releaseStep = 1;
                            SetTransition(Transition.ToSkillSpecial);
                            isInRealease = true;
                        }
                        else if (releaseStep == 1)
                        {
                            if(tmpBulletBig != null)
                            {
                                releaseStep = 0;
                                tmpBulletBig.creatTeleport();
                                tmpBulletBig.end();
                                tmpBulletBig = null;
                            }
                        }
                    }
                    break;
                // Same two-call aim flow as AN_SKILL1, with a different aim effect name.
                case SkillActiveHero.SPECIAL_TYPE.MODAN_SKILL1:
                    if (isAutoUseSkill)
                    {
                        SetTransition(Transition.ToSkillSpecial);
                        isInRealease = true;
                        curHeroActiveSkill.tmpPos = BattleManager.Instance.getMiddleOfCrowd(myTeam == 1 ? 2 : 1);
                    }
                    else
                    {
                        if (releaseStep == 0)
                        {
                            releaseSkillStep1("miaozhunjiing_1");
                        }
                        else if (releaseStep == 1)
                        {
                            releaseSkillStep2();
                        }
                    }
                    break;
                // Always fires at once, at the battle's current middle on the battle Z line, with
                // Y at zero.
                case SkillActiveHero.SPECIAL_TYPE.HUANGFENG_SKILL3:
                    SetTransition(Transition.ToSkillSpecial);
                    isInRealease = true;
                    curHeroActiveSkill.tmpPos = new Vector3(BattleManager.Instance.getCurMiddle(),0,BattleManager.Instance.battleZ);
                    break;
                // Any other type enters the special-skill state at once with no target position.
                default:
                    SetTransition(Transition.ToSkillSpecial);
                    isInRealease = true;
                    break;
            }
            return true;

        }
        /// <summary>
        /// A new release needs the battle to be ready and cantUseSkill to be clear. At releaseStep
        /// 0 a release already in progress also blocks, which stops a second special skill from
        /// starting mid-animation.
        /// </summary>
        private bool heroSkillCanRelease()
        {
            if (!isReadBattle)
            {
                return false;
            }
            if (releaseStep == 0 && isInRealease)
            {
                return false;
            }
            if(cantUseSkill)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// For the AN skill types and HUANGFENG_SKILL3, isInRealease stays set here, so
        /// heroSkillCanRelease keeps refusing new releases at step 0 until the flag is cleared. All
        /// other types clear it. The hero returns to Standby in every case.
        /// </summary>
        public void releaseSkillEnd()
        {
            if (curHeroActiveSkill != null && 
                (curHeroActiveSkill.specialType == SkillActiveHero.SPECIAL_TYPE.AN_SKILL1 ||
                curHeroActiveSkill.specialType == SkillActiveHero.SPECIAL_TYPE.AN_SKILL2 ||
                curHeroActiveSkill.specialType == SkillActiveHero.SPECIAL_TYPE.AN_SKILL3 ||
                curHeroActiveSkill.specialType == SkillActiveHero.SPECIAL_TYPE.HUANGFENG_SKILL3))
            {
                
            }
            else
            {
                isInRealease = false;
            }
            SetTransition(Transition.ToStandby);
        }

        /// <summary>
        /// First aim step: marks releaseStep as 1, pauses the whole battle and starts the named
        /// press-area effect that the player moves.
        /// </summary>
        public void releaseSkillStep1(string name)
        {
            releaseStep = 1;
            BattleManager.Instance.pauseAll(true);

            PressAreaEffect.creatPressAreaEff(name).StartMove();
        }

        /// <summary>
        /// Second aim step: resets releaseStep, resumes the battle and enters the special-skill
        /// state. The effect's position is read into tmpPos before the effect is destroyed, and the
        /// static reference is cleared so no stale effect is left behind.
        /// </summary>
        public void releaseSkillStep2()
        {
            releaseStep = 0;
            BattleManager.Instance.pauseAll(false);

            SetTransition(Transition.ToSkillSpecial);
            isInRealease = true;
            curHeroActiveSkill.tmpPos = PressAreaEffect.curEff.transform.position;


            GameObject.Destroy(PressAreaEffect.curEff.gameObject);
            PressAreaEffect.curEff = null;
        }
        protected override void myAwake()
        {
            // Saves the hero's starting layer, which showCamera and hiddenCamera use to restore
            // layers after the skill camera.
            preLayer = this.gameObject.layer;
        }

        protected override void myStart()
        {
        }

        protected override void myOnDisable()
        {
        }
        /// <summary>
        /// Advances the cooldown of every cooldown-driven skill; the SELF_DIE skill kept in
        /// deadActiveSkill is not in this list and is not advanced.
        /// </summary>
        private void updateCD()
        {
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                SkillActive skillTmp = skillActiveArray[i];
                if (skillTmp != null)
                {
                    skillTmp.updateCurCD();

                }
            }
        }
        /// <summary>
        /// Ticks effect buffs first and property buffs second; null entries are skipped.
        /// </summary>
        private void updateBuff()
        {
            for (int i = 0; i < effectBuffArray.Count; i++)
            {
                Buff buffTmp = effectBuffArray[i];
                if (buffTmp != null)
                {
                    buffTmp.update();
                }
            }
            for (int i = 0; i < propertyBuffArray.Count; i++)
            {
                Buff buffTmp = propertyBuffArray[i];
                if (buffTmp != null)
                {
                    buffTmp.update();
                }
            }
        }
        protected override void myUpdate()
        {
        }

        /// <summary>
        /// Each fixed tick runs cooldowns, then buffs, then the automatic skill attempt.
        /// </summary>
        protected override void myFixUpdate()
        {
            updateCD();
            updateBuff();

            autoUseSkill();
        }
        /// <summary>
        /// Tries only from Standby and only when a release is allowed. Skills are tried in list
        /// order and the first one with enough power is released, so earlier entries in
        /// skillHeroActiveArray take priority.
        /// </summary>
        private void autoUseSkill()
        {
            if (isAutoUseSkill)
            {
                if (fsm.CurrentStateID != StateID.Standby)
                {
                    return;
                }
                if (!heroSkillCanRelease())
                {
                    return;
                }
                

                for (int i = 0; i < skillHeroActiveArray.Count; i++)
                {
                    if (releaseSkill(skillHeroActiveArray[i], false))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Win and Lose get no outgoing transitions, so they end the machine. SkillSpecial can be
        /// entered from Standby, Move, Attack, Hurt and Skill, and it leaves only to Standby, Hurt,
        /// Vertigo or Dead. Dead can go back to Standby or Skill.
        /// </summary>
        public override void createFSM()
        {
            fsm = new FSM.FSMMachine(this);
            StateStandby _standby = new StateStandby(fsm);
            _standby.AddTransition(Transition.ToMove, StateID.Move);
            _standby.AddTransition(Transition.ToAttack, StateID.Attack);
            _standby.AddTransition(Transition.ToHurt, StateID.Hurt);
            _standby.AddTransition(Transition.ToDead, StateID.Dead);
            _standby.AddTransition(Transition.ToSkill, StateID.Skill);
            _standby.AddTransition(Transition.ToWin, StateID.Win);
            _standby.AddTransition(Transition.ToLose, StateID.Lose);
            _standby.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _standby.AddTransition(Transition.ToSkillSpecial, StateID.SkillSpecial);
            // StartAct can be entered only from Standby, and its only way out is back to Standby.
            _standby.AddTransition(Transition.ToStartAct, StateID.StartAct);

            StateMove _move = new StateMove(fsm);
            _move.AddTransition(Transition.ToStandby, StateID.Standby);
            _move.AddTransition(Transition.ToHurt, StateID.Hurt);
            _move.AddTransition(Transition.ToDead, StateID.Dead);
            _move.AddTransition(Transition.ToWin, StateID.Win);
            _move.AddTransition(Transition.ToLose, StateID.Lose);
            _move.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _move.AddTransition(Transition.ToSkillSpecial, StateID.SkillSpecial);

            StateVertigo _vertigo = new StateVertigo(fsm);
            _vertigo.AddTransition(Transition.ToStandby, StateID.Standby);
            _vertigo.AddTransition(Transition.ToHurt, StateID.Hurt);
            _vertigo.AddTransition(Transition.ToDead, StateID.Dead);
            _vertigo.AddTransition(Transition.ToWin, StateID.Win);
            _vertigo.AddTransition(Transition.ToLose, StateID.Lose);

            StateAttack _attack = new StateAttack(fsm);
            _attack.AddTransition(Transition.ToStandby, StateID.Standby);
            _attack.AddTransition(Transition.ToHurt, StateID.Hurt);
            _attack.AddTransition(Transition.ToDead, StateID.Dead);
            _attack.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _attack.AddTransition(Transition.ToSkillSpecial, StateID.SkillSpecial);

            StateHurt _hurt = new StateHurt(fsm);
            _hurt.AddTransition(Transition.ToStandby, StateID.Standby);
            _hurt.AddTransition(Transition.ToHurt, StateID.Hurt);
            _hurt.AddTransition(Transition.ToDead, StateID.Dead);
            _hurt.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _hurt.AddTransition(Transition.ToSkillSpecial, StateID.SkillSpecial);

            StateSkill _skill = new StateSkill(fsm);
            _skill.AddTransition(Transition.ToStandby, StateID.Standby);
            _skill.AddTransition(Transition.ToHurt, StateID.Hurt);
            _skill.AddTransition(Transition.ToDead, StateID.Dead);
            _skill.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _skill.AddTransition(Transition.ToSkill, StateID.Skill);
            _skill.AddTransition(Transition.ToSkillSpecial, StateID.SkillSpecial);

            StateSkillSpecial _skillSpecial = new StateSkillSpecial(fsm);
            _skillSpecial.AddTransition(Transition.ToStandby, StateID.Standby);
            _skillSpecial.AddTransition(Transition.ToHurt, StateID.Hurt);
            _skillSpecial.AddTransition(Transition.ToVertigo, StateID.Vertigo);
            _skillSpecial.AddTransition(Transition.ToDead, StateID.Dead);

            StateDead _dead = new StateDead(fsm);
            _dead.AddTransition(Transition.ToStandby, StateID.Standby);
            _dead.AddTransition(Transition.ToSkill, StateID.Skill);
            _dead.AddTransition(Transition.ToDead, StateID.Dead);

            StateWin _win = new StateWin(fsm);
            StateLose _lose = new StateLose(fsm);

            StateStartAct _startAct = new StateStartAct(fsm);
            _startAct.AddTransition(Transition.ToStandby, StateID.Standby);

            fsm.AddState(_standby);
            fsm.AddState(_move);
            fsm.AddState(_vertigo);
            fsm.AddState(_attack);
            fsm.AddState(_hurt);
            fsm.AddState(_skill);
            fsm.AddState(_skillSpecial);
            fsm.AddState(_dead);
            fsm.AddState(_win);
            fsm.AddState(_lose);
            fsm.AddState(_startAct);

            // Only the shadow-master hero gets the Fangshe state, reachable from Standby and
            // returning to Standby.
            if (isShadowMaster(this))
            { 
                StateFangshe _fangshe = new StateFangshe(fsm);
                _fangshe.AddTransition(Transition.ToStandby, StateID.Standby);

                fsm.AddState(_fangshe);

                _standby.AddTransition(Transition.ToFangshe, StateID.Fangshe);
            }


        }
        
        /// <summary>
        /// Ids that are null, empty or "0" are skipped. A skill triggered by the hero's own death
        /// is kept apart in deadActiveSkill instead of the cooldown list, and a later such skill
        /// replaces an earlier one.
        /// </summary>
        public override void addSkill(string skillId)
        {
			if(string.IsNullOrEmpty(skillId) || skillId == "0")
			{
				return;
			}
            SkillActive skill = new SkillActive(skillId, this);

            skill.initData("hero_skill");

            skill.addInheritSkills(myTalentArray);

            addSkill(skill);
            if (skill.triggerType == SkillActive.TRIGGER_TYPE.SELF_DIE)
            {
                deadActiveSkill = skill;
            }
            else
            {
                skillActiveArray.Add(skill);
            }
            

        }

        /// <summary>
        /// Empties the current active list and sets every cooldown skill back to its preCD with
        /// readyIndex 0.
        /// </summary>
        public override void freshSkillCD()
        {
            curActiveSkillArray.Clear();
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                SkillActive skillTmp = skillActiveArray[i];
                skillTmp.curCD = skillTmp.myData.preCD;
                skillTmp.readyIndex = 0;
            }
        }

        /// <summary>
        /// A current hero special skill is released before any current normal skill; with neither
        /// set, nothing happens.
        /// </summary>
        public override void curSkillRelease()
        {
            if(curHeroActiveSkill != null)
            {
                curHeroActiveSkill.release();
            }
            else if (curActiveSkill != null)
            {
                curActiveSkill.release(null);
            }
            
        }
        /// <summary>
        /// A hero special skill always uses its first effect and position entry. A normal skill
        /// uses curSkillActionIndex, and only when that index is inside both arrays, so a short
        /// array leaves attachEff1 unchanged.
        /// </summary>
        public override void roleAttachEffect1()
        {
            if (curHeroActiveSkill != null)
            {
                this.attachEff1 = AttachEffect.creatAttachEff(curHeroActiveSkill.myData.attachEffect1[0], this, curHeroActiveSkill.myData.attachPos1[0]);
            }
            else if (curActiveSkill != null)
            {
                if (curSkillActionIndex < curActiveSkill.myData.attachEffect1.Length &&
                    curSkillActionIndex < curActiveSkill.myData.attachPos1.Length)
                {
                    this.attachEff1 = AttachEffect.creatAttachEff(curActiveSkill.myData.attachEffect1[curSkillActionIndex], this, curActiveSkill.myData.attachPos1[curSkillActionIndex]);
                }
            }
        }
        /// <summary>
        /// Same rule as roleAttachEffect1, using the second effect and position arrays.
        /// </summary>
        public override void roleAttachEffect2()
        {
            if (curHeroActiveSkill != null)
            {
                this.attachEff2 = AttachEffect.creatAttachEff(curHeroActiveSkill.myData.attachEffect2[0], this, curHeroActiveSkill.myData.attachPos2[0]);
            }
            else if (curActiveSkill != null)
            {
                if (curSkillActionIndex < curActiveSkill.myData.attachEffect2.Length && 
                    curSkillActionIndex < curActiveSkill.myData.attachPos2.Length)
                {
                    this.attachEff2 = AttachEffect.creatAttachEff(curActiveSkill.myData.attachEffect2[curSkillActionIndex], this, curActiveSkill.myData.attachPos2[curSkillActionIndex]);
                }
            }
        }
        /// <summary>
        /// Plays the first sound for a hero special skill, or the sound at curSkillActionIndex for
        /// a normal skill when that index is in range.
        /// </summary>
        public override void roleSkillAudio()
        {
            if (curHeroActiveSkill != null)
            {
                AudioPlayer.PlayBattleSound(curHeroActiveSkill.myData.skillAudio[0]);
            }
            else if (curActiveSkill != null)
            {
                if (curSkillActionIndex < curActiveSkill.myData.skillAudio.Length)
                {
                    AudioPlayer.PlayBattleSound(curActiveSkill.myData.skillAudio[curSkillActionIndex]);
                }
            }
        }
        /// <summary>
        /// Set in releaseSkill at step 0 and read by curSkillRelease, the attach-effect methods,
        /// the audio method and releaseSkillStep2.
        /// </summary>
        public SkillActiveHero curHeroActiveSkill;

        /// <summary>
        /// True while a special skill is playing; heroSkillCanRelease uses it to block a new
        /// release at step 0.
        /// </summary>
        public bool isInRealease;
        /// <summary>
        /// Aim step of a two-call special skill: 0 means ready for a new release, 1 means the first
        /// call has happened and the next call finishes it.
        /// </summary>
        public int releaseStep;

        /// <summary>
        /// When set, autoUseSkill releases skills on its own, and aimed skills target the middle of
        /// the opposing team without aiming.
        /// </summary>
        public bool isAutoUseSkill;

        public List<SkillActiveHero> skillHeroActiveArray = new List<SkillActiveHero>();
        
        public List<Talent> myTalentArray = new List<Talent>();

        /// <summary>
        /// Count of skill-camera showings; any value above zero stops showCamera.
        /// </summary>
        public int heroUseSkillFlashNum;
        private GameObject myCamera;
        private SkillCamera mySkillCamera;
        private int preLayer;

        public ShadowAttendant shadowAttendant;
        /// <summary>
        /// Decides by the role's prefab name alone; this check controls the Fangshe state and the
        /// shadow attendant.
        /// </summary>
        public static bool isShadowMaster(RoleBase h)
        {
            if(h.myData.prefName == "hero_02")
            {
                return true;
            }
            return false;
        }

        public BulletBig tmpBulletBig;
        /// <summary>
        /// For the shadow-master hero only, builds a hidden attendant that copies the hero's stats
        /// and team. Its snake transform is attached at point3 with no local offset or rotation,
        /// and the attendant is moved to that point. The attendant also raises the battle's fangshe
        /// count.
        /// </summary>
        public void creatAttendant()
        {
            if(isShadowMaster(this))
            {
                isStartAct = true;

                BattleManager.Instance.fangsheCount++;
                shadowAttendant = ShadowAttendant.creatShadowAttendant();
                shadowAttendant.copy5wei(this);
                shadowAttendant.copyOtherAttrs(this);
                shadowAttendant.myTeam = myTeam;
                shadowAttendant.name = this.name + "shadowAttendant";

                shadowAttendant.myMaster = this;
                shadowAttendant.shadowSnakeTrans.parent = point3;
                shadowAttendant.shadowSnakeTrans.localPosition = Vector3.zero;
                shadowAttendant.shadowSnakeTrans.localRotation = Quaternion.Euler(Vector3.zero);
                shadowAttendant.transform.position = shadowAttendant.shadowSnakeTrans.position;

                shadowAttendant.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stores the bullet in tmpBulletBig, where LAN_SKILL3's second call finds it. The teleport
        /// skill and owner are set only when the skill has an inherit skill in its first list.
        /// </summary>
        public void creatTmpBulletBig(SkillActiveHero skill)
        {
            tmpBulletBig = BulletBig.creatBulletBig(skill);
            // A skill without a bullet effect builds no bullet.
            if (tmpBulletBig == null)
            {
                return;
            }
            tmpBulletBig.init();
            if (skill.inheritSkillList0.Count > 0)
            {
                tmpBulletBig.teleportSkill = skill.inheritSkillList0[0];
                tmpBulletBig.myHero = this;
            }

            tmpBulletBig.startMove(skill.myData.bulletType);

        }
	}
}
