// Stand-ins for UnityEngine's rendering types (the engine is not rebuilt): renderers, materials,
// shaders, lights, particle systems and the scene's render settings hold their values plainly;
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color;
            values = new Dictionary<string, object>(source.values);
        }
        public void SetColor(string property, Color c) { values[property] = c; }
        public void SetFloat(string property, float f) { values[property] = f; }
    }

    public partial class Renderer : Component
    {
        Material mat;
        /// <summary>A renderer without one gets a default material, as in the engine.</summary>
        public Material material { get { return mat ?? (mat = new Material(Shader.Find("Standard"))); } set { mat = value; } }
    }

    public partial class Light : Behaviour
    {
        public float intensity = 1f;
        public float shadowStrength = 1f;
    }

    /// <summary>No particles are simulated here, so pausing and playing change nothing.</summary>
    public partial class ParticleSystem : Component
    {
        public void Pause() { }
        public void Play() { }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static partial class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor;
        public static float fogStartDistance, fogEndDistance = 300f;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
        public static Material skybox;
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Trilight = 1 }
}
