// Stand-in for XNA 3.1's Microsoft.Xna.Framework.BoundingSphere (math types): only the members the game calls.
// Blittable, fields Center then Radius: AlmeRia's Collision overlays it with BoundingBox.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        public void Intersects(ref BoundingSphere sphere, out bool result)
        {
            float reach = Radius + sphere.Radius;
            result = (sphere.Center - Center).LengthSquared() <= reach * reach;
        }

        public void Intersects(ref BoundingBox box, out bool result) { box.Intersects(ref this, out result); }

        public void Intersects(ref Ray ray, out float? result) { result = ray.Intersects(this); }

        public bool Intersects(BoundingFrustum frustum) { return frustum.Intersects(this); }
    }
}
