// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Ray (math types): only the members the game calls.
// The hit tests (called through BoundingBox and BoundingSphere) give the distance in units of Direction.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Ray
    {
        public Vector3 Position;
        public Vector3 Direction;

        public Ray(Vector3 position, Vector3 direction) { Position = position; Direction = direction; }

        /// <summary>
        /// Internal in this stub, where XNA's Ray.Intersects(BoundingBox) and
        /// Intersects(BoundingSphere) are public, so game code cannot call them on a Ray directly.
        /// </summary>
        internal float? Intersects(BoundingBox box)
        {
            // Slab test; 0 when the ray starts inside.
            float tMin = 0f;
            float tMax = float.MaxValue;
            if (!Slab(Position.X, Direction.X, box.Min.X, box.Max.X, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Y, Direction.Y, box.Min.Y, box.Max.Y, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Z, Direction.Z, box.Min.Z, box.Max.Z, ref tMin, ref tMax)) return null;
            return tMin;
        }

        internal float? Intersects(BoundingSphere sphere)
        {
            // 0 when the ray starts inside.
            Vector3 toCenter = sphere.Center - Position;
            float distSq = toCenter.LengthSquared();
            float radiusSq = sphere.Radius * sphere.Radius;
            if (distSq <= radiusSq) return 0f;
            float along = Vector3.Dot(toCenter, Direction);
            float dirSq = Direction.LengthSquared();
            if (along < 0f || dirSq == 0f) return null;
            float t = along / dirSq;
            float missSq = distSq - along * t;
            if (missSq > radiusSq) return null;
            return t - (float)Math.Sqrt((radiusSq - missSq) / dirSq);
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(direction) < 1e-6f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > tMin) tMin = t1;
            if (t2 < tMax) tMax = t2;
            return tMin <= tMax;
        }
    }
}
