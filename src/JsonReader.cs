using System.Collections.Generic;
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
            TextAsset text = (TextAsset)Engine.AssetLoader.Instance.loadAsset("DesignDatas/" + table + ".json", typeof(TextAsset));
            data = JsonMapper.ToObject(text.text);
            tables[table] = data;
        }
        return data;
    }
}
