/*
 * Labels for music and sound effects, numbered from zero in declaration order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using AlmeRia.Utility.Component;
using AlmeRia.Utility;

namespace AlmeRia.Utility
{
    /// <summary>
    /// オーディオ管理ラベル
    /// </summary>
    public enum AUDIOLABEL
    {
        /// <summary>
        /// Values are positional, so adding a member anywhere but the end shifts the number of
        /// every member after it.
        /// </summary>
        BGM_TITLE = 0,
        BGM_RESULT,

        SE_BUTTON_A,
        SE_BUTTON_B,
        SE_CURSOR,

        BGM_STAGE,
        SE_PLAYER_ASHIOTO,
        SE_PLAYER_DAMAGE,
        SE_TRAP_SET,
        SE_TRAP_BOOT,
        SE_TRAP_EFFECT,
        SE_TRAP_SUCCESS,
        SE_TRAP_FAILED,
        SE_MISUMI_KOE_M,
        SE_MISUMI_KOE_L,
        SE_SUFIA_KOE_M,
        SE_SUFIA_KOE_L,
        SE_TETORA_KOE_M,
        SE_TETORA_KOE_L,

        SE_CLEAR,
        SE_GAMEOVER,

        SE_PAUSE,
        SE_ALARM,
    }
}
