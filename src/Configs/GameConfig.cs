/*
 * Holds the package settings as an XML-serialized object and refreshes them from a file. Load runs
 * as a coroutine. For LoadType.RAW it reads the packaged copy under streamingAssetsPath; for any
 * other type it reads the copy in persistentDataPath. It then copies the three sections from the
 * object it read. When reading fails, the current values, such as the defaults below, stay in
 * place.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using Engine;
using UnityEngine;

namespace Configs
{
    /// <summary>
    /// Game settings shipped with the package ("Pkgs/&lt;platform&gt;/GameConfig.xml"): the
    /// package version, the channel and its login and channel types, and the server URLs.
    /// </summary>
    [XmlRoot("GameConfig")]
    public class GameConfig
    {
        /// <summary>
        /// Each section is a child element, and the fields of its class are attributes on that
        /// element, as in &lt;ChannelInfo Channel="2" LoginType="1" ChannelType="..."/&gt;.
        /// </summary>
        [XmlElement("SvnInfo")]
        public SvnInfo svnInfo = new SvnInfo();
        [XmlElement("ChannelInfo")]
        public ChannelInfo channelInfo = new ChannelInfo();
        [XmlElement("UrlInfo")]
        public UrlInfo urlInfo = new UrlInfo();

        public static readonly string PATH = "GameConfig.xml";

        public IEnumerator Load(LoadType tp)
        {
            string filePath;
            if (tp == LoadType.RAW)
                filePath = Path.Combine(PlatformCons.streamingAssetsPath, "Pkgs/" + Cons.platform + "/" + PATH);
            else
                filePath = Path.Combine(PlatformCons.persistentDataPath, PATH);
            GameConfig loaded = null;
            yield return ConfigReader.Read<GameConfig>(filePath, c => loaded = c);
            if (loaded != null)
            {
                svnInfo = loaded.svnInfo;
                channelInfo = loaded.channelInfo;
                urlInfo = loaded.urlInfo;
            }
        }

        public class ChannelInfo
        {
            /// <summary>"1" Canada, "2" China, "3" self (LuaConfigInfo's channel codes).</summary>
            [XmlAttribute("Channel")]
            public string channel = "";
            [XmlAttribute("LoginType")]
            public int loginType;
            [XmlAttribute("ChannelType")]
            public string channelType = "";
        }

        public class UrlInfo
        {
            [XmlAttribute("Door")]
            public string doorUrl = "";
            [XmlAttribute("Game")]
            public string gameUrl = "";
            [XmlAttribute("Update")]
            public string updateUrl = "";
        }
    }

    public class SvnInfo
    {
        [XmlAttribute("Version")]
        public string version = "0";
    }
}
