using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// プレイヤー状態
    /// </summary>
    public enum PLAYERSTATE
    {
        /// <summary>
        /// WAIT is zero, so a default PLAYERSTATE value is WAIT.
        /// </summary>
        WAIT = 0,           // 待機
        IDLE,               // 待機
        MOVE,               // 移動中
        TRAP,               // 罠設置中
        ATTACK,             // 攻撃中
        DAMAGE,             // ダメージ中
        DEAD,               // 死亡
    }
}
