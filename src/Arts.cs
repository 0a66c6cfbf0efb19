/*
 * Runs the startup scene flow: S2 loads the user and game configs, sends the local version to the
 * server and acts on the reply. The reply holds either a store link for a forced update, an empty
 * file list, or a list of files to delete or to download into the persistent data folder. Before
 * any download a size list is fetched, so progress can be shown in megabytes, and the stored
 * version is only advanced after a download run with no failure. Every path that carries on ends
 * by opening a fixed set of bundles and loading scene S3. The S3 component there starts the Lua
 * controller, the SDK helpers and push notifications.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using Engine;
using LitJson;

/// <summary>
/// Awake collects the UI references that Start, the reply handler and the download coroutines
/// update later.
/// </summary>
public class S2 : MonoBehaviour
{
    /// <summary>
    /// Filled by loadConfigs; sendVersion and onVersionAnswer read both, so they must be loaded
    /// before the version request goes out.
    /// </summary>
    Configs.UserConfig userConf;
    Configs.GameConfig gameConf;

    /// <summary>
    /// Taken in Start from the NetHttp component on the DontDestroy object.
    /// </summary>
    public static NetHttp manHttp;
    /// <summary>
    /// Set from the server reply; an empty value means no forced update is needed. Being static, it
    /// keeps its value across scene loads.
    /// </summary>
    public static string forceHttpUrl = string.Empty;

    public UnityEngine.Transform nodeForcePanel;
    public UIButton btnForce;

    UISlider slider;
    UILabel numLabel;
    UILabel text;

    int curIndex;
    /// <summary>
    /// Byte counts: curFileSize grows as entries are handled and allFileSize is the total of all
    /// non-delete entries.
    /// </summary>
    int curFileSize;
    int allFileSize;
    /// <summary>
    /// Set by either download coroutine and never cleared in this class, so one failure holds for
    /// the rest of the run.
    /// </summary>
    bool isDownloadFailed;

    /// <summary>
    /// Opened in this order by prepareS3, and its count is the denominator of that progress bar.
    /// </summary>
    List<string> openBundleList = new List<string>();

    /// <summary>
    /// Sizes from the server's FileSize.txt, keyed by bare file name. DownloadListRes looks up
    /// every non-delete file here, so a listed file missing from it throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, RemoteFileSizeInfo> server_revisions = new Dictionary<string, RemoteFileSizeInfo>();

    /// <summary>
    /// One entry of the reply's files array: a server path and an action. An action of D, in any
    /// case, means delete and anything else means download.
    /// </summary>
    private class UpdataFileBean
    {
        public string name;
        public string act;

        public UpdataFileBean(string name, string act)
        {
            this.name = name;
            this.act = act;
        }
    }

    class RemoteFileSizeInfo
    {
        public string name;
        public int size;

        public RemoteFileSizeInfo(string name, int size)
        {
            this.name = name;
            this.size = size;
        }
    }

    /// <summary>
    /// initScene must run here, before Start, because the reply handler and coroutines use the
    /// slider and labels it looks up.
    /// </summary>
    void Awake()
    {
        initScene();
        initOpenBundleList();
    }

    /// <summary>
    /// Configs must finish loading before sendVersion, which reads both of them and relies on the
    /// URLs set from the game config.
    /// </summary>
    IEnumerator Start()
    {
        manHttp = DontDestroy.Instance.GetComponent<NetHttp>();

        yield return StartCoroutine(loadConfigs());

        sendVersion();
    }

    void Update()
    {

    }

    /// <summary>
    /// Widgets are found by fixed hierarchy paths under the S2UI object; a missing path makes
    /// FindChild return null and the next call on it throw.
    /// </summary>
    void initScene()
    {
        GameObject ui = GameObject.Find("S2UI");

        Transform bg = ui.transform.FindChild("Login_Update/bg");
        nodeForcePanel = ui.transform.FindChild("Login_Update/store_widget");
        btnForce = ui.transform.FindChild("Login_Update/store_widget/denglu").GetComponent<UIButton>();
        nodeForcePanel.gameObject.SetActive(false);

        UISprite sp = bg.GetComponent<UISprite>();
        sp.width = Cons.SCREEN_W;
        sp.height = Cons.SCREEN_H;

        Transform spTran = ui.transform.FindChild("Login_Update/bg_bar");
        // Pins the bar to the bottom edge: with a screen height of 720 and a bar 40 high, y = -360
        // + 20 = -340.
        spTran.localPosition = new Vector3(0, -Cons.SCREEN_H / 2 + spTran.GetComponent<UIWidget>().height / 2);

        slider = ui.transform.FindChild("Login_Update/Slider").GetComponent<UISlider>();
        numLabel = ui.transform.FindChild("Login_Update/num").GetComponent<UILabel>();
        numLabel.text = string.Empty;

        text = ui.transform.FindChild("Login_Update/Label").GetComponent<UILabel>();
        text.text = "加载中……";

        // Hidden until prepareS3 or DownloadListRes has a progress figure to show.
        slider.gameObject.SetActive(false);

        Transform iconTran = ui.transform.FindChild("Login_Update/Widget3");
        // Puts the icon at half the screen size on both axes, the top-right corner when the parent
        // origin is the screen centre, as the bar placement above assumes.
        iconTran.localPosition = new Vector3(Cons.SCREEN_W / 2, Cons.SCREEN_H / 2);
    }

    void initOpenBundleList()
    {
        openBundleList.Add("designdatas");
        openBundleList.Add("luascripts");
        openBundleList.Add("ulua_lua");
        openBundleList.Add("arts_commonres");
        openBundleList.Add("arts_uiroot");
        openBundleList.Add("arts_loadingresd");
        openBundleList.Add("arts_loadingress");
        openBundleList.Add("audio_music");
        openBundleList.Add("audio_outsound");
        openBundleList.Add("arts_skybox");
        openBundleList.Add("arts_battleres_effs");
        openBundleList.Add("arts_uieffs");
        openBundleList.Add("arts_loginres");
    }

    /// <summary>
    /// initDep has to finish before initAllDep runs. All names below are registered as common
    /// bundles, but only those in openBundleList are opened here, one at a time, before S3 loads;
    /// the last three are registered without being opened.
    /// </summary>
    IEnumerator prepareS3()
    {
        yield return StartCoroutine(AssetLoader.Instance.initDep());

        AssetLoader.Instance.initAllDep();

        AssetLoader.Instance.AddCommonBundle("designdatas");
        AssetLoader.Instance.AddCommonBundle("luascripts");
        AssetLoader.Instance.AddCommonBundle("ulua_lua");
        AssetLoader.Instance.AddCommonBundle("arts_commonres");
        AssetLoader.Instance.AddCommonBundle("arts_uiroot");
        AssetLoader.Instance.AddCommonBundle("arts_loadingresd");
        AssetLoader.Instance.AddCommonBundle("arts_loadingress");
        AssetLoader.Instance.AddCommonBundle("audio_music");
        AssetLoader.Instance.AddCommonBundle("audio_outsound");
        AssetLoader.Instance.AddCommonBundle("arts_skybox");
        AssetLoader.Instance.AddCommonBundle("arts_battleres_effs");
        AssetLoader.Instance.AddCommonBundle("arts_uieffs");
        AssetLoader.Instance.AddCommonBundle("arts_loginres");
        AssetLoader.Instance.AddCommonBundle("arts_uipanels_prefabs_ui_newhand");
        AssetLoader.Instance.AddCommonBundle("arts_uipanels_prefabs_ui_city");
        AssetLoader.Instance.AddCommonBundle("arts_uipanels_prefabs_ui_chat");

        text.text = "加载中……";
        numLabel.text = "0%";
        numLabel.gameObject.SetActive(true);
        slider.value = 0;
        slider.gameObject.SetActive(true);

        for (int i = 0; i < openBundleList.Count; i++)
        {
            string bundleName = openBundleList[i];

            yield return StartCoroutine(AssetLoader.Instance.OpenBundle(bundleName));

            // With 13 bundles the ratio after the first is 1/13 ≈ 0.077, which the #% format shows
            // as 8%.
            numLabel.text = ((float)(i + 1) / openBundleList.Count).ToString("#%");
            slider.value = ((float)(i + 1) / openBundleList.Count);
        }

        slider.value = 1f;

        // Not awaited: prepareS3 finishes here while gotoS3 runs on as its own coroutine.
        StartCoroutine(gotoS3());
    }

    IEnumerator gotoS3()
    {
        Dabuger.Dabug.Log("time2 = " + Time.time);
        AsyncOperation S3LevelAO = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("S3");
        yield return S3LevelAO;
    }

    /// <summary>
    /// The user config loads first, then the game config with LoadType.TEMP. The game config then
    /// sets the HTTP URLs and the Lua config.
    /// </summary>
    IEnumerator loadConfigs()
    {
        userConf = new Configs.UserConfig();
        yield return StartCoroutine(userConf.Load());

        gameConf = new Configs.GameConfig();

        yield return StartCoroutine(gameConf.Load(LoadType.TEMP));

        NetHttp.Instance.setURLS(gameConf);

        LuaConfigInfo.setLuaConfig(gameConf);
    }

    void sendVersion()
    {
        SvnObj sendObj = new SvnObj();
        Debug.Log(userConf.svnInfo.version);
        // int.Parse throws FormatException if the stored version is not a whole number.
        sendObj.version = int.Parse(userConf.svnInfo.version);
        sendObj.channelType = gameConf.channelInfo.channel.ToString();
        sendObj.deviceMode = Cons.platform;

        // The reply arrives asynchronously in onVersionAnswer.
        NetHttp.Instance.doDoorHttpConn(1001, JsonMapper.ToJson(sendObj), null, onVersionAnswer);
    }

    void onVersionAnswer(UnityEngine.Object o, string response)
    {
        JsonData jsonObj = JsonMapper.ToObject(response);

        forceHttpUrl = jsonObj["forceUpdataHttp"].ToString();
        // isDebug is read only for channel 1.
        if (gameConf.channelInfo.channel == "1")
        {
            Cons.isSendDebugToDoor = int.Parse( jsonObj["isDebug"].ToString());
        }

        // An empty forced-update link lets the game carry on. Otherwise the store panel is shown
        // and nothing else proceeds from this reply.
        if (forceHttpUrl == string.Empty)
        {
            List<UpdataFileBean> curDownloadList = new List<UpdataFileBean>();
            JsonData filesObj = jsonObj["files"];

            if (filesObj.Count == 0)
            {
                //没有更新
                Dabuger.Dabug.Log("本次无更新！");
                StartCoroutine(prepareS3());
                return;
            }
            else
            {
                for (int i = 0; i < filesObj.Count; i++)
                {
                    JsonData indexObj = filesObj[i];
                    Dabuger.Dabug.Log("downloadFile:" + indexObj.ToJson());
                    UpdataFileBean ufb = new UpdataFileBean(indexObj["file"].ToString(), indexObj["action"].ToString());

                    curDownloadList.Add(ufb);
                }
                // With downloading switched off in Cons, the file list is dropped and the game
                // goes straight to opening bundles, and the new version is not saved.
                if (!Cons.isDownLoad)
                {
                    curDownloadList.Clear();
                    StartCoroutine(prepareS3());
                }
                else
                {
                    StartCoroutine(DownloadListRes(curDownloadList, jsonObj["version"].ToString()));
                }
            }
        }
        else
        {
            nodeForcePanel.gameObject.SetActive(true);
            // Every call adds one more handler to the button; this runs once per version reply.
            EventDelegate.Add(btnForce.onClick, () =>
            {
                forceUpdateGame();
            });
        }

    }

    void forceUpdateGame()
    {
        Application.OpenURL(forceHttpUrl);
    }

    /// <summary>
    /// Fetches the size list, totals the bytes of the non-delete entries, then handles each entry
    /// in list order. Example: downloads of 1048576 and 524288 bytes total 1.50M; after the first
    /// the label reads 1.00M / 1.50M and the slider 0.667.
    /// </summary>
    IEnumerator DownloadListRes(List<UpdataFileBean> list, string newVersion)
    {
        yield return StartCoroutine(downloadFileInfo());
        if (isDownloadFailed)
        {
            // Without the size list the update is skipped, as when downloads are off; the version
            // stays, so the next launch asks for these files again.
            StartCoroutine(prepareS3());
            yield break;
        }

        allFileSize = 0;
        for (int i = 0; i < list.Count; i++)
        {
            UpdataFileBean ufb = list[i];
            string fileName = ufb.name;
            string actStr = ufb.act;
            if (actStr.ToUpper() != "D")
            {
                // Deletes add nothing to the total. A list of only deletes leaves allFileSize at
                // 0, which the slider lines below turn into a full bar.
                allFileSize += server_revisions[Path.GetFileName(fileName)].size;
            }
        }

        curIndex = 0;
        numLabel.text = curFileSize.ToString() + "/" + allFileSize.ToString();
        slider.value = allFileSize > 0 ? (float)curFileSize / (float)allFileSize : 1f;
        slider.gameObject.SetActive(true);

        for (int i = 0; i < list.Count; i++)
        {
            UpdataFileBean ufb = list[i];
            string fileName = ufb.name;
            string actStr = ufb.act;
            if (actStr.ToUpper() == "D")
            {
                //执行 Delete 操作
                Dabuger.Dabug.Log("Delete :" + fileName);
                // Only the last path segment is kept, so the target sits directly in the data
                // folder; the check below still guards the path.
                string deletePath = Application.persistentDataPath + "/" + Path.GetFileName(fileName);
                if (isInsideFolder(Application.persistentDataPath, deletePath))
                {
                    IOMgr.DeleteFile(deletePath);
                }
                else
                {
                    Dabuger.Dabug.LogError("Delete " + fileName + " skipped: path is outside the data folder");
                }
            }else
            {
                // The size is added even when this download failed or was skipped, so the bar
                // still reaches the total.
                yield return StartCoroutine(downloadRes(fileName));
                curFileSize += server_revisions[Path.GetFileName(fileName)].size;
            }
            curIndex++;
            // Bytes are shown in megabytes: 1572864 bytes becomes 1.50M.
            numLabel.text = ((float)curFileSize / 1024 / 1024).ToString("0.00M") + " / " + ((float)allFileSize / 1024 / 1024).ToString("0.00M");
            slider.value = allFileSize > 0 ? (float)curFileSize / (float)allFileSize : 1f;
            Dabuger.Dabug.Log("curFileSize = " + curFileSize + ", allFileSize = " + allFileSize);
        }

        Dabuger.Dabug.Log("更新全部完成 共更新 " + list.Count + " 个文件。");
        Dabuger.Dabug.Log("curFileSize = " + curFileSize + ", allFileSize = " + allFileSize);

        // A file that failed to download keeps the old version, so the next launch fetches it again.
        if (!isDownloadFailed)
        {
            userConf.svnInfo.version = newVersion;
            userConf.Save();
        }

        // prepareS3 shows the slider again with its own percentage.
        slider.gameObject.SetActive(false);

        StartCoroutine(prepareS3());
    }

    /// <summary>
    /// Appending a separator to the root stops a sibling such as /data/app2 from passing as inside
    /// /data/app. Both paths are resolved with GetFullPath and compared ordinally, so case
    /// differences count.
    /// </summary>
    private static bool isInsideFolder(string baseDir, string path)
    {
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    IEnumerator downloadFileInfo()
    {
       
        // The size list sits under the platform folder of the update URL, and a copy is also
        // written to the data folder.
        string fileUrl = NetHttp.HTTP_UPDATE_URL + Cons.platform + "/FileSize.txt";

        Dabuger.Dabug.Log("fileUrl == " + fileUrl);

        using (WWW www = new WWW(fileUrl))
        {
            yield return www;

            if (www.error != null)
            {
                Dabuger.Dabug.LogError("Download " + fileUrl + " failure!!! error:" + www.error);
                // DownloadListRes checks this flag as soon as this coroutine finishes.
                isDownloadFailed = true;
            }
            else
            {
                string name = "FileSize.txt";
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), www.bytes);
                Dabuger.Dabug.Log("Download [ FileSize ] Success!");
                Dabuger.Dabug.Log("FileSizeInfo:" + www.text);
                ParseServerRevisions(www.text);
            }
        }
    }

    /// <summary>
    /// Reads records of three lines each: a path cut to its file name, a line that is skipped, and
    /// a size. Example: a/b.unity3d, x, 2048 gives key b.unity3d with size 2048. A size that fails
    /// to parse becomes 0, and a repeated name makes Dictionary.Add throw ArgumentException.
    /// </summary>
    void ParseServerRevisions(string text)
    {
        StringReader reader = new StringReader(text);
        int countFiles = 0;
        // Peek returns -1 at the end of the text, which ends the loop.
        while (reader.Peek() > 0)
        {
            string name = reader.ReadLine();
            name = Path.GetFileName(name);//取文件名
            reader.ReadLine();
            int size = 0;
            int.TryParse(reader.ReadLine(), out size);

            server_revisions.Add(name, new RemoteFileSizeInfo(name, size));
            countFiles++;
            Dabuger.Dabug.Log(countFiles + ":name:" + name + ",len:" + size);
        }
    }

    IEnumerator downloadRes(string fileName)
    {
        // Paths from the reply are appended to the update URL as given, but the file is saved flat
        // in the data folder under its file name.
        string url = NetHttp.HTTP_UPDATE_URL + fileName;
        Dabuger.Dabug.Log("dlFileName:" + url);

        // Names ending in txt are never downloaded here; the caller still counts their size.
        if (url.EndsWith("txt"))
        {
            yield break;
        }

        using (WWW www = new WWW(url))
        {
            yield return www;

            if (www.error != null)
            {
                Dabuger.Dabug.LogError("Download " + url + " failure!!! Info:" + www.error);
                isDownloadFailed = true;
            }
            else
            {
                string name = Path.GetFileName(fileName);
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), www.bytes);
                Dabuger.Dabug.Log("Download [" + fileName + "] Success!");
            }
        }

    }

    /// <summary>
    /// Serialised by LitJson as the version request body, with the field names as the JSON keys.
    /// </summary>
    class SvnObj
    {
        public int version;
        public string channelType = string.Empty;
        public string deviceMode = string.Empty;
    }
}

/// <summary>
/// Runs in scene S3. It adds and starts the Lua controller on the DontDestroy object, then the SDK
/// managers, then push notifications.
/// </summary>
public class S3 : MonoBehaviour
{
	void Start(){
		Dabuger.Dabug.Log ("add LuaController");
		Dabuger.Dabug.Log (DontDestroy.Instance == null ? "null" : "no null");
		DontDestroy.Instance.AddComponent<Engine.LuaController> ();
		Engine.LuaController.Instance.InitLuaController ();
		Dabuger.Dabug.Log ("add LuaController end");
		SDKManager.Instance.Init ();
		SdkUtils.callLua = null; // the Lua runtime has just been (re)started
		SdkUtils.initSdkUtils ();
		SDKMgr.Instance.Init ();

		JPush.JPushBinding.setDebug (true);
		JPush.JPushBinding.initJPush (this.gameObject.name, string.Empty);
		// The event reaches this object by method name, so renaming addLocalNotification breaks
		// the link.
		JPush.JPushEventManager.instance.addEventListener (JPush.CustomEventObj.EVENT_ADD_LOCAL_NOTIFICATION, this.gameObject, "addLocalNotification");
	}

	void addLocalNotification(JPush.CustomEventObj evt){
		Dabuger.Dabug.Log ("addLocalNotification " + evt.type);
	}

	void Update(){
	}
}
