using Microsoft.Xna.Framework;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Utility.Manager
{
    /// <summary>
    /// ゲーム開催形態の選択
    /// </summary>
    public enum ConnectType
    {
        /// <summary>
        /// Invalid is zero, so an unset ConnectType means neither server nor client.
        /// </summary>
        Invalid,    // 無効
        Server,     // サーバ
        Client      // クライアント
    }

    /// <summary>
    /// パケットタイプ
    /// </summary>
    public enum GamePacketType
    {
        /// <summary>
        /// Packet types are numbered from zero in this order; if the value is written to a packet,
        /// both ends must share this exact order, so append new types at the end only.
        /// </summary>
        RequestOpenStage = 0,   // ステージ開放要求
        SendOpenStage,          // ステージ開放通知

        AvatarData,             // アバター情報

        ChangeSong,             // 楽曲切替
        SelectSong,             // 楽曲選択
        SetPause,               // 一時停止
        SetReset,               // リセット
        NewGame,                // 新規ゲーム開始
        QuitGame,               // ゲームから退出
        SetReady,               // ゲーム開始準備完了

        /// <summary>
        /// EracePanel and EraceScorePanel are spelled this way and are referenced by these names
        /// elsewhere.
        /// </summary>
        EracePanel,             // 指定行（ライン消去・次の行）
        EraceScorePanel,        // スコア用指定行（現在の保存と次の行にセット）
        SyncGauge,              // ゲージ同期
        ItemGet,                // アイテム取得
        ItemUse,                // アイテム使用
        EndGame,                // ゲーム終了
        SyncScore,              // スコア同期
        SyncTotalScore,         // トータルスコア同期
        /// <summary>
        /// Discconect is spelled this way and must be referenced as written.
        /// </summary>
        Discconect,             // 切断
        GotoSelect,             // セレクト画面へ
        RetryGame               // やり直し
    }
}
