using Microsoft.Xna.Framework;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Utility.Manager
{
    /// <summary>
    /// 通信状態
    /// </summary>
    public enum NetworkStateType
    {
        /// <summary>
        /// Initial comes first and is therefore the default state; the error states sit after
        /// Cleanup, outside the normal flow order.
        /// </summary>
        Initial,            // 初期化
        Lobby,              // ロビー画面
        GameStartWait,      // ゲーム開始待ち
        PlayGame,           // ゲーム中
        Result,             // 結果画面
        Cleanup,            // クリーンナップ

        /// <summary>
        /// Disconnect, Error and GamerTagError are the states that are not part of the normal
        /// session progression.
        /// </summary>
        Disconnect,         // 切断
        Error,              // エラー
        GamerTagError       // ゲーマータグエラー
    }
}
