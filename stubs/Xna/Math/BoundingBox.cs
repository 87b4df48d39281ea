// Stand-in for XNA 3.1's Microsoft.Xna.Framework.BoundingBox (math types): only the members the game calls.
// Blittable, fields Min then Max: AlmeRia's Collision overlays it with BoundingSphere.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingBox
    {
        public Vector3 Min;
        public Vector3 Max;

        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }

        public void Intersects(ref BoundingBox box, out bool result)
        {
            result = Max.X >= box.Min.X && Min.X <= box.Max.X
                  && Max.Y >= box.Min.Y && Min.Y <= box.Max.Y
                  && Max.Z >= box.Min.Z && Min.Z <= box.Max.Z;
        }

        public void Intersects(ref BoundingSphere sphere, out bool result)
        {
            // Nearest point of the box to the centre.
            Vector3 nearest = new Vector3(
                MathHelper.Clamp(sphere.Center.X, Min.X, Max.X),
                MathHelper.Clamp(sphere.Center.Y, Min.Y, Max.Y),
                MathHelper.Clamp(sphere.Center.Z, Min.Z, Max.Z));
            result = (sphere.Center - nearest).LengthSquared() <= sphere.Radius * sphere.Radius;
        }

        public void Intersects(ref Ray ray, out float? result) { result = ray.Intersects(this); }

        public bool Intersects(BoundingFrustum frustum) { return frustum.Intersects(this); }
    }
}
