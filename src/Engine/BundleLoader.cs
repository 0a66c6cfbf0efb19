/*
 * BundleLoader publishes itself as Instance in Awake and does nothing else; its loadBundle is
 * empty. PlatformCons builds the URL-style paths that AssetLoader and AssetsConfig pass to WWW,
 * putting a file protocol chosen per platform in front of local folders.
 */
using UnityEngine;
using System.Xml.Serialization;
using LuaInterface;

namespace Engine
{
    /// <summary>
    /// 资源加载器。
    /// 只应当用于加载编辑器模拟/WEB平台的低耦合资源包。
    /// </summary>
    public class BundleLoader : MonoBehaviour
    {


        private static BundleLoader instance = null;
        public static BundleLoader Instance { get { return instance; } }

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

        public void loadBundle(string name)
        {

        }

    }

    public class PlatformCons
    {
        public static string persistentDataPath
        {
            get
            {
                return ProtocolHeader + Application.persistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        return ProtocolHeader + Application.streamingAssetsPath;
                    // On Android the streaming assets path is already a URL into the APK, so no
                    // header is added.
                    case RuntimePlatform.Android:
                        return Application.streamingAssetsPath;
                    case RuntimePlatform.IPhonePlayer:
                        return ProtocolHeader + Application.streamingAssetsPath;
                    // Unlisted platforms get an empty string, so paths combined with it become
                    // relative.
                    default:
                        return string.Empty;
                }
            }
        }

        public static string ProtocolHeader
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        return "file:///";
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                        return "file://";
                    case RuntimePlatform.Android:
                        return "file://";
                    case RuntimePlatform.IPhonePlayer:
                        return "file://";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
