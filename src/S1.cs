/*
 * Copies the bundles and config files shipped in streaming assets into the persistent data folder,
 * then opens scene S2. Awake sets up constants and fits the loading screen to a 1136x640
 * reference. Start runs unZip, which compares the packaged GameConfig version with the copy
 * already in the persistent folder. If they match, it goes straight to S2. Otherwise unZipPackage
 * clears the folder and starts one copyFileToLocal coroutine per file, and the last copy to finish
 * saves the version and moves on.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Engine;
using System.Collections.Generic;
using Configs;

/// <summary>
/// 首包逻辑
/// </summary>
public class S1 : MonoBehaviour
{
    /// <summary>
    /// 解压进度条
    /// </summary>
    private UISlider slider;
    /// <summary>
    /// 进度条文本
    /// </summary>
    private UILabel numLabel;
    /// <summary>
    /// 提示文本
    /// </summary>
    private UILabel text;
    /// <summary>
    /// 配置数据
    /// </summary>
    private GameConfig packageConfig;
    /// <summary>
    /// 需要解压文件列表
    /// </summary>
    private List<string> streamingRes = new List<string>();
    /// <summary>
    /// 计数器
    /// </summary>
    private int curIndex;
    /// <summary>
    /// 是否有文件解压失败
    /// </summary>
    private bool isCopyFailed;
    void Awake()
    {
        //初始化常量
        Cons.InitGameConst();
        initScene();

    }
    void Start()
    {
        StartCoroutine(unZip());
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayOPMovie()
    {
        int curVersion = PlayerPrefs.GetInt(Cons.FIRST_LAUNCH_KEY, 0);
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    private void initScene()
    {
        GameObject s1UI = GameObject.Find("S1UI");
        Transform bgTran = s1UI.transform.FindChild("Login_Loading/bg");
        Transform bgBarTran = s1UI.transform.FindChild("Login_Loading/bg_bar");
        UIPanel panel = s1UI.GetComponent<UIPanel>();
        float width = (int)panel.GetViewSize().x;
        float height = (int)panel.GetViewSize().y;
        Dabuger.Dabug.Log("w = " + width + " h = " + height + "   " + width/height );
        // When the view is wider than the 1136:640 reference, height is fixed at 640 and width is
        // scaled, so 1920x1080 gives 1137x640. Otherwise width is fixed at 1136, so 1024x768 gives
        // 1136x852.
        if (width / height > 1136.0f / 640.0f)
        {
            Dabuger.Dabug.Log("111");
            Cons.SCREEN_W = (int)(width * 640 / height);
            Cons.SCREEN_H = 640;
        }
        else
        {
            Dabuger.Dabug.Log("222");
            Cons.SCREEN_W = 1136;
            Cons.SCREEN_H = (int)(height * 1136 / width);
        }
        Dabuger.Dabug.Log("屏幕大小：" + Cons.SCREEN_W + " x " + Cons.SCREEN_H);
        UISprite bgSprite = bgTran.GetComponent<UISprite>();
        bgSprite.width = Cons.SCREEN_W;
        bgSprite.height = Cons.SCREEN_H;
        // Puts the bar's bottom edge at the bottom of the screen; with integer division, H 640 and
        // a bar 40 high give y = -300.
        bgBarTran.localPosition = new Vector3(0, -Cons.SCREEN_H / 2 + bgBarTran.GetComponent<UIWidget>().height / 2, 0);
        slider = s1UI.transform.FindChild("Login_Loading/Slider").GetComponent<UISlider>();
        numLabel = slider.transform.FindChild("num").GetComponent<UILabel>();
        numLabel.text = string.Empty;
        text = slider.transform.FindChild("Label").GetComponent<UILabel>();
        text.text = "正在解压……";
        Transform logoTran = s1UI.transform.FindChild("Login_Loading/Widget3");
        logoTran.localPosition = new Vector3(Cons.SCREEN_W / 2, Cons.SCREEN_H / 2, 0);
    }
    /// <summary>
    /// 解压
    /// </summary>
    /// <returns></returns>
    IEnumerator unZip()
    {
        //加载S1代码下包带来的最新版本号
        packageConfig = new GameConfig();
        yield return StartCoroutine(packageConfig.Load(LoadType.STREAMING));

        // The persistent copy of GameConfig.PATH marks a finished unpack: it is one of the copied
        // files, and it is deleted again when any copy fails.
        string configPath = Path.Combine(Application.persistentDataPath, GameConfig.PATH);
        //有下载目录就比较版本号，相同则判断为没有解压，进行覆盖操作，否则新解压
        if (File.Exists(configPath))
        {
            GameConfig localConfig = new GameConfig();
            yield return StartCoroutine(localConfig.Load(LoadType.TEMP));
            // Equal versions count as already unpacked, so nothing is copied.
            if (packageConfig.svnInfo.version == localConfig.svnInfo.version)
            {
                Dabuger.Dabug.Log("没展包");
                gotoS2();
            }
            else
            {
                Dabuger.Dabug.Log("覆盖");
                StartCoroutine(unZipPackage());
            }
        }
        else
        {
            Dabuger.Dabug.Log("首包");
            StartCoroutine(unZipPackage());
        }
    }

    /// <summary>
    /// 开始解压文件
    /// </summary>
    /// <returns></returns>
    IEnumerator unZipPackage()
    {
        // Empties the whole persistent folder first, so no file from an older package survives.
        IOMgr.ClearDirectory(Application.persistentDataPath);

        //加载S1代码下包带来的最新版本号
        AssetsConfig assetsConfig = new AssetsConfig();
        yield return StartCoroutine(assetsConfig.Load(LoadType.STREAMING));

        //列出所有Bundle资源。将路径记录到streamingRes
        List<AssetsConfig.BundleInfo> bundleInfo = assetsConfig.bundleInfo;
        for (int i = 0; i < bundleInfo.Count; i++)
        {
            // Every file goes into one list of streaming paths; for example, 10 bundles plus the
            // four fixed files give 14 entries.
            string pathName = Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/" + bundleInfo[i].name);
            streamingRes.Add(pathName);
        }

        //加载其他必要文件,将路径记录到streamingRes
        streamingRes.Add(Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/FileSize.txt"));
        streamingRes.Add(Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/" + AssetsConfig.PATH));
        streamingRes.Add(Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/" + GameConfig.PATH));
        streamingRes.Add(Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/ulua_lua"));
        // curIndex is still 0 here on a first unpack, so the bar starts empty.
        slider.value = (float)curIndex / (float)streamingRes.Count;
        slider.gameObject.SetActive(true);
        //读取路径并解压到路径。
        for (int i = 0; i < streamingRes.Count; i++)
        {
            // Copies are not awaited. A new one starts every 0.06 s and they may finish in any
            // order; 14 files are all started within 0.78 s.
            StartCoroutine(copyFileToLocal(streamingRes[i]));
            yield return new WaitForSeconds(0.06f);
        }
    }
    /// <summary>
    /// 解压文件到目录
    /// </summary>
    /// <returns></returns>
    public IEnumerator copyFileToLocal(string path)
    {
        using (WWW www = new WWW(path))
        {
            yield return www;
            if (www.isDone)
            {
                byte[] bt = www.bytes;
                string name = Path.GetFileName(path);
                // Only the file name is kept, so every file lands directly in the persistent
                // folder.
                string targetpath = Application.persistentDataPath + "/" + name;
                if (www.error != null)
                {
                    // A file that failed to load is not written; the unpack is then not finished.
                    Dabuger.Dabug.LogError("解压失败：" + path + " " + www.error);
                    isCopyFailed = true;
                }
                else
                {
                    IOMgr.CreateFile(targetpath, bt, FileMode.Create);
                }
                bt = null;//释放内存。
                // Counts finished loads. The one that brings the count to the list size, whichever
                // finishes last, saves the version and moves to S2, or, after a failed load,
                // removes the unpacked GameConfig.xml so the next launch copies the package again.
                curIndex += 1;
                Dabuger.Dabug.Log("已解压：" + curIndex + ":" + path);

                // Example: the 7th finished copy of 14 sets the bar to 0.5 and the text to 50%.
                float numPercent = (float)curIndex / (float)streamingRes.Count;
                numLabel.text = numPercent.ToString("0%");
                slider.value = numPercent;
                if (curIndex >= streamingRes.Count)
                {
                    if (isCopyFailed)
                    {
                        IOMgr.DeleteFile(Application.persistentDataPath + "/" + GameConfig.PATH);
                        // After a failure, the coroutine ends here without changing scene.
                        yield break;
                    }
                    Dabuger.Dabug.Log("展包结束");
                    UserConfig userConfig = new UserConfig();
                    // packageConfig's version is saved only after every file is written.
                    userConfig.svnInfo.version = packageConfig.svnInfo.version;//记住当前最后一个解压文件的版本，以后可以根据版本判断是否要从S1下载重新解压。
                    userConfig.Save();
                    gotoS2();
                }
            }
        }
    }
    /// <summary>
    /// 跳转到S2
    /// </summary>
    private void gotoS2()
    {
        Dabuger.Dabug.Log("切换到S2");
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("S2");
    }
}
