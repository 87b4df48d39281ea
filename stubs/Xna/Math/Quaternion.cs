// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Quaternion (math types): only the members the game calls.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Has no constructor; XNA's Quaternion has one, plus CreateFromAxisAngle, Multiply and
    /// Normalize.
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public static Quaternion Identity { get { return FromNumerics(System.Numerics.Quaternion.Identity); } }

        public static Quaternion Slerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            return FromNumerics(System.Numerics.Quaternion.Slerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount));
        }

        internal System.Numerics.Quaternion ToNumerics() { return new System.Numerics.Quaternion(X, Y, Z, W); }

        internal static Quaternion FromNumerics(System.Numerics.Quaternion q)
        {
            Quaternion result;
            result.X = q.X;
            result.Y = q.Y;
            result.Z = q.Z;
            result.W = q.W;
            return result;
        }
    }
}
