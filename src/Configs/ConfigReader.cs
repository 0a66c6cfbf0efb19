/*
 * Downloads a file with WWW inside a coroutine, deserializes its text as XML into T and passes the
 * result to onLoaded. A download error returns without calling onLoaded. A parse failure is logged
 * and also skips the call.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    /// <summary>
    /// Reads an XML config with WWW, as AssetsConfig does: a missing file or a parse error leaves
    /// the caller's values unchanged.
    /// </summary>
    public static class ConfigReader
    {
        public static IEnumerator Read<T>(string url, Action<T> onLoaded) where T : class
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error != null)
                    yield break;
                try
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A document that carries a DTD throws here and is logged. With no resolver,
                    // no external entity or schema is fetched.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    // The downloaded text is encoded to UTF-8 bytes so the XmlReader can read it
                    // from a stream.
                    using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(www.text)))
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        onLoaded((T)new XmlSerializer(typeof(T)).Deserialize(reader));
                    }
                }
                catch (Exception e)
                {
                    Dabuger.Dabug.LogError(typeof(T).Name + "-exception:" + e);
                }
            }
        }
    }
}
