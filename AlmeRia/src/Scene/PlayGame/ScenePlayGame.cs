using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// ゲームシーンの切替状態を示すステータス
    /// </summary>
    public enum GAMEMAINSTATE
    {
        /// <summary>
        /// START is zero, so a new GAMEMAINSTATE begins at the opening sequence.
        /// </summary>
        START, // 開始演出
        PLAY,  // プレイ中
        GAMEOVER,
    }

    /// <summary>
    /// GameScene画面
    /// </summary>
    public enum GAMEROGOSHOW
    {
        /// <summary>
        /// NONE comes last, so a default GAMEROGOSHOW value is START, not NONE.
        /// </summary>
        START,
        GAMEOVER,
        PAUSE,
        NONE
    }

    /// <summary>
    /// スコアの種類
    /// </summary>
    public enum SCORETYPE
    {
        /// <summary>
        /// OBJECT is zero.
        /// </summary>
        OBJECT = 0, // オブジェクト
        FIELD,      // フィールド
        TIME,       // 時間
    }
}
