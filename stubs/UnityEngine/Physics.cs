// Stand-in for the Unity engine: box colliders and the raycasts the scripts make.
using System;

namespace UnityEngine
{
    public class Collider : Component { public bool enabled = true; }
    public class Collider2D : Component { public bool enabled = true; }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset = Vector2.zero;
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics
    {
        // The nearest enabled box of an active object that the ray meets (tested in the box's own space).
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var g in Engine.Objects)
            {
                if (!g || !g.activeInHierarchy) continue;
                foreach (var box in g.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Transform t = box.transform;
                    Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
                    Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                    // Because near starts at 0, a ray whose origin lies inside a box hits that box
                    // at distance 0. Unity's Physics.Raycast does not detect colliders that
                    // contain the ray's origin.
                    float near = 0f, far = float.MaxValue;
                    bool miss = false;
                    for (int i = 0; i < 3 && !miss; i++)
                    {
                        float h = box.size[i] / 2f;
                        if (Mathf.Abs(d[i]) < 1e-9f) { miss = Mathf.Abs(o[i]) > h; continue; }
                        float a = (-h - o[i]) / d[i], b = (h - o[i]) / d[i];
                        if (a > b) { float s = a; a = b; b = s; }
                        near = Mathf.Max(near, a); far = Mathf.Min(far, b);
                        miss = near > far;
                    }
                    if (miss || near >= best) continue;
                    best = near;
                    hit = new RaycastHit { collider = box, point = ray.GetPoint(near), distance = near };
                }
            }
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        // A 2D box of an active object that holds the point (the direction is zero in every call).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D found = default;
            foreach (var g in Engine.Objects)
            {
                if (!g || !g.activeInHierarchy) continue;
                foreach (var box in g.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled) continue;
                    Vector3 p = box.transform.InverseTransformPoint(new Vector3(origin.x, origin.y, box.transform.position.z));
                    if (Mathf.Abs(p.x - box.offset.x) <= box.size.x / 2f && Mathf.Abs(p.y - box.offset.y) <= box.size.y / 2f)
                        if (!found) found = new RaycastHit2D { collider = box, point = origin };
                }
            }
            return found;
        }
    }
}
