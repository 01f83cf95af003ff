// Stand-in for Unity's Shader, Material, Renderer, SpriteRenderer and Camera (engine not available here): properties kept, camera projection math, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

        internal Shader() { }

        // No shaders are compiled here: every name finds a shader object of that name.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find gives null for a shader it cannot find. This one never gives
            // null, so a null check after Find never fires here.
            Shader s;
            if (!s_found.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_found[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                int id;
                if (!s_ids.TryGetValue(name, out id))
                {
                    id = s_ids.Count + 1;
                    s_ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<int, float> m_floats = new Dictionary<int, float>();

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            name = source.name;
            m_floats = new Dictionary<int, float>(source.m_floats);
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public void SetFloat(int id, float value) { m_floats[id] = value; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public float GetFloat(int id)
        {
            float v;
            return m_floats.TryGetValue(id, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    // Draws nothing; maps between the full screen and the world through the camera's transform.
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>
        /// Unity lets aspect be set, but here it is read-only and always follows the screen's width
        /// over height. A 1920x1080 screen gives about 1.78, and a zero height gives 1.
        /// </summary>
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        // Half extents of the view at distance z from the camera.
        Vector2 HalfExtents(float z)
        {
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfExtents(local.z);
            float nx = half.x != 0 ? local.x / half.x : 0f;
            float ny = half.y != 0 ? local.y / half.y : 0f;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            float nx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
            float ny = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
