// Stand-in for the Unity engine: render data. Nothing is drawn; meshes, materials, texts, particles,
// cameras and animators keep the values the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Mesh(params Vector3[] vertices) { verts = (Vector3[])vertices.Clone(); }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool own;
        public Mesh mesh
        {
            get
            {
                if (!own && sharedMesh) { sharedMesh = new Mesh(sharedMesh.vertices) { name = sharedMesh.name }; own = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; own = true; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool own;
        public Material material
        {
            get
            {
                // The copy keeps the source's name unchanged, whereas Unity appends " (Instance)"
                // to the name of the material it creates here.
                if (!own) { sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material("Default"); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = true; }
        }
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active, with no camera
        /// involved. In Unity it is true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public float startSpeed = 1f, startLifetime = 1f;
        public int emitted;
        public void Emit(int count) => emitted += count;
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) => state = stateName;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.Objects)
                    if (g && g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float Aspect => (float)Screen.width / Screen.height;

        // The offset, at one unit in front of the camera, of a screen point (perspective), or its offset on the view plane (orthographic).
        Vector3 Offset(Vector3 screen)
        {
            float u = screen.x / Screen.width - 0.5f, v = screen.y / Screen.height - 0.5f;
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.right * (u * 2f * h * Aspect) + transform.up * (v * 2f * h);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 o = Offset(screen);
            return orthographic
                ? new Ray(transform.position + o + transform.forward * nearClipPlane, transform.forward)
                : new Ray(transform.position + (transform.forward + o) * nearClipPlane, transform.forward + o);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 o = Offset(screen);
            return orthographic ? transform.position + o + transform.forward * screen.z
                : transform.position + (transform.forward + o) * screen.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 d = world - transform.position;
            float z = Vector3.Dot(d, transform.forward);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            float x = Vector3.Dot(d, transform.right) / (2f * h * Aspect) + 0.5f;
            float y = Vector3.Dot(d, transform.up) / (2f * h) + 0.5f;
            return new Vector3(x * Screen.width, y * Screen.height, z);
        }
    }
}
