/*
 * Runs a debug menu scene that first shows only "Press Start". Selecting it registers player one
 * through the PlayerManager service. On success that entry is swapped for one entry per game
 * scene. Each of those entries hands a newly built scene to SceneManager.ChangeScene. The Result
 * entry first writes sample scores and cells into the shared GameData.ResultData. The ResultCheck
 * entry passes that same shared object on without writing to it. All menu work happens in event
 * handlers, so the scene's own Update and Draw do nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Hound;
using Hound.Scene;
using Hound.Debug;
using AlmeRia.Utility;
using AlmeRia.Utility.Manager;
using AlmeRia.Scene.Title;
using AlmeRia.Scene.Help;
using AlmeRia.Scene.Result;
using AlmeRia.Scene.Credit;
using AlmeRia.Scene.PlayGame;
using AlmeRia.Scene.ModelCheck;

namespace AlmeRia
{
    /// <summary>
    /// ルートメニューのシーンクラス
    /// </summary>
    public class RootMenu : Hound.Scene.Scene
    {
        #region フィールド

        // デバッグメニュー
        private DebugMenu debugmenu;
        // 開始メニューの項目
        private MenuEntry PressStart;
        // タイトル画面の項目
        private MenuEntry TitleMenuEntry;
        // ヘルプ画面の項目
        private MenuEntry HelpEntry;
        // リザルト画面の項目
        private MenuEntry ResultEntry;
        // クレジット画面の項目
        private MenuEntry CreditEntry;
        // プレーステージ画面の項目
        private MenuEntry PlayGameEntry;
        // モデルチェック画面の項目
        private MenuEntry ModelCheckEntry;
        // リザルトチェック画面の項目
        private MenuEntry ResultCheckEntry;

        #endregion

        #region コンストラクタ

        public RootMenu(SceneManager manager) : base(manager) { }

        #endregion

        #region Scene 仮想メソッド

        /// <summary>
        /// All eight entries are created and wired here, but only Press Start goes into the menu at
        /// first. The others are added by PressStart_Selected once a player is registered.
        /// </summary>
        protected override void Initialize()
        {
            // デバッグメニューの初期化
            this.debugmenu = new DebugMenu(Game);
            this.debugmenu.Title = "RootMenu";
            this.Components.Add(this.debugmenu);

            // メニュー項目の初期化
            this.PressStart = new MenuEntry("Press Start");
            this.TitleMenuEntry = new MenuEntry("Title");
            this.HelpEntry = new MenuEntry("Help");
            this.ResultEntry = new MenuEntry("Result");
            this.CreditEntry = new MenuEntry("Credit");
            this.PlayGameEntry = new MenuEntry("PlayGame");
            this.ModelCheckEntry = new MenuEntry("ModelCheck");
            this.ResultCheckEntry = new MenuEntry("ResultCheck");

            // イベントハンドラの登録
            this.PressStart.Selected += new EventHandler<EventArgs>(PressStart_Selected);
            this.TitleMenuEntry.Selected += new EventHandler<EventArgs>(TitleMenuEntry_Selected);
            this.HelpEntry.Selected += new EventHandler<EventArgs>(HelpEntry_Selected);
            this.ResultEntry.Selected += new EventHandler<EventArgs>(ResultEntry_Selected);
            this.CreditEntry.Selected += new EventHandler<EventArgs>(CreditEntry_Selected);
            this.PlayGameEntry.Selected += new EventHandler<EventArgs>(PlayGameEntry_Selected);
            this.ModelCheckEntry.Selected += new EventHandler<EventArgs>(ModelCheckEntry_Selected);
            this.ResultCheckEntry.Selected += new EventHandler<EventArgs>(ResultCheckEntry_Selected);

            // メニュー項目の追加
            this.debugmenu.Entries.Add(this.PressStart);
        }

        /// <summary>
        /// Clears the entry references, then detaches the debug menu from Components and disposes
        /// it. The null check lets this run even if Initialize never created the menu.
        /// </summary>
        protected override void Dispose()
        {
            // 項目の解放
            this.PressStart = null;
            this.TitleMenuEntry = null;
            this.HelpEntry = null;
            this.ResultEntry = null;
            this.CreditEntry = null;
            this.PlayGameEntry = null;
            this.ModelCheckEntry = null;

            // デバッグメニューの解放
            if (this.debugmenu != null)
            {
                this.Components.Remove(this.debugmenu);
                this.debugmenu.Dispose();
                this.debugmenu = null;
            }
        }

        /// <summary>
        /// Empty because the debug menu is registered in the scene's Components and does the
        /// per-frame work itself.
        /// </summary>
        protected override void Update(GameTime gametime) { }

        protected override void Draw(GameTime gametime) { }

        #endregion

        // 以下、メニュー項目が選択された時の処理
        #region イベントハンドラ

        private void PressStart_Selected(Object sender, EventArgs e)
        {
            // Looks up the service registered on the game. A missing registration is treated as a
            // setup error and throws rather than leaving the menu stuck.
            PlayerManager player_manager = Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;

            // エラーチェック
            if (player_manager == null)
            {
                throw new InvalidOperationException("PlayerManagerが見つかりません");
            }

            // If registration fails, nothing below runs and Press Start stays in the menu, so it
            // can be selected again.
            bool is_entry = player_manager.EntryPlayer(PlayerIndex.One, false);
            if (is_entry == true)
            {
                // The sender is Press Start, the only entry using this handler. Removing it means
                // it is not offered again, and the scene entries are appended in the order written
                // here.
                debugmenu.Entries.Remove((MenuEntry)sender);
                debugmenu.Entries.Add(TitleMenuEntry);
                debugmenu.Entries.Add(HelpEntry);
                debugmenu.Entries.Add(ResultEntry);
                debugmenu.Entries.Add(CreditEntry);
                debugmenu.Entries.Add(PlayGameEntry);
                debugmenu.Entries.Add(ModelCheckEntry);
                debugmenu.Entries.Add(ResultCheckEntry);
            }
        }

        /// <summary>
        /// Each handler from here on builds a fresh scene with this scene's SceneManager and asks
        /// the manager to switch to it.
        /// </summary>
        private void TitleMenuEntry_Selected(Object sender, EventArgs e)
        {
            this.SceneManager.ChangeScene(new TitleScene(this.SceneManager));
        }

        private void HelpEntry_Selected(Object sender, EventArgs e)
        {
            this.SceneManager.ChangeScene(new HelpScene(this.SceneManager));
        }

        /// <summary>
        /// Overwrites the shared static result data with fixed sample values before opening the
        /// result screen. These are scores 3000, 50000 and 90000, a time of 15:28, and water on the
        /// field at [1][1], [1][3], [3][1] and [3][3]. Cells other than these four keep whatever
        /// the shared arrays already held.
        /// </summary>
        private void ResultEntry_Selected(Object sender, EventArgs e)
        {
            // 仮データ作成
            GameData.ResultData.scObject = 3000;
            GameData.ResultData.scField = 50000;
            GameData.ResultData.scTime = 90000;
            GameData.ResultData.tmMinute = 15;
            GameData.ResultData.tmSecond = 28;
            // 水地 → 水
            GameData.ResultData.elem[1][1] = ELEMENT.WATER;
            GameData.ResultData.fld[1][1] = FIELDELEMENT.WATER1;
            // 水地 → 水
            GameData.ResultData.elem[1][3] = ELEMENT.WATER;
            GameData.ResultData.fld[1][3] = FIELDELEMENT.WATER1;
            // 水地 → 水
            GameData.ResultData.elem[3][1] = ELEMENT.WATER;
            GameData.ResultData.fld[3][1] = FIELDELEMENT.WATER1;
            // 水地 → 水
            GameData.ResultData.elem[3][3] = ELEMENT.WATER;
            GameData.ResultData.fld[3][3] = FIELDELEMENT.WATER1;

            this.SceneManager.ChangeScene(new ResultScene(this.SceneManager, GameData.ResultData));
        }

        private void CreditEntry_Selected(Object sender, EventArgs e)
        {
            this.SceneManager.ChangeScene(new CreditScene(this.SceneManager));
        }

        private void PlayGameEntry_Selected(Object sender, EventArgs e)
        {
            this.SceneManager.ChangeScene(new PlayGameScene(this.SceneManager));
        }

        private void ModelCheckEntry_Selected(Object sender, EventArgs e)
        {
            this.SceneManager.ChangeScene(new ModelCheckScene(this.SceneManager));
        }

        private void ResultCheckEntry_Selected(Object sender, EventArgs e)
        {
            // Passes GameData.ResultData as it currently stands. If the Result entry was chosen
            // earlier, that is the sample written by ResultEntry_Selected.
            this.SceneManager.ChangeScene(new ResultCheckScene(this.SceneManager, GameData.ResultData));
        }

        #endregion
    }
}
