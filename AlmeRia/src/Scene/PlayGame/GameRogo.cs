/*
 * Shows one of three centred overlay images (game start, game over or pause) through a handler
 * table keyed by GAMEROGOSHOW. Show and Hide choose the state and reset the phase and counter.
 * Each Update then runs that state's handler, whose phase 0 makes the matching sprite visible,
 * plays a sound for game over and pause, and moves to phase 1. Only the NONE handler hides
 * sprites, so a shown sprite stays visible until Hide is followed by an Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using AlmeRia.Utility;
using AlmeRia.Utility.Sprite;


namespace AlmeRia.Scene.PlayGame
{
    // ゲームロゴ
    class GameRogo : DrawableGameComponent
    {
        ContentManager  m_ContentManager;   // コンテンツマネージャ
        SpriteLayer     m_SpriteLayer;      // スプライトレイヤー

        // 画像
        Texture2D       m_TexGameStart;     // ゲームスタート
        SpriteObj       m_SprGameStart;
        Texture2D       m_TexGameOver;      // ゲームオーバー
        SpriteObj       m_SprGameOver;
        Texture2D       m_TexPause;         // ポーズ
        SpriteObj       m_SprPause;

        GAMEROGOSHOW    m_State;            // 状態

        /// <summary>
        /// m_Phase is the step inside the current state's handler, and m_Cnt counts updates in the
        /// START state's phase 1; Show and Hide reset both to 0.
        /// </summary>
        int             m_Phase;            // フェーズ
        int             m_Cnt;              // 進行カウンター

        // 処理定義
        delegate void StateProc(GameTime gametime);

        // 処理テーブル
        Dictionary<GAMEROGOSHOW, StateProc> m_StateProc;

        public GameRogo(Game game) : base(game)
        {
            m_State = GAMEROGOSHOW.NONE;
            m_Phase = 0;
            m_Cnt = 0;
        }

        protected override void LoadContent()
        {
            // A separate ContentManager lets UnloadContent unload these textures without touching
            // Game.Content.
            m_ContentManager = new ContentManager(this.Game.Services, this.Game.Content.RootDirectory);

            // テクスチャ初期化
            m_TexGameStart = m_ContentManager.Load<Texture2D>("Image/Game/rogo_start");
            m_TexGameOver  = m_ContentManager.Load<Texture2D>("Image/Game/rogo_gameover");
            m_TexPause     = m_ContentManager.Load<Texture2D>("Image/Game/rogo_pause");

            // スプライト表示
            Vector2 centre = Vector2.Zero;
            // All three sprites share this one position and start hidden.
            centre.X = 640.0f;
            centre.Y = 360.0f;

            m_SprGameStart = new SpriteObj(m_TexGameStart);
            m_SprGameStart.Pos = centre;
            m_SprGameStart.Visible = false;

            m_SprGameOver = new SpriteObj(m_TexGameOver);
            m_SprGameOver.Pos = centre;
            m_SprGameOver.Visible = false;

            m_SprPause = new SpriteObj(m_TexPause);
            m_SprPause.Pos = centre;
            m_SprPause.Visible = false;

            // スプライトレイヤー
            m_SpriteLayer = new SpriteLayer(Game.GraphicsDevice);
            m_SpriteLayer.Capacity = 3;
            m_SpriteLayer.Entry(m_SprGameStart);
            m_SpriteLayer.Entry(m_SprGameOver);
            m_SpriteLayer.Entry(m_SprPause);

            // 処理テーブル
            m_StateProc = new Dictionary<GAMEROGOSHOW, StateProc>(4);
            // Every state that Show can receive needs an entry here, or Update throws.
            m_StateProc.Add(GAMEROGOSHOW.NONE, new StateProc(StateProc_None));
            m_StateProc.Add(GAMEROGOSHOW.START, new StateProc(StateProc_Start));
            m_StateProc.Add(GAMEROGOSHOW.GAMEOVER, new StateProc(StateProc_GameOver));
            m_StateProc.Add(GAMEROGOSHOW.PAUSE, new StateProc(StateProc_Pause));

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            // 処理テーブル削除
            m_StateProc.Clear();
            m_StateProc = null;

            // スプライトレイヤー削除
            m_SpriteLayer.Clear();

            // スプライト削除
            m_SprGameStart = null;
            m_SprGameOver = null;
            m_SprPause = null;

            // テクスチャ削除
            if (m_TexGameStart != null)
            {
                m_TexGameStart.Dispose();
                m_TexGameStart = null;
            }
            if (m_TexGameOver != null)
            {
                m_TexGameOver.Dispose();
                m_TexGameOver = null;
            }
            if (m_TexPause != null)
            {
                m_TexPause.Dispose();
                m_TexPause = null;
            }

            // コンテンツマネージャ削除
            if (m_ContentManager != null)
            {
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }

            base.UnloadContent();
        }

        public override void Update(GameTime gametime)
        {
            // ガイド画面表示中は更新しない
            if (Guide.IsVisible) return;

            if (!m_StateProc.ContainsKey(m_State)) { throw new Exception("illegal rogo show"); }

            // 処理実行
            m_StateProc[m_State](gametime);
            base.Update(gametime);
        }

        public override void Draw(GameTime gametime)
        {
            m_SpriteLayer.Draw(gametime);
            base.Draw(gametime);
        }

        // フェーズ無し
        void StateProc_None(GameTime gametime)
        {
            // Runs on every update while in NONE, keeping all three sprites hidden.
            switch (m_Phase)
            {
                case 0:
                    {
                        m_SprGameStart.Visible = false;
                        m_SprGameOver.Visible = false;
                        m_SprPause.Visible = false;
                    }
                    break;
            }
        }

        // ゲームスタート
        void StateProc_Start(GameTime gametime)
        {
            switch (m_Phase)
            {
                // 初期化
                case 0:
                    {
                        m_SprGameStart.Visible = true;
                        ++m_Phase;
                    }
                    break;

                // 通常
                case 1:
                    {
                        ++m_Cnt;
                    }
                    break;
            }
        }

        // ゲームオーバー
        void StateProc_GameOver(GameTime gametime)
        {
            switch (m_Phase)
            {
                // 初期化
                case 0:
                    {
                        // The sound plays once because the phase advances in the same step.
                        m_SprGameOver.Visible = true;
                        ++m_Phase;

                        AudioUtil.PlayAudio(AUDIOLABEL.SE_GAMEOVER);
                    }
                    break;

                // 通常
                case 1:
                    {
                        // 特に変化なし
                    }
                    break;
            }
        }

        // ポーズ
        void StateProc_Pause(GameTime gametime)
        {
            switch (m_Phase)
            {
                // 初期化
                case 0:
                    {
                        m_SprPause.Visible = true;
                        ++m_Phase;

                        AudioUtil.PlayAudio(AUDIOLABEL.SE_PAUSE);
                    }
                    break;

                // 通常
                case 1:
                    {
                        // 特に変化なし
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the phase even when show equals the current state, so that state's setup runs
        /// again and its sound replays.
        /// </summary>
        public void Show(GAMEROGOSHOW show)
        {
            m_State = show;
            m_Phase = 0;
            m_Cnt = 0;
        }

        public void Hide()
        {
            m_State = GAMEROGOSHOW.NONE;
            m_Phase = 0;
            m_Cnt = 0;
        }

        public GAMEROGOSHOW CurrentState
        {
            get { return m_State; }
        }
    }
}
