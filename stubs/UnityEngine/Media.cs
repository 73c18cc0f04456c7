// Stand-in for Unity's rendering and audio: textures, materials, renderers, the camera's projection, audio clips and sources.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            offsets.TryGetValue(propertyName, out offset);
            return offset;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        // Perspective projection: pixels from the bottom-left of the screen, z = depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
            return new Vector3(Screen.width / 2f + p.x / p.z * focal, Screen.height / 2f + p.y / p.z * focal, p.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>
        /// Only records a sound event with the clip name, and playOnAwake is never acted on, unlike
        /// Unity, which starts the clip on Awake.
        /// </summary>
        public void Play() { Host.Events.Add("sound: " + (clip == null ? "" : clip.name)); }
        /// <summary>
        /// Empty body, since nothing is ever playing.
        /// </summary>
        public void Stop() { }
    }
}
