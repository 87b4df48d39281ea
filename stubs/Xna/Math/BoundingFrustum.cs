// Stand-in for XNA 3.1's Microsoft.Xna.Framework.BoundingFrustum (math types): only the members the game calls.
// Built from a view * projection matrix (depth 0..1, as XNA); the hit tests (called through BoundingBox and
// BoundingSphere) are exact, not the plane-only approximation.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only the constructor is public here; XNA's BoundingFrustum also exposes its six planes,
    /// GetCorners, Contains and a Matrix property, and has public Intersects overloads, which are
    /// internal here.
    /// </summary>
    public class BoundingFrustum
    {
        // Near, Far, Left, Right, Top, Bottom: unit normals pointing out, and distances.
        private Vector3[] m_Normals = new Vector3[6];
        private float[] m_Distances = new float[6];
        // Index = x + 2y + 4z, with x: left/right, y: bottom/top, z: near/far.
        private Vector3[] m_Corners = new Vector3[8];

        private static readonly int[,] s_Edges =
        {
            { 0, 1 }, { 2, 3 }, { 4, 5 }, { 6, 7 },
            { 0, 2 }, { 1, 3 }, { 4, 6 }, { 5, 7 },
            { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 },
        };

        public BoundingFrustum(Matrix value)
        {
            Matrix m = value;
            SetPlane(0, -m.M13, -m.M23, -m.M33, -m.M43);
            SetPlane(1, m.M13 - m.M14, m.M23 - m.M24, m.M33 - m.M34, m.M43 - m.M44);
            SetPlane(2, -m.M14 - m.M11, -m.M24 - m.M21, -m.M34 - m.M31, -m.M44 - m.M41);
            SetPlane(3, m.M11 - m.M14, m.M21 - m.M24, m.M31 - m.M34, m.M41 - m.M44);
            SetPlane(4, m.M12 - m.M14, m.M22 - m.M24, m.M32 - m.M34, m.M42 - m.M44);
            SetPlane(5, -m.M14 - m.M12, -m.M24 - m.M22, -m.M34 - m.M32, -m.M44 - m.M42);

            System.Numerics.Matrix4x4 inverse;
            System.Numerics.Matrix4x4.Invert(value.ToNumerics(), out inverse);
            for (int i = 0; i < 8; i++)
            {
                System.Numerics.Vector4 clip = new System.Numerics.Vector4(
                    (i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? 0f : 1f, 1f);
                System.Numerics.Vector4 p = System.Numerics.Vector4.Transform(clip, inverse);
                m_Corners[i] = new Vector3(p.X / p.W, p.Y / p.W, p.Z / p.W);
            }
        }

        internal bool Intersects(BoundingSphere sphere)
        {
            bool inside = true;
            for (int i = 0; i < 6; i++)
            {
                float dist = Distance(i, sphere.Center);
                if (dist > sphere.Radius) return false;
                if (dist > 0f) inside = false;
            }
            if (inside) return true;

            // Outside: the nearest point of the frustum lies inside a face or on an edge.
            for (int i = 0; i < 6; i++)
            {
                float dist = Distance(i, sphere.Center);
                if (dist > 0f && Contains(sphere.Center - m_Normals[i] * dist, i)) return true;
            }
            float radiusSq = sphere.Radius * sphere.Radius;
            for (int e = 0; e < 12; e++)
            {
                if (SegmentDistanceSquared(sphere.Center, m_Corners[s_Edges[e, 0]], m_Corners[s_Edges[e, 1]]) <= radiusSq) return true;
            }
            return false;
        }

        internal bool Intersects(BoundingBox box)
        {
            // Separating axes of two convex solids: the box's axes, the frustum's face normals, and the
            // cross products of their edges.
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z);
            }
            Vector3[] axes = { new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(0f, 0f, 1f) };
            for (int i = 0; i < 3; i++)
            {
                if (Separated(axes[i], corners)) return false;
            }
            for (int i = 0; i < 6; i++)
            {
                if (Separated(m_Normals[i], corners)) return false;
            }
            for (int e = 0; e < 12; e++)
            {
                Vector3 edge = m_Corners[s_Edges[e, 1]] - m_Corners[s_Edges[e, 0]];
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Vector3.Cross(axes[i], edge);
                    if (axis.LengthSquared() > 1e-12f && Separated(axis, corners)) return false;
                }
            }
            return true;
        }

        private bool Separated(Vector3 axis, Vector3[] corners)
        {
            float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                float a = Vector3.Dot(axis, m_Corners[i]);
                float b = Vector3.Dot(axis, corners[i]);
                minA = Math.Min(minA, a);
                maxA = Math.Max(maxA, a);
                minB = Math.Min(minB, b);
                maxB = Math.Max(maxB, b);
            }
            return maxA < minB || maxB < minA;
        }

        private bool Contains(Vector3 point, int skipPlane)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i != skipPlane && Distance(i, point) > 1e-4f) return false;
            }
            return true;
        }

        private float Distance(int plane, Vector3 point)
        {
            return Vector3.Dot(m_Normals[plane], point) + m_Distances[plane];
        }

        private static float SegmentDistanceSquared(Vector3 point, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float lengthSq = ab.LengthSquared();
            float t = lengthSq > 0f ? MathHelper.Clamp(Vector3.Dot(point - a, ab) / lengthSq, 0f, 1f) : 0f;
            return (point - (a + ab * t)).LengthSquared();
        }

        private void SetPlane(int index, float a, float b, float c, float d)
        {
            float length = (float)Math.Sqrt(a * a + b * b + c * c);
            m_Normals[index] = new Vector3(a / length, b / length, c / length);
            m_Distances[index] = d / length;
        }
    }
}
