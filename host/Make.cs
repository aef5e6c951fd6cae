// Helpers the scene builders share: objects, components with their inspector values, prefabs, texts, quads,
// blank clips and textures.
using System;
using UnityEngine;

namespace Host
{
    static class Make
    {
        /// <summary>
        /// SetParent with false keeps local values, so x, y and z are always local to the parent.
        /// With no parent, the object is a root and local equals world.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var g = new GameObject(name);
            if (parent) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        /// <summary>
        /// A null GameObject parent makes a root object, as the Transform overload does.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0) =>
            Obj(name, parent ? parent.transform : null, x, y, z);

        /// <summary>
        /// The init callback runs on the new component before it is returned, so the values a
        /// builder sets are already in place for every later line.
        /// </summary>
        public static T Add<T>(this GameObject g, Action<T> init = null) where T : Component
        {
            var c = g.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        /// <summary>
        /// The object is registered with the engine as a prefab and handed back unchanged for
        /// chaining.
        /// </summary>
        public static GameObject Prefab(GameObject g)
        {
            Engine.MakePrefab(g);
            return g;
        }

        /// <summary>
        /// Inactive and Tagged return the same object so they can be chained after Obj or Quad.
        /// </summary>
        public static GameObject Inactive(this GameObject g)
        {
            g.SetActive(false);
            return g;
        }

        public static GameObject Tagged(this GameObject g, string tag)
        {
            g.tag = tag;
            return g;
        }

        public static TextMesh Text(string name, GameObject parent, string text = "", float x = 0, float y = 0, float z = 0)
        {
            var t = Obj(name, parent, x, y, z).Add<TextMesh>();
            t.text = text;
            // A text gets a MeshRenderer whose material is named "Font".
            t.gameObject.Add<MeshRenderer>(r => r.sharedMaterial = new Material("Font"));
            return t;
        }

        // A flat quad: a 4-vertex mesh and a renderer with its own material.
        public static MeshRenderer Quad(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
        {
            var g = Obj(name, parent, x, y, z);
            // The corners span -0.5 to 0.5 in x and y at z 0, a unit square centred on the origin.
            // The visible size therefore comes from localScale.
            g.Add<MeshFilter>(f => f.sharedMesh = new Mesh(
                new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0)) { name = "Quad" });
            // The material is named after the object, for example "<Scroller>".
            return g.Add<MeshRenderer>(r => r.sharedMaterial = new Material(name));
        }

        /// <summary>
        /// The sizes are local, so they scale with the object's transform.
        /// </summary>
        public static BoxCollider2D Box2D(this GameObject g, float w = 1, float h = 1) =>
            g.Add<BoxCollider2D>(b => b.size = new Vector2(w, h));

        public static BoxCollider Box(this GameObject g, float w = 1, float h = 1, float d = 1) =>
            g.Add<BoxCollider>(b => b.size = new Vector3(w, h, d));

        public static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

        public static Texture2D Tex(string name) => new Texture2D(name);

        /// <summary>
        /// The default MainCamera tag makes the camera the main one. GameCam passes "Untagged" to
        /// stay out of that role.
        /// </summary>
        public static Camera Cam(string name, GameObject parent = null, bool orthographic = true, float size = 5, string tag = "MainCamera")
        {
            var g = Obj(name, parent);
            g.tag = tag;
            return g.Add<Camera>(c => { c.orthographic = orthographic; c.orthographicSize = size; });
        }
    }
}
