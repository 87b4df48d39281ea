// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Matrix (math types): only the members the game calls.
// Row vectors, right-handed, as System.Numerics.Matrix4x4, which does the work field for field.
using System;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only the members below exist; XNA's Matrix also has Invert, Transpose, CreateRotationZ, the
    /// Translation, Forward and Up properties, and equality operators.
    /// </summary>
    [Serializable]
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity { get { return FromNumerics(N.Matrix4x4.Identity); } }

        public static Matrix CreateTranslation(Vector3 position) { return FromNumerics(N.Matrix4x4.CreateTranslation(position.ToNumerics())); }
        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition) { return FromNumerics(N.Matrix4x4.CreateTranslation(xPosition, yPosition, zPosition)); }
        public static Matrix CreateScale(float scale) { return FromNumerics(N.Matrix4x4.CreateScale(scale)); }
        public static Matrix CreateScale(Vector3 scales) { return FromNumerics(N.Matrix4x4.CreateScale(scales.ToNumerics())); }
        public static Matrix CreateScale(float xScale, float yScale, float zScale) { return FromNumerics(N.Matrix4x4.CreateScale(xScale, yScale, zScale)); }
        public static Matrix CreateRotationX(float radians) { return FromNumerics(N.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return FromNumerics(N.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateFromQuaternion(Quaternion quaternion) { return FromNumerics(N.Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics())); }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return FromNumerics(N.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return FromNumerics(N.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix Lerp(Matrix matrix1, Matrix matrix2, float amount)
        {
            return FromNumerics(N.Matrix4x4.Lerp(matrix1.ToNumerics(), matrix2.ToNumerics(), amount));
        }

        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            N.Vector3 s, t;
            N.Quaternion r;
            bool ok = N.Matrix4x4.Decompose(ToNumerics(), out s, out r, out t);
            scale = Vector3.FromNumerics(s);
            rotation = Quaternion.FromNumerics(r);
            translation = Vector3.FromNumerics(t);
            return ok;
        }

        public static Matrix operator *(Matrix matrix1, Matrix matrix2) { return FromNumerics(matrix1.ToNumerics() * matrix2.ToNumerics()); }

        internal N.Matrix4x4 ToNumerics()
        {
            return new N.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        internal static Matrix FromNumerics(N.Matrix4x4 m)
        {
            Matrix result;
            result.M11 = m.M11; result.M12 = m.M12; result.M13 = m.M13; result.M14 = m.M14;
            result.M21 = m.M21; result.M22 = m.M22; result.M23 = m.M23; result.M24 = m.M24;
            result.M31 = m.M31; result.M32 = m.M32; result.M33 = m.M33; result.M34 = m.M34;
            result.M41 = m.M41; result.M42 = m.M42; result.M43 = m.M43; result.M44 = m.M44;
            return result;
        }
    }
}
