// Stand-ins for small UnityEngine helpers (the engine is not rebuilt): Random and JsonUtility.
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>An int in [min, max).</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>The public fields of obj as JSON.</summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }
}
