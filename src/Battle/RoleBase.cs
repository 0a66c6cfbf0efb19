/*
 * Runs one battle character as a Unity component: it holds combat stats, skills, buffs and
 * shields, and feeds each Update and FixedUpdate into the finite-state machine that createFSM
 * builds. Once myData is assigned, init must run before anything else, because it caches the
 * animator, builds the FSM, finds the attach points and fills buffStateCount, which every buff
 * check reads. Damage enters through getHurt, which applies crit and incoming-damage scaling,
 * rebound, shields and HP-threshold skills, and sends the role to the dead state at zero HP.
 * getDead then removes the role from the static allRoleList and BattleManager's team lists, and
 * getRelive puts it back. Skills reach curActiveSkill through checkBattle, useSpecialSkill or the
 * special-trigger methods and then drive FSM transitions, while canUseSkill filters them by the
 * flags that freshBuffState derives from active buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

using Dabuger;
using Battle;
using Engine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Battle
{
    /// <summary>
    /// Subclasses supply the abstract hooks. Awake forwards to myAwake, Update calls myUpdate and
    /// FixedUpdate calls myFixUpdate, but the Start and OnDisable callbacks here do not call
    /// myStart or myOnDisable.
    /// </summary>
    public abstract class RoleBase : MonoBehaviour
    {
        /// <summary>
        /// Percent divisor for stat scaling, crit multipliers and incoming-damage scaling, so a
        /// value equal to it means no change. For example, num 150 in set5wei gives rate 1.5.
        /// </summary>
        public const float _5weiNNN = 100f;
        public bool isReadBattle;
        public Transform myTrans;//角色本身
        /// <summary>
        /// Found in init as the child named myData.prefName, and it carries the Animator.
        /// setInWindVertigo moves its local position and resets it to zero when the effect ends.
        /// </summary>
        public Transform myTempTrans;//角色本身方向，还有动画
        public RoleBase nearRole;

        /// <summary>
        /// Fetched lazily from myTempTrans in init and in setAniSpeed, so setAniSpeed still works
        /// if it runs before init.
        /// </summary>
        private Animator animator;
        private AnimatorStateInfo curAnimatorState;
        /// <summary>
        /// Indexes the per-action arrays of curActiveSkill.myData (attach effects, attach positions
        /// and audio). Each reader checks it against the array length first.
        /// </summary>
        public int curSkillActionIndex;
        /// <summary>
        /// Created by createFSM during init. UpdateFSM, FixUpdateFSM and SetTransition all go
        /// through it, and only the first two check it for null.
        /// </summary>
        protected FSM.FSMMachine fsm;
        public bool isHero1;
        public bool isHero2;
        public bool isStartAct;
        public bool isShowMySkillCamera;

        public Transform point1;
        public Transform point2;
        public Transform point3;
        public Transform point4;
        public Transform point5;
        public Transform point6;
        public Transform point7;
        public Transform point8;
        public Transform point9;
        public Transform point10;
        public Transform point11;
        public Transform point12;
        public Transform point13;
        public Transform point14;
        public Transform point15;

        private GameObject myShadow;
        private CapsuleCollider myCollider;
        private Rigidbody myRigidbody;
        /// <summary>
        /// Update does nothing until this is true. FixedUpdate does not check it.
        /// </summary>
        public bool isActive;
        public GameObject myCircle;

        private UIWidget roleUI_HP;
        private UISliderHelper slider1;
        private UISliderHelper slider2;
        private UISliderHelper bossSlider1;
        private UISliderHelper bossSlider2;
        private bool isShowHpUI;

        public bool onlyPhysical;
        public bool onlyAttack;
        public bool contraryTeam;
        public bool cantMove;
        public bool cantUseSkill;
        public bool cantPhysical;
        public bool physicalInvincible;
        public bool magicalInvincible;
        public bool noControl;
        public bool noDebuff;
        public bool noPointTo;
        public bool magicalMiss;

        /// <summary>
        /// Active count per buff type. init fills it with zero for every Buff.TYPE value.
        /// isInBuffState treats a count above zero as active, and freshBuffState turns these counts
        /// into the boolean flags above. Buff checks throw before init because the dictionary is
        /// still null.
        /// </summary>
        public Dictionary<Buff.TYPE, int> buffStateCount;
        /// <summary>
        /// Suffix counter for "Eff_buff_xxx" effects. It makes each such effect's key unique, so
        /// repeated calls are never blocked as duplicates.
        /// </summary>
        private int buff_xxx_count;

        /// <summary>
        /// Running buff effects keyed by effect name. A name already present is not created again,
        /// and delBuffEffect exits and removes entries by the same key.
        /// </summary>
        public Dictionary<string, buffEffect> buffEffectDic = new Dictionary<string, buffEffect>();

        //五围
        public int number;
        /// <summary>
        /// Base HP per unit before scaling by rate. setPet5wei reads it from the soldier table,
        /// set5wei takes it from the caller, and copy5wei copies it from another role.
        /// </summary>
        public int perHP;
        private ObscuredInt physicalAtk = 0;
        private ObscuredInt magicalAtk = 0;
        private ObscuredInt physicalDef = 0;
        private ObscuredInt magicalDef = 0;
        private ObscuredInt hpMax = 0;

        /// <summary>
        /// Countdown in updateLastTime calls. The default -1, or any value of zero or less, never
        /// counts down. When a positive value reaches zero, setLaterDead is called.
        /// </summary>
        public int lastTime = -1;

        /// <summary>
        /// Starts at 3 before setOtherAttrs adds bonuses. The CritOdds getter then applies
        /// CRIT_ODDS property buffs on top.
        /// </summary>
        private ObscuredInt critOdds = 3;//百分之0.1  也就是0--------1000
        private ObscuredInt critMultiple = 150;//百分之150
        private ObscuredInt missOdds = 0;//miss是在castbar魔法攻击后  判断的
        private ObscuredInt missOddsMagical = 0;
        private ObscuredInt hitOdds = 100;//百分之0.1  也就是0--------1000
        /// <summary>
        /// Percent: with no DAMAGE_INPUT_VALUE buff, getHurt multiplies by 100 and divides by 100,
        /// so damage is unchanged. 150 would raise damage taken by half.
        /// </summary>
        private ObscuredInt hitedValue = 100;//hited是buff  对我收到的伤害做调整的
        /// <summary>
        /// Percent applied in getCure after crit. At 100 healing is unchanged, and at 50 a heal of
        /// 55 becomes 27 through integer division.
        /// </summary>
        private ObscuredInt curedValue = 100;//cure 是对自己的恢复做调整的
        private ObscuredFloat physicalPenetration = 0;//几率穿透是在计算我的攻击时处理的
        private ObscuredFloat magicalPenetration = 0;
        //五围
        protected List<SkillBase> skillArray = new List<SkillBase>();
        /// <summary>
        /// Active skills this role can cast. It holds everything addSkill builds from an "A" id
        /// except the SELF_DIE skill, which goes to deadActiveSkill instead.
        /// </summary>
        public List<SkillActive> skillActiveArray = new List<SkillActive>();
        protected List<SkillPassive> skillPassiveArray = new List<SkillPassive>();
        /// <summary>
        /// FIFO queue: checkCurSkillArray takes index 0 first. addCurSkill and
        /// reStoreActiveSkillArray append to it.
        /// </summary>
        protected List<SkillActive> curActiveSkillArray = new List<SkillActive>();
        /// <summary>
        /// Parking list for skills that canUseSkill rejected. reStoreActiveSkillArray moves them
        /// back to curActiveSkillArray once buffs no longer block them.
        /// </summary>
        protected List<SkillActive> storeActiveSkillArray = new List<SkillActive>();


        /// <summary>
        /// Buffs that modify stat getters through HandlePropertyBuff. addBuff keeps at most one
        /// buff per Id here, because a repeat Id calls replace on the existing entry.
        /// </summary>
        public List<Buff> propertyBuffArray = new List<Buff>();
        /// <summary>
        /// Non-property buffs such as shields, rebound, sleep and poison. addBuff keeps one entry
        /// per Id, and isInDebuff and checkReboundHurt scan this list only.
        /// </summary>
        public List<Buff> effectBuffArray = new List<Buff>();

        /// <summary>
        /// Clamped to the range 0 to HpMax by getHurt and getCure. Reaching 0 in getHurt triggers
        /// the dead transition.
        /// </summary>
        public ObscuredInt curHP = 0;
        /// <summary>
        /// Remaining absorb amounts per shield kind. checkShield reads and writes them only while
        /// the matching buff type is active.
        /// </summary>
        public ObscuredInt curAllShield = 0;
        public ObscuredInt curAllShieldHP = 0;
        public ObscuredInt curPhysicalShield = 0;
        public ObscuredInt curMagicalShield = 0;

        /// <summary>
        /// Destination for the battle-wide move phase. checkMove keeps sending the role to the move
        /// state until BattleManager.isClose reports it has arrived.
        /// </summary>
        public Vector3 moveTo = new Vector3(0F, 0F, 0F);

        private TweenPosition myTweenPos;
        private buffEffect vertigoEffect;

        public List<Soldier> myPets;
        public bool isPet;
        public RoleBase myMaster;

        public int indexInFormation = -1;
        public StateID curState = StateID.NullStateID;
        private AniID preAniID = AniID.none;
        private AniID curAniID = AniID.none;
        /// <summary>
        /// Name of the state last played through changeAnimatorState. isAnimatorEnd compares
        /// against it, so a state played directly on the animator elsewhere never reports as ended.
        /// </summary>
        public string curSkillAni = string.Empty;

        public string battleId;
        public int bigHeadIndex;
        public roleData myData;
        public RoleMaterial myMaterial;
        /// <summary>
        /// Team 1 faces +90 degrees in Start and picks the "r" HP bar. Every other value is treated
        /// as the opposing side by the team lookups.
        /// </summary>
        public int myTeam;//1.2.3.。。表示哪队。0:都不是

        /// <summary>
        /// Once true, SetTransition ignores every transition and addBuff refuses buffs. getHurt and
        /// getCure become no-ops, and getRelive clears the flag.
        /// </summary>
        public bool isDead;
        /// <summary>
        /// Toggled between 0 and 1 by soldierAllSkillUp. At 1, changeAnimatorState prefers a state
        /// with the "_up" suffix when the controller has one.
        /// </summary>
        protected int Skill_LV;
        public RoleBase moveTarget;

        /// <summary>
        /// Shared by all roles. freshAllRoleList rebuilds it from both BattleManager teams, getDead
        /// removes a role and getRelive adds it back. farFromOther and farFromMore read it for
        /// spacing.
        /// </summary>
        public static List<RoleBase> allRoleList=new List<RoleBase>();

        protected abstract void myAwake();
        protected abstract void myStart();
        protected abstract void myOnDisable();
        protected abstract void myFixUpdate();
        protected abstract void myUpdate();

        /// <summary>
        /// When set, smallShake skips its position shake but still flashes the material.
        /// </summary>
        public bool isNoShake;
        /// <summary>
        /// True while driftLogic animates a knock-up. smallShake does not shake during it, so the
        /// two position changes do not fight.
        /// </summary>
        public bool isInDrift;
        private float driftD;
        private Vector3 driftFrom = Vector3.zero;
        private Vector3 driftTo = Vector3.zero;
        private Vector3 driftTo2 = Vector3.zero;
        private float driftCurValue;
        /// <summary>
        /// Base duration of each drift half. startDrift adds 0.02 s per unit of vertical lift to
        /// get driftT.
        /// </summary>
        private float driftT0 = 0.2f;
        private float driftT = 0.2f;

        protected AttachEffect attachEff1;
        protected AttachEffect attachEff2;
        private GameObject rModel;

        public SkillActive.EFFECT_TYPE petEType;
        public SkillActive curActiveSkill;
        public SkillActive deadActiveSkill;

        private bool isStartBlow;
        /// <summary>
        /// Number of FixedUpdate steps the animation stays frozen after startBlowFeeling.
        /// </summary>
        private int blowCount = 10;
        private int blowC;
        private float blowSpeed;

        public BattleData.roleDrops myDrops;

        private static Dictionary<string, int> ib;
        /// <summary>
        /// Set by setLaterDead. The role only dies once checkLaterDead runs and fires the dead
        /// transition.
        /// </summary>
        private bool isLaterDead;
        public OnEndCallback endCallback;

        public delegate void OnEndCallback();

        /// <summary>
        /// Maps "point1" to "point15" onto the cached attach transforms. An unknown name, or a
        /// point that init did not find, falls back to the role root myTrans, so callers always get
        /// a transform once init has run.
        /// </summary>
        public Transform getPoint(string pointName)
        {
            Transform point = null;
            switch (pointName)
            {
                case "point1":
                    point = point1;
                    break;
                case "point2":
                    point = point2;
                    break;
                case "point3":
                    point = point3;
                    break;
                case "point4":
                    point = point4;
                    break;
                case "point5":
                    point = point5;
                    break;
                case "point6":
                    point = point6;
                    break;
                case "point7":
                    point = point7;
                    break;
                case "point8":
                    point = point8;
                    break;
                case "point9":
                    point = point9;
                    break;
                case "point10":
                    point = point10;
                    break;
                case "point11":
                    point = point11;
                    break;
                case "point12":
                    point = point12;
                    break;
                case "point13":
                    point = point13;
                    break;
                case "point14":
                    point = point14;
                    break;
                case "point15":
                    point = point15;
                    break;
            }
            if (point == null)
            {
                point = myTrans;
            }
            return point;
        }

        private void addCollider()
        {
            myCollider = gameObject.AddComponent<CapsuleCollider>();
            myCollider.center = new Vector3(0F, 0.8F, 0F);
            myCollider.height = 2F;
            myCollider.radius = 0.4F;

            myRigidbody = gameObject.AddComponent<Rigidbody>();
            myRigidbody.useGravity = false;
            myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
        // Use this for initialization
        void Awake()
        {

            myAwake();
        }

        /// <summary>
        /// Requires myData to be set, because myData.prefName picks the model child. It must run
        /// before any animator, FSM or buff call. It replaces any FSM already present with a new
        /// one and resets buffStateCount to zero for every type.
        /// </summary>
        public void init()
        {
            myTrans = transform;
            myTempTrans = myTrans.FindChild(myData.prefName);
            if (animator == null)
            {
                animator = myTempTrans.gameObject.GetComponent<Animator>();
            }
            // Root motion is on, so position changes baked into animation clips move the role.
            animator.applyRootMotion = true;
            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
            createFSM();

            curAniID = AniID.idle;
            curState = StateID.Standby;

            point1 = MyUnity.FindInChild(myTrans, "Point1");
            // Only point1 and point3 are reparented straight to myTrans. After that they follow
            // the role root, not the child they were found under. The shadow hangs from point3.
            point1.parent = myTrans;
            point2 = MyUnity.FindInChild(myTrans, "Point2");
            point3 = MyUnity.FindInChild(myTrans, "Point3");
            point3.parent = myTrans;
            point4 = MyUnity.FindInChild(myTrans, "Point4");
            point5 = MyUnity.FindInChild(myTrans, "Point5");
            point6 = MyUnity.FindInChild(myTrans, "Point6");
            point7 = MyUnity.FindInChild(myTrans, "Point7");
            point8 = MyUnity.FindInChild(myTrans, "Point8");
            point9 = MyUnity.FindInChild(myTrans, "Point9");
            point10 = MyUnity.FindInChild(myTrans, "Point10");
            point11 = MyUnity.FindInChild(myTrans, "Point11");
            point12 = MyUnity.FindInChild(myTrans, "Point12");
            point13 = MyUnity.FindInChild(myTrans, "Point13");
            point14 = MyUnity.FindInChild(myTrans, "Point14");
            point15 = MyUnity.FindInChild(myTrans, "Point15");

            if (Cons.IS_HAVE_SHADOW)
            {
                myShadow = Instantiate(Resources.Load("Projectors/Prefabs/ShadowProjector")) as GameObject;
                myShadow.transform.parent = point3;
                myShadow.transform.localPosition = new Vector3(0F, 0.1F, 0F);
                myShadow.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
                myShadow.transform.localScale = Vector3.one;
            }

            // Every Buff.TYPE value gets a zero entry, so isInBuffState's ContainsKey check always
            // succeeds after init.
            buffStateCount = new Dictionary<Buff.TYPE, int>();
            foreach (Buff.TYPE buffState in System.Enum.GetValues(typeof(Buff.TYPE)))
            {
                buffStateCount.Add(buffState, 0);
            }
        }

        public void setShadowActive(bool b)
        {
            if (myShadow != null)
            {
                myShadow.SetActive(b);
            }
        }

        // Use this for initialization
        void Start()
        {
            // Team 1 turns +90 degrees about Y and every other team turns -90, so the two sides
            // start facing each other. getCurForward later reads this facing back as +x or -x.
            if (myTeam == 1)
            {
                myTrans.Rotate(0F, 90F, 0F);
            }
            else
            {
                myTrans.Rotate(0F, -90F, 0F);
            }
        }
        void OnDisable()
        {
        }
        void OnDestroy()
        {
        }

        protected void updateLastTime()
        {
            // A value of zero or below is ignored, so the default -1 never expires. From 3, the
            // third call brings it to 0 and marks the role for later death.
            if (lastTime > 0)
            {
                lastTime--;
                if (lastTime <= 0)
                {
                    setLaterDead();
                }
            }
        }
        // Update is called once per frame
        void Update()
        {
            // Inactive or paused roles skip everything, including the HP-bar fade and drift. The
            // order is subclass logic, then the FSM state, then UI, then drift movement.
            if (!isActive)
            {
                return;
            }

            if (BattleManager.Instance.isPause)
            {
                return;
            }
            myUpdate();
            UpdateFSM();

            showHpUI();
            driftLogic();
        }

        protected void UpdateFSM()
        {
            if (fsm != null && fsm.CurrentState != null)
                fsm.CurrentState.Update();
        }

        protected void FixUpdateFSM()
        {
            if (fsm != null && fsm.CurrentState != null)
                fsm.CurrentState.FixUpdate();
        }

        void FixedUpdate()
        {
            // Only pause is checked here, not isActive. BlowFeeling counts FixedUpdate steps, so
            // its freeze length depends on the physics step rate.
            if (BattleManager.Instance.isPause)
            {
                return;
            }

            FixUpdateFSM();
            myFixUpdate();
            BlowFeeling();
        }

        public virtual void createFSM()
        {
            fsm = new FSM.FSMMachine(this);
        }

        /// <summary>
        /// A dead role ignores every transition. getRelive therefore clears isDead before it
        /// requests the skill transition.
        /// </summary>
        public void SetTransition(Transition t)
        {
            if (isDead)
            {
                return;
            }
            fsm.PerformTransition(t);
        }

        //状态机 相关方法
        public bool hasAnimatorState(string stateName)
        {
            return animator.HasState(0, Animator.StringToHash(stateName));
        }

        /// <summary>
        /// Empty names and the "0" placeholder are ignored, so skill data can leave an action
        /// blank. Playing always starts from normalized time 0.
        /// </summary>
        public void changeAnimatorState(string stateName)
        {
            if (string.IsNullOrEmpty(stateName) || stateName == "0")
            {
                return;
            }
            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
            curSkillAni = stateName;

            animator.Play(stateName, 0, 0);
        }

        public void changeAnimatorState(AniID stateId)
        {
            changeAnimatorState(stateId, false);
        }
        /// <summary>
        /// If the animator is already in that state, it restarts only when isReal is true.
        /// Otherwise it picks the state name, using the "_up" variant at Skill_LV 1 when the
        /// controller has it, and plays it from the start.
        /// </summary>
        public void changeAnimatorState(AniID stateId, bool isReal)
        {
            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
            if (curAnimatorState.IsName(stateId.ToString()))
            {
                if (isReal)
                {
                    curSkillAni = stateId.ToString();
                    animator.Play(curSkillAni, 0, 0);
                }
            }
            else
            {
                string stateName = stateId.ToString();
                if (Skill_LV == 1 && hasAnimatorState(stateName + "_up"))
                {
                    curSkillAni = stateName + "_up";
                }
                else
                {
                    curSkillAni = stateName;
                }
                animator.Play(curSkillAni, 0, 0);
            }
        }

        /// <summary>
        /// normalizedTime counts whole loops, so this turns true after the first full pass of
        /// curSkillAni. While the animator is still in another state, it stays false.
        /// </summary>
        public bool isAnimatorEnd()
        {
            curAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
            if (curAnimatorState.normalizedTime > 1.0f && curAnimatorState.IsName(curSkillAni))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The speed goes to the role animator and to both attached skill effects, so they freeze
        /// or speed up together. A speed of 0 is used by startBlowFeeling.
        /// </summary>
        public void setAniSpeed(float s)
        {
            if (animator == null)
            {
                animator = myTempTrans.gameObject.GetComponent<Animator>();
            }
            animator.speed = s;
            if (attachEff1 != null)
            {
                attachEff1.setAniSpeed(s);
            }
            if (attachEff2 != null)
            {
                attachEff2.setAniSpeed(s);
            }
        }

        public void setColor(Color c)
        {
            myMaterial.setColor(c);
        }
        public bool isInTransition()
        {
            return animator.IsInTransition(0);
        }

        private int getTransition(AniID from, AniID to)
        {
            int ret = 0;
            StringBuilder sb = new StringBuilder();
            sb.Append(((int)from).ToString()).Append(((int)to).ToString());
            try
            {
                ret = int.Parse(sb.ToString());
            }
            catch (System.Exception e)
            {
                Dabug.LogError("e:" + e);
            }
            return ret;
        }
        /// <summary>
        /// Loads a team-coloured ground ring, with team 1 getting the first prefab. It sits 0.01
        /// above the role's origin. If the asset fails to load, myCircle stays unchanged.
        /// </summary>
        public void creatCircle()
        {
            string circleName;
            if (myTeam == 1)
            {
                circleName = "zhujue_guanghuan_01";
            }
            else
            {
                circleName = "zhujue_guanghuan_02";
            }
            GameObject ob = AssetLoader.Instance.loadAsset("Arts/BattleRes/Effs/Prefabs/" + circleName + ".prefab") as GameObject;
            if (ob == null)
            {
                return;
            }
            GameObject newEff = Instantiate(ob) as GameObject;
            newEff.SetActive(false);
            newEff.transform.parent = transform;
            newEff.transform.localScale = Vector3.one;
            newEff.transform.localRotation = Quaternion.identity;
            newEff.transform.localPosition = new Vector3(0f, 0.01f, 0f);
            newEff.SetActive(true);

            myCircle = newEff;
        }

        /// <summary>
        /// Projects point1 from the battle camera to the screen, zeroes depth, then turns it into a
        /// world position under the UI camera. Floating text and the HP bar are placed there.
        /// </summary>
        public Vector3 uiPoint1
        {
            get
            {
                Vector3 v3 = BattleCamera.MyCamera.WorldToScreenPoint(point1.position);
                v3.z = 0;
                return BattleManager.battleUICamera.ScreenToWorldPoint(v3);
            }
        }

        /// <summary>
        /// Team 1 gets the "r" bar and others the "e" bar. It starts fully transparent and is only
        /// shown by startShowHpUI. slider1 moves at speed 1, and slider2 trails at 0.5 to show the
        /// recent change.
        /// </summary>
        public void creatRoleUI()
        {
            string url = myTeam == 1 ? BattleManager.UIPath + "RoleUI/hp_slider_r.prefab" : BattleManager.UIPath + "RoleUI/hp_slider_e.prefab";
            GameObject go = AssetLoader.Instance.loadAsset(url) as GameObject;
            GameObject newGo = Instantiate(go) as GameObject;
            newGo.transform.parent = BattleManager.battleUIPanel.transform;
            newGo.transform.localScale = Vector3.one;
            newGo.transform.name = this.name;
            roleUI_HP = newGo.GetComponent<UIWidget>();
            roleUI_HP.alpha = 0F;
            slider1 = UISliderHelper.Get(newGo.transform.FindChild("slider_1").gameObject);
            slider1.setSpeed(1f);
            slider2 = UISliderHelper.Get(newGo.transform.FindChild("slider_2").gameObject);
            slider2.setSpeed(0.5f);
        }

        //一次性使用
        public void creatBossHP(GameObject go)
        {
            if (go != null)
            {
                go.transform.FindChild("hear").GetComponent<UISprite>().spriteName = myData.headSprite;
                go.SetActive(true);
                Transform hp_slider_e = go.transform.FindChild("hp_slider_e");
                bossSlider1 = UISliderHelper.Get(hp_slider_e.FindChild("slider_1").gameObject);
                bossSlider1.setSpeed(1f);
                bossSlider2 = UISliderHelper.Get(hp_slider_e.FindChild("slider_2").gameObject);
                bossSlider2.setSpeed(0.5f);
            }
        }
        public void setRoleUIDisplay(bool b)
        {
            if (roleUI_HP != null)
            {
                roleUI_HP.gameObject.SetActive(b);
            }
        }
        public void delRoleUI()
        {
            if (roleUI_HP != null)
            {
                Destroy(roleUI_HP.gameObject);
            }
        }

        /// <summary>
        /// p is current HP over HpMax including HP_MAX buffs. For example, 300 of 1200 gives 0.25.
        /// Both bars move to p, the role bar is made fully visible at the head point, and showHpUI
        /// then fades it.
        /// </summary>
        private void startShowHpUI()
        {
            float p = (float)curHP / (float)HpMax;
            if (roleUI_HP != null)
            {
                isShowHpUI = true;
                slider1.MoveTo(p);
                // slider2's speed sign follows the direction of change. Healing above its current
                // value uses +0.5 and damage uses -0.5, so it trails toward p either way.
                if (p > slider2.CurValue)
                {
                    slider2.setSpeed(0.5f);
                }
                else
                {
                    slider2.setSpeed(-0.5f);
                }
                slider2.MoveTo(p);

                roleUI_HP.alpha = 1F;
                roleUI_HP.transform.position = uiPoint1;
            }

            if (bossSlider1 != null)
            {
                bossSlider1.MoveTo(p);
            }
            if (bossSlider2 != null)
            {
                if (p > bossSlider2.CurValue)
                {
                    bossSlider2.setSpeed(0.5f);
                }
                else
                {
                    bossSlider2.setSpeed(-0.5f);
                }

                bossSlider2.MoveTo(p);
            }
        }

        /// <summary>
        /// Each unpaused, active frame lowers alpha by 0.005, so a full bar fades out over 200
        /// frames. While the role or the battle is moving, the bar keeps following point1.
        /// </summary>
        private void showHpUI()
        {
            if (isShowHpUI)
            {
                if (fsm.CurrentStateID == StateID.Move || BattleManager.Instance.bState == BattleManager.BattleState.Move)
                {
                    roleUI_HP.transform.position = uiPoint1;
                }
                roleUI_HP.alpha -= 0.005f;
                if (roleUI_HP.alpha < 0F)
                {
                    roleUI_HP.alpha = 0F;
                    isShowHpUI = false;
                }
            }
        }

        /// <summary>
        /// Builds floating text from the miss prefab with the first miss message. BattleUITween
        /// then animates it for this role. If the asset fails to load, nothing is shown.
        /// </summary>
        public void startShowMissUI()
        {
            string url = BattleManager.UIPath + "RoleUI/miss.prefab";
            GameObject ob = AssetLoader.Instance.loadAsset(url) as GameObject;
            if (ob == null)
            {
                return;
            }
            GameObject newGo = Instantiate(ob) as GameObject;
            newGo.transform.parent = BattleManager.battleUIPanel.transform;
            newGo.transform.localScale = Vector3.one;

            newGo.transform.position = uiPoint1;
            newGo.transform.FindChild("Label").GetComponent<UILabel>().text = BattleData.BATTLE_UI_TEXT_MESS_MISS_01;

            BattleUITween but = newGo.AddComponent<BattleUITween>();
            but.play(this);
        }

        /// <summary>
        /// Same prefab as the miss text but with the second message. getHurt shows it whenever a
        /// shield absorbed any part of the hit.
        /// </summary>
        public void startShowXishouUI()
        {
            string url = BattleManager.UIPath + "RoleUI/miss.prefab";
            GameObject ob = AssetLoader.Instance.loadAsset(url) as GameObject;
            if (ob == null)
            {
                return;
            }
            GameObject newGo = Instantiate(ob) as GameObject;
            newGo.transform.parent = BattleManager.battleUIPanel.transform;
            newGo.transform.localScale = Vector3.one;

            newGo.transform.position = uiPoint1;
            newGo.transform.FindChild("Label").GetComponent<UILabel>().text = BattleData.BATTLE_UI_TEXT_MESS_MISS_02;

            BattleUITween but = newGo.AddComponent<BattleUITween>();
            but.play(this);
        }

        /// <summary>
        /// Crits use the crit prefab. The label shows the post-shield damage with a minus sign,
        /// even when that exceeds the HP actually lost.
        /// </summary>
        private void startShowHurtUI(int num, bool isCrit)
        {
            string url = BattleManager.UIPath + "RoleUI/" + (isCrit ? "hurtCritUI.prefab" : "hurtUI.prefab");
            GameObject ob = AssetLoader.Instance.loadAsset(url) as GameObject;
            if (ob == null)
            {
                return;
            }
            GameObject newGo = Instantiate(ob) as GameObject;
            newGo.transform.parent = BattleManager.battleUIPanel.transform;
            newGo.transform.localScale = Vector3.one;

            newGo.transform.position = uiPoint1;
            newGo.transform.FindChild("Label").GetComponent<UILabel>().text = "-" + num;

            BattleUITween but = newGo.AddComponent<BattleUITween>();
            but.play(this);
        }

        /// <summary>
        /// Always flashes the material. The position shake is skipped for big bosses, during a
        /// drift and when isNoShake is set.
        /// </summary>
        public void smallShake()
        {
            myMaterial.startHurtFlash();
            if (!isBigBoss() && !isInDrift && !isNoShake)
            {
                iTween.ShakePosition(myTrans.gameObject, new Vector3(0.6F, 0F, 0f), 0.15F);
            }
        }
        public void stopSmallShake()
        {
            iTween.Stop(myTrans.gameObject, "shakeposition");
        }

        private void startShowCureUI(int num, bool isCrit)
        {
            string url = BattleManager.UIPath + "RoleUI/" + (isCrit ? "cureCritUI.prefab" : "cureUI.prefab");
            GameObject ob = AssetLoader.Instance.loadAsset(url) as GameObject;
            if (ob == null)
            {
                return;
            }
            GameObject newGo = Instantiate(ob) as GameObject;
            newGo.transform.parent = BattleManager.battleUIPanel.transform;
            newGo.transform.localScale = Vector3.one;

            newGo.transform.position = uiPoint1;
            newGo.transform.FindChild("Label").GetComponent<UILabel>().text = "+" + num;

            BattleUITween but = newGo.AddComponent<BattleUITween>();
            but.play(this);
        }

        /// <summary>
        /// Rebuilds every behaviour flag from buffStateCount. All flags are cleared first, then
        /// each active type sets its flags, so a flag stays on while any buff that sets it is
        /// active. Call it after buff counts change, and then call reStoreActiveSkillArray so
        /// parked skills can return.
        /// </summary>
        public void freshBuffState()
        {
            onlyPhysical = false;
            onlyAttack = false;
            contraryTeam = false;
            cantMove = false;
            cantUseSkill = false;
            cantPhysical = false;
            physicalInvincible = false;
            magicalInvincible = false;
            noControl = false;
            noDebuff = false;
            noPointTo = false;
            magicalMiss = false;
            if (isInBuffState(Buff.TYPE.SILENCE))
            {
                onlyPhysical = true;
            }
            if (isInBuffState(Buff.TYPE.CHAOS))
            {
                onlyAttack = true;
                contraryTeam = true;
                Dabug.Log("<color=red>设置角色进入了混乱状态！</color>");
            }
            if (isInBuffState(Buff.TYPE.CHARM))
            {
                onlyAttack = true;
                contraryTeam = true;
                Dabug.Log("<color=red>设置角色进入了魅惑状态！</color>");
            }
            if (isInBuffState(Buff.TYPE.VERTIGO) ||
                isInBuffState(Buff.TYPE.SHEEP))
            {
                cantMove = true;
                cantUseSkill = true;
            }
            if (isInBuffState(Buff.TYPE.WIND_VERTIGO))
            {
                cantMove = true;
                cantUseSkill = true;
            }
            if (isInBuffState(Buff.TYPE.LOCKED))
            {
                cantMove = true;
                cantPhysical = true;
            }
            if (isInBuffState(Buff.TYPE.SLEEP))
            {
                cantMove = true;
                cantUseSkill = true;
            }
            if (isInBuffState(Buff.TYPE.INVINCIBLE))
            {
                physicalInvincible = true;
                magicalInvincible = true;
                noControl = true;
                noDebuff = true;
            }
            if (isInBuffState(Buff.TYPE.PHYSICAL_IMMUNE))
            {
                physicalInvincible = true;
            }
            if (isInBuffState(Buff.TYPE.MAGICAL_IMMUNE))
            {
                magicalInvincible = true;
            }
            if (isInBuffState(Buff.TYPE.IMMUNIZE_CONTROL))
            {
                noControl = true;
            }
            if (isInBuffState(Buff.TYPE.SHADOW_FORM))
            {
                noPointTo = true;
            }
            if (isInBuffState(Buff.TYPE.MAGICAL_MISS))
            {
                magicalMiss = true;
            }
            // For the first hero, BattleManager gets to re-check skill availability after each
            // refresh.
            if (isHero1)
            {
                BattleManager.Instance.checkHero1CanUseSkill();
            }
        }

        /// <summary>
        /// Rejects the skill outright under cantUseSkill. Under onlyAttack only ATK-trigger skills
        /// pass, under onlyPhysical only physical-damage skills pass, and under cantPhysical
        /// physical-damage skills fail. When several flags are set, all of them must pass.
        /// </summary>
        public bool canUseSkill(SkillActive skill)
        {
            if (cantUseSkill)
            {
                return false;
            }
            if (onlyAttack)
            {
                if (skill.triggerType != SkillActive.TRIGGER_TYPE.ATK)
                {
                    return false;
                }
            }
            if (onlyPhysical)
            {
                if (skill.effectType != SkillActive.EFFECT_TYPE.PHYSICAL_DAMAGE)
                {
                    return false;
                }
            }
            if (cantPhysical)
            {
                if (skill.effectType == SkillActive.EFFECT_TYPE.PHYSICAL_DAMAGE)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Active means the count is above zero. It throws before init because buffStateCount is
        /// still null.
        /// </summary>
        public bool isInBuffState(Buff.TYPE t)
        {
            if (buffStateCount.ContainsKey(t))
            {
                if (buffStateCount[t] > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only effect buffs are scanned; debuffs in propertyBuffArray do not count here.
        /// </summary>
        public bool isInDebuff()
        {
            for (int i = 0; i < effectBuffArray.Count; i++)
            {
                if (effectBuffArray[i].isDebuff == 1)
                {
                    return true;
                }
            }
            return false;
        }

        //开始加载buff特效
        public void addBuffEffect(string prefName, string point, string prefName0, string point0, string prefName1, string point1)
        {
            if (string.IsNullOrEmpty(prefName) || prefName == "0")
            {
                return;
            }
            string buffEffName = prefName;
            // Each generic effect gets a unique key such as "Eff_buff_xxx0", then "Eff_buff_xxx1",
            // so it always passes the duplicate check.
            if (buffEffName == "Eff_buff_xxx")
            {
                buffEffName = prefName + buff_xxx_count;
                buff_xxx_count++;
            }
            if (buffEffectDic.ContainsKey(buffEffName))
            {
                return;
            }

            buffEffect newBuffEff = buffEffect.creatbuffEff(prefName, this, getPoint(point),
                prefName0, getPoint(point0),
                prefName1, getPoint(point1));
            newBuffEff.enter();
            // Generic effects are never stored, so delBuffEffect cannot find or exit them later.
            if (prefName != "Eff_buff_xxx")
            {
                buffEffectDic.Add(buffEffName, newBuffEff);
            }
        }

        /// <summary>
        /// Exits and removes the stored effect with that key. Unknown keys, empty names and "0" are
        /// ignored.
        /// </summary>
        public void delBuffEffect(string prefName)
        {
            if (string.IsNullOrEmpty(prefName) || prefName == "0")
            {
                return;
            }
            if (!buffEffectDic.ContainsKey(prefName))
            {
                return;
            }
            buffEffectDic[prefName].exit();
            buffEffectDic.Remove(prefName);
        }

        /// <summary>
        /// Loads a model from the role asset folder, parents it to the root with zero offset and
        /// hides the normal material. Any previous replacement is destroyed first. If the new asset
        /// fails to load, the previous one is already gone and the original model stays visible.
        /// </summary>
        public void addReplaceModel(string prefName)
        {
            if (string.IsNullOrEmpty(prefName) || prefName == string.Empty)
            {
                return;
            }
            if (rModel != null)
            {
                Destroy(rModel);
            }
            GameObject playerObj = AssetLoader.Instance.loadAsset("Arts/BattleRes/Roles/" + prefName + "/" + prefName + ".prefab") as GameObject;
            if (playerObj == null)
            {
                return;
            }
            GameObject newGo = Instantiate(playerObj) as GameObject;
            // The prefab's own local scale is saved before parenting and restored afterwards, so
            // the replacement keeps its authored size under myTrans.
            Vector3 s = newGo.transform.localScale;
            newGo.transform.parent = myTrans;
            newGo.transform.localPosition = Vector3.zero;
            newGo.transform.localRotation = Quaternion.identity;
            newGo.transform.localScale = s;
            rModel = newGo;
            myMaterial.setDisplay(false);
        }

        public void delReplaceModel()
        {
            myMaterial.setDisplay(true);
            if (rModel != null)
            {
                Destroy(rModel);
                rModel = null;
            }
        }

        /// <summary>
        /// The tween is created on first use and loops the model child between heights 0.3 and 1
        /// over 0.8 s each way. Turning it off disables the tween and snaps the child back to local
        /// zero.
        /// </summary>
        public void setInWindVertigo(bool b)
        {
            if (myTweenPos == null)
            {
                myTweenPos = myTempTrans.gameObject.AddComponent<TweenPosition>();
                myTweenPos.from = new Vector3(0f, 0.3f, 0f);
                myTweenPos.to = new Vector3(0f, 1f, 0f);
                myTweenPos.duration = 0.8f;
                myTweenPos.style = UITweener.Style.PingPong;
            }
            if (b)
            {
                myTweenPos.ResetToBeginning();
                myTweenPos.PlayForward();

            }
            else
            {
                myTweenPos.enabled = false;
                myTempTrans.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Switches the material to an additive particle shader with a translucent blue tint.
        /// backShader undoes it when the buff ends.
        /// </summary>
        public void setInShadowForm(bool b)
        {
            if (b)
            {
                myMaterial.changeShader("Particles/Additive");
                myMaterial.setTintColor(new Color(0f, 65f / 255f, 154f / 255f, 128f / 255f));
            }
            else
            {
                myMaterial.backShader();
            }
        }

        /// <summary>
        /// Deducts num from the chosen shield pool, but only while that buff type is active;
        /// otherwise num passes through unchanged. It returns the damage left after absorption and
        /// stores the reduced pool back. A pool that reaches zero or below also clears its buff.
        /// </summary>
        public int checkShield(Buff.TYPE buffType, int num)
        {
            if (num == 0)
            {
                return num;
            }
            int curShield = 0;
            switch (buffType)
            {
                case Buff.TYPE.SHIELD:
                    curShield = curAllShield;
                    break;
                case Buff.TYPE.SHIELD_BLOOD:
                    curShield = curAllShieldHP;
                    break;
                case Buff.TYPE.SHIELD_MAGIC:
                    curShield = curMagicalShield;
                    break;
                case Buff.TYPE.SHIELD_PHYSICAL:
                    curShield = curPhysicalShield;
                    break;
            }
            if (isInBuffState(buffType))
            {
                // Worked case: a pool of 50 against 80 damage leaves -30. The buff is cleared and
                // 30 passes through. With 100 against 80, 20 remains and 0 passes.
                curShield -= num;
                if (curShield < 0)
                {
                    // A blood shield heals by the absorbed amount, num plus the negative
                    // remainder. In the 50-against-80 case that is 50, and the full hit is healed
                    // while the pool lasts.
                    if (buffType == Buff.TYPE.SHIELD_BLOOD)
                    {
                        getCure(num + curShield);
                    }
                    num = -curShield;
                    curShield = 0;
                    clearEffectBuff(buffType);
                }
                else if (curShield == 0)
                {
                    if (buffType == Buff.TYPE.SHIELD_BLOOD)
                    {
                        getCure(num);
                    }
                    num = 0;
                    clearEffectBuff(buffType);
                }
                else
                {
                    if (buffType == Buff.TYPE.SHIELD_BLOOD)
                    {
                        getCure(num);
                    }
                    num = 0;
                }
            }
            switch (buffType)
            {
                case Buff.TYPE.SHIELD:
                    curAllShield = curShield;
                    break;
                case Buff.TYPE.SHIELD_BLOOD:
                    curAllShieldHP = curShield;
                    break;
                case Buff.TYPE.SHIELD_MAGIC:
                    curMagicalShield = curShield;
                    break;
                case Buff.TYPE.SHIELD_PHYSICAL:
                    curPhysicalShield = curShield;
                    break;
            }
            return num;
        }

        public void delVertigoEffect()
        {
            if (vertigoEffect == null)
            {
                return;
            }
            Destroy(vertigoEffect.gameObject);
            vertigoEffect = null;
        }

        private void checkBuffState()
        {
            for (int i = 0; i < effectBuffArray.Count; i++)
            {
                if (effectBuffArray[i].type == Buff.TYPE.VERTIGO)
                {

                }
            }
        }

        //设置小兵  五围
        public void setPet5wei(int num, int masterHP, int masterAtk, int masterDef, int masterMAtk, int masterMDef,SkillActive.EFFECT_TYPE eType,float attrRate)
        {
            number = num;
            // num below 100 is clamped to rate 1, so the table values are a floor. Example: num 250
            // gives rate 2.5.
            float rate = (float)num / _5weiNNN;//num 增加到1的时候 数据变化大  可调换

            if (rate < 1)
            {
                rate = 1;
            }

            LitJson.JsonData soldierTable = JsonReader.Instance.getData("soldier");
            LitJson.JsonData soldierRow = soldierTable[myData.ID];

            perHP = int.Parse(soldierRow["hpMax"].ToString());
            // PET_SELF pets use the table HP as-is, with no rate scaling and no share of the
            // master's HP.
            if (eType == SkillActive.EFFECT_TYPE.PET_SELF)
            {
                hpMax = perHP;
            }
            else
            {
                hpMax = (int)(masterHP * attrRate + rate * perHP);
            }
            physicalAtk = (int)(masterAtk * attrRate + rate * int.Parse(soldierRow["physicalAttack"].ToString()));
            physicalDef = (int)(masterDef * attrRate + rate * int.Parse(soldierRow["physicalDefence"].ToString()));
            magicalAtk = (int)(masterMAtk * attrRate + rate * int.Parse(soldierRow["magicalAttack"].ToString()));
            magicalDef = (int)(masterMDef * attrRate + rate * int.Parse(soldierRow["magicalDefence"].ToString()));

            myData.HP = hpMax;
            curHP = hpMax;
        }
        //这个是皮肤_战斗上的数据
        public void set5wei(int num, int hp, int atk, int def, int mAtk, int mDef)
        {
            number = num;
            float rate = (float)num / _5weiNNN;//num 增加到1的时候 数据变化大  可调换

            if (rate < 1)
            {
                rate = 1;
            }
            perHP = hp;
            hpMax = (int)(rate * hp);
            physicalAtk = (int)(rate * atk);
            physicalDef = (int)(rate * def);
            magicalAtk = (int)(rate * mAtk);
            magicalDef = (int)(rate * mDef);

            myData.HP = hpMax;
            curHP = hpMax;
        }
        //设置其他属性  如crit 暴击，dodge躲闪 hit命中
        public void setOtherAttrs(BattleData.BattleRoleData battleRoleData)
        {
            if (battleRoleData.otherAttrs != null)
            {
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_CRIT_CHANCE))
                {
                    critOdds += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_CRIT_CHANCE];
                }
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_CRIT_HURT))
                {
                    critMultiple += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_CRIT_HURT];
                }
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_DODGE))
                {
                    missOdds += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_DODGE];
                }
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_HIT_RATIO))
                {
                    hitOdds += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_HIT_RATIO];
                }
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_PHYSICAL_PEN))
                {
                    physicalPenetration += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_PHYSICAL_PEN];
                }
                if (battleRoleData.otherAttrs.ContainsKey(BattleData.BATTLE_ATTR_TYPE_MAGIC_PEN))
                {
                    magicalPenetration += battleRoleData.otherAttrs[BattleData.BATTLE_ATTR_TYPE_MAGIC_PEN];
                }
            }
        }
        //使用role 的五围
        public void copy5wei(RoleBase role)
        {
            number = role.number;
            perHP = role.perHP;
            hpMax = role.hpMax;
            physicalAtk = role.physicalAtk;
            physicalDef = role.physicalDef;
            magicalAtk = role.magicalAtk;
            magicalDef = role.magicalDef;

            myData.HP = hpMax;
            curHP = hpMax;
        }

        /// <summary>
        /// Copies the same secondary attributes that setOtherAttrs sets, replacing this role's
        /// values.
        /// </summary>
        public void copyOtherAttrs(RoleBase role)
        {
            critOdds = role.critOdds;
            critMultiple = role.critMultiple;
            missOdds = role.missOdds;
            hitOdds = role.hitOdds;
            physicalPenetration = role.physicalPenetration;
            magicalPenetration = role.magicalPenetration;
        }

        //处理 攻击或防御的buff 主要就是属性增加buff 的方法
        private float HandlePropertyBuff(float n, Buff.TYPE type)
        {
            int more = 0;
            for (int i = 0; i < propertyBuffArray.Count; i++)
            {
                if (propertyBuffArray[i].type == type)
                {
                    n += n * propertyBuffArray[i].effectOdds;
                    more += propertyBuffArray[i].effectValue;
                }
            }

            return (n + more);
        }

        /// <summary>
        /// Buffed value truncated to int. The raw field stays unchanged, so buffs apply again on
        /// every read and disappear as soon as the buff leaves the list.
        /// </summary>
        public ObscuredInt PhysicalAtk
        {
            get
            {
                int v = physicalAtk;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.PHYSICAL_ATTACK);
                return v;
            }
        }

        public ObscuredInt MagicalAtk
        {
            get
            {
                int v = magicalAtk;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.MAGICAL_ATTACK);
                return v;
            }
        }

        public ObscuredInt PhysicalDef
        {
            get
            {
                int v = physicalDef;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.PHYSICAL_DEFENCE);
                return v;
            }
        }

        public ObscuredInt MagicalDef
        {
            get
            {
                int v = magicalDef;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.MAGICAL_DEFENCE);
                return v;
            }
        }

        public ObscuredInt HpMax
        {
            get
            {
                int v = hpMax;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.HP_MAX);
                return v;
            }
        }

        public ObscuredInt CritOdds
        {
            get
            {
                int v = critOdds;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.CRIT_ODDS);
                return v;
            }
        }

        public ObscuredInt CritMultiple
        {
            get
            {
                int v = critMultiple;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.CRIT_DAMAGE_VALUE);
                return v;
            }
        }

        public ObscuredInt MissOdds
        {
            get
            {
                int v = missOdds;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.MISS_ODDS);
                return v;
            }
        }

         public ObscuredInt MissOddsMagical
        {
            get
            {
                int v = missOddsMagical;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.HP_RECOVER);
                return v;
            }
        }

        public ObscuredInt HitOdds
        {
            get
            {
                int v = hitOdds;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.HIT_ODDS);
                return v;
            }
        }
        //hited是buff  对我收到的伤害值做调整的
        public ObscuredInt HitedValue
        { 
            get
            {
                int v = hitedValue;
                v=(int)HandlePropertyBuff(v, Buff.TYPE.DAMAGE_INPUT_VALUE);
                return v;
            }
        }
        //cure 是buff 对自己的恢复值做调整的
        public ObscuredInt CuredValue
        {
            get
            {
                int v = curedValue;
                v = (int)HandlePropertyBuff(v, Buff.TYPE.CURE_INPUT_VALUE);
                return v;
            }
        }
        //phsical 对物理的穿透是在计算我的攻击力时处理的
        public ObscuredFloat PhysicalPenetration
        {
            get
            {
                float v = physicalPenetration;
                v = HandlePropertyBuff(v, Buff.TYPE.PHYSICAL_PENETRATION);
                return v;
            }
        }
        //magical 对法术的穿透
        public ObscuredFloat MagicalPenetration
        {
            get
            {
                float v = magicalPenetration;
                v = HandlePropertyBuff(v, Buff.TYPE.MAGICAL_PENETRATION);
                return v;
            }
        }

        /// <summary>
        /// Fills HP to the buffed HpMax, whereas getRelive uses the unbuffed base.
        /// </summary>
        public void curHpToHpMax()
        {
            curHP = HpMax;
        }
        #region 技能相关

        /// <summary>
        /// Ids starting with "A" become active skills and "B" passive skills; anything else, an
        /// empty id or "0" is ignored. Every built skill goes into skillArray. A SELF_DIE active
        /// becomes deadActiveSkill, replacing any earlier one, and stays out of skillActiveArray.
        /// </summary>
        public virtual void addSkill(string skillId)
        {
            if (string.IsNullOrEmpty(skillId) || skillId == "0")
            {
                return;
            }
            if (skillId.StartsWith("A"))
            {
                SkillActive skillActive = new SkillActive(skillId, this);
                skillActive.initData("skill_active");
                skillActive.addInheritSkills(null);
                addSkill(skillActive);
                if (skillActive.triggerType == SkillActive.TRIGGER_TYPE.SELF_DIE)
                {
                    deadActiveSkill = skillActive;
                }
                else
                {
                    skillActiveArray.Add(skillActive);
                }
            }
            else if (skillId.StartsWith("B"))
            {
                SkillPassive skillPassive = new SkillPassive(skillId, this);
                skillPassive.initData();
                addSkill(skillPassive);
                skillPassiveArray.Add(skillPassive);
            }
        }

        public void addSkill(SkillBase skill)
        {
            skillArray.Add(skill);
        }

        /// <summary>
        /// Indexes past the end give null. The index must not be negative.
        /// </summary>
        public SkillBase getSkill(int index)
        {
            SkillBase skillBase = null;
            if (index < skillArray.Count)
            {
                skillBase = skillArray[index];
            }
            return skillBase;
        }

        /// <summary>
        /// Has each passive skill apply its buff. Calling it again applies them again.
        /// </summary>
        public void passiveBuffJob()
        {
            for (int i = 0; i < skillPassiveArray.Count; i++)
            {
                skillPassiveArray[i].addBuff();
            }
        }

        /// <summary>
        /// Clears every skill list and toggles Skill_LV between 0 and 1. It then rebuilds from
        /// normalSkills2 when moving to level 1, or normalSkills when moving back. deadActiveSkill
        /// is only replaced if the new set has a SELF_DIE skill.
        /// </summary>
        public virtual void soldierAllSkillUp()
        {
    		skillArray.Clear ();
    		skillActiveArray.Clear ();
    		skillPassiveArray.Clear ();
    		curActiveSkillArray.Clear ();
    		storeActiveSkillArray.Clear ();
    		string[] normalSkills = null;
    		if (Skill_LV == 0) {
    			Skill_LV=1;
    			normalSkills = myData.normalSkills2;
    		} else {
    			Skill_LV=0;
    			normalSkills=myData.normalSkills;
    		}
    		for (int i = 0; i < normalSkills.Length; i++) {
    			Dabug.Log(normalSkills[i]);
    			addSkill (normalSkills[i]);
    		}
        }

        /// <summary>
        /// Only acts when fromId is in skillActiveArray. It removes the first match there and in
        /// skillArray, then adds toId through addSkill. A fromId that is passive or is the death
        /// skill is never replaced.
        /// </summary>
        public void replaceSkill(string fromId, string toId)
        {
            Dabug.Log(fromId + " " + toId);
            //先在skillActiveArray存的技能列表中删除 fromId的技能
            //再删除skillArray存的技能列表中的fromid技能
            //然后skillArray加上新技能toId 会自动添加到skillActiveArray中

            //在skillActiveArray中删除
            bool isReplace = false;
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                if (skillActiveArray[i].Id == fromId)
                {
                    skillActiveArray.RemoveAt(i);
                    isReplace = true;
                    break;
                }
            }

            if (isReplace)
            {
                //然后在skillArray中删除
                for (int i = 0; i < skillArray.Count; i++)
                {
                    if (skillArray[i].Id == fromId)
                    {
                        skillArray.RemoveAt(i);
                        isReplace = true;
                        break;
                    }
                }
                //最后在存技能的列表中加入新技能 这样skillArray Add新技能的时候会在skillArray中加入新技能
                //由于新技能不应该在这个时候就加入，但是丢技能需要立刻丢，所以先判断isReplace
                addSkill(toId);
            }
        }

        //当剩余血量超过某个值的时候就会用的技能
        public int releaseSpecialSkill(SkillActive.TRIGGER_TYPE triggerType)
        {
            int len = 0;
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                if (skillActiveArray[i].triggerType == triggerType)
                {
                    SkillActive tmpSkill = skillActiveArray[i];
                    // A releaseOnce skill counts its first trigger and is skipped after that. The
                    // count goes up even when no target is found and nothing is cast.
                    if (tmpSkill.releaseOnce && tmpSkill.releaseCount > 0)
                    {
                        continue;
                    }
                    else if (tmpSkill.releaseOnce)
                    {
                        tmpSkill.releaseCount++;
                    }

                    //如果这个技能有skillAction
                    if (tmpSkill.myData.skillAction.Length > 0 && !string.IsNullOrEmpty(tmpSkill.myData.skillAction[0]) && tmpSkill.myData.skillAction[0] != "0")
                    {
                        Debug.Log(triggerType + " " + i);
                        // The HP30 and HP50 triggers only prepare the skill instead of switching
                        // state, so getHurt does not break into the current FSM state mid-hit.
                        if (triggerType == SkillActive.TRIGGER_TYPE.HP30PERCENT || triggerType == SkillActive.TRIGGER_TYPE.HP50PERCENT)
                        {
                            tmpSkill.ready();
                        }
                        else
                        {
                            RoleBase lockRole = tmpSkill.findMoveTarget();
                            if (lockRole != null)
                            {
                                curActiveSkill = tmpSkill;
                                moveTarget = lockRole;

                                SetTransition(Transition.ToSkill);
                            }
                        }
                    }
                    //没有skillAction 那么不能打断战场状态的技能，血量低时主动的技能，直接释放
                    else
                    {
                        // This local moveTarget hides the field, so instant releases leave this
                        // role's moveTarget unchanged.
                        RoleBase moveTarget = tmpSkill.findMoveTarget();
                        tmpSkill.release(moveTarget);
                    }
                    len++;
                }
            }
            return len;
        }
        //这种技能是针对受到伤害的技能  但受到伤害不一定掉血哦  为0不应该触发
        public int releaseSpecialSkill_SELF_HURT_0(int v)
        {
            int len = 0;
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                if (skillActiveArray[i].triggerType == SkillActive.TRIGGER_TYPE.SELF_HURT_0)
                {
                    SkillActive tmpSkill = skillActiveArray[i];
                    RoleBase moveTarget = tmpSkill.findMoveTarget();
                    tmpSkill.tmpBuffValue = v;
                    tmpSkill.release(moveTarget);
                    len++;
                }
            }
            return len;
        }

        //这部分技能 的 触发时机 就在人挂了的时候要检查一遍技能
        public void releaseSpecialSkill_somebodyDie(RoleBase dieRole)
        {
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                if (skillActiveArray[i].triggerType == SkillActive.TRIGGER_TYPE.SOMEONE_DIE)
                {
                    SkillActive tmpSkill = skillActiveArray[i];
                    RoleBase moveTarget = tmpSkill.findMoveTarget();
                    tmpSkill.tmpPos = dieRole.myTrans.position;
                    tmpSkill.release(moveTarget);
                }
            }
        }

        //每秒cd一次  把可以使用的技能使用一下  不能使用的加入当前技能数组  每次释放会先去数组中使用技能
        //所以可能是当前技能数组者使用技能释放 也可能是技能CD到了直接使用

        //1、角色没在战斗状态中 ，角色的技能在固定时间里调用一次这个方法，则固定时间里使用几次技能就是看cd了
        public void useSpecialSkill(SkillActive.TRIGGER_TYPE triggerType)
        {
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                if (skillActiveArray[i].triggerType == triggerType)
                {
                    SkillActive tmpSkill = skillActiveArray[i];
                    {
                        if (!canUseSkill(tmpSkill))
                        {
                            return;
                        }
                        if (tmpSkill.curCD > 0)
                        {
                            return;
                        }

                        RoleBase moveTarget = tmpSkill.findMoveTarget();
                        if (moveTarget != null)
                        {
                            // NONE, ALL and AREA skills skip the range check; any other scope
                            // needs the xz distance below myData.distance.
                            if (tmpSkill.scopeType != SkillActive.SCOPE_TYPE.NONE &&
                                tmpSkill.scopeType != SkillActive.SCOPE_TYPE.ALL &&
                                tmpSkill.scopeType != SkillActive.SCOPE_TYPE.AREA)
                            {
                                float dis = BattleUtils.v3Distance_xz(myTrans.position, moveTarget.myTrans.position);
                                if (dis < tmpSkill.myData.distance)
                                {
                                    curActiveSkill = tmpSkill;
                                    this.moveTarget = moveTarget;
                                    SetTransition(Transition.ToSkill);
                                }
                            }
                            else
                            {
                                curActiveSkill = tmpSkill;
                                this.moveTarget = moveTarget;
                                SetTransition(Transition.ToSkill);
                            }
                        }
                    }
                    return;
                }
            }
        }

        //2、角色正在战斗状态中  主动技能中的移动后才会调用技能放这方法 每次调用都会放几个技能 看设置的了
        public void addCurSkill(SkillActive skill)
        {
            curActiveSkillArray.Add(skill);
        }

        //把存在isCantUse 数组里但现在能用的技能 放到 可用数组里去
        public void reStoreActiveSkillArray()
        {
            if (storeActiveSkillArray.Count == 0)
            {
                return;
            }
            for (int i = storeActiveSkillArray.Count - 1; i >= 0; i--)
            {
                if (canUseSkill(storeActiveSkillArray[i]))
                {
                    curActiveSkillArray.Add(storeActiveSkillArray[i]);
                    storeActiveSkillArray.RemoveAt(i);
                }
            }
        }

        //防止Skill能用的时候把skill放到了cantUse数组中，所以在这响应的时候做检查
        public bool checkCurSkillCantUse()
        {
            if (curActiveSkill == null)
            {
                return true;//这种情况需要跳出while循环
            }
            else if (!canUseSkill(curActiveSkill))
            {
                storeActiveSkillArray.Add(curActiveSkill);
                curActiveSkill = null;
                //不加break 会一进来就会调用没有技能的情况 直接idle --移动--idle --移动--idle
                return true;
            }
            return false;
        }

        //技能调用  优先去查找主动释放策略和受伤害相关的策略  以及buff类的技能   优先去数组查找
        public void checkCurSkillArray()
        {
            //优先去找 curActiveSkillArray 中的技能
            if (curActiveSkillArray.Count > 0)
            {
                curActiveSkill = curActiveSkillArray[0];
                curActiveSkillArray.RemoveAt(0);
                if (checkCurSkillCantUse())
                {
                    return;
                }
                return;
            }
        }

        public void addBuffs(string[] buffGroups, RoleBase role)
        {
            addBuffs(buffGroups, role, 0);
        }

        /// <summary>
        /// While this role's own skill camera is showing, buffs from roles with a different
        /// battleId are dropped. Each id in the group goes through addBuff separately, so one
        /// blocked buff does not stop the rest.
        /// </summary>
        public void addBuffs(string[] buffGroups, RoleBase role, int tmpBuffValue)
        {
            if (isShowMySkillCamera && role.battleId != battleId)
            {
                return;
            }
            for (int k = 0; k < buffGroups.Length; k++)
            {
                addBuff(buffGroups[k], role, tmpBuffValue);
            }
        }
        //伤害buff 可能会被buff对象免疫  则该影的变身英雄也不应该出现了，适用于一次影灭的技能
        //为了让变身中的buff消失完全-测试月光化蝶buff
        public void addBuffs(string[] buffGroups, RoleBase role, ShadowAttendant sa)
        {
            for (int k = 0; k < buffGroups.Length; k++)
            {
                Buff buff = addBuff(buffGroups[k], role, 0);
                //如果可以加buff组中的正常buff
                if (buff != null)
                {
                    //存下这个状态对象
                    if (k == 0)
                    {
                        buff.isShadowAttendant = sa;
                    }
                }
                else if(sa != null)//如果不能加buff就结算进度
                {
                    //buffGroups[k]对象当前还是第一个被影响的对象
                    sa.curSkillIndexStepAdd();
                }
            }
        }

        /// <summary>
        /// Returns null for dead roles, "0", empty ids and buffs blocked by noControl or noDebuff.
        /// A buff whose Id is already present is merged through replace on the existing buff, and
        /// the new object is returned but never stored or entered. Otherwise the buff is entered
        /// and stored.
        /// </summary>
        public Buff addBuff(string buffId, RoleBase role, int tmpBuffValue)
        {
            if (isDead)
            {
                return null;
            }
            if (buffId == "0")
            {
                return null;
            }
            if (!string.IsNullOrEmpty(buffId))
            {
                Buff.print(role,this,buffId);
                Buff tmpBuff = new Buff(buffId, this);
                tmpBuff.initData(role, tmpBuffValue);

                if (noControl && tmpBuff.isControl == 1)
                {
                    return null;
                }
                if (noDebuff && tmpBuff.isDebuff == 1)
                {
                    return null;
                }

                if (tmpBuff.ownType == Buff.OWN_TYPE.PROPERTY)
                {
                    for (int i = 0; i < propertyBuffArray.Count; i++)
                    {
                        if (propertyBuffArray[i].Id == tmpBuff.Id)
                        {
                            propertyBuffArray[i].replace(tmpBuff);
                            return tmpBuff;
                        }
                    }
                    tmpBuff.enter();
                    propertyBuffArray.Add(tmpBuff);
                }
                else
                {
                    for (int i = 0; i < effectBuffArray.Count; i++)
                    {
                        if (effectBuffArray[i].Id == tmpBuff.Id)
                        {
                            effectBuffArray[i].replace(tmpBuff);
                            return tmpBuff;
                        }
                    }
                    tmpBuff.enter();
                    effectBuffArray.Add(tmpBuff);
                }
                return tmpBuff;
            }
            return null;//被某个buff免疫时，用于判断同buff组是否还要加
        }

        /// <summary>
        /// Exits the buff and removes that exact object from the list its ownType selects. Flags
        /// are not refreshed here.
        /// </summary>
        public void delBuff(Buff buff)
        {
            if (buff.ownType == Buff.OWN_TYPE.PROPERTY)
            {
                buff.exit();
                propertyBuffArray.Remove(buff);
            }
            else
            {
                buff.exit();
                effectBuffArray.Remove(buff);
            }
        }

        /// <summary>
        /// Removes the first buff with this Id, searching property buffs before effect buffs. Since
        /// addBuff keeps Ids unique per list, at most one buff goes per call.
        /// </summary>
        public void delBuff(string buffId)
        {
            for (int i = 0; i < propertyBuffArray.Count; i++)
            {
                if (propertyBuffArray[i].Id == buffId)
                {
                    propertyBuffArray[i].exit();
                    propertyBuffArray.RemoveAt(i);
                    return;
                }
            }
            for (int i = 0; i < effectBuffArray.Count; i++)
            {
                if (effectBuffArray[i].Id == buffId)
                {
                    effectBuffArray[i].exit();
                    effectBuffArray.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes only dispellable buffs whose isDebuff equals the argument (1 for debuffs, 0 for
        /// positive buffs), from both lists. It then refreshes the flags and gives parked skills
        /// their chance back.
        /// </summary>
        public void delBuffs(int isDebuff)
        {
            for (int i = propertyBuffArray.Count - 1; i >= 0; i--)
            {
                if (propertyBuffArray[i].isDebuff == isDebuff && propertyBuffArray[i].isCanDispel == 1)
                {
                    propertyBuffArray[i].exit();
                    propertyBuffArray.RemoveAt(i);
                }
            }

            for (int i = effectBuffArray.Count - 1; i >= 0; i--)
            {
                if (effectBuffArray[i].isDebuff == isDebuff
                    && effectBuffArray[i].isCanDispel == 1)
                {
                    effectBuffArray[i].exit();
                    effectBuffArray.RemoveAt(i);
                }
            }

            freshBuffState();
            reStoreActiveSkillArray();
        }

        /// <summary>
        /// Exits and removes every shield-type effect buff, walking backwards so RemoveAt does not
        /// skip any.
        /// </summary>
        public void clearShieldBuff()
        {
            for (int i = effectBuffArray.Count - 1; i >= 0; i--)
            {
                if (effectBuffArray[i].type == Buff.TYPE.SHIELD ||
                    effectBuffArray[i].type == Buff.TYPE.SHIELD_BLOOD ||
                    effectBuffArray[i].type == Buff.TYPE.SHIELD_MAGIC ||
                    effectBuffArray[i].type == Buff.TYPE.SHIELD_PHYSICAL
                    )
                {
                    effectBuffArray[i].exit();
                    effectBuffArray.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Exits and removes every effect buff of one type. Only SLEEP refreshes the flags and
        /// restores skills here. checkShield relies on this to end a broken shield.
        /// </summary>
        public void clearEffectBuff(Buff.TYPE type)
        {
            for (int i = effectBuffArray.Count - 1; i >= 0; i--)
            {
                if (effectBuffArray[i].type == type)
                {
                    effectBuffArray[i].exit();
                    effectBuffArray.RemoveAt(i);
                }
            }
            if (type == Buff.TYPE.SLEEP)
            {
                freshBuffState();
                reStoreActiveSkillArray();
            }
        }

        /// <summary>
        /// Calls exit only on effect buffs, then empties both lists and recomputes the flags from
        /// buffStateCount.
        /// </summary>
        public void clearBuffAll()
        {
            for (int i = effectBuffArray.Count - 1; i >= 0; i--)
            {
                effectBuffArray[i].exit();
            }
            propertyBuffArray.Clear();
            effectBuffArray.Clear();
            freshBuffState();
            reStoreActiveSkillArray();
        }

        /// <summary>
        /// Empties the list without calling exit on its buffs, unlike delBuff.
        /// </summary>
        public void clearPropertyBuff()
        {
            propertyBuffArray.Clear();
        }

        #endregion

        //这部分是角色的 走直线方法，都是根据角色当前附近队友是谁 再判读变多少
        public static void freshAllRoleList()
        {
            allRoleList.Clear();
            allRoleList.AddRange(BattleManager.Instance.team1);
            allRoleList.AddRange(BattleManager.Instance.curTeam2);
        }

        /// <summary>
        /// Adds up unit vectors toward each role whose distance is below the two roles' combined
        /// modelD. Each is weighted by how deep the overlap is, for example 0.5 at half the
        /// combined size. It then normalizes, zeroes y and negates to get a push-away direction.
        /// This role itself adds a zero vector.
        /// </summary>
        public virtual Vector3 farFromOther()
        {
            //转了90度后
            Vector3 sum = new Vector3(0, 0, 0);
            for (int i = 0; i < allRoleList.Count; i++)
            {
                RoleBase role = allRoleList[i];
                float dis = Vector3.Distance(role.transform.position, transform.position);
                if (dis < myData.modelD + role.myData.modelD)
                {
                    Vector3 res = (role.transform.position - transform.position).normalized;
                    float m = 1 - dis / (myData.modelD + role.myData.modelD);
                    sum += m * res;
                }
            }
            sum = sum.normalized;
            sum.y = 0;
            return -sum;
        }
        /// <summary>
        /// Looks at roles within 3 units, weighted by 9 minus the distance over combined modelD. x
        /// and y are zeroed before normalizing, so the result points only along ±z, away from the
        /// crowd.
        /// </summary>
        public Vector3 farFromMore()
        {
            //转了90度后
            Vector3 sum = new Vector3(0, 0, 0);
            for (int i = 0; i < allRoleList.Count; i++)
            {
                RoleBase role = allRoleList[i];
                float dis = Vector3.Distance(role.transform.position, transform.position);
                if (dis < 3f)
                {
                    Vector3 res = (role.transform.position - transform.position).normalized;
                    float m = 9 - dis / (myData.modelD + role.myData.modelD);
                    sum += m * res;
                }
            }
            sum.y = 0;
            sum.x = 0;
            sum = sum.normalized;
            return -sum;
        }
        /// <summary>
        /// Marks pets of type PET_DIE or COPY_SOLDIER for later death. Other pet types stay.
        /// </summary>
        public void petGetDead()
        {
            if (myPets == null)
            {
                return;
            }
            foreach (Soldier pet in myPets)
            {
                if (pet.petEType == SkillActive.EFFECT_TYPE.PET_DIE
                    ||
                pet.petEType == SkillActive.EFFECT_TYPE.COPY_SOLDIER)
                {
                    pet.setLaterDead();
                }
            }
        }

        /// <summary>
        /// Restores base HP, clears queued skills, puts every active skill on preCD plus 50 and
        /// resets readyIndex. It then rejoins allRoleList and its team list and casts
        /// deadActiveSkill through the skill state. isDead is cleared before SetTransition, because
        /// SetTransition ignores dead roles.
        /// </summary>
        public void getRelive()
        {
            curHP = hpMax;
            slider1.mySlider.value = curHP;
            slider2.mySlider.value = curHP;
            curActiveSkillArray.Clear();
            for (int i = 0; i < skillActiveArray.Count; i++)
            {
                skillActiveArray[i].curCD = skillActiveArray[i].myData.preCD + 50;//修改满人复活重置技能cd时间
                skillActiveArray[i].readyIndex = 0; //让沙漏人的第三技能预备阶段不会被打断
            }
            isDead = false;
            setShadowActive(true);

            allRoleList.Add(this);
            if (myTeam == 1)
            {
                BattleManager.Instance.team1.Add(this);
            }
            else if (BattleManager.Instance.curTeam2 != null)
            {
                BattleManager.Instance.curTeam2.Add(this);
            }

            gameObject.SetActive(true);
            setRoleUIDisplay(true);

            curActiveSkill = deadActiveSkill;
            SetTransition(Transition.ToSkill);
        }


        /// <summary>
        /// Drops gold and items only when the role has no death skill. It marks the role dead,
        /// clears all buffs and removes it from allRoleList and the team lists before result
        /// checks, so checkResults sees the updated teams. A RELIVE death skill bumps the shared
        /// revive counter instead of checking results. Pets skip the someone-died triggers, then
        /// endCallback runs and this role's dying pets are marked.
        /// </summary>
        public void getDead()
        {
            //怪物死了  掉落buff 
            if (myDrops != null && deadActiveSkill == null)
            {
                BattleLua.addMoneyNum(myDrops.gold);
                for (int i = 0; i < myDrops.items.Count; i++)
                {
                        DropBox newDropBox = DropBox.creatDropBox(this);
                        newDropBox.init(myDrops.items[i].code, myDrops.items[i].num);
                }
            }
            isDead = true;

            clearBuffAll();
            if (isHero1)
            {
                BattleLua.setHeroDead(true);
            }
            if (isHero1 || isHero2)
            {
                BattleManager.Instance.clearNuqi(myTeam);
            }

            setShadowActive(false);
            allRoleList.Remove(this);
            if (myTeam == 1)
            {
                if (BattleManager.Instance.team1.Contains(this))
                {
                    BattleManager.Instance.team1.Remove(this);
                }
            }
            else if (BattleManager.Instance.curTeam2 != null)
            {
                if (BattleManager.Instance.curTeam2.Contains(this))
                {
                    BattleManager.Instance.curTeam2.Remove(this);
                }
            }
            //deadActiveSkill自然消失

            //如果死亡的角色没有死亡技能 则直接检测英雄死没有，怪死没有
            if (deadActiveSkill == null)
            {
                BattleManager.Instance.checkResults();
            }
            else if (deadActiveSkill.effectType == SkillActive.EFFECT_TYPE.RELIVE)
            {
                //结合 stand状态中 死而复生判断一块看  ，控制复活计数为真是复活撤销
                SkillActive.UsingDeadReliveCount++;
            }

            //在checkResults中已经处理了小兵挂了的释放技能 ，清除了小兵的skill 如果小兵的死亡技能先于小兵对象挂了，可能会导致在lastRole状态
            //的结算机制中报空错误
            if (!isPet)
            {
                BattleManager.Instance.checkAllSpecialSkill_somebodyDie(this);
            }

            if (endCallback != null)
            {
                  endCallback();
            }
            //死完了  小兵就不线了
            petGetDead();
        }

        /// <summary>
        /// Shortcut for a non-crit, non-melee magical hit.
        /// </summary>
        public void getHurt(int num, RoleBase sourceRole)
        {
            getHurt(num, false, 0, SkillActive.EFFECT_TYPE.MAGICAL_DAMAGE, sourceRole, false);
        }

        /// <summary>
        /// Returns early under invincibility matching the damage type. Non-positive damage becomes
        /// 1. It then applies crit, incoming-damage scaling, rebound, the typed shield, the blood
        /// shield and the general shield in that order. HP is reduced and clamped at 0, output is
        /// recorded, sleep is cleared and death or HP-threshold skills are triggered.
        /// </summary>
        public void getHurt(ObscuredInt num, bool isCrit, int critMultiple, SkillActive.EFFECT_TYPE effType, RoleBase sourceRole, bool isMelee)
        {
            if (magicalInvincible && physicalInvincible)
            {
                return;
            }
            if (magicalInvincible && effType == SkillActive.EFFECT_TYPE.MAGICAL_DAMAGE)
            {
                return;
            }
            if (physicalInvincible && effType == SkillActive.EFFECT_TYPE.PHYSICAL_DAMAGE)
            {
                return;
            }

            if (num <= 0)
            {
                num = 1;
            }
            if (!isDead)
            {
                int outputNum = 0;

                if (isCrit)
                {
                    // Uses the critMultiple parameter, not the field. Example: 200 damage at 150
                    // becomes 300, and a HitedValue of 120 then makes it 360.
                    num = (int)((int)num * critMultiple / _5weiNNN);
                }
                //由于伤害依然可以暴击，所以要在buff加成之前修改真实收到的伤害  最终计算真实受到的伤害
                num = (int)((int)num * (int)HitedValue / _5weiNNN);

                // damageBeforeShield keeps the damage before any shield. Rebound is based on it, and comparing
                // against it shows the absorb text when a shield took any part.
                int damageBeforeShield = num;

                //除了自己的神瘟能体检反弹神制法伤害的buff之外，会给BOSS神体反弹的情况。其他的buff都不能给boss反伤
                if (isMelee && effType == SkillActive.EFFECT_TYPE.PHYSICAL_DAMAGE)
                {
                    checkReboundHurt(damageBeforeShield, sourceRole);
                }

                //先把shieldMagic 和 shieldPhysical 扣完，实现智能护盾
                if (effType == SkillActive.EFFECT_TYPE.MAGICAL_DAMAGE && isInBuffState(Buff.TYPE.SHIELD_MAGIC))
                {
                    num = checkShield(Buff.TYPE.SHIELD_MAGIC, num);
                }
                else if (effType == SkillActive.EFFECT_TYPE.PHYSICAL_DAMAGE && isInBuffState(Buff.TYPE.SHIELD_PHYSICAL))
                {
                    num = checkShield(Buff.TYPE.SHIELD_PHYSICAL, num);
                }

                if (isInBuffState(Buff.TYPE.SHIELD_BLOOD))
                {
                    num = checkShield(Buff.TYPE.SHIELD_BLOOD, num);
                }
                if (isInBuffState(Buff.TYPE.SHIELD))
                {
                    num = checkShield(Buff.TYPE.SHIELD, num);
                }
                if (num < damageBeforeShield)
                {
                    startShowXishouUI();
                }
                // Recorded output is capped at the HP that was left, so overkill does not count.
                // The floating number still shows the full post-shield damage.
                if ((int)num > 0)
                {
                    outputNum = num > curHP ? (int)curHP : (int)num;
                    //真实收到的攻击力先在血量中减去
                    curHP -= num;
                    if (curHP < 0)
                    {
                        curHP = 0;
                    }
                    startShowHurtUI(num, isCrit);
                    startShowHpUI();
                }
                // Damage statistics are skipped in debug mode.
                if(!BattleManager.isDebug)
                {
                    BattleManager.battleResults.setOutputNum(sourceRole, outputNum);
                }

                if (effType == SkillActive.EFFECT_TYPE.MAGICAL_DAMAGE)
                {
                    releaseSpecialSkill(SkillActive.TRIGGER_TYPE.MAGIC_ATTACK);
                }

                //受到伤害后 取消困的状态
                clearEffectBuff(Buff.TYPE.SLEEP);

                //影灭时 自己会被英雄干掉 但英雄会变两个，所以要隔离掉
                if (curHP == 0 && !isShowMySkillCamera)
                {
                    SetTransition(Transition.ToDead);
                }

                //除非放大技能的时候被打死 要不然不会释放到第二个技能的行为
                if (curHP < HpMax * 0.3f)
                {
                    releaseSpecialSkill(SkillActive.TRIGGER_TYPE.HP30PERCENT);
                }
                else if (curHP < HpMax * 0.5f)
                {
                    releaseSpecialSkill(SkillActive.TRIGGER_TYPE.HP50PERCENT);
                }

            }
        }

        /// <summary>
        /// Sums num times effectOdds plus effectValue over every rebound buff. Example: 200 damage
        /// with odds 0.2 and value 10 returns 50. The total goes to the attacker only when it is
        /// positive.
        /// </summary>
        private void checkReboundHurt(int num, RoleBase sourceRole)
        {
            if (isInBuffState(Buff.TYPE.REBOUND_DAMAGE))
            {
                float reboundHurt = 0;
                for (int i = 0; i < effectBuffArray.Count; i++)
                {
                    if (effectBuffArray[i].type == Buff.TYPE.REBOUND_DAMAGE)
                    {
                        float tmp = num * effectBuffArray[i].effectOdds + effectBuffArray[i].effectValue;
                        reboundHurt += tmp;
                    }
                }
                if (reboundHurt > 0)
                {
                    // The rebound is sent as DAMAGE type with isMelee false, so it never triggers
                    // the attacker's own rebound in return.
                    sourceRole.getHurt((int)reboundHurt, false, 0, SkillActive.EFFECT_TYPE.DAMAGE, this, false);
                }
            }
        }

        //这部分应该属于技能 但是目前只有击飞需要 先在这块处理了
        public void getDrift(Vector3 pos, float dX, float dY)
        {
            if (noControl)
            {
                return;
            }
            if (dX != 0 || dY != 0)
            {
                stopSmallShake();
                SetTransition(Transition.ToHurt);
                if (dX > 0 || dY > 0)
                {
                    //先获取方向
                    Vector3 dir = myTrans.position - pos;
                    dir.y = 0;
                    dir.z = 0;
                    startDrift(dir.normalized, dX, dY);
                }
            }
        }
        /// <summary>
        /// Each drift half lasts 0.2 s plus 0.02 s per unit of lift. For example, dY 5 gives 0.3 s,
        /// so the whole knock-up takes 0.6 s. The landing x is clamped to the current battle bounds
        /// widened by 2 on each side.
        /// </summary>
        private void startDrift(Vector3 v3, float dX, float dY)
        {
            driftT = driftT0 + dY * 0.02f;
            driftD = dX;

            driftFrom = myTrans.position;
            driftTo = myTrans.position + v3 * dX + Vector3.up * dY;

            float left = BattleManager.Instance.getCurLeft() - 2f;
            float right = BattleManager.Instance.getCurRight() + 2f;
            if (driftTo.x > right)
            {
                driftTo.x = right;
            }
            else if (driftTo.x < left)
            {
                driftTo.x = left;
            }
            driftTo2 = driftTo;
            driftTo2.y = 0;

            driftCurValue = 0f;
            isInDrift = true;
        }
        /// <summary>
        /// The role rises from driftFrom to the raised driftTo during the first driftT, lands at
        /// driftTo2 on y 0 during the second, then snaps to ground height and ends the drift.
        /// </summary>
        private void driftLogic()
        {
            if (isInDrift)
            {
                driftCurValue += Time.deltaTime;
                if (driftCurValue < driftT)
                {
                    myTrans.position = Vector3.Lerp(driftFrom, driftTo, driftCurValue / driftT);
                }
                else if (driftCurValue < 2f * driftT)
                {
                    myTrans.position = Vector3.Lerp(driftTo, driftTo2, (driftCurValue - driftT) / driftT);
                }
                else
                {
                    myTrans.position = new Vector3(driftTo.x, 0, driftTo.z);
                    isInDrift = false;
                }
            }
        }

        public void playHurtAudio(string name)
        {
            AudioPlayer.PlayBattleSound(name);
        }

        public void getCure(int num)
        {
            getCure(num, false, 0);
        }
        /// <summary>
        /// Crit multiplies by critMultiple over 100, then CuredValue scales the result as a
        /// percentage. HP is capped at buffed HpMax, and the shown number is the scaled heal even
        /// when part of it is cut by the cap. Dead roles are ignored.
        /// </summary>
        public void getCure(int num, bool isCrit, int critMultiple)
        {
            if (!isDead)
            {
                if (isCrit)
                {
                    num = (int)(num * critMultiple / _5weiNNN);
                }
                num = num * CuredValue / 100;

                curHP += num;
                if (curHP > HpMax)
                {
                    curHP = HpMax;
                }
                startShowCureUI(num, isCrit);
                startShowHpUI();
            }
        }

        public virtual void freshSkillCD()
        {

        }

        public void hurtEffect(string hurtEffect)
        {
            AttachEffect.creatHurtEff(hurtEffect, this, point2);
        }

        public void dieEffect()
        {
            AttachEffect.creatHurtEff(myData.dieEff, this, point3);
        }

        /// <summary>
        /// Releases the current skill with no explicit target.
        /// </summary>
        public virtual void curSkillRelease()
        {
            if (curActiveSkill != null)
            {
                curActiveSkill.release(null);
            }
        }

        /// <summary>
        /// Sets moveTarget from the death skill's target search and releases it. For any effect
        /// type other than RELIVE it then checks results. getDead deferred that check because this
        /// role had a death skill.
        /// </summary>
        public virtual void deadSkillRelease()
        {
            if (deadActiveSkill != null)
            {
                RoleBase role = deadActiveSkill.findMoveTarget();
                moveTarget = role;
                deadActiveSkill.release(null);

                if (deadActiveSkill.effectType != SkillActive.EFFECT_TYPE.RELIVE)
                {
                    //如果是复活技能的话 就不走逻辑了  再放完技能后 会复活 中间时期不应该出现失败界面
                    BattleManager.Instance.checkResults();
                }
            }
        }

        /// <summary>
        /// Spawns the attach effect for the current action index, but only when both the effect and
        /// the position arrays are long enough. A missing entry leaves attachEff1 as it was.
        /// </summary>
        public virtual void roleAttachEffect1()
        {
            //实际上是先播放特效，才播放animator
            if (curActiveSkill != null && curSkillActionIndex < curActiveSkill.myData.attachEffect1.Length &&
                curSkillActionIndex < curActiveSkill.myData.attachPos1.Length)
            {
                attachEff1 = AttachEffect.creatAttachEff(curActiveSkill.myData.attachEffect1[curSkillActionIndex], this,
                    curActiveSkill.myData.attachPos1[curSkillActionIndex]);
            }
        }

        public virtual void roleAttachEffect2()
        {
            if (curActiveSkill != null && curSkillActionIndex < curActiveSkill.myData.attachEffect2.Length &&
                curSkillActionIndex < curActiveSkill.myData.attachPos2.Length)
            {
                attachEff2 = AttachEffect.creatAttachEff(curActiveSkill.myData.attachEffect2[curSkillActionIndex], this,
                    curActiveSkill.myData.attachPos2[curSkillActionIndex]);
            }
        }
        /// <summary>
        /// 清除自带特效
        /// </summary>
        public virtual void clearAttachEff()
        {
            if (attachEff1 != null)
            {
                Destroy(attachEff1.gameObject);
                attachEff1 = null;
            }
            if (attachEff2 != null)
            {
                Destroy(attachEff2.gameObject);
                attachEff2 = null;
            }
        }
        /// <summary>
        /// 技能声音
        /// </summary>
        public virtual void roleSkillAudio()
        {
            // Plays the sound for the current action index when the skill's audio array has one.
            if (curActiveSkill != null && curSkillActionIndex < curActiveSkill.myData.skillAudio.Length)
            {
                AudioPlayer.PlayBattleSound(curActiveSkill.myData.skillAudio[curSkillActionIndex]);
            }
        }

        public void roleDeadAudio()
        {
            AudioPlayer.PlayBattleSound(myData.dieAudio);
        }

        /// <summary>
        /// Saves the current animator speed and freezes the animation. BlowFeeling restores the
        /// saved speed after blowCount fixed steps. Calling it again while frozen saves 0 as the
        /// speed to restore.
        /// </summary>
        public void startBlowFeeling()
        {

            blowSpeed = animator.speed;
            setAniSpeed(0);
            isStartBlow = true;
        }
        private void BlowFeeling()
        {
            if (isStartBlow)
            {
                blowC++;
                if (blowC >= blowCount)
                {
                    blowC = 0;
                    setAniSpeed(blowSpeed);
                    isStartBlow = false;
                }
            }

        }

        /// <summary>
        /// Moves the role to the dead state once setLaterDead has been called, and keeps returning
        /// true on every later call.
        /// </summary>
        public bool checkLaterDead()
        {
            if (isLaterDead)
            {
                SetTransition(Transition.ToDead);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires once the battle has ended. Team 1 wins when BattleManager.isWin is set, every
        /// other team loses in that case, and the reverse applies otherwise. It returns true
        /// whenever the battle has ended.
        /// </summary>
        public bool checkWin()
        {
            if (BattleManager.Instance.bState == BattleManager.BattleState.End)
            {
                if (myTeam == 1)
                {
                    if (BattleManager.Instance.isWin)
                    {
                        SetTransition(Transition.ToWin);
                    }
                    else
                    {
                        SetTransition(Transition.ToLose);
                    }
                }
                else
                {
                    if (BattleManager.Instance.isWin)
                    {
                        SetTransition(Transition.ToLose);
                    }
                    else
                    {
                        SetTransition(Transition.ToWin);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Big bosses never move. In the move phase, teams 1 and 2 move until close to moveTo. In
        /// the battle phase, a role not yet marked isReadBattle is sent to move.
        /// </summary>
        public bool checkMove()
        {
            if (isBigBoss())
            {
                return false;
            }
            if (BattleManager.Instance.bState == BattleManager.BattleState.Move)
            {
                if (myTeam == 1 || myTeam == 2)
                {
                    if (!BattleManager.isClose(myTrans.position, moveTo))
                    {
                        SetTransition(Transition.ToMove);
                        return true;
                    }
                }
            }
            else if (BattleManager.Instance.bState == BattleManager.BattleState.Battle && !isReadBattle)
            {
                SetTransition(Transition.ToMove);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only works in the battle phase for a role marked ready. It fills curActiveSkill from the
        /// queue when needed, then chooses skill or move. Untargeted scopes and big bosses cast at
        /// once. A dead target is replaced by a fresh search, and no target means false.
        /// </summary>
        public bool checkBattle()
        {
            if (BattleManager.Instance.bState == BattleManager.BattleState.Battle)
            {
                if (!isReadBattle)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            if (curActiveSkill == null)
            {
                checkCurSkillArray();
                if (curActiveSkill == null)
                {
                    return false;
                }
            }
            moveTarget = curActiveSkill.findMoveTarget();
            //这块是检查技能的 释放范围 只有ALL AREA NONE 技能才需要吗？
            if (curActiveSkill.scopeType == SkillActive.SCOPE_TYPE.NONE ||
                curActiveSkill.scopeType == SkillActive.SCOPE_TYPE.ALL ||
                curActiveSkill.scopeType == SkillActive.SCOPE_TYPE.AREA)
            {
                SetTransition(Transition.ToSkill);
                return true;
            }
            if (isBigBoss())
            {
                SetTransition(Transition.ToSkill);
                return true;
            }
            if (moveTarget != null)
            {
                if (moveTarget.isDead)
                {
                    moveTarget = curActiveSkill.findMoveTarget();
                    if (moveTarget == null)
                    {
                        return false;
                    }
                }
                // The gap is measured in the xz plane and reduced by the target's attackD.
                // Example: a gap of 5, attackD 1.5 and skill distance 4 give 3.5, which is within
                // range, so the skill fires; a gap of 6 would move instead.
                float dis = BattleUtils.v3Distance_xz(
                    transform.position, moveTarget.transform.position);
                dis -= moveTarget.myData.attackD;//应该是技能攻击距离加怪的功击距离啊  但是冰锥术 因为攻击距离设置了0 导致要走到怪面前再放技能
                if (dis <= curActiveSkill.myData.distance)
                {
                    //只要 distance 不为0和负数的技能 ， 正常
                    SetTransition(Transition.ToSkill);
                    return true;
                }
                else
                {
                    SetTransition(Transition.ToMove);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查是否是大Boss
        /// </summary>
        /// <returns></returns>
        public bool isBigBoss()
        {
            return myData.isBigBoss == 1;
        }

        /// <summary>
        /// Under contraryTeam (chaos or charm) the sides swap, so the role treats the enemy list as
        /// its team. Any team value other than 1 after the swap maps to curTeam2.
        /// </summary>
        public List<RoleBase> getTeamMate()
        {
            int team = myTeam;
            if (contraryTeam)
            {
                team = (team == 1) ? (2) : (1);
            }
            if (team == 1)
            {
                return BattleManager.Instance.team1;
            }
            else
            {
                return BattleManager.Instance.curTeam2;
            }
        }
        /// <summary>
        /// The mirror of getTeamMate. The same contraryTeam swap applies, so a charmed role targets
        /// its own side.
        /// </summary>
        public List<RoleBase> getTeamAnemy()
        {
            int team = myTeam;
            if (contraryTeam)
            {
                team = (team == 1) ? (2) : (1);
            }
            if (team == 1)
            {
                return BattleManager.Instance.curTeam2;
            }
            else
            {
                return BattleManager.Instance.team1;
            }
        }
        //获取中毒的成员列表
        public List<RoleBase> getTeamAnemyPoison()
        {
            int team = myTeam;
            if (contraryTeam)
            {
                team = (team == 1) ? (2) : (1);
            }
            List<RoleBase> tmpTeam;
            if (team == 1)
            {
                tmpTeam = BattleManager.Instance.curTeam2;
            }
            else
            {
                tmpTeam = BattleManager.Instance.team1;
            }
            List<RoleBase> teamAnemy = new List<RoleBase>();
            if (tmpTeam != null)
            {
                foreach (RoleBase resRole in tmpTeam)
                {
                    if (resRole.isInBuffState(Buff.TYPE.POISON))
                    {
                        teamAnemy.Add(resRole);
                    }
                }
            }
            return teamAnemy;
        }
        /// <summary>
        /// Snaps the facing to +x or -x, depending on whether forward is within 90 degrees of +x.
        /// </summary>
        public Vector3 getCurForward()
        {
            if (Vector3.Angle(myTrans.forward, Vector3.right) < 90)
            {
                return Vector3.right;
            }
            else
            {
                return -Vector3.right;
            }
        }
        public void setLaterDead()
        {
            isLaterDead = true;
        }
        /// <summary>
        /// Uses isDead to take the role out of play without the death flow. It hides the model and
        /// the ground ring, and passing false shows them again.
        /// </summary>
        public void setOutStage(bool b)
        {
            isDead = b;
            myMaterial.setDisplay(!b);
            if (myCircle != null)
            {
                myCircle.SetActive(!b);
            }
        }

        /// <summary>
        /// Restores the master's animation speed to 1 and brings it back on stage. A role without a
        /// master does nothing.
        /// </summary>
        public void myMasterBack()
        {
            if (myMaster != null)
            {
                myMaster.setAniSpeed(1f);
                myMaster.setOutStage(false);
            }
        }
    }
}
