using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The design-data tables: Assets/DesignDatas/&lt;table&gt;.json from the designdatas bundle, each
/// a JSON object keyed by row id whose rows map column to text. A table is read once.
/// </summary>
public class JsonReader
{
    private static JsonReader instance;
    public static JsonReader Instance { get { return instance ?? (instance = new JsonReader()); } }

    private Dictionary<string, JsonData> tables = new Dictionary<string, JsonData>();

    public JsonData getData(string table)
    {
        JsonData data;
        if (!tables.TryGetValue(table, out data))
        {
            TextAsset text = null;
            if (Engine.AssetLoader.Instance)
            {
                text = (TextAsset)Engine.AssetLoader.Instance.loadAsset("DesignDatas/" + table + ".json", typeof(TextAsset));
            }
            if (text == null)
            {
                text = FromBundle(table);
            }
            data = JsonMapper.ToObject(text.text);
            tables[table] = data;
        }
        return data;
    }

    // Before a loader has read AssetsConfig (the data check scene reads its tables in Awake), a
    // table comes straight from the designdatas bundle in the data folder.
    private AssetBundle designdatas;

    private TextAsset FromBundle(string table)
    {
        designdatas = designdatas ?? AssetBundle.LoadFromMemory(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "designdatas")));
        return designdatas.LoadAsset<TextAsset>("Assets/DesignDatas/" + table + ".json");
    }
}
