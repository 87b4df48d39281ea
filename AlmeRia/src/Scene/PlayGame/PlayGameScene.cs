/*
 * Runs one round of play from the intro through to the hand-off to the result scene. Initialize
 * creates the scene's own content manager, the player, a pool of enemy slots, the trap, field,
 * field objects, effects and the HUD components, and every world object receives the shared
 * m_GmObjInitPrm. Update moves through three states, START, PLAY and GAMEOVER, using m_Phase and
 * m_Cnt as per-state step and frame counters. Each unpaused PLAY frame spawns or retires enemies
 * from a time-indexed table, reads the pad, moves the camera, updates objects, resolves collisions
 * and adds score. When the gauge reports game over, the field, objects and scores are copied into
 * GameData.ResultData and a ResultScene is queued. Dispose tears everything down in roughly the
 * reverse order of Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Hound.Scene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeRia.Utility;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Model3D;
using AlmeRia.Scene.Result;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// Every field below is created in Initialize and released in Dispose; Update, Draw and the
	/// helpers dereference them without null checks, so they rely on Initialize having run.
	/// </summary>
	internal class PlayGameScene : Hound.Scene.Scene
	{
        #region シーン内要素

        /// <summary>ゲーム用キャラ構造体</summary>
        private class GameWork
        {
            /// <summary>
            /// A slot that holds at most one character. Only Reset assigns these properties: Enable
            /// is true exactly when Chara is non-null.
            /// </summary>
            public BaseGameChara Chara { get; private set; }
            public bool Enable { get; private set; }
            /// <summary>
            /// With a character, destroys any previous occupant, then installs and initializes the
            /// new one and enables the slot; with a null character it destroys any occupant and
            /// empties the slot, ignoring param, so Reset(null, null) is how slots are freed.
            /// </summary>
            public void Reset(GameObjectInitParam param, BaseGameChara ch)
            {
                if (ch != null)
                {
                    // The null check runs before the old occupant is destroyed, so a throwing call
                    // leaves the slot as it was.
                    if (param == null) throw new Exception("parameter is null by GameWork::Init()");
                    // The previous occupant is destroyed before its reference is overwritten, so
                    // it cannot be left behind undestroyed.
                    if (this.Chara != null) this.Chara.Destroy();
                    this.Chara = ch;
                    this.Chara.Initialize(param);
                    this.Enable = true;
                    return;
                }
                if (this.Chara != null) this.Chara.Destroy();
                this.Chara = null;
                this.Enable = false;
            }
        }

        #endregion



        #region field

        //  フェードコンポーネント
        private FadeComponent m_Fade;

        /// <summary>モデルコンテンツマネージャ</summary>
        private ContentManager m_ModelContentManager = null;

        /// <summary>パッドコンポーネント</summary>
        private PadMonitor m_PadMonitor = null;

        /// <summary>ゲームオブジェクト初期化構造体</summary>
        private GameObjectInitParam m_GmObjInitPrm = null;

        /// <summary>カメラ</summary>
        ModelCamera m_Camera = null;

        /// <summary>カメラY軸位置</summary>
        private float m_CamPosY = 0f;

        /// <summary>カメラY軸回転</summary>
        private float m_CamRotY = 0f;

        /// <summary>プレイヤーキャラ</summary>
        GameWork m_PlayerWork;

        /// <summary>敵キャラ</summary>
        private static readonly int GAMEENEMYMAX = 10;
        /// <summary>
        /// Fixed pool of GAMEENEMYMAX (10) slots. EntryChara fills the first disabled slot,
        /// LeaveChara frees a slot with Reset(null, null), and the array itself is never resized.
        /// </summary>
        GameWork[] m_EnemyWork;

        /// <summary>罠オブジェクト</summary>
        GameTrap m_Trap;

        /// <summary>フィールド</summary>
        GameField m_Field;

        /// <summary>フィールドオブジェクト</summary>
        private static readonly int FIELDOBJECTMAX = 256;
        /// <summary>
        /// FIELDOBJECTMAX (256) is passed to SetCapacity in Initialize.
        /// </summary>
        FieldObject m_FieldObject;

        /// <summary>エフェクト</summary>
        GameEffect m_GameEffect;

        /// <summary>時間ゲージ</summary>
        HPGauge m_HPGauge;

        /// <summary>ボタンナビゲーター</summary>
        ButtonNavigation m_BtnNavi;

        /// <summary>マップ表示</summary>
        GameMap m_GameMap;

        /// <summary>スコア</summary>
        GameScore m_GameScore;

        /// <summary>ゲームロゴ</summary>
        GameRogo m_GameRogo;

        /// <summary>敵生成用乱数</summary>
        private System.Random m_GenEnmRand = null;

        /// <summary>敵生成用タイマー</summary>
        private System.TimeSpan m_GenEnmTimer;

        /// <summary>敵生成用インデックス</summary>
        private int m_GenEnmIdx = 0;

        /// <summary>オブジェクト全集合</summary>
        private static readonly int ALLOBJECTMAX = GAMEENEMYMAX + FIELDOBJECTMAX + 1 + 8;
        /// <summary>
        /// ALLOBJECTMAX works out to 10 + 256 + 1 + 8 = 275 and sizes the ModelLayer that collects
        /// draw entries each frame. Enemies and the player are entered directly in MainDraw; field
        /// objects and effects add their own entries through their Draw calls.
        /// </summary>
        ModelLayer m_ModelLayer;

        /// <summary>ゲームメイン状態</summary>
        GAMEMAINSTATE m_GameMainState;

        /// <summary>準備フェイズ</summary>
        int m_Phase;

        /// <summary>カウンタ</summary>
        int m_Cnt;

        /// <summary>ポーズフラグ</summary>
        bool m_Pause;

		/// <summary>次のシーン</summary>
		Hound.Scene.Scene m_NextScene;

        /// <summary>カメラ距離</summary>
        private readonly float CAMERAPOSLENGTH = 700f;

        /// <summary>カメラY軸位置高さ</summary>
        private readonly float CAMERAPOSHEIGHT = 500f;

        /// <summary>
        /// MainStart keeps the scene in START until this is null. MainProc and Dispose join it, if
        /// set, before they place field objects or tear the scene down.
        /// </summary>
        Thread m_LoadThread;
        private readonly int THREAD_NO = 4;

        #endregion



        #region c#

        /// <summary>
        /// All setup is deferred to Initialize; the constructor only hands the manager to the base
        /// scene.
        /// </summary>
        public PlayGameScene(SceneManager manager) : base(manager)
		{
		}

		#endregion



		#region override関数

		/// <summary>
		/// Order matters here: the content manager must exist before the LoadAhead calls use it,
		/// the map data is loaded before the map goes into m_GmObjInitPrm, and the param is filled
		/// and given the player before the trap, field, field objects and effects are initialized
		/// with it.
		/// </summary>
		protected override void Initialize()
		{
			// Forces a collection before any play data is loaded, so the loads below start from a
			// fresh heap.
			GC.Collect();

            m_LoadThread = null;

            // Each run starts in START at phase 0 with a zero counter; MainStart advances from
            // there.
            m_GameMainState = GAMEMAINSTATE.START;

            m_Phase = 0;
            m_Cnt = 0;



            //  音楽も変えます
            AudioUtil.Stop( AUDIOLABEL.BGM_TITLE );
            // The title and result tracks are stopped before the stage track is started.
            AudioUtil.Stop( AUDIOLABEL.BGM_RESULT );
            AudioUtil.PlaySmart( AUDIOLABEL.BGM_STAGE );



            //  個別にコンテンツマネージャを用意して、ゲームプレイ専用のデータを読み込む
            this.m_ModelContentManager = new ContentManager(this.Game.Services, this.Game.Content.RootDirectory);

            //  パッドマネージャ
            PlayerManager playerMgr = this.Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;
            // Input follows only the first entry in PlayerManager.PlayerInfo. PlayerManager must
            // be registered as a game service; otherwise playerMgr is null and this line throws.
            m_PadMonitor = new PadMonitor(this.Game, playerMgr.PlayerInfo[0].Index);

            //  フェード
            m_Fade = new FadeComponent(this.Game, FadeType.FadeIn);

            //  敵生成用乱数
            m_GenEnmRand = new System.Random();
            // Enemy spawning starts at table entry 0 with a zero timer; GenerateEnemyMain advances
            // both from here.
            m_GenEnmTimer = new TimeSpan();
            m_GenEnmIdx = 0;

            //  ゲームオブジェクト初期化パラメータ
            m_GmObjInitPrm = new GameObjectInitParam();

            //  カメラ
            m_Camera = new ModelCamera();

            //  プレイヤーキャラ
            m_PlayerWork = new GameWork();

            //  敵キャラ
            m_EnemyWork = new GameWork[ GAMEENEMYMAX ];
            // Each slot gets an empty GameWork now, so later loops can read Enable without null
            // checks.
            for ( int index = 0; index < GAMEENEMYMAX; index++ )
            {
                m_EnemyWork[index] = new GameWork();
            }

            //  罠オブジェクト
            m_Trap = new GameTrap();

            //  フィールド
            m_Field = new GameField();

            //  障害物
            m_FieldObject = new FieldObject();

            //  エフェクト
            m_GameEffect = new GameEffect();

            //  時間ゲージ
            m_HPGauge = new HPGauge(this.Game);

            //  ボタンナビゲーター
            m_BtnNavi = new ButtonNavigation(this.Game);

            //  迷路
            m_GameMap = new GameMap(this.Game, m_Field.WorldSize);

            //  スコア
            m_GameScore = new GameScore(this.Game);

            //  ゲームロゴ
            m_GameRogo = new GameRogo(this.Game);



            //  キャラモデル
            GamePlayer.LoadAhead(this.m_ModelContentManager);
            // The player and all three enemy types preload their models through the scene's
            // content manager; the matching DeleteAhead calls in Dispose release them.
            EnemyMisumi.LoadAhead(this.m_ModelContentManager);
            EnemySufia.LoadAhead(this.m_ModelContentManager);
            EnemyTetora.LoadAhead(this.m_ModelContentManager);

            //  迷路build済みデータの展開
            m_GameMap.DataLoad();


            
            //  カメラ回りの初期化
            m_Camera.Initialize( (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight );
            // Height 500 is the midpoint of the 400–600 range that right-stick input clamps to,
            // and rotation 0 puts the camera straight along +Z from the player.
            m_CamPosY = CAMERAPOSHEIGHT;
            m_CamRotY = 0f;



            //  ゲームオブジェクトパラメータ設定
            m_GmObjInitPrm.SetParam( this.Game, m_ModelContentManager, m_GameMap, m_Trap,
                                     m_Field, m_FieldObject, null, m_GameEffect );

            //  キャラクタ初期位置設定
            m_PlayerWork.Reset( m_GmObjInitPrm, new GamePlayer() );
            // The player starts at the world origin, which the ProcCamera call at the end of
            // Initialize centres on.
            m_PlayerWork.Chara.Pos = new Vector2( 0f, 0f );
            // Storing the player in the shared param lets every object initialized after this line
            // reach it.
            m_GmObjInitPrm.Player = m_PlayerWork.Chara as GamePlayer;

            for ( int index = 0; index < GAMEENEMYMAX; index++ )
            {
                // All enemy slots start empty; on a fresh slot, Reset(null, null) only clears the
                // flags.
                m_EnemyWork[index].Reset( null, null );
            }



            //  初期化
            m_Trap.Initialize( m_GmObjInitPrm );
            // The field is initialized before AllLoadStart begins its initial load.
            m_Field.Initialize( m_GmObjInitPrm );


            //  フィールド初期読み込み開始
            this.m_Field.AllLoadStart();


            //  障害物初期化
            m_FieldObject.Initialize( m_GmObjInitPrm );
            // Capacity is set after Initialize, using FIELDOBJECTMAX (256).
            m_FieldObject.SetCapacity( FIELDOBJECTMAX );


            //  エフェクト初期化
            m_GameEffect.Initialize( m_GmObjInitPrm );


            //  時間ゲージ初期化
            m_HPGauge.Stop = true;


            //  モデル配置変数初期化
            this.m_ModelLayer = new ModelLayer( ALLOBJECTMAX );



            //  コンポーネント追加
            this.Components.Add( m_HPGauge );
            this.Components.Add( m_BtnNavi );
            this.Components.Add( m_GameMap );
            this.Components.Add( m_GameScore );
            this.Components.Add( m_GameRogo );
            this.Components.Add( m_PadMonitor );
            // Each component added here is removed and disposed again in Dispose.
            this.Components.Add( m_Fade );

            //  追加処理
            ProcCamera();    //  主にプレイヤーのカメラにAdjustするまで
        }

		/// <summary>
		/// Releases in stages with forced collections in between: it waits for any load thread,
		/// removes and disposes the HUD components, destroys the world objects and empties every
		/// character slot, drops the preloaded models, and finally unloads the scene's content
		/// manager.
		/// </summary>
		protected override void Dispose()
		{
            GC.Collect();



            // Any running load thread is joined before anything below is destroyed or unloaded.
            if ( m_LoadThread != null )
            {
                m_LoadThread.Join();
                m_LoadThread = null;
                GC.Collect();
            }




            #region Components系のdelete処理

            // Each component is removed from Components before it is disposed and nulled, so the
            // scene stops updating and drawing it first.
            if ( m_Fade != null ) { this.Components.Remove( m_Fade ); m_Fade.Dispose(); this.m_Fade = null; }

            if ( m_PadMonitor != null ) { this.Components.Remove( m_PadMonitor ); m_PadMonitor.Dispose(); m_PadMonitor = null; }

            if ( m_HPGauge != null ) { this.Components.Remove( m_HPGauge ); m_HPGauge.Dispose(); m_HPGauge = null; }
            if ( m_BtnNavi != null ) { this.Components.Remove( m_BtnNavi ); m_BtnNavi.Dispose(); m_BtnNavi = null; }
            if ( m_GameMap != null ) { this.Components.Remove( m_GameMap ); m_GameMap.Dispose(); m_GameMap = null; }
            if ( m_GameScore != null ) { this.Components.Remove( m_GameScore ); m_GameScore.Dispose(); m_GameScore = null; }
            if ( m_GameRogo != null ) { this.Components.Remove( m_GameRogo ); m_GameRogo.Dispose(); m_GameRogo = null; }



            #endregion



            GC.Collect();



            #region ゲームオブジェクト関係のdelete処理

            // The shared param is cleared before the objects it refers to are destroyed below.
            this.m_GmObjInitPrm.Clear();
            this.m_GmObjInitPrm = null;
            this.m_ModelLayer = null;

            this.m_Camera = null;

            this.m_GenEnmRand = null;

            // Emptying the player slot destroys the player character through Reset.
            this.m_PlayerWork.Reset( null, null );
            this.m_PlayerWork = null;

            // Each enemy slot is emptied first, which destroys any live enemy, and then the slot
            // reference is dropped.
            for ( int index = 0; index < m_EnemyWork.Length; index++ )
            {
                m_EnemyWork[index].Reset( null, null );
                m_EnemyWork[index] = null;
            }
            this.m_EnemyWork = null;

            m_Trap.Destroy();
            m_Trap = null;

            m_Field.Destroy();
            m_Field = null;

            m_FieldObject.Destroy();
            m_FieldObject = null;

            m_GameEffect.Destroy();
            m_GameEffect = null;

            #endregion



            GC.Collect();



            //  キャラモデル
            GamePlayer.DeleteAhead();
            // Models preloaded in Initialize are released before the content manager that loaded
            // them is unloaded.
            EnemyMisumi.DeleteAhead();
            EnemySufia.DeleteAhead();
            EnemyTetora.DeleteAhead();

            //  個別のコンテンツマネージャのDispose
            if ( this.m_ModelContentManager != null )
            {
                // Unload releases everything loaded through this manager; Dispose then releases
                // the manager itself.
                this.m_ModelContentManager.Unload();
                this.m_ModelContentManager.Dispose();
                this.m_ModelContentManager = null;
            }



            m_NextScene = null;



            GC.Collect();
        }

		protected override void Update(GameTime gametime)
		{
            // While the system Guide overlay is visible, no scene logic runs and no pending scene
            // change is applied.
            if ( Guide.IsVisible )
            {
                return;
            }

            #region ゲームメイン処理

            // Only one state handler runs per frame. A handler that changes m_GameMainState takes
            // effect on the next frame.
            switch ( this.m_GameMainState )
            {
            case GAMEMAINSTATE.START:
                MainStart( gametime );
                break;

            case GAMEMAINSTATE.PLAY:
                MainProc( gametime );
                break;

            case GAMEMAINSTATE.GAMEOVER:
                this.MainEnd( gametime );
                break;
            }

            #endregion



            // シーンを変更する必要があれば変更する
            if ( this.m_NextScene != null ) this.SceneManager.ChangeScene( this.m_NextScene );
		}

		/// <summary>
		/// Drawing is delegated to MainDraw in every state.
		/// </summary>
		protected override void Draw(GameTime gametime)
		{
            this.MainDraw( gametime );
		}

		#endregion



        #region ゲームメイン関係

        /// <summary>スタート時の処理</summary>
        private void MainStart( GameTime gametime )
        {
            // Phase 0 resets the counter. Phase 1 waits for the fade-in to finish and then shows
            // the start logo. Phase 2 counts frames and, once the count passes 180 with no load
            // thread pending, hides the logo, runs GenerateEnemyGameStart, starts the gauge and
            // switches to PLAY.
            switch ( m_Phase )
            {
            case 0:
                m_Phase = 1;
                m_Cnt = 0;
                break;

            case 1:
                if ( !this.m_Fade.IsFade )
                {
                    m_GameRogo.Show( GAMEROGOSHOW.START );
                    m_Phase = 2;
                    m_Cnt = 0;
                }
                break;

            case 2:
                m_Cnt++;
                // m_Cnt > 180 means the switch happens on the 181st frame of phase 2, about three
                // seconds at 60 frames per second. A pending load thread holds the scene here past
                // that point.
                if ( m_Cnt > 60 * 3 && m_LoadThread == null )
                {
                    m_GameRogo.Hide();
                    GenerateEnemyGameStart();
                    m_HPGauge.Stop = false;
                    m_GameMainState = GAMEMAINSTATE.PLAY;
                    m_Phase = 0;
                    m_Cnt = 0;
                }
                break;
            }



            // The player updates and takes pad input during the intro, but ProcGamePad(false)
            // keeps trap handling off.
            m_PlayerWork.Chara.Update( gametime );



            //  Padの処理
            ProcGamePad( false );

            ProcCamera();
        }

        /// <summary>毎フレームの処理</summary>
        private void MainProc( GameTime gametime )
        {
            // While paused, only the Start toggle, pad input (no trap) and the camera follow run.
            // Enemy generation, the trap, the field, all characters and collision are frozen.
            if ( ProcPause() )
            {
                ProcGamePad( false );
                ProcCamera();
                return;
            }



            // 敵の生成判定
            GenerateEnemyMain( gametime );

            //  Padの処理
            ProcGamePad( true );

            // カメラの処理
            ProcCamera();

            // 罠オブジェクトの更新
            m_Trap.Update( gametime );

            // フィールドの更新
            m_Field.Update( gametime );

            // フィールドで取ってきた障害物の更新
            m_FieldObject.Update( gametime );

            // プレイヤーの更新
            m_PlayerWork.Chara.Update( gametime );

            // 敵の更新
            int index;
            // Enemies are updated in slot order. An enemy whose Update returns false is finished
            // this frame and its slot is freed below.
            for ( index = 0; index < m_EnemyWork.Length; index++ )
            {
                if ( m_EnemyWork[index].Enable )
                {
                    BaseGameEnemy enemy = m_EnemyWork[index].Chara as BaseGameEnemy;
                    // When Update returns false and the enemy's Suicide flag is false, it leaves
                    // behind a field object and field element at the position it reports, the
                    // success sound plays, 10 is restored to the gauge and a level-based enemy
                    // bonus is scored.
                    if ( !enemy.Update( gametime ) )
                    {
                        if ( !enemy.Suicide )
                        {
                            FLDOBJTYPE objtype = new FLDOBJTYPE();
                            ELEMENT fldobjelement = ELEMENT.NONE;
                            ELEMENT fldelement = ELEMENT.NONE;
                            Vector2 objpos = new Vector2( 0f, 0f );
                            enemy.GetFieldObjectType( out objtype, out fldobjelement, out fldelement, out objpos );
                            // Any background load thread is joined first, so SetObject never runs
                            // while that thread is still running.
                            if ( m_LoadThread != null ) m_LoadThread.Join();
                            m_FieldObject.SetObject( objtype, fldobjelement, objpos );
                            m_Field.SetObject( objtype, fldelement, objpos );

                            AudioUtil.PlayAudio( AUDIOLABEL.SE_TRAP_SUCCESS );
                            // ProcHPGauge(10f) calls Restore(10) and spawns a TIMEADD effect at
                            // the player.
                            ProcHPGauge( 10f );
                            m_GameScore.ScoreEnemyBonus( enemy.Level );
                        }
                        // The slot is freed whether or not the enemy suicided, so the next spawn
                        // can reuse it.
                        LeaveChara( index );
                    }
                }
            }

            // エフェクトの更新
            m_GameEffect.Update( gametime );

            // 当たり判定の演算
            CalcCollision();

            // ワールド未確定カウント
            int noneworldnum;
            int fillworldnum;
            int nightmareworldnum;

            // All three counts feed the field score, but only the nightmare count changes the
            // gauge, by 30 each. For example, counts 0, 1, 2 give ProcHPGauge(60) and score all
            // three; counts 2, 0, 0 score only, because ProcHPGauge(0) does nothing.
            m_Field.CheckChangeWorldCount( out noneworldnum, out fillworldnum, out nightmareworldnum );
            if ( (noneworldnum + fillworldnum + nightmareworldnum) > 0 )
            {
                ProcHPGauge( 30f * nightmareworldnum );
                m_GameScore.ScoreFieldBonus( noneworldnum, fillworldnum, nightmareworldnum );
            }

            // タイムスコア加算
            m_GameScore.ScoreTimeBonus( gametime );

            // ゲーム終了判定
            if ( m_HPGauge.IsGameOver() )
            {
                // The phase is reset so that MainEnd starts at phase 0 on the next frame. m_Cnt is
                // not reset here, because MainEnd's phase 0 zeroes it.
                m_GameMainState = GAMEMAINSTATE.GAMEOVER;
                m_Phase = 0;
            }
        }

        /// <summary>ゲーム終了時の処理</summary>
        private void MainEnd( GameTime gametime )
        {
            // player.Update at the end of this method runs in every phase, including after the
            // results are written.
            GamePlayer player = m_PlayerWork.Chara as GamePlayer;

            // Phase 0 kills the player, flashes the score, and hides and disables the gauge,
            // navigator, map and score. Phase 1 waits more than 200 frames, then shows the
            // game-over logo and starts a fade-out with FadeTime 3000. Phase 2 waits for the fade
            // to finish and then records the results.
            switch ( m_Phase )
            {
            case 0:
                player.ChangeDead();
                m_GameScore.FlashScore();

                m_HPGauge.Visible = false;
                m_BtnNavi.Visible = false;
                m_GameMap.Visible = false;
                m_GameScore.Visible = false;

                m_HPGauge.Enabled = false;
                m_BtnNavi.Enabled = false;
                m_GameMap.Enabled = false;
                m_GameScore.Enabled = false;

                m_Phase = 1;
                m_Cnt = 0;
                break;

            case 1:
                m_Cnt++;
                // m_Cnt > 200 puts 201 frames between the player's death and the game-over logo.
                if ( m_Cnt > 200 )
                {
                    m_GameRogo.Show( GAMEROGOSHOW.GAMEOVER );
                    m_Phase = 2;
                    // Switching the existing fade component to FadeOut is what makes IsFade,
                    // checked in phase 2, report an active fade.
                    this.m_Fade.FadeType = FadeType.FadeOut;
                    this.m_Fade.FadeTime = 3000.0f;
                }
                break;

            case 2:
                if ( !this.m_Fade.IsFade )
                {
                    // 世界の記録
                    for ( int _w = 0; _w < 5; _w++ )
                    {
                        for ( int _h = 0; _h < 5; _h++ )
                        {
                            // The indices are swapped: ResultData is filled as [_w][_h], while the
                            // field getters take (_h, _w). For example, elem[1][3] receives
                            // GetPanelElement(3, 1). Both loops cover a 5 by 5 grid.
                            GameData.ResultData.elem[_w][_h] = m_Field.GetPanelElement( _h, _w );
                            GameData.ResultData.fld[_w][_h] = m_Field.GetFieldElement( _h, _w );
                        }
                    }

                    // オブジェクトの記録
                    m_FieldObject.WritePackage( GameData.ResultData.obj );

                    // スコアの記録
                    GameData.ResultData.scObject = m_GameScore.ScoreObject;
                    // The three score parts are copied separately so that the result scene can
                    // show each of them.
                    GameData.ResultData.scField = m_GameScore.ScoreField;
                    GameData.ResultData.scTime = m_GameScore.ScoreTime;
                    // Only the Minutes and Seconds components of the gauge's TimeSpan are stored;
                    // whole hours are not part of either value.
                    GameData.ResultData.tmMinute = m_HPGauge.PlayTime.Minutes;
                    GameData.ResultData.tmSecond = m_HPGauge.PlayTime.Seconds;

                    // 次のシーンはリザルトシーン
                    m_NextScene = new ResultScene( this.SceneManager,
                            GameData.ResultData);
                }
                break;
            }

            player.Update( gametime );
        }

        /// <summary>毎フレームの描画</summary>
        private void MainDraw( GameTime gametime )
        {
            // The layer is emptied at the start of every draw, so no entries from the previous
            // frame carry over.
            m_ModelLayer.Reset();

            // バッファを有効にして描画を
            base.GraphicsDevice.RenderState.DepthBufferEnable = true;

            // After game over, only the player is drawn, directly and without the model layer. The
            // cull mode is not set on this path, so it keeps whatever value it had before.
            if ( m_GameMainState == GAMEMAINSTATE.GAMEOVER )
            {
                m_PlayerWork.Chara.Draw( m_Camera );
                return;
            }

            //  カリングなし
            base.GraphicsDevice.RenderState.CullMode = CullMode.None;

            //  スライド床の描画（本当は影描画）
            m_Trap.Draw( m_Camera );

            //  裏面カリング
            base.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

            //  ゲームフィールドの描画
            m_Field.Draw( m_Camera );

            // エフェクトの予約（半透明なので次にまとめて描画）
            m_GameEffect.Draw( m_Camera, m_ModelLayer );

            // 障害物の予約
            m_FieldObject.Draw( m_Camera, m_ModelLayer );

            // 敵キャラクタの予約
            for ( int index = 0; index < GAMEENEMYMAX; index++ )
            {
                // Enemies are only queued here, together with their Draw method. The layer calls
                // them in depth order during m_ModelLayer.Draw, mixed with the queued effects and
                // field objects, whereas the trap and field above were drawn immediately.
                if ( m_EnemyWork[index].Enable )
                {
                    // Chara.Pos is the 2D ground position that the layer receives for sorting.
                    m_ModelLayer.Entry( m_EnemyWork[index].Chara.Pos, 
                                        m_EnemyWork[index].Chara.Draw );
                }
            }

            //  プレイヤーキャラクタも予約
            m_ModelLayer.Entry( m_PlayerWork.Chara.Pos, m_PlayerWork.Chara.Draw );

            // 予約データを奥行きソート後に描画
            m_ModelLayer.Draw( m_Camera );
        }

        #endregion



        #region デバッグ

        /// <summary>
        /// ConditionalAttribute removes every call to this method unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("DEBUG")]
        private void DebugInit( Game game )
        {
        }

        /// <summary>デバッグ更新 trueなら抜ける</summary>
        private bool DebugUpdate()
        {
            return false;
        }

        /// <summary>
        /// Like DebugInit, calls to this method are compiled only when DEBUG is defined.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("DEBUG")]
        private void DebugDraw()
        {
        }

        #endregion



        #region ポーズ処理

        /// <summary>ポーズ状態の処理</summary>
        /// <returns>trueならポーズ状態</returns>
        private bool ProcPause()
        {
            // The pause state flips only on frames where IsPressedTrigger reports Start. Pausing
            // shows the pause logo and resuming hides it.
            if ( m_PadMonitor.IsPressedTrigger( Buttons.Start ) )
            {
                m_Pause = !m_Pause;

                if ( m_Pause )
                {
                    m_GameRogo.Show( GAMEROGOSHOW.PAUSE );
                }
                else
                {
                    m_GameRogo.Hide();
                }

                // The gauge, map and score are disabled while paused and re-enabled on resume. The
                // button navigator and the pad monitor keep their state, so the pad can still read
                // Start to unpause.
                m_HPGauge.Enabled = !m_Pause;
                m_GameMap.Enabled = !m_Pause;
                m_GameScore.Enabled = !m_Pause;
            }

            return m_Pause;
        }

        #endregion



        #region 入力処理

        /// <summary>ゲームパッド処理</summary>
        /// <param name="enabletrap">罠の処理を受け付けるか</param>
        private void ProcGamePad( bool enabletrap )
        {
            // Runs in START, in PLAY and while paused. Only unpaused PLAY frames pass enabletrap
            // as true.
            GamePlayer playerchara = m_PlayerWork.Chara as GamePlayer;

            // カメラ移動
            Vector2 camvec = m_PadMonitor.GetStickValue( Buttons.RightStick );
            // Stick deflections of length 0.1 or less leave the camera unchanged.
            if ( camvec.Length() > 0.1f )
            {
                // At full deflection, height changes by 4 and rotation by 1/64 radian per frame.
                // Height is clamped to 400–600 and rotation to ±0.2. For example, stick (1, 0)
                // from rotation 0 reaches 0.2 after 13 frames, since 0.2 × 64 = 12.8.
                this.m_CamPosY += camvec.Y * 4.0f;
                m_CamRotY += camvec.X / 64.0f;
                m_CamRotY = MathHelper.Clamp( m_CamRotY, -0.2f, 0.2f );
                this.m_CamPosY = MathHelper.Clamp( this.m_CamPosY, 400f, 600f );
            }

            // キー処理
            playerchara.KeyProc( m_PadMonitor, enabletrap, m_CamRotY );

            // The gauge's boost flag is copied after KeyProc, so it reflects this frame's input.
            m_HPGauge.IsBoost = playerchara.Boost;

            // トラップの起動
            if ( m_Trap.State == TRAPSTATE.NONE )
            {
                // The navigator follows the trap state: NONE resets it and READY shows the ready
                // prompt. In any other state, only a frame with IsBootTrigger set shows the boot
                // action for the trap's element; other frames leave the navigator unchanged.
                m_BtnNavi.ResetBootAction();
            }
            else if ( m_Trap.State == TRAPSTATE.READY )
            {
                m_BtnNavi.ReadyBootAction();
            }
            else if ( m_Trap.IsBootTrigger )
            {
                m_BtnNavi.SetBootAction( m_Trap.Element );
            }

        }

        /// <summary>プレイヤーに対する残り時間加算</summary>
        /// <param name="value">正で加算・負で減算・ゼロなら何もしない</param>
        private void ProcHPGauge( float value )
        {
            // A positive value restores the gauge and a negative value damages it by its
            // magnitude, each with an effect at the player's position, given a 0 third coordinate.
            // Zero does nothing. For example, -5 calls Damage(5) and spawns TIMESUB.
            if ( value > 0.0f )
            {
                m_HPGauge.Restore( value );
                m_GameEffect.Entry( EFFECTTYPE.TIMEADD, Util3D.CnvVector3( m_PlayerWork.Chara.Pos, 0f ) );
            }
            else if ( value < 0.0f )
            {
                m_HPGauge.Damage( -value );
                m_GameEffect.Entry( EFFECTTYPE.TIMESUB, Util3D.CnvVector3( m_PlayerWork.Chara.Pos, 0f ) );
            }
        }

        #endregion



        #region カメラ関係の処理

        /// <summary>
        /// The camera sits CAMERAPOSLENGTH (700) from the player on the ground plane, at angle
        /// m_CamRotY around the vertical axis, at height m_CamPosY, and looks at the player's
        /// ground position. The player's 2D Pos maps X to world X and Y to world Z.
        /// </summary>
        void ProcCamera()
        {
            GamePlayer player = m_PlayerWork.Chara as GamePlayer;
            // プレイヤーを追従するには
            Vector3 pos = m_Camera.Pos;

            pos.Y = m_CamPosY;
            // For example, rotation 0, height 500 and player at (100, 50) give sin 0 × 700 + 100 =
            // 100 and cos 0 × 700 + 50 = 750, so the camera sits at (100, 500, 750) looking at
            // (100, 0, 50).
            pos.X = (float)( Math.Sin( m_CamRotY ) * CAMERAPOSLENGTH );
            pos.Z = (float)( Math.Cos( m_CamRotY ) * CAMERAPOSLENGTH );

            pos.X += player.Pos.X;
            pos.Z += player.Pos.Y;

            m_Camera.Pos = pos;

            // プレイヤーにカメラを向けます
            m_Camera.SetTarget( new Vector3( player.Pos.X, 0.0f, player.Pos.Y ) );
        }

        #endregion



        #region キャラクタ制御

        /// <summary>対象キャラを出現させる</summary>
        GameWork EntryChara( ENEMYTYPE type, ENEMYLEVEL level, Vector2 pos )
        {
            // 空いているワークに取る
            for ( int index = 0; index < GAMEENEMYMAX; index++ )
            {
                // The first disabled slot is taken. An unknown type throws before that slot is
                // touched. When all ten slots are busy, the method returns null and GenerateEnemy
                // drops the spawn.
                if ( !m_EnemyWork[index].Enable )
                {
                    switch ( type )
                    {
                    case ENEMYTYPE.MISUMI:
                        m_EnemyWork[index].Reset( m_GmObjInitPrm, new EnemyMisumi(level) );
                        break;
                    case ENEMYTYPE.SUFIA:
                        m_EnemyWork[index].Reset( m_GmObjInitPrm, new EnemySufia(level) );
                        break;
                    case ENEMYTYPE.TETORA:
                        m_EnemyWork[index].Reset( m_GmObjInitPrm, new EnemyTetora(level) );
                        break;
                    default:
                        throw new Exception( "illegal game chara type : " + type );
                    }
                    // The position is assigned after Reset has run Initialize, so this value is
                    // the one the enemy starts with.
                    m_EnemyWork[index].Chara.Pos = pos;
                    return m_EnemyWork[index];
                }
            }
            // 空きがない時はなにもしない
            return null;
        }

        /// <summary>キャラを退場させる</summary>
        void LeaveChara(int workidx)
        {
            // A disabled slot is skipped, so leaving an empty slot does nothing.
            if ( m_EnemyWork[workidx].Enable )
            {
                m_EnemyWork[workidx].Reset( null, null );
            }
        }

        #endregion



        #region 当たり判定演算

        /// <summary>指定のキャラクタに対して移動を制御する</summary>
        /// <param name="chara">指定キャラクタ</param>
        void CorrectObject( BaseGameChara chara )
        {

            // Delegates to the field object set, which receives both the character and the field;
            // the player and each live enemy pass through here once per frame.
            m_FieldObject.CalcCollision( chara, m_Field );
        }

        /// <summary>ワールドに対して移動を制御する</summary>
        void CalcCollision_World_All()
        {
            // プレイヤー
            GamePlayer player = m_PlayerWork.Chara as GamePlayer;
            // A position outside the world is replaced by the field's corrected position; a
            // position inside is left as it is.
            if ( m_Field.IsOutofWorld( player.Pos ) )
            {
                player.Pos = m_Field.CorrectWorld( player.Pos );
            }

            // 敵
            for ( int index = 0; index < GAMEENEMYMAX; ++index )
            {
                if ( m_EnemyWork[index].Enable )
                {
                    if ( m_Field.IsOutofWorld( m_EnemyWork[index].Chara.Pos ) )
                    {
                        // 敵がワールド外なら移動を制御する
                        m_EnemyWork[index].Chara.Pos = m_Field.CorrectWorld( m_EnemyWork[index].Chara.Pos );
                    }
                }
            }
        }

        /// <summary>フィールドオブジェクトとの当たり判定</summary>
        void CalcCollision_FldObj_All()
        {
            // プレイヤー
            CorrectObject( m_PlayerWork.Chara );

            // 敵
            for ( int index = 0; index < GAMEENEMYMAX; ++index )
            {
                if ( m_EnemyWork[index].Enable )
                {
                    CorrectObject( m_EnemyWork[index].Chara );
                }
            }
        }

        /// <summary>敵同士の当たり判定</summary>
        void CalcCollision_Enemy_Enemy()
        {
            // Every ordered pair of live enemies is visited, so an overlapping pair is tested
            // twice per frame, once from each side, and the second test sees positions already
            // moved by the first.
            for ( int potm = 0; potm < GAMEENEMYMAX; ++potm )
            {
                if ( m_EnemyWork[potm].Enable )
                {
                    // 敵
                    for ( int pitm = 0; pitm < GAMEENEMYMAX; ++pitm )
                    {
                        if ( potm != pitm )
                        {
                            // 敵
                            if ( m_EnemyWork[pitm].Enable )
                            {
                                BaseGameChara pot = m_EnemyWork[potm].Chara;
                                BaseGameChara pit = m_EnemyWork[pitm].Chara;

                                if ( pot.Collision.Intersects( pit.Collision ) )
                                {
                                    Vector2 posdiff = pot.Pos - pit.Pos;
                                    float lengthcur = posdiff.Length();
                                    float lengththr = pot.Collision.Radius + pit.Collision.Radius;

                                    // If the two positions coincide, posdiff has zero length and
                                    // Normalize would yield NaN, so they are pushed apart along X.
                                    if ( lengthcur > 0f ) posdiff.Normalize(); else posdiff = new Vector2( 1f, 0f );

                                    //　お互い押し合う
                                    pot.Pos = pot.Pos + posdiff * ( ( lengththr - lengthcur ) / 2 );
                                    pit.Pos = pit.Pos - posdiff * ( ( lengththr - lengthcur ) / 2 );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>プレイヤーと敵キャラの衝突判定</summary>
        void CalcCollision_Player_Enemy()
        {
            GamePlayer player = m_PlayerWork.Chara as GamePlayer;

            // Contact is checked only while the player is not Invincible and is Active. The first
            // Active enemy in slot order that touches the player deals its AttackPower as gauge
            // damage, and the return allows at most one hit per frame.
            if ( !player.Invincible && player.Active )
            {
                // 敵
                for ( int pitm = 0; pitm < GAMEENEMYMAX; ++pitm )
                {
                    if ( m_EnemyWork[pitm].Enable )
                    {
                        BaseGameEnemy enemy = m_EnemyWork[pitm].Chara as BaseGameEnemy;
                        if ( enemy.Active && player.Collision.Intersects( enemy.Collision ) )
                        {
                            // ELEMENT.NONE and FIELDELEMENT.NONE are passed because contact damage
                            // carries no element, unlike a trap hit.
                            player.ChangeDamage( enemy.Pos, ELEMENT.NONE, FIELDELEMENT.NONE );
                            ProcHPGauge( -enemy.AttackPower );
                            // 一人がぶつかったらやめる
                            return;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>罠と敵キャラの衝突判定</summary>
        void CalcCollision_Trap_Enemy()
        {
            // Runs only on frames where the trap's boot trigger is set.
            if ( m_Trap.IsBootTrigger )
            {
                ELEMENT gmtrapelement = ELEMENT.NONE;
                BaseGameChara hitchara = null;

                // 記録、複数敵の処理
                {
                    float distancemin = float.MaxValue;
                    // Slots are scanned in order, skipping disabled slots and enemies flagged
                    // Suicide. The first enemy whose collision overlaps the trap is taken, and the
                    // loop ends there.
                    for ( int pitm = 0; pitm < GAMEENEMYMAX; ++pitm )
                    {
                        if ( m_EnemyWork[pitm].Enable && !((BaseGameEnemy)m_EnemyWork[pitm].Chara).Suicide )
                        {
                            if ( m_Trap.Collision.Intersects( m_EnemyWork[pitm].Chara.Collision ) )
                            {
                                float distance = (m_Trap.Pos - m_EnemyWork[pitm].Chara.Pos).LengthSquared();
                                if ( distance < distancemin )
                                {
                                    hitchara = m_EnemyWork[pitm].Chara;
                                    distancemin = distance;
                                }
                                // ひとりヒットしたら終了
                                break;
                            }
                        }
                    }
                }

                // When nothing is hit, gmtrapelement stays NONE, and the trap effect below is
                // still set, with NONE.
                if ( hitchara != null )
                {
                    // 罠のダメージ処理
                    gmtrapelement = m_Trap.Element;

                    int tfblock_x, tfblock_y;
                    // The trap's field block is looked up so that the element of that block goes
                    // into the enemy's damage, along with the trap's own element.
                    m_Field.GetFieldMatrix( m_Trap.Pos, out tfblock_x, out tfblock_y );
                    hitchara.ChangeDamage( m_Trap.Pos, m_Trap.Element,
                                           m_Field.GetFieldElement( tfblock_x, tfblock_y ) );

                    //  オブジェクトも生成
                    BaseGameEnemy bge = hitchara as BaseGameEnemy;
                    FLDOBJTYPE objtype = new FLDOBJTYPE();
                    ELEMENT fldobjelement = ELEMENT.NONE;
                    ELEMENT fldelement = ELEMENT.NONE;
                    Vector2 objpos = new Vector2( 0f, 0f );
                    // The hit enemy reports the object type it would leave, and loading that
                    // object's model starts now. The object itself is placed later in MainProc, if
                    // this enemy's Update returns false with Suicide unset.
                    bge.GetFieldObjectType( out objtype, out fldobjelement, out fldelement, out objpos );

                    this.m_FieldObject.ModelLoadStart( objtype, fldobjelement );
                }

                // トラップエフェクト出現
                m_Trap.SetEffect( gmtrapelement );
            }
        }

        /// <summary>各フレームにおける当たり判定処理のコントロール</summary>
        void CalcCollision()
        {
            // The order is world bounds, field objects, enemy separation, player contact, then
            // trap hits. Each step sees positions already corrected by the steps before it in the
            // same frame.
            CalcCollision_World_All();      // ワールド境界
            CalcCollision_FldObj_All();     // フィールドオブジェクト
            CalcCollision_Enemy_Enemy();    // 敵キャラ同士
            CalcCollision_Player_Enemy();   // プレイヤーと敵キャラ
            CalcCollision_Trap_Enemy();     // 罠と敵キャラ
        }

        #endregion



        #region 敵生成処理

        /// <summary>ゲーム開始時の敵生成処理</summary>
        private void GenerateEnemyGameStart()
        {
        }

        /// <summary>敵生成メインの処理</summary>
        private void GenerateEnemyMain( GameTime gametime )
        {
            // gametime.ElapsedGameTime はfixed=16ms、非fixed=正確な時間
            m_GenEnmTimer += gametime.ElapsedGameTime;
            // Once the accumulated time passes the current entry's time, the index moves on by one
            // entry, at most once per frame, and stays on the last entry when it reaches it. The
            // timer only grows and advances only in unpaused PLAY frames, so entries are compared
            // with total unpaused play time.
            if ( m_GenEnmTimer > DataList.EnemyGenTable[m_GenEnmIdx].time )
            {
                m_GenEnmIdx++;
                if ( m_GenEnmIdx >= DataList.EnemyGenTable.Length )
                {
                    m_GenEnmIdx = DataList.EnemyGenTable.Length - 1;
                }
            }

            // Six counters: Sufia, Misumi and Tetora at NORMAL level, then the same three types at
            // any other level.
            int numnms = 0, numnml = 0, numnmt = 0;
            int numls = 0, numlm = 0, numlt = 0;

            // Counts are taken once, before anything spawns this frame, so at most one normal and
            // one large enemy are spawned per frame.
            for ( int index = 0; index < GAMEENEMYMAX; ++index )
            {
                if ( m_EnemyWork[index].Enable )
                {
                    BaseGameEnemy be = m_EnemyWork[index].Chara as BaseGameEnemy;

                    switch ( be.Type )
                    {
                    case ENEMYTYPE.NONE:
                        // An enemy of type NONE is skipped and counts toward neither total.
                        continue;

                    case ENEMYTYPE.SUFIA:
                        switch ( be.Level )
                        {
                        case ENEMYLEVEL.NORMAL:
                            numnms++;
                            break;
                        default:
                            numls++;
                            break;
                        }
                        break;

                    case ENEMYTYPE.MISUMI:
                        switch ( be.Level )
                        {
                        case ENEMYLEVEL.NORMAL:
                            numnml++;
                            break;
                        default:
                            numlm++;
                            break;
                        }
                        break;

                    case ENEMYTYPE.TETORA:
                        switch ( be.Level )
                        {
                        case ENEMYLEVEL.NORMAL:
                            numnmt++;
                            break;
                        default:
                            numlt++;
                            break;
                        }
                        break;
                    }
                }
            }

            // With fewer normal enemies than the entry asks for, a type that is missing is spawned
            // first, in the order Sufia, Misumi, Tetora; when all three exist, a random type is
            // spawned. For example, normal = 4 with one of each spawns one random type.
            if ( (numnms + numnml + numnmt) < DataList.EnemyGenTable[m_GenEnmIdx].normal )
            {
                //  取り合えず不足はする
                if ( numnms == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.SUFIA, ENEMYLEVEL.NORMAL );
                }
                else if ( numnml == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.MISUMI, ENEMYLEVEL.NORMAL );
                }
                else if ( numnmt == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.TETORA, ENEMYLEVEL.NORMAL );
                }
                else
                {
                    // Next() is non-negative, so % 3 yields only 0, 1 or 2, and every case below
                    // is covered.
                    int ent = (m_GenEnmRand.Next() % 3);
                    switch ( ent )
                    {
                    case 0:
                        GenerateEnemy( ENEMYTYPE.SUFIA, ENEMYLEVEL.NORMAL );
                        break;
                    case 1:
                        GenerateEnemy( ENEMYTYPE.MISUMI, ENEMYLEVEL.NORMAL );
                        break;
                    case 2:
                        GenerateEnemy( ENEMYTYPE.TETORA, ENEMYLEVEL.NORMAL );
                        break;
                    }
                }
            }
            else if ( (numnms + numnml + numnmt) > DataList.EnemyGenTable[m_GenEnmIdx].normal )
            {
                //  減らせる
                if ( numnms > 1 )
                {
                    // With too many normal enemies, Sufia is retired if there are two or more of
                    // them, then Misumi, then Tetora. If every type has at most one, nothing is
                    // retired this frame.
                    SuicideEnemy( ENEMYTYPE.SUFIA, ENEMYLEVEL.NORMAL );
                }
                else if ( numnml > 1 )
                {
                    SuicideEnemy( ENEMYTYPE.MISUMI, ENEMYLEVEL.NORMAL );
                }
                else if ( numnmt > 1 )
                {
                    SuicideEnemy( ENEMYTYPE.TETORA, ENEMYLEVEL.NORMAL );
                }
            }

            // Missing large types are filled in the order Tetora, Sufia, Misumi. Once all three
            // exist, a random type is picked but spawned only if that type has fewer than two, so
            // a pick of a type already at two spawns nothing this frame. More large enemies than
            // the entry allows throws.
            if ( (numls + numlm + numlt) < DataList.EnemyGenTable[m_GenEnmIdx].large )
            {
                //  取り合えず不足はする
                if ( numlt == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.TETORA, ENEMYLEVEL.LARGE );
                }
                else if ( numls == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.SUFIA, ENEMYLEVEL.LARGE );
                }
                else if ( numlm == 0 )
                {
                    GenerateEnemy( ENEMYTYPE.MISUMI, ENEMYLEVEL.LARGE );
                }
                else
                {
                    int ent = (m_GenEnmRand.Next() % 3);
                    switch ( ent )
                    {
                    case 0:
                        if ( numls < 2 )
                        {
                            GenerateEnemy( ENEMYTYPE.SUFIA, ENEMYLEVEL.LARGE );
                        }
                        break;
                    case 1:
                        if ( numlm < 2 )
                        {
                            GenerateEnemy( ENEMYTYPE.MISUMI, ENEMYLEVEL.LARGE );
                        }
                        break;
                    case 2:
                        if ( numlt < 2 )
                        {
                            GenerateEnemy( ENEMYTYPE.TETORA, ENEMYLEVEL.LARGE );
                        }
                        break;
                    }
                }
            }
            else if ( (numls + numlm + numlt) > DataList.EnemyGenTable[m_GenEnmIdx].large )
            {
                //  減らせる（けどここは無理）
                throw new Exception( "failed generate enemy" );
            }
        }

        /// <summary>対象キャラをランダムな座標で出現させる</summary>
        /// <param name="type">タイプ</param>
        /// <param name="level">レベル</param>
        private void GenerateEnemy( ENEMYTYPE type, ENEMYLEVEL level )
        {
            Vector2 pos = Vector2.Zero;
            
            // NextDouble is in [0, 1), so (x − 0.5) × 1.9 falls in [−0.95, 0.95), keeping spawns
            // within 95% of the half-size from the centre on each axis. For example, with
            // WorldSize 1000 and a draw of 0.75: 0.25 × 1.9 = 0.475, times 500 gives 237.5.
            float posxr = (float)( ( m_GenEnmRand.NextDouble() - 0.5 ) * 1.9 );
            float posyr = (float)( ( m_GenEnmRand.NextDouble() - 0.5 ) * 1.9 );

            float halfsize = m_Field.WorldSize / 2;
            pos = new Vector2( halfsize * posxr, halfsize * posyr );

            //  エントリー
            EntryChara( type, level, pos );
        }

        /// <summary>指定のタイプとレベルで、自殺をさせる</summary>
        private void SuicideEnemy( ENEMYTYPE type, ENEMYLEVEL level )
        {
            // Picks the enemy of the given type and level that is farthest from the player and
            // calls ChangeDead on it. Only a strictly greater distance replaces the current pick,
            // so the lower slot wins a tie. With no match, nothing happens.
            int suicideidx = -1;
            float lenplayadde = -1f;
            GamePlayer player = m_PlayerWork.Chara as GamePlayer;

            for ( int index = 0; index < m_EnemyWork.Length; index++ )
            {
                if ( m_EnemyWork[index].Enable )
                {
                    BaseGameEnemy bge = m_EnemyWork[index].Chara as BaseGameEnemy;
                    if ( bge.Type == type && bge.Level == level )
                    {
                        if ( suicideidx == -1 )
                        {
                            suicideidx = index;
                            lenplayadde = (player.Pos - bge.Pos).Length();
                            lenplayadde = Math.Abs( lenplayadde );
                            continue;
                        }
                        else
                        {
                            float lenplayadde2 = (player.Pos - bge.Pos).Length();
                            lenplayadde2 = Math.Abs( lenplayadde2 );
                            if ( lenplayadde2 > lenplayadde )
                            {
                                suicideidx = index;
                                lenplayadde = lenplayadde2;
                                continue;
                            }
                        }
                    }
                }
            }

            if ( suicideidx != -1 )
            {
                // The slot is not freed here; slots are freed only in MainProc, when an enemy's
                // Update returns false.
                m_EnemyWork[suicideidx].Chara.ChangeDead();
            }
        }

        #endregion
    }
}
