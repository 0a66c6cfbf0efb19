/*
 * Holds the bundle manifest: a list of bundles with the names they depend on, and a list of
 * asset-to-bundle pairs. XmlSerializer moves it to and from XML. Save writes the current lists to
 * a file under the streaming assets folder for one build. Load is a coroutine that fetches the
 * file with WWW and, on a successful parse, replaces this instance's lists with the parsed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// 资源列表定义。
    /// 与“Pkgs/AssetsConfig.xml”相同。
    /// </summary>
    public class AssetsConfig
    {
        /// <summary>
        /// XmlElement without a wrapper puts each Bundle and Asset element directly under the root,
        /// one element per list item.
        /// </summary>
        [XmlElement("Bundle")]
        public List<BundleInfo> bundleInfo = new List<BundleInfo>();
        [XmlElement("Asset")]
        public List<AssetInfo> assetInfo = new List<AssetInfo>();

        public static readonly string PATH = "AssetsConfig.xml";

        public void Save(string buildPath)
        {
            // FileStream needs a plain file path, so Application.streamingAssetsPath is used here
            // instead of the URL-style PlatformCons path that Load hands to WWW; FileMode.Create
            // overwrites an existing file.
            string filePath = Path.Combine(Application.streamingAssetsPath, "Pkgs/" + buildPath + "/" + PATH);
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AssetsConfig));
                XmlTextWriter writer = new XmlTextWriter(fileStream, Encoding.GetEncoding("utf-8"));
                writer.Formatting = Formatting.Indented;
                serializer.Serialize(writer, this);
            }
        }

        public IEnumerator Load(LoadType tp)
        {
            string filePath;
            // RAW reads the file shipped in the platform's Pkgs folder; every other type reads the
            // copy in the persistent data path.
            if (tp == LoadType.RAW)
            {
                filePath = Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/" + PATH);
            }
            else
            {
                filePath = Path.Combine(PlatformCons.persistentDataPath, PATH);
            }
            
            using (WWW www = new WWW(filePath))
            {
                if (www == null)
                    yield break;
                yield return www;
                // After a failed request the lists stay as they were, and nothing is logged.
                if (www.error != null)
                    yield break;
                try
                {
                    using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(www.text)))
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // DTDs are rejected and no resolver is set, so a DTD in the file throws,
                        // and the exception is logged below.
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(stream, settings))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(AssetsConfig));
                            AssetsConfig loaded = (AssetsConfig)serializer.Deserialize(reader);
                            if (loaded != null)
                            {
                                // The lists are swapped in only after a full parse, so a malformed
                                // file leaves the previous lists untouched.
                                assetInfo = loaded.assetInfo;
                                bundleInfo = loaded.bundleInfo;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Dabuger.Dabug.LogError("AssetsConfig-exception:" + e);
                }
            }
        }

        public class BundleInfo
        {
            [XmlAttribute("Name")]
            public string name;
            [XmlElement("DependOn")]
            public List<string> depenOnBundles;
        }

        public class AssetInfo
        {
            [XmlAttribute("Name")]
            public string name;
            [XmlAttribute("Bundle")]
            public string bundleName;

            /// <summary>
            /// XmlSerializer needs this parameterless constructor to create items while reading.
            /// </summary>
            public AssetInfo()
            { }
            public AssetInfo(string name, string bundleName)
            {
                this.name = name;
                this.bundleName = bundleName;
            }
        }
    }
}
