/*
 * Shows five full-screen help images that the player pages through with the pad, then returns to
 * the title scene. Initialize chooses Japanese or English textures from the current culture, wraps
 * each in a full-screen sprite and enters all five into one sprite layer, with only the sprite for
 * m_Page visible. Update reads input only while the fade is idle. MainProc moves the page left or
 * right and starts a fade-out on B or Back. When the fade is idle and IsEffect is set, the scene
 * changes to TitleScene. Dispose releases the components, sprites, textures and content manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using AlmeRia.Scene.Title;
using System.Globalization;
using Hound.Scene;

namespace AlmeRia.Scene.Help
{
    //==========================================================
    //
    //HELPシーンクラスの定義（Define HELP class）
    //
    //==========================================================
    class HelpScene : Hound.Scene.Scene
    {
        /// <summary>
        /// Page indices 0 to 4 in display order; Count (5) is the number of pages and sets the
        /// dictionary and layer capacities and MainProc's upper bound.
        /// </summary>
        private enum HELPPAGE
        {
            KEY = 0,
            SCRN,
            HOWTO,
            ABOUT,
            HINT,
            Count,
        }

        private FadeComponent m_Fade;
        private ContentManager m_ContentManager;
        private PadMonitor m_PadMonitor;
        private SpriteLayer m_SpriteLayer;
        /// <summary>
        /// Textures and sprites are keyed by the same page values; each sprite holds its page's
        /// texture until Dispose resets it.
        /// </summary>
        private Dictionary< HELPPAGE, Texture2D > m_TexHelp;
        private Dictionary< HELPPAGE, SpriteFill > m_SprHelp;
        /// <summary>
        /// Current page as an int, which MainProc keeps between 0 and Count-1.
        /// </summary>
        private int m_Page;

        /// <summary>
        /// Each sprite is made visible exactly when its page equals the argument, so one page shows
        /// at a time; a value outside 0 to 4 would hide all five.
        /// </summary>
        private void SetVisiblePage( int page )
        {
            m_SprHelp[ HELPPAGE.HINT ].Visible = ( page == (int)HELPPAGE.HINT );
            m_SprHelp[ HELPPAGE.HOWTO ].Visible = ( page == (int)HELPPAGE.HOWTO );
            m_SprHelp[ HELPPAGE.KEY ].Visible = ( page == (int)HELPPAGE.KEY );
            m_SprHelp[ HELPPAGE.SCRN ].Visible = ( page == (int)HELPPAGE.SCRN );
            m_SprHelp[ HELPPAGE.ABOUT ].Visible = ( page == (int)HELPPAGE.ABOUT );
        }
        //----------------------------------------------------------
        //［ 機能 ］コンストラクタ
        //［ 引数 ］manager:シーンマネージャー
        //----------------------------------------------------------
        public HelpScene( SceneManager manager )
            : base( manager )
        {
        }

        //----------------------------------------------------------
        //［ 機能 ］初期化する
        //［ 引数 ］なし
        //----------------------------------------------------------
        protected override void Initialize()
        {
            // Starts on the first page, KEY. The scene's own ContentManager lets Dispose unload
            // these textures without touching the game's content.
            m_Page = 0;
            m_ContentManager = new ContentManager( Game.Services, "Content" );

            // Expects the PlayerManager service and a non-null player 0; the pad monitor reads
            // only that player's controller.
            PlayerManager manager = Game.Services.GetService( typeof( PlayerManager ) ) as PlayerManager;
            m_PadMonitor = new PadMonitor( Game, manager.PlayerInfo[ 0 ].Index );
            Components.Add( m_PadMonitor );

            var lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // A two-letter culture of "ja" selects the _J textures and any other language the _E
            // textures; both sets cover the same five pages.
            if (lang == "ja")
            {
                m_TexHelp = new Dictionary<HELPPAGE, Texture2D>((int)HELPPAGE.Count);
                m_TexHelp.Add(HELPPAGE.KEY, m_ContentManager.Load<Texture2D>("Image/Help/01_KeyConfig_J"));
                m_TexHelp.Add(HELPPAGE.SCRN, m_ContentManager.Load<Texture2D>("Image/Help/02_Screen_J"));
                m_TexHelp.Add(HELPPAGE.HOWTO, m_ContentManager.Load<Texture2D>("Image/Help/03_How_to_make_J"));
                m_TexHelp.Add(HELPPAGE.ABOUT, m_ContentManager.Load<Texture2D>("Image/Help/04_About_Panel_J"));
                m_TexHelp.Add(HELPPAGE.HINT, m_ContentManager.Load<Texture2D>("Image/Help/05_Hint_J"));
            }
            else
            {
                m_TexHelp = new Dictionary<HELPPAGE, Texture2D>((int)HELPPAGE.Count);
                m_TexHelp.Add(HELPPAGE.KEY, m_ContentManager.Load<Texture2D>("Image/Help/01_KeyConfig_E"));
                m_TexHelp.Add(HELPPAGE.SCRN, m_ContentManager.Load<Texture2D>("Image/Help/02_Screen_E"));
                m_TexHelp.Add(HELPPAGE.HOWTO, m_ContentManager.Load<Texture2D>("Image/Help/03_How_to_make_E"));
                m_TexHelp.Add(HELPPAGE.ABOUT, m_ContentManager.Load<Texture2D>("Image/Help/04_About_Panel_E"));
                m_TexHelp.Add(HELPPAGE.HINT, m_ContentManager.Load<Texture2D>("Image/Help/05_Hint_E"));
            }            

            m_SprHelp = new Dictionary<HELPPAGE, SpriteFill>( (int)HELPPAGE.Count );
            m_SprHelp.Add( HELPPAGE.HINT, new SpriteFill( m_TexHelp[ HELPPAGE.HINT ] ) );
            m_SprHelp.Add( HELPPAGE.HOWTO, new SpriteFill( m_TexHelp[ HELPPAGE.HOWTO ] ) );
            m_SprHelp.Add( HELPPAGE.KEY, new SpriteFill( m_TexHelp[ HELPPAGE.KEY ] ) );
            m_SprHelp.Add( HELPPAGE.SCRN, new SpriteFill( m_TexHelp[ HELPPAGE.SCRN ] ) );
            m_SprHelp.Add( HELPPAGE.ABOUT, new SpriteFill( m_TexHelp[ HELPPAGE.ABOUT ] ) );
            // Every sprite covers the full 1280x720 screen and starts hidden, before
            // SetVisiblePage shows page 0.
            foreach( KeyValuePair<HELPPAGE, SpriteFill> kvp in m_SprHelp )
            {
                kvp.Value.DestRect = new Rectangle( 0, 0, (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight );
                kvp.Value.Visible = false;
            }
            SetVisiblePage( m_Page );

            m_SpriteLayer = new SpriteLayer( GraphicsDevice );
            // All five sprites are entered once; changing pages only changes their Visible flags,
            // never the layer's contents.
            m_SpriteLayer.Capacity = (int)HELPPAGE.Count;
            m_SpriteLayer.Entry( m_SprHelp.Values.ToArray() );

            // The scene opens with a fade-in, and Update ignores input until the fade component
            // reports no fade in progress.
            m_Fade = new FadeComponent( Game, FadeType.FadeIn );
            Components.Add( m_Fade );
        }

        //----------------------------------------------------------
        //［ 機能 ］破棄する
        //［ 引数 ］なし
        //----------------------------------------------------------
        protected override void Dispose()
        {
            if( m_PadMonitor != null )
            {
                // Each component is removed from the scene's collection before it is disposed and
                // its field cleared.
                Components.Remove( m_PadMonitor );
                m_PadMonitor.Dispose();
                m_PadMonitor = null;
            }
            if( m_Fade != null )
            {
                Components.Remove( m_Fade );
                m_Fade.Dispose();
                m_Fade = null;
            }

            // Sprites release their textures before the textures are disposed, and the content
            // manager is unloaded last.
            m_SpriteLayer.Clear();
            foreach( KeyValuePair<HELPPAGE, SpriteFill> kvp in m_SprHelp )
            {
                kvp.Value.ResetResource( null );
            }
            m_SprHelp.Clear();
            foreach( KeyValuePair<HELPPAGE, Texture2D> kvp in m_TexHelp )
            {
                kvp.Value.Dispose();
            }
            m_TexHelp.Clear();
            if( m_ContentManager != null )
            {
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }
        }

        //----------------------------------------------------------
        //［ 機能 ］更新する
        //［ 引数 ］gametime:ゲーム時間
        //----------------------------------------------------------
        protected override void Update( GameTime gametime )
        {
            // While the system guide is open, the scene neither reads input nor checks the fade.
            if( Guide.IsVisible )
            {
                return;
            }

            // Input is handled only when no fade is running and IsEffect is false. An idle fade
            // with IsEffect true leads to TitleScene instead, and B or Back in MainProc is what
            // starts the fade-out.
            if( m_Fade.IsFade == false )
            {
                if( m_Fade.IsEffect == false )
                {
                    MainProc( gametime );
                }
                else
                {
                    SceneManager.ChangeScene( new TitleScene( SceneManager ) );
                }
            }
        }

        //----------------------------------------------------------
        //［ 機能 ］描画する
        //［ 引数 ］gametime:ゲーム時間
        //----------------------------------------------------------
        protected override void Draw( GameTime gametime )
        {
            MainDraw( gametime );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］メイン処理を実行する
        //［ 引数 ］gametime:ゲーム時間
        //
        //----------------------------------------------------------
        private void MainProc( GameTime gametime )
        {
            // Right steps forward and stops at the last page: from HINT (4), m_Page becomes 5 and
            // is clamped back to 4, so paging does not wrap.
            if( m_PadMonitor.IsPressedTrigger( Buttons.LeftThumbstickRight )
             || m_PadMonitor.IsPressedTrigger( Buttons.DPadRight ) )
            {
                m_Page++;
                if( m_Page >= (int)HELPPAGE.Count )
                {
                    m_Page = ( (int)HELPPAGE.Count ) - 1;
                }
            }
            else if( m_PadMonitor.IsPressedTrigger( Buttons.LeftThumbstickLeft )
                  || m_PadMonitor.IsPressedTrigger( Buttons.DPadLeft ) )
            {
                // Left steps back and stops at KEY (0); because of the else, right takes priority
                // if both are pressed in the same frame.
                m_Page--;
                if( m_Page < 0 )
                {
                    m_Page = 0;
                }
            }
            // B or Back only starts the fade-out; the scene change happens in Update on a later
            // frame.
            if( m_PadMonitor.IsPressedTrigger( Buttons.B )
             || m_PadMonitor.IsPressedTrigger( Buttons.Back ) )
            {
                m_Fade.FadeType = FadeType.FadeOut;
            }

            // Visibility is set again every frame, even when the page did not change.
            SetVisiblePage( m_Page );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］通常状態での描画を実行する
        //［ 引数 ］gametime:ゲーム時間
        //
        //----------------------------------------------------------
        private void MainDraw( GameTime gametime )
        {
            // Drawing is done by the sprite layer alone; the page that appears is set by the
            // Visible flags from SetVisiblePage.
            m_SpriteLayer.Draw( gametime );
        }
    }
}
