/*
 * Three fade modes: FadeIn is zero, FadeOut one and Fixed two.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeRia.Utility.Component;
using AlmeRia.Utility;

namespace AlmeRia.Utility.Component
{
    public enum FadeType
    {
        FadeIn = 0,
        FadeOut,
        Fixed
    }
}
