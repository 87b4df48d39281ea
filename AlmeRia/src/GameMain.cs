/*
 * Runs the game. It sets up a 1280x720 back buffer and registers audio, player, storage, scene and
 * fade components, then starts on the title scene, or on the root menu when a rootmenu argument is
 * given. Each frame, Update first checks whether the signed-in player's save data should be loaded
 * and then updates the components. Draw renders every component into an offscreen target and
 * copies that target to the screen as one full-screen sprite. Save and load run on a worker
 * thread, with IsSaveorLoad allowing one at a time and IsLoad recording that player 0's data has
 * been loaded. Sign-out and accepted invites change player 0, and that decides when a new load
 * happens.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using AlmeRia.Utility;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using AlmeRia.Scene.Loading;
using AlmeRia.Scene.Title;

namespace AlmeRia
{
    //==========================================================
    //
    //ゲームメインクラスの定義（Define GameMain class）
    //
    //==========================================================
    public class GameMain : Game
    {
        //定数
        public const float ScreenWidth = 1280.0f;
        public const float ScreenHeight = 720.0f;
            
        //フィールド
        private GraphicsDeviceManager	graphics;
        /// <summary>
        /// Offscreen target that all components draw into; Draw then copies its texture to the back
        /// buffer.
        /// </summary>
        private RenderTarget2D			rendertarget;
        private SpriteLayer			    spritelayer;
        /// <summary>
        /// Full-screen sprite created without a texture; Draw gives it the render target's texture
        /// every frame.
        /// </summary>
        private SpriteFill              spritefill;
        private Hound.Scene.SceneManager scenemanager;
        private Hound.Audio.AudioManager    audiomanager;
        private PlayerManager		    playermanager;
        private StorageManager          storagemanager;
        private LoadingScene            loadscene;
        private FadeComponent           fade;
        private bool                    rootmenu;

        //セーブ用のフラグ
        private bool                    IsSaveorLoad;
        /// <summary>
        /// IsSaveorLoad is true from the start of SaveData or LoadData until the worker thread
        /// ends, and while it is set, new save or load requests are ignored and CheckSaveData does
        /// nothing. IsLoad is true once a load has finished for the current player 0.
        /// </summary>
        private bool                    IsLoad;
        /// <summary>
        /// Worker thread of the save or load in progress; the thread clears this field itself as
        /// its last step.
        /// </summary>
        private Thread                  SaveLoadThread;

        //描画の順番
        private enum DrawOrder
        {
            /// <summary>
            /// Cast to int and used as DrawOrder; every component set through AddComponent here
            /// uses Game, which is 0.
            /// </summary>
            Game,				//ゲーム描画
            Debug,				//デバッグ描画
            DebugCommand,		//デバッグコマンド描画

        }
        //更新の順番
        private enum UpdateOrder
        {
            /// <summary>
            /// Cast to int and used as UpdateOrder; the components set here all get Game, which is
            /// 0.
            /// </summary>
            Game,				//ゲーム更新
            Debug,				//デバッグ更新
            DebugCommand,		//デバッグコマンド更新
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］コンストラクタ
        //［ 引数 ］args:起動引数（rootmenu でルートメニューから開始）
        //
        //----------------------------------------------------------
        public GameMain( params string[] args )
        {
            // True only when one argument equals "rootmenu" exactly (case-sensitive), which makes
            // RootMenu the first scene instead of TitleScene.
            rootmenu = Array.IndexOf( args, "rootmenu" ) >= 0;
            graphics = new GraphicsDeviceManager( this );
            Content.RootDirectory = "Content";

            graphics.SynchronizeWithVerticalRetrace = true;
            // The back buffer matches the 1280x720 constants, the same size as the render target,
            // so the final copy in Draw is one to one.
            graphics.PreferredBackBufferWidth = (int)GameMain.ScreenWidth;
            graphics.PreferredBackBufferHeight = (int)GameMain.ScreenHeight;

            // GamerServicesComponent enables the XNA Guide and signed-in gamer features that
            // CheckSaveData and the two event handlers depend on.
            Components.Add( new GamerServicesComponent( this ) );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］初期化する
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        protected override void Initialize()
        {
            // Same size as the back buffer; PreserveContents keeps the target's contents when the
            // device switches render targets.
            rendertarget = new RenderTarget2D( graphics.GraphicsDevice, (int)ScreenWidth, (int)ScreenHeight, 1,
                                               SurfaceFormat.Bgr32, RenderTargetUsage.PreserveContents );
            spritelayer = new SpriteLayer( graphics.GraphicsDevice );
            spritefill = new SpriteFill( null );

            // initialize MessageBox...
            MessageBox.Initialize( this );

            //AUDIO
            audiomanager = new Hound.Audio.AudioManager( this, "Content/Audio/hakomusic.xgs" );
            // The audio manager is registered as a component before its banks are added, and
            // AudioUtil receives this same instance.
            Components.Add( audiomanager );
            // wave bank
            audiomanager.AddWaveBank("BGM");
            audiomanager.AddWaveBank("SE");

            // sound bank
            audiomanager.AddSoundBank("TITLE");
            audiomanager.AddSoundBank("GAME");

            AudioUtil.Initialize( audiomanager );

            //プレイヤーマネージャー
            #region プレイヤーマネージャーのセット
            playermanager = new PlayerManager( this );
            // The player, storage and scene managers all get update and draw order Game (0)
            // through AddComponent.
            this.AddComponent( playermanager, UpdateOrder.Game, DrawOrder.Game );
            #endregion
            //ストレージマネージャー
            storagemanager = new StorageManager( this );
            this.AddComponent( storagemanager, UpdateOrder.Game, DrawOrder.Game );

            //シーンマネージャー
            scenemanager = new Hound.Scene.SceneManager( this );
            this.AddComponent( scenemanager, UpdateOrder.Game, DrawOrder.Game );

            //フェードコンポーネント
            fade = new FadeComponent( this );
            // Added directly, so AddComponent does not set its update or draw order.
            Components.Add( fade );

            //ゲームデータ
            GameData.Initialize( this, graphics.GraphicsDevice );
            
            //----------------------/
            //タイトルシーンへ       /
            //----------------------/
            scenemanager.ChangeScene( rootmenu ? (Hound.Scene.Scene)new RootMenu( scenemanager ) : new TitleScene( scenemanager ), false, false );

            // Called last because XNA's base Initialize initializes every component added above
            // and then calls LoadContent, which uses fade and scenemanager.
            base.Initialize();
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］コンポーネントを追加する
        //［ 引数 ］component:ゲームコンポーネント
        //          updateOrder:更新順番
        //          drawOrder:描画順番
        //
        //----------------------------------------------------------
        private void AddComponent( GameComponent component, UpdateOrder updateOrder, DrawOrder drawOrder )
        {
            // Every component gets an UpdateOrder; DrawOrder is set only when the component is a
            // DrawableGameComponent, because a plain GameComponent has no draw order.
            component.UpdateOrder = (int)updateOrder;
            DrawableGameComponent draw = component as DrawableGameComponent;
            if( draw != null )
            {
                draw.DrawOrder = (int)drawOrder;
            }
            Components.Add( component );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］リソースを読み込む
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        protected override void LoadContent()
        {
            fade.FadeType = FadeType.Fixed;
            fade.FadeLevel = 0.0f;

            //サインアウト時のイベントを登録
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>( SignedInGamer_SignedOut );
            // Both handlers registered here act only on player 0 of the player manager.
            NetworkSession.InviteAccepted += new EventHandler<InviteAcceptedEventArgs>( SessionInviteAcceptedEventHandler );
            loadscene = new LoadingScene( scenemanager );
            // The loading scene is created here and handed to the scene manager as its loading
            // screen, after Initialize has already requested the first scene.
            scenemanager.LoadingScreen = loadscene;
            scenemanager.LoadingThreadNo = 3;
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］リソースを解除する
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        protected override void UnloadContent()
        {
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］更新する
        //［ 引数 ］gameTime:アプリケーションの時間情報
        //
        //----------------------------------------------------------
        protected override void Update( GameTime gameTime )
        {
            // The save-data check runs before the components update, so a load can start in the
            // same frame in which the player and storage state allow it.
            CheckSaveData();

            base.Update( gameTime );
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］描画する
        //［ 引数 ］gameTime:アプリケーションの時間情報 
        //
        //----------------------------------------------------------
        protected override void Draw( GameTime gameTime )
        {
            graphics.GraphicsDevice.SetRenderTarget( 0, rendertarget );
            // The whole frame is first drawn into the offscreen target, which is cleared to black
            // beforehand.
            graphics.GraphicsDevice.Clear( Color.Black );

            base.Draw( gameTime );

            // レンダーターゲットの内容を画面へ描画
            graphics.GraphicsDevice.SetRenderTarget( 0, null );
            // The target is unset first, then its texture goes to the full-screen sprite, which
            // the sprite layer draws over the whole 1280x720 back buffer.
            spritefill.ResetResource( rendertarget.GetTexture() );
            spritefill.DestRect = new Rectangle( 0, 0, (int)ScreenWidth, (int)ScreenHeight );
            spritelayer.Draw( gameTime, spritefill );
        }
        
        //----------------------------------------------------------
        //
        //［ 機能 ］ロードとセーブを更新する
        //［ 引数 ］gameTime:アプリケーションの時間情報 
        //
        //----------------------------------------------------------
        void UpdateLoadandSave( GameTime gameTime )
        {
            if( !Guide.IsVisible )
            {
                fade.FadeType = FadeType.Fixed;
                fade.FadeLevel = fade.FadeTime / 2.0f;
                fade.Update( gameTime );
            }
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］セーブデータの確認
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        void CheckSaveData()
        {
            // No check is made while a scene is loading or while a save or load thread is still
            // running.
            if( scenemanager.IsLoadingScene ||
                IsSaveorLoad == true )
            {
                return;
            }
            //トライアルモード時
            if( Guide.IsTrialMode == true )
            {
                return;
            }
            //セーブ&ロード処理
            if( playermanager.PlayerInfo[ 0 ] == null )
            {
                // With no player 0, IsLoad is cleared, so the next player to appear gets a fresh
                // load.
                IsLoad = false;
            }
            //ロード処理
            if( !Guide.IsVisible &&
                IsLoad == false &&
                storagemanager.IsSave &&
                playermanager.PlayerInfo[ 0 ] != null &&
                !String.IsNullOrEmpty( playermanager.PlayerInfo[ 0 ].TagName ) &&
                storagemanager.StorageDevice != null )
            {
                // A load needs all of these: the Guide hidden, no load done yet,
                // storagemanager.IsSave set, a player 0 with a non-empty tag, and a storage
                // device. After LoadEvent sets IsLoad, this branch stays closed until IsLoad is
                // cleared again by a missing player 0 or a sign-out.
                LoadData();
            }
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］データをセーブする
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        public void SaveData()
        {
            //トライアルモード時は ロード、セーブ禁止
            if( Guide.IsTrialMode == true )
            {
                return;
            }
            // Only one worker runs at a time: a call made while IsSaveorLoad is set is dropped,
            // not queued.
            if( IsSaveorLoad  == false )
            {
                IsSaveorLoad = true;
                SaveLoadThread = new Thread( SaveEvent );
                SaveLoadThread.Start();
            }
        }
        
        //----------------------------------------------------------
        //
        //［ 機能 ］データをロードする
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        public void LoadData()
        {
            //トライアルモード時は ロード、セーブ禁止
            if( Guide.IsTrialMode == true )
            {
                return;
            }
            // Same one-worker rule as SaveData; CheckSaveData calls this method on its own when
            // all the load conditions hold.
            if( IsSaveorLoad == false )
            {
                IsSaveorLoad = true;
                SaveLoadThread = new Thread( LoadEvent );
                SaveLoadThread.Start();
            }
        }
        
        //----------------------------------------------------------
        //
        //［ 機能 ］セーブのイベント
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        void SaveEvent()
        {
            // Runs on the worker thread. It writes storagemanager's SaveData through SaveScore,
            // then clears the busy flag, sets the fade to FadeIn and drops its own thread
            // reference.
            storagemanager.SaveScore( storagemanager.SaveData );
            IsSaveorLoad = false;
            fade.FadeType = FadeType.FadeIn;
            SaveLoadThread = null;
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］ロードのイベント
        //［ 引数 ］なし
        //
        //----------------------------------------------------------
        void LoadEvent()
        {
            // Runs on the worker thread started by LoadData; when it ends, it likewise sets the
            // fade to FadeIn and clears the thread reference.
            storagemanager.LoadData();
            // IsLoad is set before the flags are cleared, which stops CheckSaveData from
            // loading again.
            IsLoad = true;
            IsSaveorLoad = false;
            fade.FadeType = FadeType.FadeIn;
            SaveLoadThread = null;
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］SignedInGamer_SignedOut
        //［ 引数 ］object sender    :イベント発生元
        //          SignedOutEventArgs e :イベントのデータ
        //
        //----------------------------------------------------------
        void SignedInGamer_SignedOut( object sender, SignedOutEventArgs e )
        {
            // Only the sign-out of the gamer whose tag matches player 0 resets storage. Clearing
            // the tag and IsLoad stops CheckSaveData from loading until player 0 has a tag again,
            // and the data is then loaded afresh.
            if( playermanager.PlayerInfo[ 0 ] != null &&
                playermanager.PlayerInfo[ 0 ].TagName == e.Gamer.Gamertag )
            {
                storagemanager.Reset();
                playermanager.PlayerInfo[ 0 ].TagName = null;
                IsLoad = false;
            }
        }

        //----------------------------------------------------------
        //
        //［ 機能 ］SessionInviteAcceptedEventHandler
        //［ 引数 ］object sender    :イベント発生元
        //          InviteAcceptedEventArgs e :イベントのデータ
        //
        //----------------------------------------------------------
        void SessionInviteAcceptedEventHandler( object sender, InviteAcceptedEventArgs e )
        {
            // An accepted invite replaces player 0 with the invited gamer's index and tag, and
            // CheckSaveData then uses that tag in its load conditions.
            playermanager.PlayerInfo[ 0 ] = new PlayerInfo( e.Gamer.PlayerIndex );
            playermanager.PlayerInfo[ 0 ].TagName = e.Gamer.Gamertag;
            playermanager.PlayerInfo[ 0 ].NeedGamerTag = true;
        }
    }
}
