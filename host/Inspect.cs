// The host's `tree` and `show` answers: the active objects with their components, and one object's state.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    static class Inspect
    {
        /// <summary>
        /// With a name, only that active object's subtree is printed. With an empty name, every
        /// root object active in the hierarchy is printed. Objects.ToArray takes a copy before
        /// walking, and the truth test skips destroyed entries.
        /// </summary>
        public static void Tree(string name)
        {
            if (name.Length > 0)
            {
                var g = GameObject.Find(name);
                if (g == null) Engine.Print("error: no active object " + name);
                else Tree(g.transform, 0);
                return;
            }
            foreach (var g in Engine.Objects.ToArray())
                if (g && g.transform.parent == null && g.activeInHierarchy) Tree(g.transform, 0);
        }

        /// <summary>
        /// Each level is indented by two more spaces, and the Transform is left out of the
        /// component list. Children are followed only when activeSelf is true.
        /// </summary>
        static void Tree(Transform t, int depth)
        {
            var comps = t.gameObject.components.Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            Engine.Print($"tree: {new string(' ', depth * 2)}{t.name} [{string.Join(", ", comps)}]");
            foreach (Transform c in t)
                if (c.gameObject.activeSelf) Tree(c, depth + 1);
        }

        public static void Show(string name)
        {
            // Find is tried first, then any object with exactly this name, so an inactive object
            // can still be shown.
            var g = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o && o.name == name);
            if (g == null) { Engine.Print("error: no object " + name); return; }
            var t = g.transform;
            Engine.Print($"show: {g.name} active {g.activeInHierarchy} tag {g.tag}");
            Engine.Print($"show:   position {t.position} rotation {t.eulerAngles} scale {t.localScale}");
            foreach (var c in g.components)
            {
                if (c is Transform) continue;
                // Renderers list only their enabled flag and material, then skip the field dump.
                // Other components, AudioSource included, have every public instance field printed
                // through reflection. A Behaviour is marked when it is disabled.
                Engine.Print($"show:   {c.GetType().Name}{(c is Behaviour b && !b.enabled ? " (disabled)" : "")}");
                if (c is Renderer r)
                {
                    Engine.Print($"show:     enabled = {r.enabled}");
                    if (r.sharedMaterial) Engine.Print($"show:     color = {r.sharedMaterial.color}, texture = {Value(r.sharedMaterial.mainTexture)}");
                    continue;
                }
                if (c is AudioSource a) Engine.Print($"show:     isPlaying = {a.isPlaying}");
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    Engine.Print($"show:     {f.Name} = {Value(f.GetValue(c))}");
            }
        }

        /// <summary>
        /// A destroyed Unity object prints as "null", and a live one by its name. Strings are
        /// quoted, and a collection shows only its count, so a string[6] prints as "(6)". Numbers
        /// and vectors format in the invariant culture.
        /// </summary>
        static string Value(object v)
        {
            switch (v)
            {
                case null: return "null";
                case UnityEngine.Object o: return o ? o.name : "null";
                case string s: return "\"" + s + "\"";
                case ICollection col: return $"({col.Count})";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return v.ToString();
            }
        }
    }
}
