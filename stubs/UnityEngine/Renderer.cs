// Stand-in for the Unity engine: renderers and their materials (textures by property name), and
// particle systems, kept as data (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>Sets a texture of the shader by property name; "_MainTex" is mainTexture.</summary>
        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex") mainTexture = texture;
            else textures[propertyName] = texture;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }

        public Material sharedMaterial
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A particle effect: the size and speed its particles start with.</summary>
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startSpeed = 5f;
    }
}
