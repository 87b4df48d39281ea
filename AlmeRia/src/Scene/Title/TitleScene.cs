/*
 * Runs the title screen as a per-frame state machine: Update does nothing while the system guide
 * is visible, otherwise it either calls MainProc or, depending on what m_Fade reports, switches to
 * the scene stored in m_NextScene or exits the game. MainProc alternates between two phases chosen
 * by m_MainState. In the press-start phase a pulsing prompt is shown until player one enters. In
 * the menu phase the menu logos grow in, a wrapping cursor is moved with the pad, and the logos
 * shrink away on confirm or cancel. Each phase steps through m_State and shares m_Cursor, m_Select
 * and the second background's alpha, and m_ItrfaceList decides which entries of m_Itrface are
 * updated and drawn. Initialize must run before Update or Draw, because it creates the fade, the
 * content manager, the sprite layer and every button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

using Hound.Scene;
using Hound.UI;

using AlmeRia.Utility;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Manager;

using AlmeRia.Scene.PlayGame;
using AlmeRia.Scene.Help;
using AlmeRia.Scene.Credit;

namespace AlmeRia.Scene.Title
{
    /// <summary>
    /// タイトルシーン
    /// </summary>
    class TitleScene : Hound.Scene.Scene
    {
        #region 内部定義
        /// <summary>
        /// One title logo sprite with its own frame counter. Start, End and Select each advance cnt
        /// by one per call and return true when their animation is done. ClearParam must be called
        /// before each animation, because it resets cnt to zero and restores full scale and
        /// opacity. The scene calls one of these once per frame and reacts to the returned flag.
        /// </summary>
        private class ButtonInterface
        {
            public Texture2D texRogo;
            public SpriteObj sprRogo;
            public UIButtonCallBack PushEvent;
            public UIButtonCallBack PushEndEvent;

            /// <summary>
            /// Full size the logo reaches at the end of Start and shrinks from in End. It is 1.0
            /// unless the scene changes it, as Initialize does (to 0.9) for the press-start prompt.
            /// </summary>
            public float SCALEMAX;

            /// <summary>
            /// Frames elapsed in the current animation. Start, End and Select all share it, so only
            /// one of them should run between ClearParam calls.
            /// </summary>
            public int cnt;

            public ButtonInterface(ContentManager cont, string path)
            {
                texRogo = cont.Load<Texture2D>(path);
                sprRogo = new SpriteObj(texRogo);

                PushEvent = null;
                PushEndEvent = null;

                SCALEMAX = 1.0f;

                cnt = 0;
            }

            /// <summary>
            /// The finalizer releases the sprite's resource and disposes the logo texture, setting
            /// each to null afterwards.
            /// </summary>
            ~ButtonInterface()
            {
                if (sprRogo != null)
                {
                    sprRogo.ResetResource(null);
                    sprRogo = null;
                }

                if (texRogo != null)
                {
                    texRogo.Dispose();
                    texRogo = null;
                }
            }

            /// <summary>
            /// Empty; the scene drives the logo's animation through Start, End, Select and
            /// CheckFocus instead.
            /// </summary>
            public void Update(GameTime gametime)
            {
            }

            public void Draw(GameTime gametime, SpriteLayer layer)
            {
                layer.Draw(gametime, sprRogo);
            }

            /// <summary>
            /// Resets scale to SCALEMAX, opacity to full and cnt to zero; it always returns true.
            /// </summary>
            public bool ClearParam()
            {
                sprRogo.Scale = new Vector2(SCALEMAX);
                sprRogo.Alpha = 0xff;
                cnt = 0;
                return true;
            }

            /// <summary>
            /// Grows the logo from zero to SCALEMAX over 15 steps. The scale is cnt/15 taken before
            /// the increment, so after ClearParam the calls give 0, 1/15, 2/15 and so on, and the
            /// 16th call sets full size and returns true.
            /// </summary>
            public bool Start()
            {
                float scale = (float)cnt / 15;
                sprRogo.Scale = new Vector2(MathHelper.Lerp(0.0f, SCALEMAX, scale));
                cnt++;
                return (scale >= 1.0f);
            }

            /// <summary>
            /// Mirror of Start: shrinks the logo from SCALEMAX to zero and returns true on the 16th
            /// call after ClearParam, when cnt/15 reaches 1.
            /// </summary>
            public bool End()
            {
                float scale = (float)cnt / 15;
                sprRogo.Scale = new Vector2(MathHelper.Lerp(SCALEMAX, 0.0f, scale));
                cnt++;
                return (scale >= 1.0f);
            }

            /// <summary>
            /// Flashes the logo by setting its alpha to cnt*16 modulo 255 after incrementing cnt.
            /// For example, cnt 15 gives 240 and cnt 16 wraps to 1, so opacity ramps up about every
            /// 16 frames. It returns true on the 31st call after ClearParam.
            /// </summary>
            public bool Select()
            {
                cnt++;
                sprRogo.Alpha = (byte)((cnt * 16) % 0xff);
                return (cnt > 30);
            }

            public bool CheckFocus(bool focus)
            {
                // A focused logo is fully opaque and the others drop to 0x40, about a quarter of
                // full opacity; the method always returns true.
                sprRogo.Alpha = (focus ? (byte)0xff : (byte)0x40);
                return true;
            }
        }

        /// <summary>
        /// 次のシーンの列挙
        /// </summary>
        private enum NEXTSCENE
        {
            PLAYGAME,       // スタートボタンを押した
            HELP,           // ヘルプボタンを押した
            CREDIT,         // クレジットボタンを押した
            EXIT,           // エグジットボタンを押した
        };

        private enum BUTTON
        {
            PRESSSTART,     // スタートボタンを押した
            GAMESTART,      // ゲーム開始ボタン
            HELP,           // ヘルプボタン
            CREDIT,         // クレジットボタン
            UNLOCK,         // フルゲームを買う可能性があったらかうボタン
            EXIT,           // エグジットボタン
            /// <summary>
            /// Not a button; Initialize uses it only as the initial capacity of m_ItrfaceList and
            /// m_Itrface.
            /// </summary>
            Count,
        }
        #endregion

        #region 変数宣言
        /// <summary>
        /// Created as a fade-in. Proc_GameStart later switches it to FadeOut, and Update reads its
        /// state every frame to decide between running MainProc and changing scene.
        /// </summary>
        private FadeComponent m_Fade;
        private ContentManager m_ContentManager;
        private PlayerManager m_PlayerManager;

        private PadMonitor m_PadMonitor;

        // ウィンドウの配置, セット図
        private SpriteLayer m_SpriteLayer;
        private Texture2D m_TexTitle1;
        private Texture2D m_TexTitle2;
        private SpriteFill m_SprTitleBG1;
        private SpriteFill m_SprTitleBG2;

        /// <summary>
        /// Phase run by MainProc: 0 is the press-start prompt and 1 is the menu. Whenever it
        /// changes, m_State is reset to 0 so the new phase begins at its setup step.
        /// </summary>
        private int m_MainState;

        private int m_Cursor;                   // 選んでいるボタンの場所
        private int m_Select;                   // 選んだ状況, 1:A(次へ), -1:B(戻る)
        /// <summary>
        /// Step within the current phase. Its values mean different things in Proc_PressStart (0 to
        /// 3) and Proc_GameStart (0 to 5).
        /// </summary>
        private int m_State;
        private int m_Cnt;

        private NEXTSCENE m_NextScene;
        /// <summary>
        /// Buttons currently shown, in on-screen order. m_Cursor indexes into this list, and only
        /// these entries of m_Itrface are updated and drawn.
        /// </summary>
        private List<BUTTON> m_ItrfaceList;
        /// <summary>
        /// All six buttons, created once in Initialize and reused each time a phase rebuilds
        /// m_ItrfaceList.
        /// </summary>
        private Dictionary<BUTTON, ButtonInterface> m_Itrface;

        /// <summary>
        /// Phase angle in radians for the pulsing press-start prompt, kept within 0 to 2π.
        /// </summary>
        float pressstartAlpha;
        /// <summary>
        /// Phase angle for the focused menu item's fade, kept within 0 to π so its sine never goes
        /// negative.
        /// </summary>
        float focusAlpha;
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TitleScene(SceneManager manager)
            : base(manager)
        {
        }
        #endregion

        // ロード時の処理（DECコンストラクタ）
        protected override void Initialize()
        {
            // With both counters at zero, the first MainProc call runs the press-start setup step.
            m_MainState = 0;
            m_Cursor = 0;
            m_State = 0;
            m_Cnt = 0;

            // BGMの開始.  
            AudioUtil.Stop(AUDIOLABEL.BGM_STAGE);
            // The stage and result tracks are stopped before the title theme starts, so a track
            // left playing by an earlier scene is silenced.
            AudioUtil.Stop(AUDIOLABEL.BGM_RESULT);
            AudioUtil.PlaySmart(AUDIOLABEL.BGM_TITLE);

            // PlayerManager comes from the game's service container. Player one is removed at
            // once, so someone must enter again through the press-start phase before any pad input
            // is read.
            m_PlayerManager = Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;
            m_PlayerManager.LeavePlayer(PlayerIndex.One);

            // リソース関連
            m_ContentManager = new ContentManager(Game.Services, "Content");

            // The sprite layer holds only the two backgrounds; button logos are drawn through it
            // one by one in MainDraw.
            m_SpriteLayer = new SpriteLayer(GraphicsDevice);

            m_TexTitle1 = m_ContentManager.Load<Texture2D>("Image/Title/start_1");
            m_TexTitle2 = m_ContentManager.Load<Texture2D>("Image/Title/start_2");
            
            m_SprTitleBG1 = new SpriteFill(m_TexTitle1);
            // Both backgrounds cover the whole screen.
            m_SprTitleBG1.DestRect = new Rectangle(0, 0, (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);
            m_SprTitleBG1.LayerDepth = 1.00f;
            m_SprTitleBG1.Alpha = 0xff;
            m_SprTitleBG2 = new SpriteFill(m_TexTitle2);
            m_SprTitleBG2.DestRect = new Rectangle(0, 0, (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);
            m_SprTitleBG2.LayerDepth = 0.90f;
            // BG2 starts fully transparent. The menu phase fades it in and the press-start phase
            // fades it out, giving a crossfade between the two images.
            m_SprTitleBG2.Alpha = 0x00;

            // スプライトエントリー
            m_SpriteLayer.Entry(m_SprTitleBG1);
            m_SpriteLayer.Entry(m_SprTitleBG2);

            // フェードデバイスの作成
            m_Fade = new FadeComponent(Game, FadeType.FadeIn);
            // The fade is added to the scene's Components here and removed again in Dispose.
            Components.Add(m_Fade);

            m_ItrfaceList = new List<BUTTON>((int)BUTTON.Count);
            m_ItrfaceList.Clear();
            m_Itrface = new Dictionary<BUTTON, ButtonInterface>((int)BUTTON.Count);
            // Each ButtonInterface loads its own logo texture through the scene's content manager.
            m_Itrface.Add(BUTTON.PRESSSTART, new ButtonInterface(m_ContentManager, "Image/Title/rogo_pessstart"));
            m_Itrface.Add(BUTTON.GAMESTART, new ButtonInterface(m_ContentManager, "Image/Title/rogo_gamestart"));
            m_Itrface.Add(BUTTON.HELP, new ButtonInterface(m_ContentManager, "Image/Title/rogo_help"));
            m_Itrface.Add(BUTTON.CREDIT, new ButtonInterface(m_ContentManager, "Image/Title/rogo_credits"));
            m_Itrface.Add(BUTTON.UNLOCK, new ButtonInterface(m_ContentManager, "Image/Title/rogo_unlockgame"));
            m_Itrface.Add(BUTTON.EXIT, new ButtonInterface(m_ContentManager, "Image/Title/rogo_exit"));

            // Layout origin. The press-start prompt sits 190 units below it at 0.9 scale, and the
            // menu logos are stacked 50 units apart from 100 above to 100 below.
            Vector2 pos = new Vector2(640.0f, 360.0f);

            // スタートからの説明
            m_Itrface[BUTTON.PRESSSTART].sprRogo.Pos = new Vector2(pos.X, pos.Y + 190);
            m_Itrface[BUTTON.PRESSSTART].SCALEMAX = 0.9f;
            m_Itrface[BUTTON.GAMESTART].sprRogo.Pos = new Vector2(pos.X, pos.Y - 100);
            m_Itrface[BUTTON.HELP].sprRogo.Pos = new Vector2(pos.X, pos.Y - 50);
            m_Itrface[BUTTON.CREDIT].sprRogo.Pos = new Vector2(pos.X, pos.Y + 0);
            m_Itrface[BUTTON.UNLOCK].sprRogo.Pos = new Vector2(pos.X, pos.Y + 50);
            m_Itrface[BUTTON.EXIT].sprRogo.Pos = new Vector2(pos.X, pos.Y + 100);
        }

        // 破棄（DESTコンストラクタ）
        protected override void Dispose()
        {
            if (m_Fade != null)
            {
                // The fade is removed from Components before it is disposed.
                Components.Remove(m_Fade);
                m_Fade.Dispose();
                m_Fade = null;
            }

            m_ItrfaceList.Clear();
            // Clearing drops the scene's references to the buttons; their textures were loaded
            // through m_ContentManager, which is unloaded below.
            m_Itrface.Clear();

            // The backgrounds are detached from their textures before those textures are disposed.
            m_SprTitleBG1.ResetResource(null);
            m_SprTitleBG2.ResetResource(null);
            if (m_TexTitle1 != null)
            {
                m_TexTitle1.Dispose();
                m_TexTitle1 = null;
            }

            if (m_TexTitle2 != null)
            {
                m_TexTitle2.Dispose();
                m_TexTitle2 = null;
            }

            if (m_ContentManager != null)
            {
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }
        }

        // 更新
        protected override void Update(GameTime gametime)
        {
            // ガイドの前面表示中は制御不可
            if (Guide.IsVisible)
            {
                // None of the scene's own logic, including scene changes, runs while the guide
                // overlay is visible.
                return;
            }

            // フェードイン終了の処理
            if (!m_Fade.IsFade)
            {
                // フェードインループ
                if (!m_Fade.IsEffect)
                {
                    MainProc(gametime);
                }
                // フェードアウトの場合
                else
                {
                    // 次のシーンに遷移する
                    switch (m_NextScene)
                    {
                        // m_NextScene was set in menu step 4 together with the switch to FadeOut.
                        // EXIT ends the game instead of changing scene.
                        case NEXTSCENE.PLAYGAME:
                            SceneManager.ChangeScene(new PlayGameScene(SceneManager));
                            break;
                        case NEXTSCENE.HELP:
                            SceneManager.ChangeScene(new HelpScene(SceneManager));
                            break;
                        case NEXTSCENE.CREDIT:
                            SceneManager.ChangeScene(new CreditScene(SceneManager));
                            break;
                        case NEXTSCENE.EXIT:
                            Game.Exit();
                            break;
                    }
                }
            }
        }
        
        // 描画
        protected override void Draw(GameTime gametime)
        {
            // Draw runs every frame regardless of phase or fade state, unlike Update.
            MainDraw(gametime);
        }

        private void MainProc(GameTime gametime)
        {
            // Runs the step for the current phase, then calls Update on each listed button, which
            // does nothing.
            switch (m_MainState)
            {
                case 0:
                    Proc_PressStart(gametime);
                    break;
                case 1:
                    Proc_GameStart(gametime);
                    break;
            }
            
            // The list is read after the phase step, so a list rebuilt by the step takes effect in
            // the same frame.
            for (int i = 0; i < m_ItrfaceList.Count; i++)
            {
                m_Itrface[m_ItrfaceList[i]].Update(gametime);
            }
        }

        private void MainDraw(GameTime gametime)
        {
            // The layer draws the registered backgrounds first. The logos are not registered in
            // the layer and are drawn afterward, only for entries in m_ItrfaceList.
            m_SpriteLayer.Draw(gametime);
            for (int i = 0; i < m_ItrfaceList.Count; i++)
            {
                m_Itrface[m_ItrfaceList[i]].Draw(gametime, m_SpriteLayer);
            }
        }

        void Proc_PressStart(GameTime gametime)
        {
            int alpha = m_SprTitleBG2.Alpha;
            // Each frame of this phase lowers BG2's alpha by 16, clamped at 0. From 255 this takes
            // 16 frames: 255, 239, and so on down to 15, then 0.
            m_SprTitleBG2.Alpha = (byte)Math.Max(alpha - 16, 0);

            switch (m_State)
            {
                default:
                    break;
                case 0:
                    // パッドの切断を検知して、再度つないだらエントリー出来るようにリセット
                    m_PlayerManager.LeavePlayer(PlayerIndex.One);

                    // Step 0 shows only the press-start prompt, reset to full scale but
                    // transparent, and restarts its pulse at phase 0.
                    m_ItrfaceList.Clear();
                    m_ItrfaceList.Add(BUTTON.PRESSSTART);
                    for (int i = 0; i < m_ItrfaceList.Count; i++)
                    {
                        m_Itrface[m_ItrfaceList[i]].ClearParam();
                        m_Itrface[m_ItrfaceList[i]].sprRogo.Alpha = 0;
                    }
                    pressstartAlpha = 0.0f;

                    m_State = 1;
                    break;
                case 1:
                    {
                        Color color = m_Itrface[BUTTON.PRESSSTART].sprRogo.Color;
                        // The prompt's opacity is |sin| of the phase. With 0.05 added per frame, a
                        // full fade in and out repeats about every 63 frames (π / 0.05).
                        float alpha1 = (float)Math.Abs(Math.Sin(pressstartAlpha));
                        m_Itrface[BUTTON.PRESSSTART].sprRogo.Color = new Color(color, alpha1);
                        pressstartAlpha += 0.05f;
                        pressstartAlpha %= MathHelper.TwoPi;

                        // 起動直後はエントリーしてあるプレイヤー情報登録する
                        // ここでplayer１の情報のみ追加する
                        if (m_PlayerManager.EntryPlayer(PlayerIndex.One, false))
                        {
                            // PadMonitor is created only here, for the index of the first
                            // registered player, and menu step 2 reads it, so the menu relies on
                            // this step having succeeded. EntryPlayer is polled every frame until
                            // it returns true.
                            m_PadMonitor = new PadMonitor(Game, m_PlayerManager.PlayerInfo[0].Index);
                            m_PadMonitor.Initialize();

                            AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                            m_State = 2;
                        }
                    }
                    break;
                case 2:
                    // Waits for the prompt's 31-frame flash before shrinking it.
                    if (m_Itrface[BUTTON.PRESSSTART].Select())
                    {
                        for (int i = 0; i < m_ItrfaceList.Count; i++)
                        {
                            m_Itrface[m_ItrfaceList[i]].ClearParam();
                            // ClearParam restores full scale and resets the counter, and this
                            // first End call keeps scale at SCALEMAX while moving cnt to 1. Step 3
                            // keeps calling End until the prompt reaches zero size.
                            m_Itrface[m_ItrfaceList[i]].End();
                        }

                        m_State = 3;
                    }
                    break;
                case 3:
                    {
                        // リストごと作り替えてから終了はせず、終了動作をしてから作り替える。
                        // Updateは登録してあるListを使ってるから、作り替えると落ちる。
                        bool end = false;
                        for (int i = 0; i < m_ItrfaceList.Count; i++)
                        {
                            if (m_Itrface[m_ItrfaceList[i]].End())
                            {
                                m_Itrface[m_ItrfaceList[i]].ClearParam();
                                m_Itrface[m_ItrfaceList[i]].sprRogo.Alpha = 0;
                                end = true;
                            }
                        }

                        if (end)
                        {
                            // After the shrink, the prompt is hidden and the menu phase starts at
                            // its setup step with the cursor on the first entry.
                            m_MainState = 1;

                            m_Cursor = 0;
                            m_Select = 0;
                            m_State = 0;
                            m_Cnt = 0;
                        }
                    }
                    break;
            }
        }

        void Proc_GameStart(GameTime gametime)
        {
            int alpha = m_SprTitleBG2.Alpha;
            // Mirror of the press-start phase: BG2's alpha rises by 16 per frame to 255, which
            // takes 16 frames (0, 16, up to 240, then 255).
            m_SprTitleBG2.Alpha = (byte)Math.Min(alpha + 16, 0xff);

            switch (m_State)
            {
                default:
                    break;

                case 0:
                    m_ItrfaceList.Clear();
                    // Starting at π/2 makes the focused item's sine equal to 1, so it first
                    // appears fully visible.
                    focusAlpha = MathHelper.PiOver2;

                    // トライアル版なら表示
                    if(Guide.IsTrialMode)
                    {
                        // In trial mode UNLOCK is placed between CREDIT and EXIT, so the list
                        // holds five entries instead of four and EXIT moves to index 4.
                        m_ItrfaceList.Add(BUTTON.GAMESTART);
                        m_ItrfaceList.Add(BUTTON.HELP);
                        m_ItrfaceList.Add(BUTTON.CREDIT);
                        m_ItrfaceList.Add(BUTTON.UNLOCK);
                        m_ItrfaceList.Add(BUTTON.EXIT);
                    }
                    else
                    {
                        m_ItrfaceList.Add(BUTTON.GAMESTART);
                        m_ItrfaceList.Add(BUTTON.HELP);
                        m_ItrfaceList.Add(BUTTON.CREDIT);
                        m_ItrfaceList.Add(BUTTON.EXIT);
                    }

                    for (int i = 0; i < m_ItrfaceList.Count; i++)
                    {
                        m_Itrface[m_ItrfaceList[i]].ClearParam();
                        // ClearParam followed by one Start call leaves every logo at zero scale
                        // with cnt at 1. CheckFocus then dims all logos except the one at index
                        // m_Cursor, which is 0 on entry.
                        m_Itrface[m_ItrfaceList[i]].Start();
                        m_Itrface[m_ItrfaceList[i]].CheckFocus((m_Cursor == i));
                    }

                    m_State = 1;
                    break;
                case 1:
                    {
                        bool start = false;
                        // All listed logos advance in step, so they finish growing on the same
                        // frame; start becomes true if any of them finished.
                        for (int i = 0; i < m_ItrfaceList.Count; i++)
                        {
                            if (m_Itrface[m_ItrfaceList[i]].Start())
                            {
                                m_Itrface[m_ItrfaceList[i]].ClearParam();
                                m_Itrface[m_ItrfaceList[i]].CheckFocus((m_Cursor == i));
                                start = true;
                            }
                        }

                        if (start)
                        {
                            // Step 2 accepts pad input; the cursor and selection are reset again
                            // before it.
                            m_State = 2;
                            m_Cursor = 0;
                            m_Select = 0;
                        }
                    }
                    break;
                case 2:
                    // パッド入力
                    m_PadMonitor.Update(gametime);

                    // カーソル移動の入力
                    if( m_PadMonitor.IsArrowUp())
                    {
                        m_Cursor--;
                        if( m_Cursor < 0)
                        {
                            m_Cursor = (m_ItrfaceList.Count - 1);
                        }
                        AudioUtil.PlayAudio(AUDIOLABEL.SE_CURSOR);
                    }
                    else if( m_PadMonitor.IsArrowDown())
                    {
                        m_Cursor++;
                        if( m_Cursor > (m_ItrfaceList.Count - 1))
                        {
                            m_Cursor = 0;
                        }
                        AudioUtil.PlayAudio(AUDIOLABEL.SE_CURSOR);
                    }
                    
                    // Confirm is checked before cancel, and either one moves to step 3, with
                    // m_Select set to 1 or -1.
                    if( m_PadMonitor.IsAorStart() )
                    {
                        AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                        m_Select = 0x01;
                        m_State = 3;
                    }
                    else if( m_PadMonitor.IsBorBack())
                    {
                        AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_B);
                        m_Select = -1;
                        m_State = 3;
                    }

                    // CheckFocus sets each logo to full or dimmed opacity, then the focused one is
                    // overwritten with sin(focusAlpha). That makes it fade from 1 to 0 and back
                    // about every 63 frames. focusAlpha advances only here, once per frame.
                    for (int i = 0; i < m_ItrfaceList.Count; i++)
                    {
                        m_Itrface[m_ItrfaceList[i]].CheckFocus((m_Cursor == i));

                        if (m_Cursor == i)
                        {
                            m_Itrface[m_ItrfaceList[i]].sprRogo.AlphaF = (float)Math.Sin(focusAlpha);
                            focusAlpha += 0.05f;
                            focusAlpha %= MathHelper.Pi;
                        }
                    }
                    break;
                case 3:
                    // On confirm, the chosen logo flashes through Select for 31 frames while
                    // staying in this step. On cancel, the flash is skipped and all logos go
                    // straight to the shrink in step 5.
                    if (m_Select == 1)
                    {
                        if (m_Itrface[m_ItrfaceList[m_Cursor]].Select())
                        {
                            for (int i = 0; i < m_ItrfaceList.Count; i++)
                            {
                                m_Itrface[m_ItrfaceList[i]].ClearParam();
                                m_Itrface[m_ItrfaceList[i]].CheckFocus((m_Cursor == i));
                            }

                            // ゲーム選択された。トライアルが購入して下さいボタンを押された。
                            if (m_ItrfaceList[m_Cursor] == BUTTON.UNLOCK)
                            {
                                // 購入画面を開く
                                try
                                {
                                    // If opening the marketplace throws, MessageBox.SignOut is
                                    // shown with CallbackErrorMessageBox as its callback. Either
                                    // way, the menu then shrinks back to the press-start phase.
                                    Guide.ShowMarketplace(m_PlayerManager.PlayerInfo[0].Index);
                                }
                                catch (Exception)
                                {
                                    MessageBox.SignOut(m_PlayerManager.PlayerInfo[0].Index, CallbackErrorMessageBox);
                                }

                                // エラーが起こったからといって処理停止してるとよくないので、取りあえず終了
                                m_State = 5;
                            }
                            // それ以外
                            else
                            {
                                // Every entry other than UNLOCK goes to step 4, which starts the
                                // fade-out.
                                m_State = 4;
                            }
                        }
                    }
                    // その他
                    else
                    {
                        for (int i = 0; i < m_ItrfaceList.Count; i++)
                        {
                            m_Itrface[m_ItrfaceList[i]].ClearParam();
                            m_Itrface[m_ItrfaceList[i]].CheckFocus((m_Cursor == i));
                        }

                        m_State = 5;
                    }
                    break;
                case 4:
                    {
                        // Step 4 only records the destination and switches the fade to FadeOut,
                        // then stays here, repeating the same assignments each frame. The scene
                        // change itself is made in Update once the fade state allows it.
                        switch (m_ItrfaceList[m_Cursor])
                        {
                            case BUTTON.GAMESTART:
                                m_NextScene = NEXTSCENE.PLAYGAME;
                                m_Fade.FadeType = FadeType.FadeOut;
                                break;
                            case BUTTON.HELP:
                                m_NextScene = NEXTSCENE.HELP;
                                m_Fade.FadeType = FadeType.FadeOut;
                                break;
                            case BUTTON.CREDIT:
                                m_NextScene = NEXTSCENE.CREDIT;
                                m_Fade.FadeType = FadeType.FadeOut;
                                break;
                            case BUTTON.EXIT:
                                m_NextScene = NEXTSCENE.EXIT;
                                m_Fade.FadeType = FadeType.FadeOut;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case 5:
                    {
                        // リストごと作り替えてから終了はせず、終了動作をしてから作り替える。
                        // Updateは登録してあるListを使ってるから、作り替えると落ちる。
                        bool end = false;
                        for (int i = 0; i < m_ItrfaceList.Count; i++)
                        {
                            if (m_Itrface[m_ItrfaceList[i]].End())
                            {
                                m_Itrface[m_ItrfaceList[i]].ClearParam();
                                m_Itrface[m_ItrfaceList[i]].sprRogo.Alpha = 0;
                                end = true;
                            }
                        }

                        // フェードアウトはしない。生成前に戻る
                        if (end)
                        {
                            // Returning to phase 0 runs press-start step 0 again, which removes
                            // player one, so the player has to press again to reach the menu.
                            m_MainState = 0;

                            m_Cursor = 0;
                            m_Select = 0;
                            m_State = 0;
                            m_Cnt = 0;
                        }
                    }
                    break;
            }
        }

        void UIPressStartButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            // On START, plays the confirm sound and registers player one; a failed entry throws
            // InvalidOperationException.
            if (arg.Type == PadPressType.START)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);

                if (m_PlayerManager.EntryPlayer(PlayerIndex.One, false) == false)
                {
                    throw new System.InvalidOperationException("エントリーに失敗");
                }
            }
        }

        void UIPressStartButton_PushEndEvent(object sender, ref UIPushEventArg arg)
        {
        }

        void UITitleStartButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            // On START, requests the fade-out toward the play scene, the same result as choosing
            // GAMESTART in menu step 4.
            if (arg.Type == PadPressType.START)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                m_NextScene = NEXTSCENE.PLAYGAME;
                m_Fade.FadeType = FadeType.FadeOut;
            }
        }

        void UIHelpButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            // On START, requests the fade-out toward the help scene.
            if (arg.Type == PadPressType.START)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                m_NextScene = NEXTSCENE.HELP;
                m_Fade.FadeType = FadeType.FadeOut;
            }
        }

        void UIExitButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            // On START, requests the fade-out that makes Update exit the game.
            if (arg.Type == PadPressType.START)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                m_NextScene = NEXTSCENE.EXIT;
                m_Fade.FadeType = FadeType.FadeOut;
            }
        }

        void UITitleBackButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            // On B, plays the cancel sound and removes player one.
            if (arg.Type == PadPressType.B)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_B);
                m_PlayerManager.LeavePlayer(PlayerIndex.One);
            }
        }

        void UIBuyButton_PushEvent(object sender, ref UIPushEventArg arg)
        {
            if (arg.Type == PadPressType.START)
            {
                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
            }
        }

        void UIBuyButton_PushEndEvent(object sender, ref UIPushEventArg arg)
        {
            // On START, opens the marketplace for the first registered player and then removes
            // player one. The null check on PlayerInfo[0] skips both when no player is registered,
            // and an exception from either call shows the sign-out message box instead.
            if (arg.Type == PadPressType.START)
            {
                try
                {
                    if (m_PlayerManager.PlayerInfo[0] != null)
                    {
                        Guide.ShowMarketplace(m_PlayerManager.PlayerInfo[0].Index);
                        m_PlayerManager.LeavePlayer(PlayerIndex.One);
                    }
                }
                catch (Exception)
                {
                    MessageBox.SignOut(m_PlayerManager.PlayerInfo[0].Index, CallbackErrorMessageBox);
                }
            }
        }

        /// <summary>
        /// エラーメッセージボックスのコールバック
        /// </summary>
        /// <param name="result">非同期処理の結果</param>
        private void CallbackErrorMessageBox(IAsyncResult result)
        {
            //メッセージボックスが表示されて入力出来る状態にする
            //　※開始直後の［同意しない（接続しない）］で使用。（消してはいけない。）

            Guide.EndShowMessageBox(result);
        }
    }
}
