/*
 * Checks the game's JSON data tables for broken cross-references and malformed values, and reports
 * what it finds on an NGUI panel and through Dabug.Log. Awake loads the reference tables and Start
 * binds the labels. While checkToolState is 3, each Update calls initTable, which loads the tables
 * named in myTableNameArray a few at a time over 100 frames, then shows a summary and moves to
 * state 2. clickStartButton switches to state 0, after which every FixedUpdate call runs checkData
 * on the next table in myTableNameArray order, guarded by the isCanCheckNextTable lock; after the
 * last table the state becomes 1 and the next Update shows the outcome and settles in state 2. All
 * checks share scratch fields such as dataTitle, curLineData, temp and intValue, and add errors to
 * checkResultInfo, checkResultInfoCommand, errInfoCount and isHaveErrResult.
 */
using UnityEngine;
using Dabuger;
using LitJson;

public class CheckDataTool : MonoBehaviour {
	/// <summary>
	/// Update puts the full colored list on the label only while errInfoCount is at most 25; from
	/// 26 errors on it shows just the count and leaves the full list to the Dabug.Log output.
	/// </summary>
	private const int SHOW_ERR_IN_UI_MAX = 25;//在UI上能显示的错误数量上限
	private const string VERSION = "1.1.1";//工具版本
	private const string UPDATE_DATE = "2016年9月30日";//最后一次修改工具的时间
	/// <summary>
	/// initTable counts initTableCount up from 1 and finishes once the count passes this value, so
	/// loading is spread over 100 Update frames. Tick reuses it as the number of dots at which its
	/// dot row wraps back to none.
	/// </summary>
	private const int INIT_TABLE_MAX_COUNT = 100;//初始化的时候进行的轮询次数

	/// <summary>
	/// Set in Awake to the number of vipScore entries. In the vipAuthority check, each param1 must
	/// split on '&amp;' into exactly this many values.
	/// </summary>
	private int vipMaxLevel = 1;//当前游戏设置的vip等级
	/// <summary>
	/// Starts at 1 and is raised by getChapterData to the highest parsable stage chapterNum, so it
	/// shows 1 when every chapter is lower or fails to parse.
	/// </summary>
	private int stageMaxChapterNum = 1;//配置的关卡最大章节号

	/// <summary>
	/// Closed at the start of each checkData call and reopened at its end, except after the last
	/// table. There it stays false, which is what makes clickStartButton refuse a second run.
	/// </summary>
	private bool isCanCheckNextTable = true;//是否可以检查下一个数据表，相当于是一个锁

	/// <summary>
	/// These reference tables are loaded once in Awake and read directly by the checks. Of them,
	/// only monster also has a name in myTableNameArray, and getTabelArrayData returns
	/// baseDataMonster for that name instead of an array slot.
	/// </summary>
	private JsonData baseDataEquipment;
	private JsonData baseDataItem;
	private JsonData baseDataBuff;
	private JsonData baseDataMonster;
	private JsonData baseDataVIP;
	private JsonData baseDataHead;
	private JsonData baseDataSceneChapter;
	private JsonData baseDataTalkModel;

	/// <summary>
	/// The order of this list is the order in which checkData visits the tables, and each name's
	/// position is its slot index in myTableDataArray. Every name here has its own branch in
	/// checkData, and monster is never loaded into its slot because its data is baseDataMonster.
	/// </summary>
	private string[] myTableNameArray = new string[]{
		"building",
		"equipment_compose",
		"hero",
		"hero_skill",
		"hero_talent",
		"jjcDailyAward",
		"missions",
		"PVProbot",
		"sign",
		"skill_active",
		"skill_passive",
		"soldier",
		"stage",
		"technology",
		"train",
		"trialData",
		"trialTaskData",
		"vipAuthority",
		"welfare",
		"worldchest",
		"worldformation",
		"dropgroup",
		"drop",
		"shop",
		"formation",
		"shoprefresh",
		"monster"
	};
	/// <summary>
	/// Frame counter for initTable. It starts at 1 so that the first call hits case 1, which
	/// allocates myTableDataArray before any addTableData call needs it.
	/// </summary>
	private int initTableCount = 1;
	/// <summary>
	/// Index into myTableNameArray of the table checkData handles next. It only moves forward after
	/// a table is done and is never reset, so one tool session checks the list once.
	/// </summary>
	private int checkDataArrayPointNum = 0;
	/// <summary>
	/// Parallel to myTableNameArray. initTable fills it through addTableData, and getTabelArrayData
	/// loads any slot still null when a check first asks for it.
	/// </summary>
	private JsonData[] myTableDataArray;
	
	/// <summary>
	/// 工具状态。0：轮询种的检查;1:检查完毕;2:啥也不做;3:等待初始化
	/// </summary>
	private int checkToolState = 3;	
	/// <summary>
	/// Both result strings grow only through addResultInfo and addLogicErrInfo and are never
	/// cleared. This one carries NGUI color tags for labInfo, and the Command twin holds the same
	/// lines without tags.
	/// </summary>
	private string checkResultInfo = string.Empty;//检查时，发现的错误信息
	private string checkResultInfoCommand = string.Empty;//检查时。发现的错误信息，控制台打印用
	/// <summary>
	/// Besides naming the column being read, dataTitle is quoted by the catch at the end of
	/// checkData. So an exception is reported under whatever column name was last stored here.
	/// </summary>
	private string dataTitle = string.Empty;//当前正在检查的条目
	private string dataTitle2 = string.Empty;//当前正在检查的条目
	private string dataTitle3 = string.Empty;//当前正在检查的条目
	private string dataTitle4 = string.Empty;//当前正在检查的条目
	/// <summary>
	/// Holds the raw cell text produced by JsonData.ToString. The checks pass it to isNullData
	/// before treating it as an id or a number.
	/// </summary>
	private string curLineData = string.Empty;//当前正在检查的这一行表数据的某一列的数据
	private string curLineData2 = string.Empty;
	private string curLineData3 = string.Empty;
	private string curLineData4 = string.Empty;
	private string curLineData5 = string.Empty;
	/// <summary>
	/// Scratch split results shared by every branch of checkData. Some blocks declare a local temp2
	/// that hides this field.
	/// </summary>
	private string[] temp;//顾名思义了吧
	private string[] temp2;
	private string[] temp3;
	/// <summary>
	/// Scratch parse result shared by the checks. isNullData and the vipAuthority branch declare
	/// their own local intValue instead.
	/// </summary>
	private int intValue;//顾名思义了吧
	private int intValue2;
	private int intValue3;

	//UI组件
	private UILabel labTitle;
	private UILabel labUpdateDate;
	private UILabel labInfo;//作为提示信息的
	/// <summary>
	/// Root of the loading slider. initTable hides it once loading is finished.
	/// </summary>
	private Transform uiSliderRoot;
	private UISlider slider;
	private UILabel numRate;
	private UILabel loadingText;
	//控制检测的速度
	private int checkUpdateCount = 0;
	//标点符号数量
	private int pointNum = 0;
	//是否有错误结果
	private bool isHaveErrResult = false;
	//记录错误信息数量
	private int errInfoCount = 0;

	/// <summary>
	/// Awake runs before Start and before the first Update, so these base tables and vipMaxLevel
	/// are ready before initTable or any check reads them. The DontDestroy prefab is instantiated
	/// before the first JsonReader.Instance call.
	/// </summary>
	void Awake () {
		Object.Instantiate(Resources.Load("ScenePrefabs/DontDestroy"));
		checkToolState = 3;

		//先准备一部分基础数据，用于检查
		{
			baseDataEquipment = JsonReader.Instance.getData("equipment");
			baseDataItem = JsonReader.Instance.getData("items");
			baseDataBuff = JsonReader.Instance.getData("buff");	
			baseDataMonster = JsonReader.Instance.getData("monster");	

			//1.1.1根据上面的改进，主要为了能直接获取数据中某一条数据的内容，而不是判断是否包含某一条数据
			baseDataVIP = JsonReader.Instance.getData("vipScore");	
			// The vipScore entry count is taken as the highest VIP level. vipAuthority rows are
			// later required to hold exactly one '&'-separated value per level.
			vipMaxLevel = baseDataVIP.Count;
			Dabug.Log("当前游戏的vip最大等级为：" + vipMaxLevel);//这边打印一下非常有意义

			baseDataHead = JsonReader.Instance.getData("headset");	
			baseDataSceneChapter = JsonReader.Instance.getData("sceneSettings");	
			baseDataTalkModel = JsonReader.Instance.getData("talkModel");
		}
	}

	// Use this for initialization
	void Start () {
		// Each path below must exist under CDRoot. FindChild returns null for a missing path, and
		// the following GetComponent or transform access would then throw.
		GameObject cdRoot = GameObject.Find("CDRoot");

		Transform uiBoard = cdRoot.transform.FindChild("UI_Jjc_rule/all_board");
		uiSliderRoot = cdRoot.transform.FindChild("UI_Jjc_rule/all_board/Slider");
	
		labTitle = uiBoard.transform.FindChild("name_lable").GetComponent<UILabel>();
		// The child name is looked up exactly as written, including its trailing space.
		labUpdateDate = uiBoard.transform.FindChild("update_lable ").GetComponent<UILabel>();	
		labInfo = uiBoard.transform.FindChild("Table_widget/lable").GetComponent<UILabel>();

		slider = uiSliderRoot.GetComponent<UISlider> ();
		numRate = slider.transform.FindChild("num").GetComponent<UILabel>();
		numRate.text = string.Empty;
		loadingText = slider.transform.FindChild("Label").GetComponent<UILabel> ();
		// The [ff0000]...[-] pair is an NGUI color tag; only the wrapped words are drawn red.
		loadingText.text = "正在使用[ff0000]洪荒之力[-]的加载";

		labTitle.text = "数据表检查工具 " + VERSION;
		labUpdateDate.text = "更新日期：" + UPDATE_DATE;
		labInfo.text = "正在初始化数据表……";
	}

	//初始化数据表，因为整份数据表会造成打开工具卡顿一下，所以分解一下
	void initTable() {
		// Loads are spaced across frames rather than done at once. Counts without a case only
		// advance the progress bar. For example, count 10 loads building and count 85 loads shop,
		// formation and shoprefresh in the same frame. Case 1 must come first because it creates
		// the array that addTableData writes into.
		switch (initTableCount) {
		case 1:
			myTableDataArray = new JsonData[myTableNameArray.Length];
			break;
		case 10:
			addTableData("building");
			break;
		case 12:
			addTableData ("equipment_compose");
			break;
		case 14:
			addTableData("hero");
			break;
		case 16:
			addTableData("hero_skill");
			break;
		case 20:
			addTableData ("hero_talent");
			break;
		case 22:
			addTableData ("jjcDailyAward");
			break;
		case 24:
			addTableData("missions");
			break;
		case 26:
			addTableData ("PVProbot");
			break;
		case 30:
			addTableData ("sign");
			break;
		case 34:
			addTableData ("skill_active");
			break;
		case 38:
			addTableData ("skill_passive");
			break;
		case 40:
			addTableData("soldier");
			break;
		case 44:
			addTableData("stage");
			break;
		case 48:
			addTableData ("technology");
			break;
		case 50:
			addTableData ("train");
			break;
		case 54:
			addTableData ("trialData");
			break;
		case 58:
			addTableData ("trialTaskData");
			break;
		case 60:
			addTableData ("vipAuthority");
			break;
		case 64:
			addTableData("welfare");
			break;
		case 66:
			addTableData ("worldchest");
			break;
		case 70:
			addTableData ("worldformation");
			break;
		case 75:
			addTableData ("dropgroup");
			break;
		case 80:
			addTableData ("drop");
			break;
		case 85:
			addTableData ("shop");
			addTableData ("formation");
			addTableData ("shoprefresh");
			break;
		case 90:
			break;
		case 100:
			break;
		}
		// The counter goes up after the switch, so the call made at count 100 pushes it to 101,
		// which passes INIT_TABLE_MAX_COUNT and finishes loading; 100 calls in total.
		initTableCount++;

		if (initTableCount > INIT_TABLE_MAX_COUNT) {
			// State 2 stops Update from calling initTable again and is the only state in which
			// clickStartButton can start a check.
			checkToolState = 2;
			uiSliderRoot.gameObject.SetActive (false);

			string showText = string.Empty;
			//将重要的数据显示出来
			{
				// Both summary helpers read the sign and stage tables, which cases 30 and 44 have
				// loaded by now. Any stage or sceneSettings errors getChapterData records here
				// stay in the result strings and appear after the check.
				showText += "1.签到数据的最后一天为：[ff0000]" + getSignLastDate () + "[-]\n";				
				showText += "2.章节数据：\n" + getChapterData () + "\n";
				showText += "3.点击【[ff0000]右上角按钮[-]】开始检测！";
			}
			labInfo.text = showText;
		} else {
			// Shows the counter after its increment. After the first call the bar reads 0.02 and
			// "2%", and after the call at count 99 it reads 1.0 and "100%".
			slider.value = initTableCount / 100f;
			numRate.text = initTableCount + "%";
		}
	}

	//得到签到数据的下一期是哪一天
	string getSignLastDate() {
		// Reads the last sign row by position through the int indexer, not by id. An empty sign
		// table gives index -1, and that lookup fails.
		JsonData tabData = getTabelArrayData ("sign");
		int lastIndex = tabData.Count - 1;
		string signMonth = tabData [lastIndex] ["signMonth"].ToString ();//年月
		string signDay = tabData [lastIndex] ["signDay"].ToString ();//日
		// signMonth must hold at least six characters: the first four become the year and the next
		// two the month. signDay is appended as it is, with no padding.
		string year = signMonth.Substring (0, 4) + "年 ";
		string month = signMonth.Substring (4, 2) + "月 ";
		string day = signDay + "号";
		return year + month + day;
	}

	//得到章节数据的描述，主要是检查是否匹配，另外的ui显示也能用
	string getChapterData() {
		string chapterInfo = "关卡章节数据正常！";

		//准备两个章节号数据
		int sceneSettingsMaxChapterNum = 1;//脚本场景中最大配置的关卡章节号

		//检查关卡章节号是否合理
		{
			// Scans every stage row and keeps the largest chapterNum in the stageMaxChapterNum
			// field. A value that int.Parse rejects is recorded as a stage error and skipped.
			JsonData tabData = getTabelArrayData ("stage");
			foreach (string mStrID in tabData.Keys) {
				try { 
					intValue = int.Parse (tabData [mStrID] ["chapterNum"].ToString ());
					if (intValue > stageMaxChapterNum) {
						stageMaxChapterNum = intValue;
					}
				} catch {
					isHaveErrResult = true;
					addResultInfo ("stage", "chapterNum", mStrID, "关卡章节编号必须填写数字！"); 
				}
			}				
		}

		//检查sceneSettings表AssetbundleChapterControl数据类型的章节编号
		{
			dataTitle = "sceneType";
			dataTitle2 = "chapterNum";

			// Only sceneSettings rows whose sceneType is set (not empty or zero by isNullData) are
			// parsed. A parse failure in either column adds one logic error per affected row.
			foreach (string mStrID in baseDataSceneChapter.Keys) {
				curLineData = baseDataSceneChapter [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					try {
						intValue = int.Parse (curLineData);
						// Only rows with sceneType 2 take part; their chapterNum is read and the
						// highest one is kept, starting from 1.
						if (intValue == 2) {
							Dabug.Log ("找到了一条数据！");
							curLineData2 = baseDataSceneChapter [mStrID] [dataTitle2].ToString ();						
							intValue2 = int.Parse (curLineData2);
							Dabug.Log ("章节值为:" + intValue2);
							//剩下的就是对比这个章节数据是不是合理
							if (intValue2 > sceneSettingsMaxChapterNum) {
								sceneSettingsMaxChapterNum = intValue2;
							}
						}
					} catch {
						Dabug.Log ("解析sceneSettings表数据出异常了！");
						isHaveErrResult = true;
						addLogicErrInfo ("解析sceneSettings表", "字符串转数字异常，字段：sceneType、chapterNum");
					} 
				}			
			}				
		}

		//拼接章节数据
		chapterInfo = "        stage表中的关卡最大章节号为：[ff0000]" + stageMaxChapterNum + "[-]\n" +
		"        sceneSettings表中的关卡最大章节号为：[ff0000]" + sceneSettingsMaxChapterNum + "[-]";

		return chapterInfo;
	}

	//将当前的工具所需的表数据读取并存放在数据数组中（表数据是使用一份保存的）
	void addTableData(string tableName) {
		// Writes only into an empty slot, so calling it twice for one name loads the table once. A
		// name not in myTableNameArray changes nothing and is only logged.
		int idx = getTabelDataArrayIndex (tableName);
		if (idx >= 0) {
			if (myTableDataArray [idx] == null) {
				JsonData tableData = JsonReader.Instance.getData (tableName);
				myTableDataArray [idx] = tableData;
				Dabug.Log ("添加数据表数据成功！表名：" + tableName);
			}
		} else {
			Dabug.Log ("添加数据表数据，传入了一个不在数组中的表名：" + tableName);		
		}
	}

	//得到表名在指定存放表数据的一维数组中的下标
	int getTabelDataArrayIndex(string tableName) {
		// Scans the whole list without breaking, so with duplicate names the last match wins. It
		// returns -1 when the name is absent.
		int idx = -1;
		for (int i = 0; i < myTableNameArray.Length; i++) {
			if (tableName == myTableNameArray [i]) {
				idx = i;
			}
		}
		return idx;
	}

	/// <summary>
	/// monster is answered from baseDataMonster before the array is consulted. A known name with an
	/// empty slot is loaded on the spot, and a name outside myTableNameArray returns null, which
	/// makes the caller's .Keys throw into checkData's catch.
	/// </summary>
	JsonData getTabelArrayData(string tableName) {
		if (tableName == "monster") {
			return baseDataMonster;
		}

		JsonData tableData = null;
		int idx = getTabelDataArrayIndex (tableName);
		if (idx >= 0) {
			if (myTableDataArray [idx] == null) {
				JsonData tt_tableData = JsonReader.Instance.getData (tableName);
				myTableDataArray [idx] = tt_tableData;
				Dabug.Log ("获取数据表数据，不应该进入这里！表名：" + tableName);
			}
			tableData = myTableDataArray [idx];

		} else {
			Dabug.Log ("获取数据表数据，传入了一个不在数组中的表名：" + tableName);		
		}
		return tableData;
	}

	//往固定格式的文字块添加检查结果
	void addResultInfo(string tableName,string tableDataTitle,string strID,string errInfo) {
		// Each call appends one line to each result string. The colored line uses NGUI tags (red
		// table, green field, blue id, yellow message) and the plain line carries the same text.
		// It does not set isHaveErrResult; every caller does that itself.
		checkResultInfo += "数据表：[ff0000]" + tableName + "[-] " +
			"字段：[00ff00]" + tableDataTitle + "[-] " +
			"数据id：[00d4ff]" + strID + "[-] " +
			"错误：[ffff00]" + errInfo + "[-]\n";
		checkResultInfoCommand += "数据表：" + tableName + " " +
			"字段：" + tableDataTitle + " "  +
			"数据id：" + strID + " "  +
			"错误：" + errInfo + "\n";
		// Counts lines rather than distinct problems. Update compares this count with
		// SHOW_ERR_IN_UI_MAX.
		errInfoCount++;
	}

	//往固定格式的文字块添加功能逻辑验证的错误信息
	void addLogicErrInfo(string errTitle,string errInfo) {
		// Used for errors that are not tied to a row id, such as an exception while checking a
		// whole table. It counts toward errInfoCount like a row error.
		checkResultInfo += "错误事件：[ff0000]" + errTitle + "[-] " +
		"错误内容：[00ff00]" + errInfo + "[-]\n";
		checkResultInfoCommand += "错误事件：" + errTitle + " " +
		"错误内容：" + errInfo + "\n";
		errInfoCount++;
	}

	// Update is called once per frame
	void Update () {
		// State 1 is set by checkData after the last table. This branch shows the outcome once: a
		// success note when no error was flagged, only the count when there are more than 25,
		// otherwise the full colored list. The plain list goes to Dabug.Log whenever errors were
		// found.
		if (checkToolState == 1) {
			//因为检索得到的结果可能太多，直接显示在屏幕上会让屏幕滚动得非常厉害，并且看起来比较辛苦，所以设置一个条数，超过这个条数就不显示，只提示就行
			if (isHaveErrResult == false) {
				labInfo.text = "检查完毕！" +"[ff0000]" + "没有发现问题！" + "[-]";
			} else if (errInfoCount > SHOW_ERR_IN_UI_MAX) {
				labInfo.text = "检查完毕！" + "发现了[ff0000]" + errInfoCount + "[-]条问题！" + "请查看错误打印！";
				Dabug.Log ("填表错误描述：\n" + checkResultInfoCommand);
			} else {
				labInfo.text = "检查结果：\n" + checkResultInfo;
				Dabug.Log ("填表错误描述：\n" + checkResultInfoCommand);
			}
			// Leaving state 1 here makes the result display run once. isCanCheckNextTable is still
			// false, so the start button cannot begin another check.
			checkToolState = 2;//检查完毕
		} else if (checkToolState == 3) {
			//正在等待数据表初始化
			initTable();
		}
	}

	/// <summary>
	/// Checking runs in FixedUpdate, so its pace follows the physics step rather than the frame
	/// rate. The lock in checkData keeps it to one table per call.
	/// </summary>
	void FixedUpdate() {
		// In state 0, checkData is called on every FixedUpdate call, so tables are checked one per
		// physics step. The counter only paces the "checking" dots: it counts 0 to 49 over 50
		// calls, and the 51st call runs Tick and resets it.
		if (checkToolState == 0) {
			//用来控控制检测结果的出现速度
			if (checkUpdateCount < 50) {
				checkUpdateCount++;
			} else {
				Tick ();
				checkUpdateCount = 0;
			}

			checkData ();
		}
	}

	void Tick() {
		// The dot count goes 1, 2, … up to 100, then back to 0 on the next call, so the label
		// shows between 0 and 100 dots.
		if (pointNum >= INIT_TABLE_MAX_COUNT) {
			pointNum = 0;
		} else {
			pointNum++;	
		}
		string pointText = string.Empty;
		for (int i = 0; i < pointNum; i++) {
			pointText += "·";
		}
		labInfo.text = "检查中……" + "\n" + pointText;
	}

	//开始检查数据
	// Only once the tables are loaded (state 2) and before a check has run: a finished check keeps
	// its lock closed and its result on screen.
	public void clickStartButton() {
		// checkDataArrayPointNum is still 0 here on the first run, so checking begins with the
		// first name in myTableNameArray.
		if (checkToolState == 2 && isCanCheckNextTable) {
			checkToolState = 0;
		}
	}

	/// <summary>
	/// Returns true when the id is NOT found, which is the opposite of checkConsistInTable. Ids
	/// starting with "E" are looked up among equipment keys and "I" among item keys; any other
	/// prefix is logged and counts as not found.
	/// </summary>
	bool checkItemID(string itemID) {
		bool isError = true;
		if (itemID.StartsWith ("E")) {
			//在装备表中查找
			foreach (string equipID in baseDataEquipment.Keys) {
				if (equipID == itemID) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else if (itemID.StartsWith ("I")) {
			//在道具表中查找
			foreach (string itemKeyID in baseDataItem.Keys) {
				if (itemKeyID == itemID) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else {
			Dabug.Log ("传入了一个非物品且非道具的id：" + itemID);
		}
		return isError;
	}

	/// <summary>
	/// Same inverted result as checkItemID: true means missing. "A" ids are searched in
	/// skill_active and "B" ids in skill_passive; any other prefix counts as missing.
	/// </summary>
	bool checkSoldierSkillID(string skillID) {
		bool isError = true;
		if (skillID.StartsWith ("A")) {
			//在主动技能表中查找
			foreach (string sid in getTabelArrayData("skill_active").Keys) {
				if (sid == skillID) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else if (skillID.StartsWith ("B")) {
			//在被动技能表中查找
			foreach (string sid in getTabelArrayData("skill_passive").Keys) {
				if (sid == skillID) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else {
			Dabug.Log ("传入了一个异常的士兵技能id：" + skillID);
		}
		return isError;
	}

	//检查模型名是不是在对话数据中存在（也就是是不是有对话数据）
	bool checkModelNeedTalkData(string modelName) {
		// Returns true when talk data is missing. Names starting with hero, war or npc must be
		// keys of the talkModel table; any other name passes. A war name ending in "_flower"
		// passes without a match, but only when talkModel has at least one key, because that test
		// sits inside the loop.
		bool isError = true;
		if (modelName.StartsWith ("hero")) {
			//这是一个英雄的数据
			foreach (string tModelName in baseDataTalkModel.Keys) {
				if (tModelName == modelName) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else if (modelName.StartsWith ("war")) {
			//这是一个士兵的数据
			foreach (string tModelName in baseDataTalkModel.Keys) {
				//是士兵攻击时的花效
				if (modelName.EndsWith("_flower")) {
					isError = false;
					break;//找到了，退出循环
				}
				if (tModelName == modelName) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		} else if(modelName.StartsWith ("npc")){
			//这是一个npc的数据
			foreach (string tModelName in baseDataTalkModel.Keys) {
				if (tModelName == modelName) {
					isError = false;
					break;//找到了，退出循环
				}
			}
		}else{
			isError = false;
		}
		return isError;
	}

	//检查英雄在train成就表中是否有配置
	bool checkHeroHaveTrainData(string heroID) {
		// Unlike the helpers above, this returns true when found. It compares heroID with the hero
		// column of each train row, not with the train keys.
		bool hasHero = false;
		//这是一个英雄的数据
		JsonData trainData = getTabelArrayData("train");
		foreach (string tID in trainData.Keys) {
			string tHero = trainData [tID] ["hero"].ToString ();
			if (heroID == tHero) {
				hasHero = true;
				break;//退出这一层循环
			}
		}
		return hasHero;
	}

	//检查士兵在soldier表中是否有配置，并且判断光明混沌是不是符合对应，返回值为0则是没有找到对应的id，返回值为2则是找到了对应id但是光明混沌不符合，返回值为1，则都找到、光明混沌也正确
	int checkSoldierCountry(string sid , int country) {
		// Returns 0 when sid is not a soldier key, 1 when its country is 0 or equals the requested
		// country, and 2 otherwise. A soldier with country 0 therefore fits both sides. A
		// non-numeric country throws out of this method.
		int result = 0;
		JsonData sData = getTabelArrayData ("soldier");
		foreach(string sStr in sData.Keys){
			if (sStr == sid) {				
				int tCountry = int.Parse (sData [sStr] ["country"].ToString ());
				if (tCountry == 0 || tCountry == country) {
					result = 1;
				} else {
					result = 2;
				}
				break;
			}
		}
		return result;
	}

	//检查某一个id是否在一个数据表数据中（必须是该数据表的id列）
	bool checkConsistInTable(string id,JsonData tabData) {
		// Returns true when found. Only the row keys of tabData are compared, so the id must match
		// a row id exactly, case and spaces included.
		bool isFind = false;
		foreach (string keyStr in tabData.Keys) {
			if (id == keyStr) {
				isFind = true;
				break;//找到了，退出循环
			}
		}
		return isFind;
	}

	/// <summary>
	/// Treats a cell as blank when it is "0", empty, or any text int.Parse reads as zero, such as
	/// "00". Any other text that does not parse, for example "E1001", counts as filled. The checks
	/// use this both for optional ids and for the zero count paired with an empty slot.
	/// </summary>
	bool isNullData(string str) {
		int intValue = 0;

		if(str == "0"){
			return true;
		}
		if(str == string.Empty){
			return true;
		}
		
		try { 
			intValue = int.Parse (str);
			if (intValue == 0) {
				return true;
			}
		} catch {
		}
		return false;
	}

	#region 数据表检查部分代码
	void checkData() {
		// Returns at once while a table is in progress. FixedUpdate calls this every step and the
		// lock is reopened at the end of the same call, so each call that gets past here checks
		// exactly one table.
		if (isCanCheckNextTable == false) {
			return;//这样一来就达到类似于锁的机制了
		}
		// The lock is reopened only at the very end of this method. A table that throws, for
		// example a row missing a field so the index throws, is reported as an error and the
		// check goes on with the next table.
		isCanCheckNextTable = false;//锁上，每一个数据表检查完成后，都解锁

		Dabug.Log ("检测数据，当前数组下标索引：" + checkDataArrayPointNum);

		// The index cannot run past the list: the end of this method stops advancing once it
		// reaches the last name.
		string tableName = myTableNameArray [checkDataArrayPointNum];
		Dabug.Log ("检测数据，当前的表名：" + tableName);
		try {
		// building: requireBuilding ids must exist in building itself, updateSpend must be
		// '&'-separated pairs, and technology ids must exist in the technology table.
		if (tableName == "building") {
			JsonData tableData = getTabelArrayData (tableName);
			JsonData technologyData = getTabelArrayData ("technology");//主要为了建筑关联科技组id

			foreach (string strID in tableData.Keys) {
				//先检查一个简单的数据类型，就是requireBuilding这个需求建筑字段
				{
					dataTitle = "requireBuilding";
					curLineData = tableData [strID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						// Comma list of building ids. Checking stops at the first unknown id of a
						// row, so one row yields at most one error for this column.
						temp = curLineData.Split (',');//无论有几个，这个字段都是这种类型的了
						for (int i = 0; i < temp.Length; i++) {
							if (checkConsistInTable (temp [i], tableData) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, strID, "需求建筑id不存在！错误值：" + temp [i]);
								break;
							}	
						}
					}				
				}			

				//检查建筑的建造花费
				{
					dataTitle = "updateSpend";
					curLineData = tableData [strID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						// Only the shape is checked: each '&' part must split on ',' into exactly
						// two pieces, and every bad part is reported. For example, "a,1&b,2"
						// passes, while "a,1&b" reports one error for "b".
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {							
							string[] temp2 = temp [i].Split (',');
							if (temp2.Length != 2) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, strID, "建筑建造花费数据格式错误");
							}
						}
					}
				}

				//检查建筑的科技组是否有一块是完整的数据，用这个科技组id去科技表中进行验证
				{
					dataTitle = "technology";
					curLineData = tableData [strID] [dataTitle].ToString ();
					bool isFindKeyID = false;
					if (isNullData (curLineData) == false) {
						// Comma list checked against technology keys. Like requireBuilding, it
						// stops at the first missing id of the row.
						temp = curLineData.Split (',');
						for (int i = 0; i < temp.Length; i++) {								
							isFindKeyID = checkConsistInTable (temp [i], technologyData);
							if (isFindKeyID == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, strID, "升级需求科技id不存在，错误id：" + temp [i]);
								break;
							}
						}
					} 					
				}
			}
		} else if (tableName == "equipment_compose") {

			// Slot n pairs equipN with numN. The count column is built as "num" + (i + 1), so
			// index 0 reads num1.
			string[] dataStrArray = new string[] {
				"equip1",
				"equip2",
				"equip3",
				"equip4"
			};

			JsonData tableData = getTabelArrayData (tableName);
			foreach (string strID in tableData.Keys) {
				//检测装备合成需求物品的id是否有效
				for (int i = 0; i < dataStrArray.Length; i++) {
					// A blank slot is skipped without looking at its count. An unknown id is
					// reported and its count is not checked.
					curLineData = tableData [strID] [dataStrArray [i]].ToString ();
					if (isNullData (curLineData) == false) {
						//在道具表和装备表中查找
						if (checkItemID (curLineData.ToString())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray[i], strID, "填写的物品id不存在，错误id：" + curLineData);
						} else {
							//要求所需物品数量填一个大于0的数
							curLineData2 = tableData [strID] ["num" + (i + 1)].ToString ();
							try {
								intValue = int.Parse (curLineData2);
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, "num" + (i + 1), strID, "填写的物品数量必须大于0，错误数据：" + curLineData2);
								}
							} catch {							
								isHaveErrResult = true;
								addResultInfo (tableName, "num" + (i + 1), strID, "填写的物品数量必须填写数字，错误数据：" + curLineData2);
							}
						}
					}
				}					
			}
		} else if (tableName == "hero") {

			// hero rows have their cost, unlock items, piece, talents, skill groups, model and
			// train entry checked. The order of dataStrArray matters: indexes 0 to 3 are handled
			// one by one, and the loop further down covers 4 onward.
			JsonData tableData = getTabelArrayData (tableName);

			//从A表的物品列查找B表中是否有对应的物品id
			string[] dataStrArray = new string[] {
				"lockCurrency" ,
				"lockItems" ,
				"heroPiecesId" ,
				"talentGroupIds" ,
				"skillgroup" ,
				"skillGroup2" ,
				"specialSkillGroup" ,
				"specialSkillGroup2" 
			};
			//在食材、装备、道具中查找
			foreach (string mStrID in tableData.Keys) {
				// lockCurrency is only checked for shape: every '&' part must be an id,count pair.
				dataTitle = dataStrArray[0];
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int j = 0; j < temp.Length; j++) {
						temp2 = temp [j].Split (',');
						if (temp2.Length != 2) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "英雄解锁花费数据格式错误");
						}
					}
				}				

				dataTitle = dataStrArray[1];
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int j = 0; j < temp.Length; j++) {
						temp2 = temp [j].Split (',');
						if (temp2.Length != 2) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "英雄解锁物品数据格式错误");
							// A malformed pair skips its id lookup and moves to the next pair. A
							// well-formed pair has only its first piece checked as an item id; the
							// count is not validated.
							continue;//直接进行下一个条目
						}
						if (checkItemID (temp2 [0].ToString())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "填写的物品id不存在，错误id：" + temp2 [0]);
						}
					}
				}
					
				// A single item id, checked against equipment or items.
				dataTitle = dataStrArray[2];
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					if (checkItemID (curLineData.ToString())) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "英雄碎片填写的物品id不存在，错误id：" + curLineData);
					}
				}

				dataTitle = dataStrArray[3];
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split (',');
					// The talent list must hold exactly six comma-separated ids. For example,
					// "t1,t2,t3,t4,t5" is reported as not six, with the whole cell quoted.
					if (temp.Length == 6) {
						for (int j = 0; j < temp.Length; j++) {
							// On the first unknown talent id the outer loop breaks, so duplicates
							// among later ids are not looked at.
							if (checkConsistInTable (temp [j], getTabelArrayData ("hero_talent")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "英雄天赋id不存在，错误id：" + temp [j]);
								break;
							}
							//检查一下这6个天赋id是否有重复的出现了
							for (int m = j + 1; m < temp.Length; m++) {
								if (temp [j] == temp [m]) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle, mStrID, "英雄天赋id有重复出现的，错误id：" + temp [j]);
									break;
								}
							}
						}
					} else {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "英雄天赋id必须是6个！错误数据：" + curLineData);
					}

				}

				// Starts at index 4, so skillgroup, skillGroup2, specialSkillGroup and
				// specialSkillGroup2 are checked as '&' lists against hero_skill, stopping at the
				// first missing id per column.
				for (int i = 4; i < dataStrArray.Length; i++) {
					dataTitle = dataStrArray [i];
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int j = 0; j < temp.Length; j++) {
							if (checkConsistInTable (temp [j], getTabelArrayData ("hero_skill")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "英雄技能id不存在，错误id：" + temp [j]);
								break;//直接进行下一个条目
							}
						}
					}
				}

				//单独验证模型名字段
				dataTitle = "model";
				// Unlike most columns, a blank model is an error here. A filled one must have talk
				// data when its name starts with hero, war or npc.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == true) {
					isHaveErrResult = true;
					addResultInfo (tableName, dataTitle, mStrID, "英雄必须填写模型名称！");
				} else {
					if(checkModelNeedTalkData(curLineData) == true){
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "该英雄的模型对话数据不存在！模型名：" + curLineData);
					}
				}

				//检查英雄是否在train表中进行了配置
				if (checkHeroHaveTrainData (mStrID) == false) {
					isHaveErrResult = true;
					addResultInfo (tableName, "id", mStrID, "该英雄没有填写英雄成就任务数据！请到train表中补填！");
				}
			}
		} else if (tableName == "hero_skill") {
			// hero_skill: every '&' id in buffGroups must be a buff key, and inheritSkill must be
			// a single id that exists in hero_skill itself.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				dataTitle = "buffGroups";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						if (checkConsistInTable (temp [i], baseDataBuff) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "技能buff的id不存在，错误id：" + temp [i]);
							break;
						}
					}
				}

				dataTitle = "inheritSkill";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					if (checkConsistInTable (curLineData, getTabelArrayData ("hero_skill")) == false) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "继承技能id不存在，错误id：" + curLineData);
					}
				}
			}
		} else if (tableName == "hero_talent") {
			// hero_talent: each lockItems entry must be an id,count pair whose id is a valid item;
			// a malformed pair skips its id check.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查天赋条件组项的解锁物品id，只能填装备和道具
				dataTitle = "lockItems";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						temp2 = temp [i].Split (',');
						if (temp2.Length != 2) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "英雄天赋解锁物品数据格式错误");
							continue;//直接进行下一个条目
						}
						if (checkItemID (temp2 [0].ToString())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "填写的物品id不存在，错误id：" + temp2 [0]);
						}
					}
				}					
			}
		} else if (tableName == "jjcDailyAward") {
			// Six single-id reward columns, each checked on its own against equipment or items.
			// Counts are not checked for this table.
			JsonData tableData = getTabelArrayData (tableName);

			string[] dataStrArray = new string[] {
				"diamondItem",
				"goldItem",
				"pointItem",
				"item1",
				"item2",
				"upDiamodItem"
			};

			foreach (string mStrID in tableData.Keys) {
				//在装备表和道具表中查找对应物品
				for (int i = 0; i < dataStrArray.Length; i++) {
					curLineData = tableData [mStrID] [dataStrArray [i]].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkItemID (curLineData.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [i], mStrID, "竞技场奖励物品id不存在，错误id：" + curLineData);
						}
					}
				}					
			}
		} else if (tableName == "missions") {
			// missions has two reward slots with the same rules. Only types "I" and "E" are
			// validated; any other non-blank type passes without a look at its id or count.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查第一个物品的奖励
				dataTitle = "itemType1";
				dataTitle2 = "itemId1";
				dataTitle3 = "itemNum1";
				// itemType1 goes with itemId1 and itemNum1; the second block repeats this with the
				// 2 suffix.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					//检查道具奖励和装备奖励的id有没有错误
					if (curLineData == "I" || curLineData == "E") {
						curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
						// A blank id counts as missing here, unlike most columns. The count must
						// then parse to a value above 0.
						if (isNullData(curLineData2) || checkItemID (curLineData2.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle2, mStrID, "任务奖励的物品id不存在，错误id：" + curLineData2);
						} else {
							curLineData3 = tableData [mStrID] [dataTitle3].ToString ();
							//检查数量是否有意义
							try { 
								intValue = int.Parse (curLineData3);
								//要求不能填0或者负数
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle3, mStrID, "任务奖励的物品数量必须大于0，错误数据：" + curLineData3);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle3, mStrID, "任务奖励的物品数量必须填一个有意义的数！错误数据：" + curLineData3);
							}
						}
					}
				}

				//检查第二个物品的奖励
				dataTitle = "itemType2";
				dataTitle2 = "itemId2";
				dataTitle3 = "itemNum2";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					//检查道具奖励和装备奖励的id有没有错误
					if (curLineData == "I" || curLineData == "E") {
						curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
						if (isNullData(curLineData2) || checkItemID (curLineData2.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle2, mStrID, "任务奖励的物品id不存在，错误id：" + curLineData2);
						} else {
							curLineData3 = tableData [mStrID] [dataTitle3].ToString ();
							//检查数量是否有意义
							try { 
								intValue = int.Parse (curLineData3);
								//要求不能填0或者负数
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle3, mStrID, "任务奖励的物品数量必须大于0，错误数据：" + curLineData3);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle3, mStrID, "任务奖励的物品数量必须填一个有意义的数！错误数据：" + curLineData3);
							}
						}
					}
				}
			}
		} else if (tableName == "PVProbot") {
			// PVProbot: heroId1 is required and must be a monster key, monsterId1 to monsterId4
			// must be soldier keys when set, and headIconId and flagId must both be keys of the
			// headset table.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查英雄字段
				dataTitle = "heroId1";
				// A blank heroId1 is itself an error, so every robot row must name a hero.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData)) {
					isHaveErrResult = true;
					addResultInfo (tableName, dataTitle, mStrID, "必须填写正确的英雄id");					
				} else {
					if(checkConsistInTable (curLineData, baseDataMonster) == false){
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "填写的英雄id不存在，错误id：" + curLineData);
					}						
				}

				//检查士兵字段
				string[] dataStrArray = new string[] {
					"monsterId1" ,
					"monsterId2" ,
					"monsterId3" ,
					"monsterId4"
				};
				// Every set soldier slot is reported separately; there is no break between slots.
				for (int i = 0; i < dataStrArray.Length; i++) {
					curLineData = tableData [mStrID] [dataStrArray [i]].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, getTabelArrayData ("soldier")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [i], mStrID, "填写的士兵id不存在，错误id：" + curLineData);
						}
					}					
				}	

				//检查头像、军旗的id
				dataStrArray = new string[] {
					"headIconId" ,
					"flagId"
				};
				// The flag id is looked up in the same headset table as the head icon.
				for (int i = 0; i < dataStrArray.Length; i++) {
					curLineData = tableData [mStrID] [dataStrArray [i]].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, baseDataHead) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [i], mStrID, "填写的头像id不存在，错误id：" + curLineData);
						}
					}					
				}	
			}
		} else if (tableName == "sign") {
			// sign rewards are typed by bounsType: "I" or "E" means an item id, and "H" means a
			// hero id that must be a hero row key. Any other non-blank type is not checked.
			JsonData tableData = getTabelArrayData (tableName);
			foreach (string mStrID in tableData.Keys) {
				//按照类型去得到物品id
				dataTitle = "bounsType";
				dataTitle2 = "bounsId";
				dataTitle3 = "bounsNum";

				// For either id type, a blank or unknown id stops the row's checks; otherwise
				// bounsNum must parse to a value above 0. The count messages quote the id column,
				// not the count.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					if (curLineData == "I" || curLineData == "E") {						
						curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
						if (isNullData (curLineData2)||checkItemID (curLineData2.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle2, mStrID, "签到填写的物品id不存在，错误id：" + curLineData2);
						} else {
							curLineData3 = tableData [mStrID] [dataTitle3].ToString ();
							//检查数量是否有意义
							try { 
								intValue = int.Parse (curLineData3);
								//要求不能填0或者负数
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle3, mStrID, "签到填写的物品数量必须大于0，错误id：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle3, mStrID, "签到填写的物品必须填一个有意义的数！错误id：" + curLineData2);
							}
						}
					} else if (curLineData == "H") {							
						//是否需要填一个英雄的id							
						curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
						// Heroes are matched against hero row keys with checkConsistInTable, which
						// returns true when found, so the test is written with false.
						if (isNullData (curLineData2)||checkConsistInTable(curLineData2.ToString (),getTabelArrayData("hero"))== false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle2, mStrID, "签到填写的英雄id不存在，错误id：" + curLineData2);
						} else {
							curLineData3 = tableData [mStrID] [dataTitle3].ToString ();
							//检查数量是否有意义
							try { 
								intValue = int.Parse (curLineData3);
								//要求不能填0或者负数
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle3, mStrID, "签到填写的英雄数量必须大于0，错误id：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle3, mStrID, "签到填写的英雄必须填一个有意义的数！错误id：" + curLineData2);
							}
						}
					}
				}
			}
		} else if (tableName == "skill_active") {
			// skill_active: buffGroups ids must be buff keys, stopping at the first miss.
			JsonData tableData = getTabelArrayData (tableName);
			foreach (string mStrID in tableData.Keys) {
				dataTitle = "buffGroups";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						if (checkConsistInTable (temp [i], baseDataBuff) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "技能buff的id不存在，错误id：" + temp [i]);
							break;
						}
					}
				}
				//主动技能的继承技能可以填id
				dataTitle = "inheritSkill";
				// Each '&' id in inheritSkill must be a key of skill_active itself. There is no
				// break here, so every missing id in the list is reported.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						if (checkConsistInTable (temp [i], getTabelArrayData ("skill_active")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "继承技能id不存在，错误id：" + temp [i]);
						}
					}
				}
			}
		} else if (tableName == "skill_passive") {
			// skill_passive: every '&' id in buffGroupIds must be a buff key; checking stops at
			// the first missing one per row.
			JsonData tableData = getTabelArrayData (tableName);
			foreach (string mStrID in tableData.Keys) {
				dataTitle = "buffGroupIds";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						if (checkConsistInTable (temp [i], baseDataBuff) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "被动技能buff的id不存在，错误id：" + temp [i]);
							break;
						}
					}
				}
			}
		} else if (tableName == "soldier") {
			// soldier rows have their cost shape, required buildings and technologies, skills,
			// drop id and model checked, all independently, so one row can yield several errors.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查updateSpend解析结果是否正确
				{
					// Same pair-shape rule as building.updateSpend; every malformed '&' part is
					// reported.
					dataTitle = "updateSpend";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {							
							string[] temp2 = temp [i].Split (',');
							if (temp2.Length != 2) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "士兵建造花费数据格式错误");
							}
						}
					}
				}

				//检查士兵的建筑需求
				{
					// The two column names are read exactly as written. Each is a comma list of
					// building ids, checked up to its first missing id.
					string[] dataStrArray =  new string[] {
						"requireBuilding1" ,
						"requiredBuilding2"
					};
					for (int j = 0; j < dataStrArray.Length; j++) {
						curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
						if (isNullData (curLineData) == false) {
							temp = curLineData.Split (',');
							for (int i = 0; i < temp.Length; i++) {
								if (checkConsistInTable (temp [i], getTabelArrayData ("building")) == false) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArray[j], mStrID, "需求建筑id不存在，错误id：" + temp [i]);
									break;
								}
							}
						}
					}
				}

				//检查士兵的科技需求
				{
					// Each column is a comma list of technology keys, checked up to its first
					// missing id.
					string[] dataStrArray =  new string[] {
						"requiredTechnology1" ,
						"requiredTechnology2"
					};
					for (int j = 0; j < dataStrArray.Length; j++) {
						curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
						if (isNullData (curLineData) == false) {
							temp = curLineData.Split (',');
							for (int i = 0; i < temp.Length; i++) {
								if (checkConsistInTable (temp [i], getTabelArrayData ("technology")) == false) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArray[j], mStrID, "需求科技id不存在，错误id：" + temp [i]);
									break;
								}
							}
						}
					}
				}

				//检查士兵的技能id
				{
					// '&' lists whose ids start with A (active) or B (passive).
					// checkSoldierSkillID returns true when the id is missing or has another
					// prefix.
					string[] dataStrArray =  new string[] {
						"skillGroupIds" ,
						"skillGroupIds2"
					};
					for (int j = 0; j < dataStrArray.Length; j++) {
						curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
						if (isNullData (curLineData) == false) {
							temp = curLineData.Split ('&');
							for (int i = 0; i < temp.Length; i++) {
								if (checkSoldierSkillID (temp [i].ToString ())) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArray[j], mStrID, "士兵技能id不存在，错误id：" + temp [i]);
									break;
								}
							}
						}
					}
				}
					
				//检查士兵的掉落id
				{
					// dropItem must be a key of the drop table, not of dropgroup.
					dataTitle = "dropItem";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, getTabelArrayData ("drop")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "填写的掉落id不存在，错误id：" + curLineData);
						}
					}
				}

				//单独验证模型名字段
				dataTitle = "model";
				// Same rule as hero.model: a blank value is an error, and names starting with
				// hero, war or npc need talk data.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == true) {
					isHaveErrResult = true;
					addResultInfo (tableName, dataTitle, mStrID, "士兵必须填写模型名称！");
				} else {
					if(checkModelNeedTalkData(curLineData) == true){
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "该士兵的模型对话数据不存在！模型名：" + curLineData);
					}
				}
			}
		} else if (tableName == "stage") {
			// stage: formation ids must exist in formation, itemId entries must be valid items,
			// and the three sweep reward slots must keep their id and count consistent.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查formation字段填写的值
				{
					dataTitle = "formation";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {
							//验证只需要判断数量了，同时也在满足条件时，直接退出循环
							if (checkConsistInTable (temp [i], getTabelArrayData ("formation")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "关卡阵容id不存在，错误id：" + temp [i]);
								break;
							}
						}
					}
				}

				//检查itemId类型字段填写的值
				{
					// A display list of item ids separated by '&'; checking stops at the first
					// unknown id.
					dataTitle = "itemId";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {
							if (checkItemID (temp [i].ToString ())) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "关卡表中填写的显示物品id不存在，错误id：" + temp [i]);
								break;
							}
						}
					}
				}
					
				//调节扫荡奖励1、2、3，1的奖励必须填，其它不一定，可以填，扫荡num的数量必须大于0
				{
					// The two arrays line up by index, so saodangItemN is checked together with
					// saodangNumN.
					string[] dataStrArray = new string[]{ "saodangItem1" , "saodangItem2" , "saodangItem3"};
					string[] dataStrArrayNum = new string[]{ "saodangNum1" , "saodangNum2" , "saodangNum3"};					
					for (int j = 0; j < dataStrArray.Length; j++) {
						curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
						curLineData2 = tableData [mStrID] [dataStrArrayNum [j]].ToString ();
						// With an id present, the id must be valid and the count above 0. For
						// example, a valid item with count "0" reports "must be greater than 0".
						if (isNullData (curLineData) == false) {
							if (checkItemID (curLineData)) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArray [j], mStrID, "关卡表中填写的扫荡奖励物品id不存在，错误id：" + curLineData);
							}else{
								try{											
									intValue = int.Parse(curLineData2);
									//填写的这个数量只能为大于0
									if(intValue <= 0){
										isHaveErrResult = true;
										addResultInfo (tableName,dataStrArrayNum[j], mStrID, "关卡表中填写的扫荡奖励物品数量必须填大于0的数！错误数据：" + curLineData2);
									}
								}catch{										
									isHaveErrResult = true;
									addResultInfo (tableName,dataStrArrayNum[j], mStrID, "关卡表中填写的扫荡奖励物品数量必须填有意义的数字！错误数据：" + curLineData2);										
								}
							}
						}else{
							// With no id, the count may not be positive; zero or a negative number
							// passes. A count that does not parse, empty text included, is
							// reported with the same "only 0" message.
							try{											
								intValue = int.Parse(curLineData2);
								//填写的这个数量只能为0
								if(intValue > 0){
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum[j], mStrID, "关卡表中填写的扫荡奖励物品数量只能填0！错误数据：" + curLineData2);
								}
							}catch{										
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum[j], mStrID, "关卡表中填写的扫荡奖励物品数量只能填0！错误数据：" + curLineData2);										
							}
						}
					}					
				}
			}
		} else if (tableName == "technology") {
			// technology: requireBuilding ids must be building keys, updateSpend must be pairs,
			// and equip must be item,count pairs with a valid item and a positive count.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				// Comma list checked against building keys, stopping at the first missing id.
				dataTitle = "requireBuilding";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split (',');
					for (int i = 0; i < temp.Length; i++) {
						//验证只需要判断数量了，同时也在满足条件时，直接退出循环
						if (checkConsistInTable (temp [i], getTabelArrayData ("building")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "科技升级需求的建筑id不存在！错误id：" + temp [i]);
							break;
						}
					}
				}

				//检查科技升级花费
				{
					// Same pair-shape rule as building.updateSpend; every malformed part is
					// reported.
					dataTitle = "updateSpend";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {							
							string[] temp2 = temp [i].Split (',');
							if (temp2.Length != 2) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "科技升级花费数据格式错误");
							}
						}
					}
				}

				//equip
				{
					// Unlike updateSpend, this stops at the first problem of any kind, so one row
					// reports at most one equip error. For example, "E1,2&I5,0" checks E1, then
					// reports I5's zero count if I5 exists.
					dataTitle = "equip";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					//如果为空，代表之后的内容也是空的
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {
							// A part must split into exactly two pieces: the item id and its
							// count.
							temp2 = temp [i].Split (',');
							//如果数组长度不等于2，说明数据格式就很奇怪了
							if (temp2.Length == 2) {
								if (checkItemID (temp2 [0].ToString ())) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle, mStrID, "科技升级所需物品id不存在，错误id：" + temp2 [0]);
									break;
								} else {
									try {
										intValue = int.Parse (temp2 [1].ToString ());
										if (intValue <= 0) {
											isHaveErrResult = true;
											addResultInfo (tableName, dataTitle, mStrID, "科技升级所需物品数量必须大于0，错误数据：" + temp2 [1]);
											break;
										}
									} catch {
										isHaveErrResult = true;
										addResultInfo (tableName, dataTitle, mStrID, "科技升级所需物品数量必须填有意义的数字，错误数据：" + temp2 [1]);
										break;
									}
								}
							} else {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "科技升级所需物品数据格式错误");
								break;
							}
						}
					}
				}
			}
		} else if (tableName == "train") {
			// train: the hero column must be a hero row key when set, and completeId is checked
			// according to its first letter.
			JsonData tableData = getTabelArrayData (tableName);
			foreach (string mStrID in tableData.Keys) {
				//检查英雄id
				{
					// The reverse link of hero's own check: hero requires a train row for each
					// hero, and this requires each named hero to exist.
					dataTitle = "hero";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData.ToString (), getTabelArrayData ("hero")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "英雄成就表填写的英雄id不存在，错误id：" + curLineData);
						} 
					}
				}

				//检查任务id或者物品id
				{
					dataTitle = "completeId";
					dataTitle2 = "completeValue";
					// completeValue is read up front but used only on the item path.
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
					if (isNullData (curLineData) == false) {
						// "S" ids must be stage keys with no count check. "E" or "I" ids must be
						// valid items with a completeValue above 0. Any other prefix is not
						// checked.
						if (curLineData.StartsWith ("S")) {
							//关卡任务的id
							if (checkConsistInTable (curLineData, getTabelArrayData ("stage")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "英雄成就填写的任务id不存在，错误id：" + curLineData);
							}
						} else if (curLineData.StartsWith ("E") || curLineData.StartsWith ("I")) {
							//是物品
							if (checkItemID (curLineData.ToString ())) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "英雄成就填写的物品id不存在，错误id：" + curLineData);
							} else {
								try {
									intValue = int.Parse (curLineData2);
									if (intValue <= 0) {
										isHaveErrResult = true;
										addResultInfo (tableName, dataTitle2, mStrID, "英雄成就填写的物品数量必须大于0，错误数据：" + curLineData2);
									}
								} catch {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle2, mStrID, "英雄成就填写的物品数量必须填有意义的数字，错误数据：" + curLineData2);
								}
							}
						}
					}
				}
			}

		} else if (tableName == "trialData") {
			// trialData: formation, taskId and stageBuff1/2 are '&' lists checked against
			// formation, trialTaskData and buff, and stage is a required single stage id.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查formation字段填写的值
				{
					// Checking stops at the first missing formation id per row.
					dataTitle = "formation";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {
							//验证只需要判断数量了，同时也在满足条件时，直接退出循环
							if (checkConsistInTable (temp [i], getTabelArrayData ("formation")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "试炼数据阵容id不存在，错误id：" + temp [i]);
								break;
							}
						}
					}
				}
				//检查taskId字段填写的值
				{
					// Task ids must be row keys of trialTaskData; checking stops at the first
					// missing one.
					dataTitle = "taskId";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						temp = curLineData.Split ('&');
						for (int i = 0; i < temp.Length; i++) {
							//验证只需要判断数量了，同时也在满足条件时，直接退出循环
							if (checkConsistInTable (temp [i], getTabelArrayData ("trialTaskData")) == false) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "试炼数据填写的试炼任务id不存在，错误id：" + temp [i]);
								break;
							}
						}
					}
				}

				//检查stageBuff字段填写的值
				{
					// Both buff columns use the same rule: each '&' id must be a buff key, with a
					// break at the first miss per column.
					string[] dataStrArray = new string[] {
						"stageBuff1",
						"stageBuff2",
					};
					for (int j = 0; j < dataStrArray.Length; j++) {
						curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
						if (isNullData (curLineData) == false) {
							temp = curLineData.Split ('&');
							//验证只需要判断数量了，同时也在满足条件时，直接退出循环
							for (int i = 0; i < temp.Length; i++) {
								if (checkConsistInTable (temp [i], baseDataBuff) == false) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArray [j], mStrID, "试炼数据填写的关卡buff不存在，错误id：" + temp [i]);
									break;
								}
							}
						}
					}
				}
					
				//stage
				{
					// Here a blank stage is an error, so every trial row must name a stage.
					dataTitle = "stage";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, getTabelArrayData ("stage")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "试炼数据填写的关卡id不存在，错误id：" + curLineData);
						}
					} else {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "试炼数据必须填写一个关卡id，错误id：" + curLineData);
					}
				}		
			}
		} else if (tableName == "trialTaskData") {
			// trialTaskData: completeType is required and numeric, and type 3 requires a two-sided
			// soldier list. The two reward slots need a valid item and a positive count when their
			// id is set.
			JsonData tableData = getTabelArrayData (tableName);
		
			foreach (string mStrID in tableData.Keys) {	
				//检查完成条件类型和完成条件数值中士兵id
				{
					dataTitle = "completeType";
					dataTitle2 = "completeValue";
					// A blank completeType is reported. A non-numeric one, or any exception raised
					// inside the type-3 checks below, is reported through the catch as "must be
					// numeric".
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData)) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "试炼任务完成条件类型填写一个无意义的值！");
					} else {
						try {
							// Only type 3 gets a value check; any other number passes without
							// looking at completeValue.
							int tCompleteType = int.Parse (curLineData.ToString ());
							//目前只有等于3的时候为竞技场士兵，数量不限，上限为20
							if (tCompleteType == 3) {
								//需要保证可以进行分割																
								curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
								// completeValue for type 3 must hold exactly one '#', dividing two
								// '&' soldier lists. For example, "s1&s2#s3" gives two halves,
								// while "s1&s2" gives one and is reported.
								temp = curLineData2.Split ('#');
								if (temp.Length != 2) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件的士兵id值必须为两套！");
								} else {
									for (int i = 0; i < temp.Length; i++) {
										// Each half is tested on its own, so an empty half is
										// reported.
										if (isNullData (temp [i])) {
											isHaveErrResult = true;
											addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件数值填写了一个无意义的值！");
											break;
										} else {
											//需要检查士兵

											temp2 = temp [i].Split ('&');

											// The first half is checked for country 1 and the
											// second for country 2. checkSoldierCountry accepts
											// country-0 soldiers on either side and reports
											// unknown ids and wrong-side ids separately.
											if (i == 0) {
												//检查光明士兵
												for (int m = 0; m < temp2.Length; m++) {
													int soldierCheck = checkSoldierCountry (temp2 [m], 1);
													if (soldierCheck == 0) {
														isHaveErrResult = true;
														addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件填写的士兵id不存在，错误id：" + temp2 [m]);
													} else if (soldierCheck == 2) {
														isHaveErrResult = true;
														addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件填写的光明士兵id不正确，错误id：" + temp2 [m]);
													}
												}
											} else {
												//检查混沌士兵
												for (int m = 0; m < temp2.Length; m++) {
													int soldierCheck = checkSoldierCountry (temp2 [m], 2);
													if (soldierCheck == 0) {
														isHaveErrResult = true;
														addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件填写的士兵id不存在，错误id：" + temp2 [m]);
													} else if (soldierCheck == 2) {
														isHaveErrResult = true;
														addResultInfo (tableName, dataTitle2, mStrID, "试炼任务完成条件填写的混沌士兵id不正确，错误id：" + temp2 [m]);
													}
												}
											}

										}
									}
								}
							} 
						} catch {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "试炼任务完成条件类型必须填写数值！");
						}
					}								
				}

				//检查奖励物品
				{
					// A blank item id skips the count. Otherwise the id must exist and itemNum1
					// must parse to a value above 0; the second block applies the same rule to
					// itemId2 and itemNum2.
					dataTitle = "itemId1";
					dataTitle2 = "itemNum1";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkItemID (curLineData.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "试炼任务奖励1的物品id不存在，错误id：" + curLineData);
						} else {
							try {
								intValue = int.Parse (curLineData2);
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle2, mStrID, "试炼任务奖励1的物品数量必须大于0，错误数据：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle2, mStrID, "试炼任务奖励1的物品数量必须填有意义的数字，错误数据：" + curLineData2);
							}
						}
					}
				}

				{
					dataTitle = "itemId2";
					dataTitle2 = "itemNum2";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
					if (isNullData (curLineData) == false) {						
						if (checkItemID (curLineData.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "试炼任务奖励2的物品id不存在，错误id：" + curLineData);
						} else {
							try {
								intValue = int.Parse (curLineData2);
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataTitle2, mStrID, "试炼任务奖励2的物品数量必须大于0，错误数据：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle2, mStrID, "试炼任务奖励2的物品数量必须填有意义的数字，错误数据：" + curLineData2);
							}
						}
					} 
				}
			}
		} else if (tableName == "vipAuthority") {
			// vipAuthority: param1 must be a '&' list with one integer per VIP level; the
			// description column is quoted in each message to identify the row.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//param1是否合理
				dataTitle = "param1";//这是一个会写一段的字段
				dataTitle2 = "description";
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
				// Any value isNullData calls blank, "0" included, is reported as empty.
				if (isNullData (curLineData)) {
					isHaveErrResult = true;
					addResultInfo (tableName, dataTitle, mStrID, "VIP权限数值不能为空！权限描述：" + curLineData2);
				} else {
					// The part count must equal vipMaxLevel exactly. For example, with 3 levels
					// "1&2&3" passes, "1&2" is reported as too few and "1&2&3&4" as too many.
					temp = curLineData.Split ('&');
					if (temp.Length > vipMaxLevel) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "VIP权限数值填多了！权限描述：" + curLineData2);
					} else if (temp.Length < vipMaxLevel) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "VIP权限数值填少了！权限描述：" + curLineData2);
					} else {
						// With the count right, each part must be non-empty and parse as an int.
						// The first bad part ends the row; for example, "1&&3" reports the empty
						// middle part.
						for (int i = 0; i < temp.Length; i++) {
							if (temp [i].ToString () == string.Empty) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "VIP权限数值中存在异常数据！异常数值：" + temp [i]);
								break;
							}
							try {
								int intValue = int.Parse (temp [i]);
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataTitle, mStrID, "VIP权限数值中存在异常数据！异常数值：" + temp [i]);
								break;
							}
						}
					}
				}
			}
		} else if (tableName == "welfare") {
			// welfare: four item slots, each with a numbered count column.
			JsonData tableData = getTabelArrayData (tableName);
			//检查福利活动数据，这个比较直观，因为它的道具是规律排列的，所以可以直接检查，前提是检查前4个就可以了
			foreach (string mStrID in tableData.Keys) {							
				//针对道具id和搜索一样的情况检查
				string[] dataStrArray = new string[] {
					"itemId1" ,
					"itemId2" ,
					"itemId3" ,
					"itemId4"
				};
				string[] dataStrArrayNum = new string[] {
					"itemNum1" ,
					"itemNum2" ,
					"itemNum3" ,
					"itemNum4"
				};
				// Only slots with an id are checked: the id must exist and its count must parse to
				// a value above 0. Blank slots are skipped without looking at their count.
				for (int j = 0; j < dataStrArray.Length; j++) {
					dataTitle = dataStrArray [j];
					dataTitle2 = dataStrArrayNum [j];
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					curLineData2 = tableData [mStrID] [dataTitle2].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkItemID (curLineData)) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray[j], mStrID, "福利活动数据表填写的物品id不存在，错误id：" + curLineData);
						} else {
							try{
								intValue = int.Parse(curLineData2);
								//填写的这个数量只能为大于0
								if(intValue <= 0){
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum[j], mStrID, "福利活动数据表填写的物品数量必须大于0，错误数据：" + curLineData2);
								}
							}catch{										
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum[j], mStrID, "福利活动数据表填写的物品数量必须填有意义的数字，错误数据：" + curLineData2);										
							}
						}
					}
				}	
			}
		} else if (tableName == "worldchest") {
			// worldchest: dropGroup is looked up in the drop table, not in dropgroup.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查掉落id
				{
					dataTitle = "dropGroup";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, getTabelArrayData ("drop")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "世界掠夺宝箱掉落填写的掉落组id不存在，错误id：" + curLineData);
						}
					}
				}
			}
		} else if (tableName == "worldformation") {
			// worldformation: heroId must be a monster key when set, soldier slots must keep id
			// and count consistent, and itemId is a '&' list of valid items.
			JsonData tableData = getTabelArrayData (tableName);
			foreach (string mStrID in tableData.Keys) {
				//检查英雄id
				{
					dataTitle = "heroId";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, baseDataMonster) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "填写的英雄id在Monster表中不存在，错误id：" + curLineData);
						}
					}
				}

				//检查士兵的id和数量
				string[] dataStrArray = new string[] {
					"monsterId1" ,
					"monsterId2" ,
					"monsterId3" ,
					"monsterId4"
				};
				string[] dataStrArrayNum = new string[] {
					"num1" ,
					"num2" ,
					"num3" ,
					"num4"
				};
				// Slot j pairs monsterIdN with numN, for N from 1 to 4.
				for (int j = 0; j < dataStrArray.Length; j++) {
					curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
					curLineData2 = tableData [mStrID] [dataStrArrayNum [j]].ToString ();
					// An empty slot may have a zero or negative count but not a positive one, and
					// its count text must parse. A filled slot must be a soldier key with a count
					// above 0.
					if (isNullData (curLineData) == true) {
						try {
							intValue = int.Parse (curLineData2);
							//数量规定为0
							if (intValue > 0) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的士兵数量必须为0，错误数据：" + curLineData2);
							}
						} catch {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的士兵数量必须填一个有意义的数！错误数据：" + curLineData2);
						}
					} else {
						//士兵
						if (checkConsistInTable (curLineData, getTabelArrayData ("soldier"))) {
							//数量不为0
							try {
								intValue = int.Parse (curLineData2);
								//规定为大于0
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的士兵数量必须大于0，错误数据：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的士兵数量必须填一个有意义的数！错误数据：" + curLineData2);
							}
						} else {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [j], mStrID, "填写的士兵id不存在，错误id：" + curLineData);
						}
					}
				}		

				//检查道具列表
				dataTitle = "itemId";
				// Display items only need to exist; checking stops at the first unknown id.
				curLineData = tableData [mStrID] [dataTitle].ToString ();
				if (isNullData (curLineData) == false) {
					temp = curLineData.Split ('&');
					for (int i = 0; i < temp.Length; i++) {
						//对一个玩家展现的道具没必要做规定，只要是有填过的道具，都视为合理的
						if (checkItemID (temp [i].ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "填写的显示道具id不存在，错误id：" + temp [i]);
							break;
						}
					}
				}
			}
		} else if (tableName == "dropgroup") {
			// dropgroup: ten slots, each a triple of item id, count and drop rate.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {	
				//检查物品id和数量
				string[] dataStrArray = new string[] {
					"itemsId1" ,
					"itemsId2" ,
					"itemsId3" ,
					"itemsId4" ,
					"itemsId5" ,
					"itemsId6" ,
					"itemsId7" ,
					"itemsId8" ,
					"itemsId9" ,
					"itemsId10"
				};
				string[] dataStrArrayNum = new string[] {
					"itemsNum1" ,
					"itemsNum2" ,
					"itemsNum3" ,
					"itemsNum4" ,
					"itemsNum5" ,
					"itemsNum6" ,
					"itemsNum7" ,
					"itemsNum8" ,
					"itemsNum9" ,
					"itemsNum10"
				};
				string[] dataStrArrayPer = new string[] {
					"itemsPer1" ,
					"itemsPer2" ,
					"itemsPer3" ,
					"itemsPer4" ,
					"itemsPer5" ,
					"itemsPer6" ,
					"itemsPer7" ,
					"itemsPer8" ,
					"itemsPer9" ,
					"itemsPer10"
				};
				// Index j ties itemsIdN, itemsNumN and itemsPerN together, for N from 1 to 10.
				for (int j = 0; j < dataStrArray.Length; j++) {
					curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
					curLineData2 = tableData [mStrID] [dataStrArrayNum [j]].ToString ();
					curLineData3 = tableData [mStrID] [dataStrArrayPer [j]].ToString ();
					// For an empty slot, both count and rate must be exactly 0. This is stricter
					// than worldformation: a negative value is reported here too.
					if (isNullData (curLineData) == true) {
						try {
							intValue = int.Parse (curLineData2);
							//数量规定为0
							if (intValue != 0) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的道具物品数量必须为0，错误数据：" + curLineData2);
							}
						} catch {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的道具物品数量必须填有意义的数字，错误数据：" + curLineData2);
						}
						try {
							intValue = int.Parse (curLineData3);
							//掉率规定为0
							if (intValue != 0) {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayPer [j], mStrID, "填写的道具掉率必须为0，错误数据：" + curLineData3);
							}
						} catch {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArrayPer [j], mStrID, "填写的道具掉率必须填有意义的数字，错误数据：" + curLineData3);
						}

					} else {
						// A filled slot needs a valid item and both count and rate above 0. Each
						// of the two is reported separately, so one slot can yield two errors.
						if (checkItemID (curLineData.ToString ())) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [j], mStrID, "填写的道具物品id不存在，错误id：" + curLineData);
						} else {
							try {
								intValue = int.Parse (curLineData2);
								//规定必须大于0
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的道具物品数量必须大于0，错误数据：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum [j], mStrID, "填写的道具物品数量必须填有意义的数字，错误数据：" + curLineData2);
							}
							try {
								intValue = int.Parse (curLineData3);
								//规定必须大于0
								if (intValue <= 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayPer [j], mStrID, "填写的道具掉率必须大于0，错误数据：" + curLineData3);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayPer [j], mStrID, "填写的道具掉率必须填有意义的数字，错误数据：" + curLineData3);
							}
						}
					}
						
				}
			}

		} else if (tableName == "drop") {
			// drop: each of groupId1 to groupId10 that is set must be a row key of dropgroup,
			// linking the drop table to the groups checked just before.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查
				string[] dataStrArray = new string[] {
					"groupId1" ,
					"groupId2" ,
					"groupId3" ,
					"groupId4" ,
					"groupId5" ,
					"groupId6" ,
					"groupId7" ,
					"groupId8" ,
					"groupId9" ,
					"groupId10" 
				};
				// Every missing group id is reported; there is no break between slots.
				for (int j = 0; j < dataStrArray.Length; j++) {
					curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
					if (isNullData (curLineData) == false) {
						//如果不是空，那么必须在dropgroup表中可以找到对应id
						if (checkConsistInTable (curLineData, getTabelArrayData ("dropgroup")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [j], mStrID, "填写的掉落组id在dropgroup表中不存在，错误id：" + curLineData);
						}							
					}
				}
			}

		} else if (tableName == "shop") {
			// shop: drop_id_1 to drop_id_6 must each be a drop row key when set.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查掉落id，并且需要在drop表中找到对应的id
				string[] dataStrArray = new string[] {
					"drop_id_1" ,
					"drop_id_2" ,
					"drop_id_3" ,
					"drop_id_4" ,
					"drop_id_5" ,
					"drop_id_6"
				};
				// Each bad slot is reported separately.
				for (int j = 0; j < dataStrArray.Length; j++) {
					curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
					if (isNullData (curLineData) == false) {
						if (checkConsistInTable (curLineData, getTabelArrayData ("drop")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray [j], mStrID, "填写的掉落id在drop表中不存在，错误id：" + curLineData);
						}
					}
				}
			}
		} else if (tableName == "formation") {
			// formation: five unit slots; "S" ids are soldiers, "M" ids are monsters, and counts
			// must fit each case.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查士兵的id和数量
				string[] dataStrArray = new string[] {
					"monsterId1" ,
					"monsterId2" ,
					"monsterId3" ,
					"monsterId4" ,
					"monsterId5"
				};
				string[] dataStrArrayNum = new string[] {
					"num1" ,
					"num2" ,
					"num3" ,
					"num4" ,
					"num5"
				};
				// Slot j pairs monsterIdN with numN, for N from 1 to 5.
				for (int j = 0; j < dataStrArray.Length; j++) {
					curLineData = tableData [mStrID] [dataStrArray [j]].ToString ();
					curLineData2 = tableData [mStrID] [dataStrArrayNum[j]].ToString ();
					// An empty slot's count is only parsed when isNullData calls it filled, so an
					// empty count text passes here, unlike in worldformation. A filled count must
					// not be positive.
					if (isNullData (curLineData) == true) {
						if (isNullData (curLineData2) == false) {
							try {
								intValue = int.Parse (curLineData2);
								//这里的数量规定为0
								if (intValue > 0) {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的单位数量必须为0，错误数据：" + curLineData2);
								}
							} catch {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的单位数量必须填一个有意义的数！错误数据：" + curLineData2);
							}
						}
					} else {						
						// The first letter picks the lookup: "S" looks in soldier and "M" in
						// baseDataMonster, and both need a count above 0. Any other first letter
						// is reported as a meaningless unit id.
						if (curLineData.StartsWith ("S")) {
							//士兵
							if (checkConsistInTable (curLineData, getTabelArrayData ("soldier"))) {
								//数量不为0
								try {
									intValue = int.Parse (curLineData2);
									//规定为大于0
									if (intValue <= 0) {
										isHaveErrResult = true;
										addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的士兵数量必须大于0，错误数据：" + curLineData2);
									}
								} catch {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的士兵数量必须填一个有意义的数！错误数据：" + curLineData2);
								}
							} else {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArray[j], mStrID, "填写的士兵id不存在，错误id：" + curLineData);
							}
						} else if (curLineData.StartsWith ("M")) {
							//英雄
							if (checkConsistInTable (curLineData, baseDataMonster)) {
								//数量不为0
								try {
									intValue = int.Parse (curLineData2);
									//规定必须大于0
									if (intValue <= 0) {
										isHaveErrResult = true;
										addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的英雄数量必须大于0，错误数据：" + curLineData2);
									}
								} catch {
									isHaveErrResult = true;
									addResultInfo (tableName, dataStrArrayNum[j], mStrID, "填写的英雄数量必须填一个有意义的数！错误数据：" + curLineData2);
								}
							} else {
								isHaveErrResult = true;
								addResultInfo (tableName, dataStrArray[j], mStrID, "填写的英雄id在Monster表中不存在，错误id：" + curLineData);
							}
						} else {
							isHaveErrResult = true;
							addResultInfo (tableName, dataStrArray[j], mStrID, "填写了一个无意义的单位id，错误id：" + curLineData);
						}
					}
				}					
			}
		} else if (tableName == "shoprefresh") {
			// shoprefresh: imageName is required and needs talk data when it starts with hero, war
			// or npc.
			JsonData tableData = getTabelArrayData (tableName);

			foreach (string mStrID in tableData.Keys) {
				//检查 模型id
				{
					// For a name with any other prefix, only the blank check applies, because
					// checkModelNeedTalkData lets such names pass.
					dataTitle = "imageName";
					curLineData = tableData [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == true) {
						isHaveErrResult = true;
						addResultInfo (tableName, dataTitle, mStrID, "必须填写一个模型名称！");
					} else {
						if(checkModelNeedTalkData(curLineData) == true){
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "该商店NPC的模型对话数据不存在！模型名：" + curLineData);
						}
					}
				}


			}
		} else if (tableName == "monster") {
			//这张表的数据早就已经获取好了
			foreach (string mStrID in baseDataMonster.Keys) {
				//检查掉落id
				{
					// Reads baseDataMonster directly, since this table was loaded in Awake.
					// dropitems must be a drop row key when set.
					dataTitle = "dropitems";
					curLineData = baseDataMonster [mStrID] [dataTitle].ToString ();
					if (isNullData (curLineData) == false) {
						//如果不是空，那么必须在drop表中可以找到对应id
						if (checkConsistInTable (curLineData, getTabelArrayData ("drop")) == false) {
							isHaveErrResult = true;
							addResultInfo (tableName, dataTitle, mStrID, "monster表填写的掉落id不存在，错误id：" + curLineData);
						}							
					}
				}
			}
		}
		} catch (System.Exception e) {
			// One exception ends the current table; rows after the failing one are not checked.
			// The message names the table, the last value of dataTitle and the exception text.
			// Several branches read through dataStrArray without setting dataTitle, so the named
			// column can be left over from an earlier step.
			isHaveErrResult = true;
			addLogicErrInfo ("检查" + tableName + "表", "数据异常，字段：" + dataTitle + "，" + e.Message);
		}


		//此时就可以结束检测了
		if (checkDataArrayPointNum >= (myTableNameArray.Length - 1)) {//-1是因为index是从0开始的
			checkToolState = 1;
		} else {
			//增加数据检查的表下标索引
			checkDataArrayPointNum++;
			isCanCheckNextTable = true;//重新解锁，进行下一张表的检查工作
		}
	}
	#endregion 数据表检查部分代码
}
