/*
 * Maps asset paths to AssetBundles through an AssetsConfig manifest, opens bundles with their
 * dependencies, loads and caches assets, and releases bundles by reference count. Awake publishes
 * the component as Instance. initDep must finish before any lookup, and initAllDep must follow it
 * before any GetBundleDep2 call: GetBundleDep2 caches a one-entry list for unknown names, and
 * initAllDep then fails on Dictionary.Add of an existing key. Bundles open either through the
 * OpenBundle coroutines, which count each open, or synchronously from loadAsset through
 * OpenBundleSync. CleanBundle undoes counted opens, and CleanUp, UnloadAll and RealUnloadAll
 * release in bulk, each honoring the common and unload-false sets to a different degree.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using Dabuger;

namespace Engine
{
    /// <summary>
    /// An open bundle plus its number of counted opens; a new entry starts at 1 for the open that
    /// created it.
    /// </summary>
    public class AssetBundleData
    {
        public AssetBundle bundle;
        public int refCount=1;
    }
    /// <summary>
    /// 资源加载器。
    /// 只应当用于加载编辑器模拟/WEB平台的资源包（在AssetsConfig.xml有定义）和独立资源。
    /// CleanUp：释放所有非公共AB包。
    /// UnloadAll:释放所有已加载AB包。
    /// RealUnloadAll:彻底释放所有包。
    /// </summary>
    public class AssetLoader : MonoBehaviour
    {
        public AssetsConfig assetsConfig;
        /// <summary>
        /// Cache keyed by the name passed to loadAsset, without the "Assets/" prefix, so a second
        /// load of the same name returns the same object even after its bundle is freed with
        /// Unload(false).
        /// </summary>
        public Dictionary<string, UnityEngine.Object> openedAssets = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Keys are full asset paths with the "Assets/" prefix, as listed in the manifest; values
        /// are bundle names.
        /// </summary>
        private Dictionary<string, string> assetDic = new Dictionary<string, string>();
        /// <summary>
        /// Direct dependencies, kept only for bundles whose manifest entry lists at least one
        /// DependOn.
        /// </summary>
        private Dictionary<string, List<string>> bundleDepDic = new Dictionary<string, List<string>>();
        /// <summary>
        /// Keyed by bundle name; OpenBundleReal lowercases the name, while OpenBundleSync uses it
        /// as given.
        /// </summary>
        public Dictionary<string, AssetBundleData> openedBundles = new Dictionary<string, AssetBundleData>();
        /// <summary>
        /// Used as sets, and this class checks only their keys. Bundles in commonBundles survive
        /// CleanUp and CleanBundle; bundles in unloadFalseBundles are unloaded with Unload(false),
        /// which leaves objects already loaded from them alive.
        /// </summary>
        public Dictionary<string, bool> commonBundles = new Dictionary<string, bool>();
        public Dictionary<string, bool> unloadFalseBundles = new Dictionary<string, bool>();

        /// <summary>
        /// Transitive closure for each bundle, with the bundle itself first; filled by initAllDep
        /// and on demand by GetBundleDep2.
        /// </summary>
        private Dictionary<string, List<string>> bundleAllDepDic = new Dictionary<string, List<string>>();


        private static AssetLoader instance = null;
        public static AssetLoader Instance { get { return instance; } }

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
        }


        // Update is called once per frame
        void Update()
        {
        }

        public UnityEngine.Object loadResources(string name)
        {
			// Loads from a Resources folder as a GameObject, so an asset of another type at that
			// path gives null.
			return Resources.Load<GameObject> (name);
        }

        public AudioClip loadSoundClip(string name)
        {
            return loadAsset("Audio/Outsound/"+name+".mp3", typeof(AudioClip)) as AudioClip;
        }

        public AudioClip loadMusicClip(string name)
        {
            return loadAsset("Audio/Music/"+name+".mp3", typeof(AudioClip)) as AudioClip;
        }

        public UnityEngine.Object loadAsset(string name)
        {
            return loadAsset(name, typeof(GameObject));
        }

        public UnityEngine.Object loadAssetAtlas(string name)
        {
            var go = loadAsset(name, typeof(GameObject)) as GameObject;
            return go.GetComponent<UIAtlas>();
        }

        public UnityEngine.Object loadAsset(string name, Type assetType)
        {
            // A cached object destroyed with its bundle (Unload(true)) compares equal to null, so it
            // is loaded again from the reopened bundle.
            if (openedAssets.ContainsKey(name) && openedAssets[name] != null)
            {
                // The cache key ignores assetType, so a later call for the same name with another
                // type gets the object that was loaded first.
                return openedAssets[name];
            }
            // Example: "UI/Login.prefab" is cached under that name but looked up in the manifest
            // as "Assets/UI/Login.prefab".
            string fullName = "Assets/" + name;
            string bundleName = getAssetDep(fullName);
            if (bundleName != null)
            {
                // Opens the bundle on this frame if it is not open yet; this path never raises a
                // reference count.
                AssetBundle bundle = OpenBundleSync(bundleName);
                if (bundle != null)
                {
                    UnityEngine.Object obj = bundle.LoadAsset(fullName, assetType);
                    // Replaces a destroyed entry left by an earlier load.
                    openedAssets[name] = obj;
                    return obj;
                }
            }
            return null;
        }


        /// <summary>
        /// Coroutine that reads the manifest with LoadType.TEMP, not RAW, so it comes from the
        /// persistent data path, then rebuilds both lookup tables. A duplicate asset name in the
        /// manifest makes Dictionary.Add throw and ends the coroutine with assetDic half built.
        /// </summary>
        public IEnumerator initDep()
        {
            Dabug.Log("init");
            assetsConfig = new AssetsConfig();
            yield return StartCoroutine(assetsConfig.Load(LoadType.TEMP));
            bundleDepDic.Clear();
            foreach (AssetsConfig.BundleInfo bi in assetsConfig.bundleInfo)
            {
                // Bundles without dependencies get no entry here, so GetBundleDep returns null for
                // them.
                if (bi.depenOnBundles != null && bi.depenOnBundles.Count > 0)
                {
                    bundleDepDic.Add(bi.name, bi.depenOnBundles);
                }
            }
            assetDic.Clear();
            foreach (AssetsConfig.AssetInfo ai in assetsConfig.assetInfo)
            {
                assetDic.Add(ai.name, ai.bundleName);
            }
			Dabug.Log("init end");
        }

        private string getAssetDep(string assetName)
        {
            string output;
            if (assetDic.TryGetValue(assetName, out output))
            {
                return output;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, and null for a bundle that is unknown or has
        /// no dependencies.
        /// </summary>
        public List<string> GetBundleDep(string bundleName)
        {
            List<string> outputList;

            if (bundleDepDic.TryGetValue(bundleName, out outputList))
            {
                return outputList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 加载名称以指定前缀开头的所有包及其依赖
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IEnumerator OpenBundleStartWith(string name)
        {
            // Only the prefix is lowercased, and manifest names are compared as stored. For
            // example "UI" becomes "ui", matches "ui_login" and "ui_main", and each match is
            // opened in turn with its closure.
            name = name.ToLower();

            var bundleInfo = assetsConfig.bundleInfo;
            for (int i = 0; i < bundleInfo.Count; i++)
            {
                if (bundleInfo[i].name.StartsWith(name))
                {
                    yield return StartCoroutine(OpenBundle(bundleInfo[i].name));
                }
            }
        }

        /// <summary>
        /// 获取名称以指定前缀开头的包列表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public List<string> GetBundleListStartWith(string name)
        {
            name = name.ToLower();
            List<string> result = new List<string>();

            var bundleInfo = assetsConfig.bundleInfo;
            for (int i = 0; i < bundleInfo.Count; i++)
            {
                if (bundleInfo[i].name.StartsWith(name))
                {
                    result.Add(bundleInfo[i].name);
                }
            }

            return result;
        }

        /// <summary>
        /// 打开一个包
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IEnumerator OpenBundle(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                yield break;
            }
            // Opens the closure in list order, the requested bundle first and its dependencies
            // after it, and OpenBundleReal counts each of them once.
            List<string> depBundles = GetBundleDep2(name);
            if (depBundles != null)
            {
                foreach (string s in depBundles)
                {
                    yield return StartCoroutine(OpenBundleReal(s));
                }
            }
        }
        public IEnumerator OpenBundleReal(string name)
        {
            // Lowercased before both the lookup and the file path, so "UI_Main" and "ui_main"
            // share one entry and read the file ui_main.
            name = name.ToLower();
            if (openedBundles.ContainsKey(name))
            {
                // Each further open adds one count, and CleanBundleReal must remove that count
                // before the bundle is unloaded.
                openedBundles[name].refCount++;
                yield break;
            }
            string filePath = Path.Combine(PlatformCons.persistentDataPath, name);
            using (WWW www = new WWW(filePath))
            {
                yield return www;
                // With Cons.isENC set, the downloaded bytes pass through IOMgr.EncDec_XOR and the
                // result is loaded from memory; an empty download adds nothing and logs nothing.
                if (Cons.isENC && www.error == null)
                {
                    byte[] buf = www.bytes;
                    if (buf != null && buf.Length > 0)
                    {
                        byte[] enc = IOMgr.EncDec_XOR(buf);
                        // Checked again because another coroutine may have added the same bundle
                        // while this one waited on the download; then this open is counted.
                        if (!openedBundles.ContainsKey(name))
                        {
                            AssetBundle bundle = AssetBundle.LoadFromMemory(enc);
                            AssetBundleData abData = new AssetBundleData();
                            abData.bundle = bundle;
                            openedBundles.Add(name, abData);
                        }                        
                        else
                        {
                            openedBundles[name].refCount++;
                        }
                    }
                }
                else if (www.error == null)
                {
                    if (openedBundles.ContainsKey(name))
                    {
                        openedBundles[name].refCount++;
                    }
                    else if (www.assetBundle != null)
                    {
                        AssetBundleData abData = new AssetBundleData();
                        abData.bundle = www.assetBundle;
                        openedBundles.Add(name, abData);
                    }
                }
                else
                {
					// A failed request, in either mode, is logged and leaves openedBundles
					// unchanged.
					Dabug.LogError("Failed to open bundle " + name+", Error:"+www.error);
                    yield break;
                }
            }
        }
        //按需求打开包
        public AssetBundle OpenBundleSync(string name)
        {
            if (openedBundles.ContainsKey(name))
            {
                return openedBundles[name].bundle;
            }
            // Follows only direct dependencies, each through a recursive call, so deeper bundles
            // are opened by the nested calls before this bundle is read.
            List<string> depBundles = GetBundleDep(name);
            if (depBundles != null)
            {
                foreach (string s in depBundles)
                {
                    OpenBundleSync(s);
                }
            }
            string filePath = Path.Combine(PlatformCons.persistentDataPath, name);
            // The local read is waited out here, since this open must finish within the call.
            using (WWW www = new WWW(filePath))
            {
                while (!www.isDone) { }
                if (www.error == null)
                {
                    AssetBundle result = null;
                    // Encrypted files go through the same IOMgr.EncDec_XOR step as in
                    // OpenBundleReal before LoadFromMemory.
                    if (Cons.isENC)
                    {
                        byte[] buf = www.bytes;
                        if (buf != null && buf.Length > 0)
                        {
                            byte[] enc = IOMgr.EncDec_XOR(buf);
                            if (!openedBundles.ContainsKey(name))
                            {
                                result = AssetBundle.LoadFromMemory(enc);
                                AssetBundleData abData = new AssetBundleData();
                                abData.bundle = result;
                                openedBundles.Add(name, abData);
                            }
                        }
                    }
                    else if (www.assetBundle != null)
                    {
                        AssetBundleData abData = new AssetBundleData();
                        abData.bundle = www.assetBundle;
                        result = abData.bundle;
                        openedBundles.Add(name, abData);
                    }
                    
                    return result;
                }
            }
            // Reached when the request fails; nothing is logged.
            return null;
        }



        /// <summary>
        /// Bridge for Lua: when the coroutine below finishes, LuaController.Instance.callFunction
        /// gets func, luaObj and the loaded object, which may be null.
        /// </summary>
        public void OpenAssetCallBackForLua(string name, LuaTable luaObj, LuaFunction func)
        {
            StartCoroutine(OpenAssetCallback(name, delegate(UnityEngine.Object o)
            {
                LuaController.Instance.callFunction(func, luaObj, o);
            }));
        }


        public IEnumerator OpenAssetCallback(string name,OACallback func)
        {
            // Opens the asset's bundle closure with counted opens, then loads the asset as a
            // GameObject; func is called even when the asset is unknown or fails to load, and then
            // it gets null.
            string bundleName = getAssetDep("Assets/" + name);
            if (!string.IsNullOrEmpty(bundleName))
                yield return StartCoroutine(OpenBundle(bundleName));
            UnityEngine.Object o = loadAsset(name, typeof(GameObject));
            func(o);
        }

        /// <summary>
        /// 打开资源所在的AssetBundle，相当于预加载
        /// 注意：此函数与OpenAssetCallback不同之处在于，此函数仅仅打开相应的AssetBundle，并不加载对应资源
        /// </summary>
        /// <param name="name">资源名</param>
        /// <returns></returns>
        public IEnumerator OpenAssetBundle(string name)
        {
            // Makes the same counted open as OpenAssetCallback but loads nothing.
            string bundleName = getAssetDep("Assets/" + name);
            if (!string.IsNullOrEmpty(bundleName))
                yield return StartCoroutine(OpenBundle(bundleName));
        }

        /// <summary>
        /// 添加为公用包 
        /// </summary>
        /// <param name="name">包名</param>
        public void AddCommonBundle(string name)
        {
            name = name.ToLower();
            // Marks the whole closure, so CleanUp keeps the bundle and every bundle it depends on;
            // they need not be open yet.
            List<string> depBundles = GetBundleDep2(name);
            if (depBundles != null)
            {
                foreach (string s in depBundles)
                {
					if (!commonBundles.ContainsKey(s))
                    	commonBundles.Add(s, true);
                }
            }
        }
        /// <summary>
        /// 添加卸载时不释放的包
        /// </summary>
        /// <param name="name">包名</param>
        public void AddUnloadFalseBundle(string name)
        {
            name = name.ToLower();
            // Marks the whole closure; those bundles are later unloaded with Unload(false), so
            // objects already loaded from them stay in memory.
            List<string> depBundles = GetBundleDep2(name);
            if (depBundles != null)
            {
                foreach (string s in depBundles)
                {
                    if(!unloadFalseBundles.ContainsKey(s))
                        unloadFalseBundles.Add(s, true);
                }
            }
        }

        /// <summary>
        /// 清理所有动态加载资源
        /// </summary>
		 public void cleanOpenedAssets()
		{
			// Only the cache is dropped and bundles stay open; UnloadUnusedAssets then frees
			// loaded objects that nothing else references.
			openedAssets.Clear ();
      		Resources.UnloadUnusedAssets();
		}

        /// <summary>
        /// 清理非公用的包
        /// </summary>
		public void CleanUp()
		{
			// Keys are collected and removed after the loop because removing from a Dictionary
			// while enumerating it throws. Reference counts are ignored: every bundle that is not
			// common is unloaded at once.
			List<string> toDelete=new List<string>();
			foreach(KeyValuePair<string,AssetBundleData> kvp in openedBundles)
			{
                if (!commonBundles.ContainsKey(kvp.Key))
                {
                    if (unloadFalseBundles.ContainsKey(kvp.Key))
                    {
                        kvp.Value.bundle.Unload(false);
                    }
                    else
                    {
                        kvp.Value.bundle.Unload(true);
                    }
                    toDelete.Add(kvp.Key);
                }
			}
			foreach(string s in toDelete)
			{
				openedBundles.Remove(s);
			}
		}

        public void CleanBundle(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                return;
            }
            if (!openedBundles.ContainsKey(bundleName))
            {
                return;
            }
            // Only the requested bundle is checked against commonBundles; when it is common,
            // nothing in its closure is released.
            if (!commonBundles.ContainsKey(bundleName))
            {
                List<string> depBundles = GetBundleDep2(bundleName);
                if (depBundles != null)
                {
                    foreach (string s in depBundles)
                    {
                        // Each bundle in the closure loses one count, matching one OpenBundle call
                        // on the same name.
                        CleanBundleReal(s);
                    }
                }
            }
        }

        public void CleanBundleReal(string bundleName)
        {
            if (!openedBundles.ContainsKey(bundleName))
            {
                return;
            }
            // Example: a bundle opened by two OpenBundle calls has count 2; the first release
            // drops it to 1, and the second unloads it and removes the entry.
            if (openedBundles[bundleName].refCount > 1)
            {
                openedBundles[bundleName].refCount--;
            }
            else
            {
                if (unloadFalseBundles.ContainsKey(bundleName))
                {
                    openedBundles[bundleName].bundle.Unload(false);
                }
                else
                {
                    openedBundles[bundleName].bundle.Unload(true);
                }
                openedBundles.Remove(bundleName);
            }
        }

        public void CleanBundleByAssetName(string assetName)
        {
            // An unknown asset gives a null bundle name, which CleanBundle ignores;
            // UnloadUnusedAssets still runs.
            string bundleName = getAssetDep("Assets/" + assetName);
            CleanBundle(bundleName);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 清理所有包
        /// </summary>
		public void UnloadAll()
		{
			// With the common set emptied, CleanUp unloads every open bundle, still using
			// Unload(false) for the unload-false set. The asset cache is kept, and the common set
			// stays empty until AddCommonBundle is called again.
			commonBundles.Clear ();
			CleanUp ();
		}

        /// <summary>
        /// 清理所有包和物件(危险操作，仅在游戏重置等场合运用)
        /// </summary>
        public void RealUnloadAll()
        {
            // Unlike UnloadAll, every bundle is unloaded with Unload(true) regardless of either
            // set, and both sets are kept.
            openedAssets.Clear();
            Resources.UnloadUnusedAssets();
            foreach (KeyValuePair<string, AssetBundleData> kvp in openedBundles)
            {
                kvp.Value.bundle.Unload(true);
            }
            // Emptied so a later open or load reads the bundle again instead of the unloaded one.
            openedBundles.Clear();
        }

        public void initAllDep()
        {
            // Builds closures only for bundles that have direct dependencies; every other bundle
            // gets its one-entry list from GetBundleDep2 on first use.
            foreach (string key in bundleDepDic.Keys)
            {
                List<string> allDeps = new List<string>();
                allDeps = getBundleAllDep(key, allDeps);
                bundleAllDepDic.Add(key, allDeps);
            }
        }

        private List<string> getBundleAllDep(string name, List<string> list)
        {
            // Depth-first walk that adds each bundle before its dependencies; the visited check
            // stops cycles and repeated shared dependencies. Example: A depends on B and C, and B
            // on C. The walk adds A, visits B and adds B, visits C and adds C, then skips C under
            // A, giving [A, B, C].
            if (list.Contains(name))
            {
                return list;
            }
            else
            {
                list.Add(name);
                List<string> innerList = GetBundleDep(name);
                if (innerList != null)
                {
                    for (int i = 0; i < innerList.Count; i++)
                    {
                        list = getBundleAllDep(innerList[i], list);
                    }
                }
                return list;
            }
        }

        public List<string> GetBundleDep2(string bundleName)
        {
            List<string> outputList;
            if (bundleAllDepDic.TryGetValue(bundleName, out outputList))
            {
                return outputList;
            }
            else
            {
                // Unknown or dependency-free names are cached as a list holding only themselves,
                // so this method never returns null.
                outputList = new List<string>();
                outputList.Add(bundleName);
                bundleAllDepDic.Add(bundleName, outputList);
                return outputList;
            }
        }
        /// <summary>
        /// Receives the object loaded by OpenAssetCallback, or null.
        /// </summary>
        public delegate void OACallback(UnityEngine.Object o);
    }
}
