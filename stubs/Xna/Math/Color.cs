// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Color (math types; in 3.1 it lives in .Graphics):
// packed RGBA, only the members the game calls.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only these constructors, the channel getters, Lerp and twelve named colors exist; XNA's
    /// Color also has PackedValue, vector constructors and conversions, equality operators and many
    /// more named colors.
    /// </summary>
    [Serializable]
    public struct Color
    {
        private uint m_PackedValue;

        public Color(byte r, byte g, byte b, byte a) { m_PackedValue = (uint)(r | (g << 8) | (b << 16) | (a << 24)); }
        public Color(Color rgb, byte a) : this(rgb.R, rgb.G, rgb.B, a) { }
        public Color(Color rgb, float a) : this(rgb.R, rgb.G, rgb.B, (byte)Math.Round(MathHelper.Clamp(a, 0f, 1f) * 255f)) { }

        public byte R { get { return (byte)m_PackedValue; } }
        public byte G { get { return (byte)(m_PackedValue >> 8); } }
        public byte B { get { return (byte)(m_PackedValue >> 16); } }
        public byte A { get { return (byte)(m_PackedValue >> 24); } }

        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color(
                (byte)(value1.R + (value2.R - value1.R) * amount),
                (byte)(value1.G + (value2.G - value1.G) * amount),
                (byte)(value1.B + (value2.B - value1.B) * amount),
                (byte)(value1.A + (value2.A - value1.A) * amount));
        }

        public static Color Aqua { get { return new Color(0, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color DimGray { get { return new Color(105, 105, 105, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color OliveDrab { get { return new Color(107, 142, 35, 255); } }
        public static Color Orange { get { return new Color(255, 165, 0, 255); } }
        public static Color Purple { get { return new Color(128, 0, 128, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0, 255); } }
        public static Color YellowGreen { get { return new Color(154, 205, 50, 255); } }
    }
}
