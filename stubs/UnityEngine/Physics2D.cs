// Stand-in for the Unity engine (UnityEngine): 2D box colliders and the ray and box casts the scripts
// make. Boxes are axis-aligned in world space; rotations are ignored. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        // Centre of the shape in the object's local space.
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        private Vector2 boxSize = new Vector2(1f, 1f);

        // In the object's local space.
        public Vector2 size
        {
            get { return boxSize; }
            set { boxSize = value; }
        }

        // The box in world space: transform position plus offset times the lossy scale; size times
        // the lossy scale.
        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 pos = t.position;
            float cx = pos.x + offset.x * scale.x;
            float cy = pos.y + offset.y * scale.y;
            float hx = Math.Abs(boxSize.x * scale.x) / 2f;
            float hy = Math.Abs(boxSize.y * scale.y) / 2f;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        // Where the cast touched the collider, in world space.
        public Vector2 point { get; internal set; }

        // How far along the cast the collider was met (0 for an overlap at the start).
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }

        public static bool operator ==(RaycastHit2D a, RaycastHit2D b)
        {
            return a.collider == b.collider && a.point == b.point && a.distance == b.distance;
        }

        public static bool operator !=(RaycastHit2D a, RaycastHit2D b)
        {
            return !(a == b);
        }
    }

    public static class Physics2D
    {
        // Every layer but 2 (ignore raycast).
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The nearest collider the ray meets within distance. A collider holding the origin is not hit.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            foreach (BoxCollider2D box in Candidates(layerMask))
            {
                Vector2 min, max;
                box.WorldBox(out min, out max);
                if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
                {
                    continue;
                }
                float t;
                if (RayEntersBox(origin, dir, min, max, out t) && t <= distance && t < bestDistance)
                {
                    bestDistance = t;
                    best.collider = box;
                    best.point = origin + dir * t;
                    best.distance = t;
                }
            }
            return best;
        }

        // The nearest hit of BoxCastAll, or no hit.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] all = BoxCastAll(origin, size, angle, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        // Every collider the box (centred on origin; angle ignored) touches as it moves distance along
        // direction, nearest first. Distance 0 (or no direction) tests the overlap where it stands;
        // colliders it overlaps at the start are hit at distance 0.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            bool moves = distance > 0f && dir.sqrMagnitude > 0f;
            float hx = Math.Abs(size.x) / 2f;
            float hy = Math.Abs(size.y) / 2f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D box in Candidates(layerMask))
            {
                Vector2 min, max;
                box.WorldBox(out min, out max);
                float t;
                if (origin.x - hx <= max.x && origin.x + hx >= min.x && origin.y - hy <= max.y && origin.y + hy >= min.y)
                {
                    t = 0f;
                }
                else if (!moves)
                {
                    continue;
                }
                else
                {
                    // The moving box meets the collider when its centre meets the collider grown by
                    // the box's half size.
                    Vector2 grownMin = new Vector2(min.x - hx, min.y - hy);
                    Vector2 grownMax = new Vector2(max.x + hx, max.y + hy);
                    if (!RayEntersBox(origin, dir, grownMin, grownMax, out t) || t > distance)
                    {
                        continue;
                    }
                }
                Vector2 centre = origin + dir * t;
                // The middle of where the cast box (at the hit) and the collider overlap.
                float px = (Math.Max(centre.x - hx, min.x) + Math.Min(centre.x + hx, max.x)) / 2f;
                float py = (Math.Max(centre.y - hy, min.y) + Math.Min(centre.y + hy, max.y)) / 2f;
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = box;
                hit.point = new Vector2(px, py);
                hit.distance = t;
                hits.Add(hit);
            }
            // Stable: equal distances keep the colliders' order.
            RaycastHit2D[] result = hits.ToArray();
            int[] order = new int[result.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (a, b) =>
            {
                int c = result[a].distance.CompareTo(result[b].distance);
                return c != 0 ? c : a.CompareTo(b);
            });
            RaycastHit2D[] sorted = new RaycastHit2D[result.Length];
            for (int i = 0; i < order.Length; i++)
            {
                sorted[i] = result[order[i]];
            }
            return sorted;
        }

        // Enabled box colliders on live active objects whose layer is in the mask.
        private static IEnumerable<BoxCollider2D> Candidates(int layerMask)
        {
            List<BoxCollider2D> found = new List<BoxCollider2D>();
            foreach (BoxCollider2D box in Engine.LiveComponents<BoxCollider2D>())
            {
                if (box == null || !box.enabled || !box.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                found.Add(box);
            }
            return found;
        }

        // Where a ray from origin along unit dir first enters the box (t >= 0), by the slab method.
        private static bool RayEntersBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float t)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            t = 0f;
            if (!Slab(origin.x, dir.x, min.x, max.x, ref tMin, ref tMax))
            {
                return false;
            }
            if (!Slab(origin.y, dir.y, min.y, max.y, ref tMin, ref tMax))
            {
                return false;
            }
            t = tMin;
            return true;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
            }
            if (t1 > tMin)
            {
                tMin = t1;
            }
            if (t2 < tMax)
            {
                tMax = t2;
            }
            return tMin <= tMax;
        }
    }
}
