/*
 * Models one timed status effect on a battle role: initData reads the buff's row from the "buff"
 * JSON table and works out its shield, heal and damage amounts, enter applies the effect to the
 * owning role, and exit undoes it. update is called repeatedly; it counts calls against
 * lastedRound, fires a periodic tick every dotRound calls, and hands the buff back to the role
 * through removeMe when time runs out. replace refreshes a buff that is already running with a
 * newer buff's duration and amounts. The role's buffStateCount is shared by all buffs of a type,
 * so a state is switched on only by the first such buff to enter and off only by the last to exit.
 * The expected order is constructor, initData, enter, then update calls, then exit; exit runs its
 * body only once.
 */
using UnityEngine;
using System.Collections.Generic;
using Dabuger;
using LitJson;
using Battle;

namespace Battle
{
    public class Buff
    {
        /// <summary>
        /// Values below 100 are stat modifiers and values from 100 up are effects; initData uses
        /// that cutoff to set ownType. Enum.Parse there accepts either a member name or its number
        /// from the config, so renaming or renumbering members changes which config rows parse.
        /// </summary>
        public enum TYPE
        {
            NONE = -1,
            HP_MAX,
            MP_MAX,
            PHYSICAL_ATTACK,
            PHYSICAL_DEFENCE,
            MAGICAL_ATTACK,
            MAGICAL_DEFENCE,
            CRIT_ODDS,
            CRIT_DAMAGE_VALUE,
            MISS_ODDS,
            HIT_ODDS,
            PHYSICAL_PENETRATION,
            MAGICAL_PENETRATION,
            HP_RECOVER,
            DAMAGE_INPUT_VALUE,
            CURE_INPUT_VALUE,
            SKILL_CD,
            /// <summary>
            /// The explicit 100 is the PROPERTY/EFFECT boundary tested in initData; the members
            /// after it count up from here.
            /// </summary>
            CURE_CONTINUE = 100,//持续治疗
            POISON,
            SHEEP,//羊化
            SILENCE,//沉默
            CHAOS,//混乱
            CHARM,//魅惑
            VERTIGO,//眩晕
            LOCKED,//锁定
            SLEEP,//催眠
            INVINCIBLE,//无敌
            SHIELD,//减伤护盾
            PHYSICAL_IMMUNE,//免疫物理伤害
            MAGICAL_IMMUNE,//免疫魔法伤害
            RLIVE,//二次复活
            /// <summary>
            /// Explicitly numbered, so members before it keep their values when new ones are added
            /// there, and the members after it count up from 118.
            /// </summary>
            HP_CUR = 118, //治疗
            MP_CUR,//加值量
            SHIELD_BLOOD,//减伤护盾
            SHIELD_MAGIC,//减伤护盾
            IMMUNIZE_CONTROL,//免疫控制
            BREAK_ALL,//一击破灭，清除所有状态
            SHIELD_PHYSICAL,//减伤护盾
            WIND_VERTIGO,//风上眩晕状态
            SHADOW_FORM,//影子形态
            MAGICAL_MISS,//魔法闪避
            SKILL_UP,//技能强化,2个技能ID互换展示
            REBOUND_DAMAGE,
            HP_CONTINUE_REDUCE,//持续掉血
            HURT_ARER,	//伤害范围
        }

        public enum OWN_TYPE
        {
            NONE,
            PROPERTY,//属性
            EFFECT,//效果
        }

        /// <summary>
        /// Set by initData from the numeric value of type; update grows effectOdds over time only
        /// for PROPERTY buffs.
        /// </summary>
        public OWN_TYPE ownType;
        public TYPE type = TYPE.NONE;
        public string Id;
        /// <summary>
        /// Stored as the config integer divided by 100, so 150 becomes 1.5. It multiplies the
        /// caster's attack in the getXxxNum helpers and divides or multiplies cooldowns for
        /// SKILL_CD.
        /// </summary>
        public float effectOdds = 0;
        /// <summary>
        /// Stored as the config integer divided by 1000, so 25 becomes 0.025; for PROPERTY buffs
        /// update adds it to effectOdds once every dotRound calls.
        /// </summary>
        public float effectOddsA = 0;
        public int effectValue = 0;
        /// <summary>
        /// Number of update calls the buff lives; a negative value makes update return at once, so
        /// the buff never expires on its own.
        /// </summary>
        public int lastedRound = 0;
        /// <summary>
        /// These three flags are stored as integers parsed straight from the config row.
        /// </summary>
        public int isDebuff = 0;
        public int isCanDispel = 1;
        public int isControl = 0;

        /// <summary>
        /// Filled from the "fromId_toId" config field split on '&amp;'; SKILL_UP swaps the role's
        /// skill fromId for toId on enter and back on exit. Both stay empty when the field has
        /// fewer than two parts.
        /// </summary>
        public string fromId = string.Empty;
        public string toId = string.Empty;


        private string artPos;
        private string artName;
        private string releaseArtPos;
        private string releaseArtName;
        private string overArtPos;
        private string overArtName;
        private string replaceModel;
        /// <summary>
        /// ShieldNum is the amount this buff has added to the role's shield pool, so exit can
        /// subtract exactly that. CureNum and HurtNum are the totals for healing and damage over
        /// time.
        /// </summary>
        private int ShieldNum = 0;
        private int CureNum = 0;
        private int HurtNum = 0;
        /// <summary>
        /// Amount dealt per tick, the total divided by the number of ticks in getPerNum.
        /// </summary>
        private int perNum = 0;
        /// <summary>
        /// Update calls between two ticks; it also divides lastedRound into a tick count in
        /// getPerNum.
        /// </summary>
        private int dotRound = 30;
        private int dotCount = 0;
        private int effectOddsACount = 0;
        /// <summary>
        /// The v argument of initData; HP_CONTINUE_REDUCE uses it as its total HP loss.
        /// </summary>
        private int tmpBuffValue=0;
		/// <summary>
		/// HP still to be taken by HP_CONTINUE_REDUCE; each tick subtracts perNum, and replace adds
		/// the newer buff's value to what is left.
		/// </summary>
		private int hpReduceNum=0;

        /// <summary>
        /// Enemies of sourceRole, taken once in enter for HURT_ARER and scanned on every tick.
        /// </summary>
        private List<RoleBase> effectList;
        public RoleBase myRole;
        public Hero myHero;
        public RoleBase sourceRole;
        /// <summary>
        /// When set, exit advances this attendant's skill step.
        /// </summary>
        public ShadowAttendant isShadowAttendant;

        /// <summary>
        /// Makes exit take effect once, so counters and shield pools are not reduced twice.
        /// </summary>
        private bool isExit = false;

        /// <summary>
        /// Update calls since enter or the last replace, compared with lastedRound.
        /// </summary>
        private int count = 0;

        /// <summary>
        /// myHero is non-null only when role is a Hero; MP_CUR checks it before granting its value
        /// to a team. myRole must be set here before initData, since getHurtNum reads its defences.
        /// </summary>
        public Buff(string id, RoleBase role)
        {
            Id = id;
            myRole = role;
            myHero = role as Hero;
        }

        /// <summary>
        /// role is the caster, not the holder, and may be null. Any exception is logged with the
        /// buff id and swallowed, so fields parsed before the failure keep their new values and
        /// later ones keep their defaults.
        /// </summary>
        public void initData(RoleBase role, int v)
        {
            JsonData jsonData = JsonReader.Instance.getData("buff");

            try
            {
                JsonData buffInfo = jsonData[Id];
                type = (TYPE)System.Enum.Parse(typeof(TYPE), buffInfo["type"].ToString());
                // Stat types become PROPERTY and all types from CURE_CONTINUE upward become
                // EFFECT; NONE (-1) would also count as PROPERTY.
                if ((int)type < 100)
                {
                    ownType = OWN_TYPE.PROPERTY;
                }
                else
                {
                    ownType = OWN_TYPE.EFFECT;
                }

                // Integer division is avoided by the float divisors: config 75 gives 0.75, not 0.
                effectOdds = int.Parse(buffInfo["effectOdds"].ToString()) / 100.0f;
                effectOddsA = int.Parse(buffInfo["effectOddsA"].ToString()) / 1000.0f;
                effectValue = int.Parse(buffInfo["effectValue"].ToString());
                lastedRound = int.Parse(buffInfo["lastedRound"].ToString());
                isCanDispel = int.Parse(buffInfo["isCanDispel"].ToString());
                isDebuff = int.Parse(buffInfo["isDebuff"].ToString());
                isControl = int.Parse(buffInfo["isControl"].ToString());
                // A value such as "a&b" gives fromId "a" and toId "b"; extra parts after the
                // second are ignored.
                string[] fromToIds = buffInfo["fromId_toId"].ToString().Split('&');
                if (fromToIds.Length >= 2)
                {
                    fromId = fromToIds[0];
                    toId = fromToIds[1];
                }

                // With a caster, the amounts scale with the caster's attack stats; without one,
                // each is the flat effectValue.
                if(role!=null)
                {
                	sourceRole = role;
                	ShieldNum = getShieldNum((int)role.MagicalAtk);
                	CureNum = getCureNum((int)role.MagicalAtk);
                	HurtNum = getHurtNum((int)role.MagicalAtk,(int)role.PhysicalAtk);

                }else
                {
                ShieldNum = effectValue;
                CureNum = effectValue;
                HurtNum = effectValue;
                }
                // Stored rather than used at once, because enter and replace read it for
                // HP_CONTINUE_REDUCE.
                tmpBuffValue = v;

                // Effect asset names and positions are passed to the role in enter, and artName is
                // used again in exit to remove the effect.
                artPos = buffInfo["artPos"].ToString();
                artName = buffInfo["artName"].ToString();
                releaseArtPos  =buffInfo["releaseArtPos"].ToString();
                releaseArtName  =buffInfo["releaseArtName"].ToString();
                overArtPos = buffInfo["overArtPos"].ToString();
                overArtName = buffInfo["overArtName"].ToString();
                replaceModel = buffInfo["replaceModel"].ToString(); //把自己替换为哪个怪物模型	


            }
            catch (System.Exception e)
            {
                Dabug.LogError("err===" + Id + ":" + e);
            }
        }

        /// <summary>
        /// Refreshes this running buff from a newer one of the same kind: it takes the new
        /// lastedRound and resets count, so the duration starts over. For HP_CONTINUE_REDUCE the
        /// totals add up: 40 left plus a new 60 gives 100, and with lastedRound 90 there are 3
        /// ticks, so perNum is 33.
        /// </summary>
        public void replace(Buff buff){//重置buff效果，初始化数据
             
        	lastedRound = buff.lastedRound;
        	count=0;
        	switch(type){
        		case TYPE.HURT_ARER:
                // Recomputed from this buff's own CureNum, because the tick count may have changed
                // with the new lastedRound.
                perNum = getPerNum(CureNum);
                break;
        		case TYPE.HP_CONTINUE_REDUCE://持续掉血
                tmpBuffValue = buff.tmpBuffValue;
                hpReduceNum += buff.tmpBuffValue;
                perNum = getPerNum(hpReduceNum);
                break;
                case TYPE.CURE_CONTINUE:
                // Heal and poison take the newer buff's total instead of adding it, then split it
                // over the new duration.
                CureNum=buff.CureNum;
                perNum = getPerNum(CureNum);
                break;
                case TYPE.POISON:
                HurtNum=buff.HurtNum;
                perNum = getPerNum(HurtNum);
                break;
                case TYPE.SHIELD:
                // Shields stack additively on refresh. ShieldNum keeps the whole amount added, so
                // exit() takes it all back.
                myRole.curAllShield+=buff.ShieldNum;
                ShieldNum+=buff.ShieldNum;
                break;
                case TYPE.SHIELD_BLOOD:
                // Each shield kind feeds its own pool on the role and adds to ShieldNum in the
                // same way as SHIELD.
                myRole.curAllShieldHP+=buff.ShieldNum;
                ShieldNum+=buff.ShieldNum;
                break;
                case TYPE.SHIELD_MAGIC:
                myRole.curMagicalShield+=buff.ShieldNum;
                ShieldNum+=buff.ShieldNum;
                break;
                case TYPE.SHIELD_PHYSICAL:
                myRole.curPhysicalShield+=buff.ShieldNum;
                ShieldNum+=buff.ShieldNum;
                break;
        	}
        }
        
        /// <summary>
        /// The role counts the buffs of each type it holds; only the first one of a type applies
        /// the state below ("== 1").
        /// </summary>
        public void enter()
        {
            // Incremented before the switch, so the "== 1" checks below are true for the first
            // buff of this type.
            myRole.buffStateCount[type]++;
            // The effect is keyed by artName, which exit passes to delBuffEffect.
            myRole.addBuffEffect(artName, artPos, releaseArtName, releaseArtPos,overArtName,overArtPos);

            switch (type)
            {
                case TYPE.HURT_ARER:
                // The enemy list is captured once here, so HURT_ARER needs initData to have
                // received a non-null caster; sourceRole is dereferenced without a check.
                effectList = sourceRole.getTeamAnemy();
                perNum = getPerNum(CureNum);
                
                break;
                case TYPE.HP_CONTINUE_REDUCE://持续掉血
                // Starts the HP loss total from the value given to initData; exit resets it.
                hpReduceNum = tmpBuffValue;
                perNum = getPerNum(hpReduceNum);
                break;
                case TYPE.CURE_CONTINUE:
                perNum = getPerNum(CureNum);
                break;
                case TYPE.POISON:
                perNum = getPerNum(HurtNum);

                break;
                case TYPE.SHEEP:
                // Refreshes the role's state flags, clears attached effects when the current skill
                // can no longer be used, swaps in the replaceModel from the config and moves the
                // role to the vertigo transition.
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                    myRole.addReplaceModel(replaceModel);
                    myRole.SetTransition(Transition.ToVertigo);
                }
                break;
                case TYPE.SILENCE:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                }
                break;
                case TYPE.CHAOS:
                if (myRole.buffStateCount[type] == 1)
                {
                    Dabug.Log("<color=red>设置一个混乱buff！</color>");
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                }
                break;
                case TYPE.CHARM:
                if (myRole.buffStateCount[type] == 1)
                {
                    Dabug.Log("<color=red>设置一个魅惑buff！</color>");
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                }
                break;
                case TYPE.VERTIGO:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                    myRole.SetTransition(Transition.ToVertigo);
                }
                break;
                case TYPE.WIND_VERTIGO:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                    myRole.SetTransition(Transition.ToVertigo);
                    myRole.setInWindVertigo(true);
                }
                break;
                case TYPE.LOCKED:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                }
                break;
                case TYPE.SLEEP:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                    if (myRole.checkCurSkillCantUse())
                    {
                        myRole.clearAttachEff();
                    }
                    myRole.SetTransition(Transition.ToVertigo);
                }
                break;
                case TYPE.INVINCIBLE:
                if (myRole.buffStateCount[type] == 1)
                {
                    // Calls delBuffs with 1 before the state refresh.
                    myRole.delBuffs(1);
                    myRole.freshBuffState();
                }
                break;
                case TYPE.SHIELD:
                // Shields are not gated by the count: every shield buff adds its own ShieldNum,
                // and exit takes the same amount back.
                myRole.curAllShield += ShieldNum;
                break;
                case TYPE.PHYSICAL_IMMUNE:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.MAGICAL_IMMUNE:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.RLIVE:
                break;
                case TYPE.HP_CUR:
                break;
                case TYPE.MP_CUR:
                if (myHero != null)
                {
                    // Only a Hero has a team here, so on other roles this type has no effect; the
                    // value is effectValue itself, not the scaled amounts.
                    BattleManager.Instance.addNuqi(myHero.myTeam, Profession.type_all, effectValue);
                }
                break;
                case TYPE.SHIELD_BLOOD:
                myRole.curAllShieldHP += ShieldNum;
                break;
                case TYPE.SHIELD_MAGIC:
                myRole.curMagicalShield += ShieldNum;
                break;
                case TYPE.IMMUNIZE_CONTROL:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.BREAK_ALL:
                break;
                case TYPE.SHIELD_PHYSICAL:
                myRole.curPhysicalShield += ShieldNum;
                break;
                case TYPE.SHADOW_FORM:
                if (myRole.buffStateCount[type] == 1)
                {
                    
                    myRole.setInShadowForm(true);
                    myRole.freshBuffState();
                }
                break;
                
                case TYPE.MAGICAL_MISS:
                if (myRole.buffStateCount[type] == 1)
                {
                    myRole.freshBuffState();
                }
                break;
                
                case TYPE.SKILL_UP:
                // Swaps fromId for toId on the role; exit swaps them in the reverse order.
                myRole.replaceSkill(fromId, toId);
                break;
                //技能cd的减免
                case TYPE.SKILL_CD:
                // Divides each current cooldown by effectOdds, and exit multiplies by it again.
                // With curCD 10 and effectOdds 2.0 this gives 5, and exit restores 10; casting to
                // int drops fractions, so 7 becomes 3 and exit makes it 6. Cooldowns are kept at 1
                // or more, and an effectOdds of 0 is skipped so nothing is divided by zero.
                if (this.effectOdds > 0)
                {
                    for (int i = 0; i < myRole.skillActiveArray.Count; i++)
                    {
                        SkillActive active = myRole.skillActiveArray[i];
                        if (active != null)
                        {
                            active.curCD = (int)(active.curCD / this.effectOdds);
                            if(active.curCD <= 0)
                            {
                                active.curCD = 1;
                            }
                        }
                    }
                }
                break;
            }
        }

        private void effect()
        {
        }

        /// <summary>
        /// Undoes enter. The isExit flag makes any second call do nothing, however the buff was
        /// removed.
        /// </summary>
        public void exit()
        {
            if (isExit)
            {
                return;
            }
            isExit = true;

            // Only the last buff of this type to end clears the state below ("== 0").
            myRole.buffStateCount[type]--;
            myRole.delBuffEffect(artName);
            // Advanced before the state is restored below, whatever the buff type.
            if (isShadowAttendant != null)
            {
                isShadowAttendant.curSkillIndexStepAdd();
            }

            switch (type)
            {
                // Zeroing the totals lets a later replace start from an empty amount.
                case TYPE.HP_CONTINUE_REDUCE://持续掉血
                hpReduceNum = 0;
                break;
                case TYPE.CURE_CONTINUE:
                CureNum = 0;
                break;
                case TYPE.POISON:
                HurtNum = 0;
                break;
                case TYPE.SHEEP:
                // Only the last sheep buff on the role restores skills, goes back to standby and
                // removes the replacement model.
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                    // Each control state that ends restores the role's active skill array, after
                    // the refreshed state flags.
                    myRole.reStoreActiveSkillArray();
                    myRole.SetTransition(Transition.ToStandby);

                    myRole.delReplaceModel();
                }
                break;
                case TYPE.SILENCE:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                }
                break;
                case TYPE.CHAOS:
                if (myRole.buffStateCount[type] == 0)
                {
                    Dabug.Log("<color=red>退出了混乱状态！</color>");
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                }
                break;
                case TYPE.CHARM:
                if (myRole.buffStateCount[type] == 0)
                {
                    Dabug.Log("<color=red>退出了魅惑状态！</color>");
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                }
                break;
                case TYPE.VERTIGO:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                    myRole.SetTransition(Transition.ToStandby);

                }
                break;
                case TYPE.WIND_VERTIGO:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                    myRole.SetTransition(Transition.ToStandby);
                    myRole.setInWindVertigo(false);
                }
                break;
                case TYPE.LOCKED:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                    myRole.reStoreActiveSkillArray();
                }
                break;
                case TYPE.SLEEP:
                {
                    if (myRole.buffStateCount[type] == 0)
                    {
                        myRole.freshBuffState();
                        myRole.reStoreActiveSkillArray();
                        myRole.SetTransition(Transition.ToStandby);
                    }
                }
                break;
                case TYPE.INVINCIBLE:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.SHIELD:
                // Takes back this buff's whole contribution, clamped so the pool never goes below
                // zero when it holds less than ShieldNum.
                myRole.curAllShield -= ShieldNum;
                if (myRole.curAllShield < 0)
                {
                    myRole.curAllShield = 0;
                }
                break;
                case TYPE.PHYSICAL_IMMUNE:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.MAGICAL_IMMUNE:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.RLIVE:
                break;
                case TYPE.HP_CUR:
                break;
                case TYPE.MP_CUR:
                break;
                case TYPE.SHIELD_BLOOD:
                myRole.curAllShieldHP -= ShieldNum;
                if (myRole.curAllShieldHP < 0)
                {
                    myRole.curAllShieldHP = 0;
                }
                break;
                case TYPE.SHIELD_MAGIC:
                myRole.curMagicalShield -= ShieldNum;
                if (myRole.curMagicalShield < 0)
                {
                    myRole.curMagicalShield = 0;
                }
                break;
                case TYPE.IMMUNIZE_CONTROL:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                }
                break;
                case TYPE.BREAK_ALL:
                break;
                case TYPE.SHIELD_PHYSICAL:
                myRole.curPhysicalShield -= ShieldNum;
                if (myRole.curPhysicalShield < 0)
                {
                    myRole.curPhysicalShield = 0;
                }
                break;
                case TYPE.SHADOW_FORM:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.setInShadowForm(false);
                    myRole.freshBuffState();
                }
                break;
                
                case TYPE.MAGICAL_MISS:
                if (myRole.buffStateCount[type] == 0)
                {
                    myRole.freshBuffState();
                }
                break;
                
                case TYPE.SKILL_UP:
                // Reverses the swap made in enter, so the original skill returns.
                myRole.replaceSkill(toId, fromId);
                break;
                case TYPE.SKILL_CD:
                if (this.effectOdds > 0)
                {
                    for (int i = 0; i < myRole.skillActiveArray.Count; i++)
                    {
                        SkillActive active = myRole.skillActiveArray[i];
                        if (active != null)
                        {
                            // Inverse of the division in enter; effectOdds may have grown through
                            // effectOddsA since then, and then the factor differs.
                            active.curCD = (int)(active.curCD * this.effectOdds);
                            if (active.curCD <= 0)
                            {
                                active.curCD = 1;
                            }
                        }
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Caster magical attack times effectOdds plus the flat effectValue, truncated: attack 200,
        /// effectOdds 0.5 and effectValue 30 give 130.
        /// </summary>
        private int getShieldNum(int MagicalAtk)
        {
            return (int)(MagicalAtk * effectOdds + effectValue);
        }

        /// <summary>
        /// Same formula as getShieldNum, used for healing.
        /// </summary>
        private int getCureNum(int MagicalAtk)
        {
            return (int)(MagicalAtk * effectOdds + effectValue);
        }

        private int getHurtNum(int MagicalAtk, int PhysicalAtk)
        {
            // Averages the caster's attack minus the holder's defences, scales it and adds the
            // flat value. Attack 300 and 100 against defences 80 and 120 give (400 - 200) / 2 =
            // 100; times 1.5 plus 20 gives 170. When defences exceed attacks the average is
            // negative.
            return (int)((MagicalAtk + PhysicalAtk - (int)myRole.MagicalDef - (int)myRole.PhysicalDef) / 2.0f * effectOdds + effectValue);
        }

        /// <summary>
        /// Splits a total into equal ticks: lastedRound 95 with dotRound 30 gives 3 ticks, so 300
        /// becomes 100 per tick. Fewer than dotRound calls still count as one tick; integer
        /// division drops any remainder.
        /// </summary>
        private int getPerNum(int num)
        {
            int round = lastedRound / dotRound;
            if (round <= 0)
            {
                round = 1;
            }
            return num / round;
        }


        /// <summary>
        /// Each call advances the lifetime by one step. An expired buff asks the role to remove it;
        /// otherwise periodic types tick and PROPERTY buffs grow effectOdds. When lastedRound is
        /// negative nothing here runs, not even effect().
        /// </summary>
        public void update()
        {
            if (lastedRound < 0)
            {
                return;
            }

            count++;
            // Strictly greater, so the buff is active for lastedRound calls and is removed on the
            // next one.
            if (count > lastedRound)
            {
                count = 0;
                removeMe();
            }
            else
            {

                switch (type)
                {
                    case TYPE.HURT_ARER:
                    if (effectList != null)
                    {
                      // The counter only advances while an enemy list exists.
                      dotCount++;
                        // A tick comes every dotRound calls, the share getPerNum split the total into.
                        if (dotCount >= dotRound)
                        {
                            dotCount = 0;
                            for (int i = effectList.Count - 1; i >= 0; i--)
                            {
                                // Only enemies within 2.5 units of the holder take this tick's
                                // damage, credited to the caster.
                                if (Vector3.Distance(effectList[i].myTrans.position, myRole.myTrans.position) < 2.5f)
                                {
                                    effectList[i].getHurt(perNum, sourceRole);
                                }
                            }
                        }   
                    }
                    
                    break;
                    
                    case TYPE.HP_CONTINUE_REDUCE://持续掉血
                    dotCount++;
                    if (dotCount >= dotRound)
                    {
                        dotCount = 0;
                        // No source role is passed for this loss, unlike POISON, which credits the
                        // caster.
                        myRole.getHurt(perNum, null);
                        // Keeps the remaining total accurate so replace adds to what is actually
                        // left.
                        hpReduceNum -= perNum;
                    }
                    break;
                    
                    case TYPE.CURE_CONTINUE:
                    dotCount++;
                    if (dotCount >= dotRound)
                    {
                        dotCount = 0;
                        myRole.getCure(perNum);
                    }
                    break;
                    case TYPE.POISON:
                    dotCount++;
                    if (dotCount >= dotRound)
                    {
                        dotCount = 0;
                        myRole.getHurt(perNum, sourceRole);
                    }
                    break;
                    case TYPE.CHAOS:
                    break;
                    case TYPE.CHARM:
                    break;
                }
                //属性类buff继续下降
                if (ownType == OWN_TYPE.PROPERTY)
                {
                    if (effectOddsA != 0.0f)
                    {
                        effectOddsACount++;
                        if (effectOddsACount >= dotRound)
                        {
                            effectOddsACount = 0;
                            this.effectOdds += effectOddsA;
                        }
                    }
                }
            }

            effect();
        }

        /// <summary>
        /// Hands the buff to the role's delBuff instead of exiting it here.
        /// </summary>
        public void removeMe()
        {
            myRole.delBuff(this);
        }

        /// <summary>
        /// Returns early after logging when there is no target, since the target's name and ID are
        /// read below.
        /// </summary>
        public static void print(RoleBase sourceRole,RoleBase targetRole,string buffId)
        {
            if(targetRole == null)
            {
                Dabug.Log("<color=#008000ff>err：没有buff目标</color>");
                return;
            }
            // The source is shown as its name and data ID, or as null when there is no source.
            string str = "buff来源:" + (sourceRole!=null?sourceRole.name+"("+ sourceRole.myData.ID+")" : "null")
                        + " buff目标:" +targetRole.name + "("+ targetRole.myData.ID + ") buffID:"+buffId;
        }
    }
}
