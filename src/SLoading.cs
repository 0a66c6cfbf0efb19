/*
 * Runs the loading scene between game areas. Lua calls LoadLevelAsync, which maps the loading type
 * to a target scene, stores the Lua data and tip table in static fields and loads the SLoading
 * scene. There Awake builds the loading UI and collects the bundles and assets to open, and Start
 * opens them in order. The bar is not driven by the real load: FixedUpdate moves it on a timer up
 * to 90% and cycles the tip text. Once Start calls doneLoading, Update raises the bar to 90% and
 * starts loading the target scene once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Engine;
using LuaInterface;
using System.Collections.Generic;

public class SLoading : MonoBehaviour {
	public enum LOADING_TYPE{
		CITY = 1,
		STAGE = 2,
		WORLD = 3,
		DIVINE = 4,
		TRAIL = 5,
		EXPLORER = 6,
		S1 = 7
	}
	public enum LOADING_FROM_TYPE{
		None = 0,
		CITY = 1,
		STAGE = 2,
		WORLD = 3,
		DIVINE = 4,
		TRAIL = 5,
		EXPLORER = 6,
		BATTLE = 7
	}

	static public LOADING_TYPE loadingType;
	static public LOADING_FROM_TYPE loadingFromType;
	public static int tickMaxCount =50;
	static public string sceneName;

	public static LuaTable luaData;
	public static LuaTable tipMessageData;

	Transform sliderTran;
	UISlider slider;

	UILabel lblPercent;
	UILabel lblPercentTip;

	List<string> needShowText = new List<string>();
	float loadingPercent;

	Transform tipTran;
	UILabel lblTip;
	int count = 0;
	bool isStartLoading = false;
	int tickCount = 0;
	int totalTickCount = 0;
	float showRatio = 0.0f;
	bool isEndLoading = false;
	bool isSceneAsync = false;

	List<string> needBundles = new List<string>();
	List<string> needAssets = new List<string>();

	/// <summary>
	/// A type without a case leaves sceneName as the previous call set it. These statics are the
	/// only hand-off to the new scene's Awake and Start.
	/// </summary>
	static public void LoadLevelAsync(int type,int fromType,LuaTable data,LuaTable msgTab){
		loadingType = (LOADING_TYPE)type;
		loadingFromType = (LOADING_FROM_TYPE)fromType;
		switch (loadingType) {
		case LOADING_TYPE.CITY:{
				sceneName = "S4";
			}
			break;
		case LOADING_TYPE.STAGE:{
				sceneName = "Stage";
			}
			break;
		case LOADING_TYPE.WORLD:{
				sceneName = "World";
			}
			break;
		case LOADING_TYPE.DIVINE:{
				sceneName = "Divine";
			}
			break;
		case LOADING_TYPE.TRAIL:{
				sceneName = "Trail";
			}
			break;
		case LOADING_TYPE.EXPLORER:{
				sceneName = "Explorer";
			}
			break;
		case LOADING_TYPE.S1:{
				sceneName = "S1";
			}
			break;
		}

		luaData = data;
		tipMessageData = msgTab;	

		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SLoading");
	}
	/// <summary>
	/// For every type but S1, Lua is asked to hide the city objects first.
	/// </summary>
	void Awake(){
		if (loadingType == SLoading.LOADING_TYPE.S1) {
		} else {
			hideCityObjs ();
		}

		GameObject UIRootModel = AssetLoader.Instance.loadAsset ("Arts/UIRoot/UIRoot.prefab") as GameObject;
		GameObject go = (GameObject)GameObject.Instantiate (UIRootModel);
		go.name = "SloadingRoot";

		//加载界面
		GameObject SLoadingModel = AssetLoader.Instance.loadAsset ("Arts/LoadingResS/Loading_s.prefab") as GameObject;
		GameObject goUI = (GameObject)GameObject.Instantiate (SLoadingModel);
		goUI.name = "Loading_S";
		goUI.transform.parent = go.transform.FindChild ("PanelCurUIBG");
		goUI.transform.localScale = Vector3.one;
		//获取bar
		sliderTran = goUI.transform.FindChild("Slider");
		slider = sliderTran.GetComponent<UISlider>();
		slider.value = 0;
		//获取百分比显示
		lblPercent = sliderTran.transform.FindChild("num").GetComponent<UILabel>();
		lblPercent.text = "0%";
		lblPercentTip = goUI.transform.FindChild("Label").GetComponent<UILabel>();
		lblPercentTip.text = "正在读取场景数据";





		//获取tipMessageLabel
		tipTran = goUI.transform.FindChild("tip");
		lblTip = tipTran.transform.FindChild("Label").GetComponent<UILabel>();

		needShowText.Add("正在加载模型数据");
		needShowText.Add("正在读取游戏数据");
		needShowText.Add("正在读取本地存储信息");
		needShowText.Add("正在启动缓存处理器");
		needShowText.Add("正在检测后台外挂程序");
		needShowText.Add("正在启动图形着色器引擎");
		needShowText.Add("正在渲染模型，修正显示异常");
		needShowText.Add("正在连接服务器");

		if (tipMessageData == null) {
			lblTip.text = string.Empty;
		} else {
			// Random.Range with ints excludes the upper bound, so one of the Lua keys 1 to 4 is
			// picked.
			lblTip.text = tipMessageData [Random.Range (1, 5)].ToString();		
		}






		// Loader state from the previous scene is cleared before this scene's bundles are listed.
		clear();
		//设置需要强制synccomplate的bundle
		switch (loadingType) {
		case LOADING_TYPE.CITY:{
				needBundles.Add("arts_battleres_battleuieff");
			}
			break;
		case LOADING_TYPE.STAGE:{
				needBundles.Add("arts_stage_ui_public");
				needBundles.Add("arts_battleres_effs");
				needBundles.Add("audio_sound");
			}
			break;
		case LOADING_TYPE.WORLD:{
				needBundles.Add("arts_worldmap");
			}
			break;
		case LOADING_TYPE.DIVINE:{
				needBundles.Add("arts_scryres");
			}
			break;
		case LOADING_TYPE.TRAIL:{
				needBundles.Add("arts_mstoneres");
			}
			break;
		case LOADING_TYPE.EXPLORER:{
				needBundles.Add("arts_adventurerres");
			}
			break;
		}

		// luaData is cleared after use, so a later load without data does not reuse it.
		initResData(luaData);
		luaData = null;
	}


	private void clear() {
		AssetLoader.Instance.CleanUp ();
		//清空场景开启的assetset
		AssetLoader.Instance.cleanOpenedAssets ();
	}

	private void addCommonBundle(){
		needBundles.Add ("arts_commonres");
		needBundles.Add("arts_battleres_effs");
		needBundles.Add("arts_uieffs");	
	}
	
	/// <summary>
	/// Bundles are opened before assets, each one awaited in turn, followed by a one-second wait
	/// before doneLoading hands over to Update.
	/// </summary>
	IEnumerator Start ()
	{
		startShowPercent ();

		Resources.UnloadUnusedAssets();

		yield return StartCoroutine (openBundles());
		yield return StartCoroutine(openAssets());

		//s1游戏登录直接读取menu场景，创建城战battle实例，加载界面销毁时会销毁城战battle实例bug,所以s1不销毁,用原流程进入游戏会销毁，所以菜单就没加载城战数据
		//下面是临时解决方法，下载每要销毁的表加到s1中
		if (loadingType == SLoading.LOADING_TYPE.S1) {
			GameObject cityGo = GameObject.Find("cityRoot");
			GameObject root4 = GameObject.Find("root4");
			if(cityGo != null){
				Destroy(cityGo);	
			}
			if(root4 != null){
				Destroy(root4);
			}
			Destroy(DontDestroy.Instance);

						AssetLoader.Instance.RealUnloadAll ();
						MainTick.Destroy ();
						Destroy ();
						Battle.BattleLua.Destroy ();
						Battle.BattleManager.clearData ();
					}

		print ("now = " + System.DateTime.Now);
		yield return new WaitForSeconds (1);
		print ("now = " + System.DateTime.Now);

		doneLoading ();
	}

	/// <summary>
	/// Resets the counters so the timer-driven bar and the tip text start from zero.
	/// </summary>
	public void startShowPercent(){
		isStartLoading = true;
		count = 0;
		tickCount = 0;
		totalTickCount = 0;
		slider.value = 0;
		isEndLoading = false;
		isSceneAsync = false;
	}

	public void doneLoading(){
		isEndLoading = true;
		isStartLoading = false;
	}

	private void FixedUpdate(){
		if (!isEndLoading) {
			totalTickCount++;
			// Example: after 225 fixed steps the ratio is 0.45. From 450 steps on, the bar stays
			// at 90% until Update takes over.
			showRatio = totalTickCount / 500.0f;
			if (showRatio > 0.9) {
				SetSliderValue(0.9f);
			}else{
				SetSliderValue(showRatio);
			}
		}

		tickCount++;
		// Every tickMaxCount fixed steps, 50 by default, the tip text moves on.
		if (tickCount >= tickMaxCount) {
			tick ();
			tickCount = 0;
		}
	}

	private void tick(){
		if (isStartLoading) {
			// After the last tip the text stays on that final entry.
			if (count >= needShowText.Count) {
				lblPercentTip.text = needShowText [(needShowText.Count - 1)];
			} else {
				lblPercentTip.text = needShowText [count];
				count++;
			}
		}

	}

	void Update(){
		// isSceneAsync makes sure the target scene is requested only once. Example: with showRatio
		// at 0.5 when loading ends, about 40 frames of +0.01 reach 0.9.
		if (isEndLoading == true && !isSceneAsync) {
			if (showRatio >= 0.9f) {
				isSceneAsync = true;
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (sceneName);
			} else {
				showRatio += 0.01f;
				SetSliderValue(showRatio);
				lblPercentTip.text = "正在连接服务器";
			}

		}
	}

	static public void hideCityObjs (){
		
		LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaTable call_lua_obj = lua ["call_lua_obj"] as LuaTable;
		LuaFunction f_hideCityObjs = call_lua_obj ["hideCityObjs"] as LuaFunction;
		if (f_hideCityObjs != null) {
			Engine.LuaController.Instance.callFunction (f_hideCityObjs);
		}
	}

	/// <summary>
	/// Lua tables are 1-based, hence i + 1. assets and bundles must be present, while stageBundles,
	/// npcs and isFirstGoToCity are optional.
	/// </summary>
	private void initResData(LuaTable data){
		if (data == null) {
			return;
		}
		//下载需要资源
		LuaTable assetsTable = data["assets"] as LuaInterface.LuaTable;
		LuaTable bundlesTable = data["bundles"] as LuaInterface.LuaTable;
		for (int i = 0; i < assetsTable.Count; ++i) {
			needAssets.Add ((string)(assetsTable [i + 1]));
		}

		for (int i = 0; i < bundlesTable.Count; ++i) {
			needBundles.Add ((string)(bundlesTable [i + 1]));
		}

		if (data ["stageBundles"] != null) {
			LuaInterface.LuaTable stageBundleT = data ["stageBundles"] as LuaInterface.LuaTable;
			for (int i = 0; i < stageBundleT.Count; ++i) {
				needBundles.Add ((string)(stageBundleT [i + 1]));
			}
		}

		if (data ["npcs"] != null) {
			LuaInterface.LuaTable npcsBundlesT = data ["npcs"] as LuaInterface.LuaTable;
			for (int i = 0; i < npcsBundlesT.Count; ++i) {
				// NPC bundle names are lower-cased and marked so the loader keeps them loaded.
				string name = npcsBundlesT[i+1].ToString ().ToLower();
				needBundles.Add (name);
				AssetLoader.Instance.AddUnloadFalseBundle (name);
			}
		}

		//获取第一次进城资源
		if (data ["isFirstGoToCity"] != null) {
			int isFirst = int.Parse (data ["isFirstGoToCity"].ToString ());
			if (isFirst == 1) {
				// On the first city visit every bundle whose name starts with arts_cityres is
				// added and kept loaded the same way.
				List<string> cityNpcsBundleL = AssetLoader.Instance.GetBundleListStartWith ("arts_cityres");
				for (int i = 0; i < cityNpcsBundleL.Count; i++) {
					needBundles.Add (cityNpcsBundleL [i]);
					AssetLoader.Instance.AddUnloadFalseBundle (cityNpcsBundleL [i]);
				}
			}
		}
	}


	private IEnumerator openBundles ()
	{
		for (int i = 0; i < needBundles.Count; i++) {
			string bundleName = needBundles [i];
			if (bundleName != null) {
				yield return StartCoroutine (AssetLoader.Instance.OpenBundle (bundleName));
				loadingPercent = (float)(i + 1) / (float)(needBundles.Count + needAssets.Count);
			}
		}
	}

	private IEnumerator openAssets()
	{
		for (int i = 0; i < needAssets.Count; i++) {
			string assetName = needAssets [i];
			if (!string.IsNullOrEmpty(assetName)) {
				yield return StartCoroutine (AssetLoader.Instance.OpenAssetBundle (assetName));	
				// Asset progress starts where bundles ended: with 3 bundles and 1 asset, the value
				// after the asset is 1/4 + 3/4 = 1.
				float beginRatio = (float)needBundles.Count / (float)(needBundles.Count + needAssets.Count);
				loadingPercent = (float)(i + 1) / (float)(needBundles.Count + needAssets.Count) + beginRatio;
			}
		}
	}

	/// <summary>
	/// The cast truncates, so 0.899 shows as 89%.
	/// </summary>
	void SetSliderValue (float value){
		slider.value = value;
		lblPercent.text = ((int)(value * 100)).ToString () + "%";
	}

	/// <summary>
	/// Called from the S1 branch of Start, where Destroy() with no argument resolves to this static
	/// method.
	/// </summary>
	static public void Destroy(){
		tipMessageData = null;
	}
		
}
