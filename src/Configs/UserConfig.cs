/*
 * Keeps this device's data version between runs. Load reads UserConfig.xml from persistentDataPath
 * and takes its SvnInfo only when the read succeeds. Save writes this object back as XML.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Engine;
using UnityEngine;

namespace Configs
{
    /// <summary>
    /// What this device has unpacked or downloaded: the version of its data, kept in
    /// persistentDataPath as "UserConfig.xml".
    /// </summary>
    [XmlRoot("UserConfig")]
    public class UserConfig
    {
        [XmlElement("SvnInfo")]
        public SvnInfo svnInfo = new SvnInfo();

        public static readonly string PATH = "UserConfig.xml";

        public IEnumerator Load()
        {
            UserConfig loaded = null;
            yield return ConfigReader.Read<UserConfig>(Path.Combine(PlatformCons.persistentDataPath, PATH), c => loaded = c);
            if (loaded != null)
                svnInfo = loaded.svnInfo;
        }

        public void Save()
        {
            string filePath = Path.Combine(Application.persistentDataPath, PATH);
            // FileMode.Create replaces any earlier file. The text is written as UTF-8 without a
            // byte order mark.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                // Only the serialized fields, here the SvnInfo element and its Version attribute,
                // are written.
                new XmlSerializer(typeof(UserConfig)).Serialize(writer, this);
            }
        }
    }
}
