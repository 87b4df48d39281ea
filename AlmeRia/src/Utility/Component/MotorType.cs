/*
 * Picks the left or right motor; Left is zero, so default values mean Left.
 */
using AlmeRia.Scene;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace AlmeRia.Utility.Component
{
    /// <summary>
    /// モータータイプ
    /// </summary>
    public enum MotorType
    {
        Left = 0,     // 左モータ
        Right      // 右モータ
    }
}
