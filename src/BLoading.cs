/*
 * Shows a battle loading screen while asset bundles open, then switches to the battle scene.
 * LoadLevelAsync stores the battle data and target scene and opens the BLoading scene. Awake
 * builds the loading UI and collects bundle names: fixed entries, the stage, and every role in
 * BattleManager.battleData. Start opens those bundles one after another and then marks loading
 * done. Meanwhile FixedUpdate moves the bar toward 90% and cycles status texts; once loading is
 * done, Update raises the bar to 90% and starts loading sceneName once.
 */
using Battle;
using Engine;
using LitJson;
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BLoading : MonoBehaviour
{
    private List<string> needShowText = new List<string>();
    /// <summary>
    /// 需要加载的bundle
    /// </summary>
    private List<string> needBundles = new List<string>();
    /// <summary>
    /// Number of FixedUpdate calls between status text changes; at Unity's default 0.02 s fixed
    /// step, 50 calls is one second.
    /// </summary>
    public static int tickMaxCount = 50;
    /// <summary>
    /// 场景名
    /// </summary>
    public static string sceneName;
    public static void LoadLevelAsync(LuaTable data)
    {
        // The target scene is always S5 here; Update reads sceneName only after the bundles are
        // open.
        sceneName = "S5";

        // Runs before the scene load, so whatever it stores is in place by the time Awake in the
        // BLoading scene reads BattleManager.battleData.
        BattleManager.initData(data);

        SceneManager.LoadSceneAsync("BLoading");
    }
    private Transform sliderTran;
    private UISlider slider;
    private UILabel lblPercent;
    private UILabel lblPercentTip;
    private float loadingPercent = 0;

    private Transform tipTran;
    private UILabel lblTip;
    /// <summary>
    /// Index of the next needShowText entry to show; tick stops advancing it at the last entry.
    /// </summary>
    private int count = 0;
    private bool isStartLoading = false;
    private int tickCount = 0,totalTickCount = 0;
    /// <summary>
    /// Shared by FixedUpdate, which raises it by 1/500 per call while loading, and Update, which
    /// raises it by 0.01 per frame afterwards; it can pass 0.9 while the bar still shows 0.9.
    /// </summary>
    private float showRatio;
    private bool isEndLoading = false;
    /// <summary>
    /// Keeps Update from starting the battle scene load more than once.
    /// </summary>
    private bool isSceneAsync = false;
    void Awake()
    {
        //装载的时候隐藏城市，显示 loading界面
        SLoading.hideCityObjs();

        GameObject ruiPrf = Engine.AssetLoader.Instance.loadAsset("Arts/UIRoot/UIRoot.prefab") as GameObject;

        GameObject ruiIns = GameObject.Instantiate(ruiPrf);

        GameObject uiloadPrf = Engine.AssetLoader.Instance.loadAsset("Arts/LoadingResD/Loading_d.prefab") as GameObject;

        GameObject uiloadIns = GameObject.Instantiate(uiloadPrf);
        uiloadIns.transform.parent = ruiIns.transform.FindChild("PanelCurUIBG");
        uiloadIns.transform.localScale = Vector3.one;

        sliderTran = uiloadIns.transform.FindChild("Slider");

        slider = sliderTran.GetComponent<UISlider>();
        slider.value = 0;


        lblPercent = sliderTran.transform.FindChild("num").GetComponent<UILabel>();
        lblPercent.text = "0%";

        lblPercentTip = uiloadIns.transform.FindChild("Label").GetComponent<UILabel>();
        lblPercentTip.text = "正在加载战斗数据";

        tipTran = uiloadIns.transform.FindChild("tip");
        lblTip = tipTran.transform.FindChild("Label").GetComponent<UILabel>();
        /** tip信息 为空判断 ***/
        if (SLoading.tipMessageData == null)
        {
            lblTip.text = string.Empty;
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so one of the keys 1 to 4
            // is picked.
            lblTip.text = SLoading.tipMessageData[UnityEngine.Random.Range(1, 5)].ToString();
        }

        /** tip信息结束 ***/
        needBundles.Add("arts_battleres_battleuieff");
        needBundles.Add("arts_battleres_effs");
        needBundles.Add("audio_sound");
        needBundles.Add("arts_battleres_battleui");
        needBundles.Add("arts_uipanels_prefabs_ui_battle");
        needBundles.Add("arts_uipanels_prefabs_ui_talk");
        //攻击光效
        needBundles.Add("arts_battleres_roles_battle_bx");

        needShowText.Add("正在读取关卡数据");
        needShowText.Add("正在获取对手数据");
        needShowText.Add("正在读取本地存储数据");
        needShowText.Add("正在加载地图模型");
        needShowText.Add("正在加载角色模型");
        needShowText.Add("正在检测后台外挂程序");
        needShowText.Add("正在启动数据加密引擎");
        needShowText.Add("发现数据异常，正在处理");
        needShowText.Add("正在对战斗数据进行再次加密");
        needShowText.Add("正在连接服务器");

        #region 先判断是否需要加载地图

        // Without battle data, only the fixed bundles above are opened.
        if (BattleManager.battleData != null)
        {
            // Stage bundle names are lowercased before use.
            needBundles.Add("arts_battleres_stages_" + BattleManager.battleData.stageFile.ToLower());
            if (BattleManager.battleData.heroData1 != null)
            {
                addBundle(BattleManager.battleData.heroData1.id);
            }
            for (int i = 0; i < BattleManager.battleData.teamData1.Count; i++)
            {
                addBundle(BattleManager.battleData.teamData1[i].id);
            }

            for (int i = 0; i < BattleManager.battleData.heroData2Arr.Length; i++)
            {
                // Empty slots in the opponent hero array are skipped.
                if (BattleManager.battleData.heroData2Arr[i] != null)
                {
                    addBundle(BattleManager.battleData.heroData2Arr[i].id);
                }
            }
            for (int i = 0; i < BattleManager.battleData.teamData2Arr.Length; i++)
            {
                List<BattleData.BattleRoleData> tempTeam = BattleManager.battleData.teamData2Arr[i];
                for (int j = 0; j < tempTeam.Count; j++)
                {
                    addBundle(tempTeam[j].id);
                }
            }
        }

        #endregion
        Engine.AssetLoader.Instance.CleanUp();

        Engine.AssetLoader.Instance.cleanOpenedAssets();
    }

    /// <summary>
    /// 添加bundle
    /// </summary>
    /// <param name="id"></param>
    void addBundle(string id)
    {
        addRoleBundles(id);
    }
    /** 开始协程载入数据 ***/
    IEnumerator Start()
    {
        startShowPercent();
        // Waits until every bundle has been opened in turn; doneLoading then lets Update finish
        // the bar and switch scenes.
        yield return StartCoroutine(openBundles());

        doneLoading();
    }
    /// <summary>
    /// 开始显示进度
    /// </summary>
    public void startShowPercent()
    {
        isStartLoading = true;
        count = 0;
        tickCount = 0;
        totalTickCount = 0;
        slider.value = 0;//进度条
        isEndLoading = false;
        isSceneAsync = false;
    }
    public void doneLoading()
    {
        isEndLoading = true;
        isStartLoading = false;
    }
    void FixedUpdate()
    {
        #region 控制进度条匀速增加到0.9
        if(!isEndLoading)
        {
            totalTickCount += 1;
            // Example: after 225 calls showRatio is 0.45 and the bar shows 45%; from call 451 on
            // it exceeds 0.9 and the bar stays at 90%.
            showRatio = (float)totalTickCount / 500;
            if (showRatio > 0.9)
            {
                SetSliderValue(0.9f);
            }
            else
            {
                SetSliderValue(showRatio);
            }
        }
        
        #endregion

        #region 文字
        // This counter runs even after loading ends, but tick changes the text only while
        // isStartLoading is true.
        tickCount += 1;
        if (tickCount >= tickMaxCount)
        {
            tick();
            tickCount = 0;
        }
        #endregion
    }
    /// <summary>
    /// tick
    /// </summary>
    void tick()
    {
        if (isStartLoading)
        {
            if (count >= needShowText.Count)
            {
                // Past the end of the list, the last text stays shown.
                lblPercentTip.text = needShowText[needShowText.Count - 1];
            }
            else
            {
                lblPercentTip.text = needShowText[count];
                count += 1;
            }
        }
    }

    void Update()
    {
        if (isEndLoading && isSceneAsync == false)
        {
            // If showRatio already passed 0.9 during FixedUpdate, the scene load starts on the
            // first frame after loading ends.
            if (showRatio >= 0.9f)
            {
                isSceneAsync = true;
                SceneManager.LoadSceneAsync(sceneName);
            }
            else
            {
                // Example: if loading ends at showRatio 0.4, about 50 frames of 0.01 steps bring
                // it to 0.9 before the scene load.
                showRatio += 0.01f;
                SetSliderValue(showRatio);

                lblPercentTip.text = "正在连接服务器";
            }

        }
    }

    void SetSliderValue(float value)
    {
        slider.value = value;
        // The percent text truncates, so 0.456 shows as 45%.
        lblPercent.text = ((int)(value * 100)).ToString() + "%";
    }

    /// <summary>
    /// 打开bundles
    /// </summary>
    /// <returns></returns>
    IEnumerator openBundles()
    {
        for (int i = 0; i < needBundles.Count; i++)
        {
            string bundleName = needBundles[i];
            // Null names are skipped; each bundle opens only after the previous OpenBundle
            // coroutine has finished.
            if (bundleName != null)
            {
                yield return StartCoroutine(Engine.AssetLoader.Instance.OpenBundle(bundleName));
            }
        }
    }
#region
    /// <summary>
    /// 获取资源名
    /// </summary>
    /// <param name="id"></param>
    void addRoleBundles(string id)
    {
        // Looks up the role's JSON table, then adds the bundle of its model and one bundle per
        // summon. summons is an '&'-separated string in which empty parts and "0" are skipped, so
        // "a&0&b" adds a and b. Any exception, such as an unknown id, is logged and swallowed. A
        // role may therefore add no bundles, or only its model bundle if the summons lookup fails.
        string roleRes = BattleManager.getRoleTableNameById(id);
        try
        {
            JsonData roleData = JsonReader.Instance.getData(roleRes);
            JsonData data = roleData[id];
            string resName = data["model"].ToString();
            needBundles.Add("arts_battleres_roles_" + resName);
            string[] summons = data["summons"].ToString().Split('&');
            foreach (string s in summons)
            {
                if (string.IsNullOrEmpty(s) == false && s != "0")
                {
                    needBundles.Add("arts_battleres_roles_" + s);
                }
            }
        }
        catch (System.Exception e)
        {
            Dabuger.Dabug.LogError("e:" + e);
        }
    }
}

#endregion
