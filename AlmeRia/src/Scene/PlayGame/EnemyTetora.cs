/*
 * Enemy that stands still until a moving, non-stealthed player comes within two field cells, then
 * chases until it loses the player. Each Update calls the handler that a dictionary maps from the
 * current state: respawn growth, seeking, following, a four-phase damage sequence, or dead, after
 * which Update returns false. ChangeDamage and ChangeDead force the damage sequence and save the
 * start pose, trap point and elements. GetFieldObjectType later maps those saved values to a field
 * object type. Initialize must run before Update, since it builds the dictionary that Destroy
 * clears.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// テトラ：ゲーム用敵キャラクター
    /// </summary>
    class EnemyTetora : BaseGameEnemy
    {
        // 敵の状態
        private enum STATE : int
        {
            SEEK = 0,   // 探索
            FOLLOW,     // 追跡
            RESPAWN,    // リスポーン
            DAMAGE,     // ダメージ
            DEAD        // 死亡
        }
        // 状態メソッドの定義型
        private delegate void StateProc();

        /// <summary>
        /// Both values are set once in the constructor from the level; being readonly, only a
        /// constructor can assign them.
        /// </summary>
        private readonly float RUN_SPEED;   // 移動速度
        private readonly float ATK_POWER;   // 攻撃力

        // 状態
        private STATE m_State;
        // 状態合致メソッドDictionaryとして定義
        private Dictionary<STATE, StateProc> m_StateProc;

        #region Property

        public override float AttackPower
        {
            get { return ATK_POWER; }
        }
        /// <summary>
        /// True only while seeking or following, so a respawning, damaged or dead enemy returns
        /// false.
        /// </summary>
        public override bool Active
        {
            get
            {
                switch( m_State )
                {
                    case STATE.SEEK:    // 探索中 / 追跡中
                    case STATE.FOLLOW:
                        return true;
                    default:            // 上記以外は判定無し
                        return false;
                }
            }
        }

        #endregion Property

        /// <summary>
        /// ゲームモデル　事前ロード
        /// </summary>
        /// <param name="content">
        /// コンテンツマネージャ
        /// </param>
        public static void LoadAhead( ContentManager content )
        {
            // 敵テトラ
            DataList.TetoraData.Load( content );
        }
        /// <summary>
        /// ゲームモデル　事前破棄
        /// </summary>
        public static void DeleteAhead()
        {
            // 敵テトラ
            DataList.TetoraData.Unload();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="level">
        /// 敵テトラのレベル： リミットエネミーはエディット時になし
        /// </param>
        public EnemyTetora( ENEMYLEVEL level ) : base( ENEMYTYPE.TETORA, level )
        {
            // Only NORMAL and LARGE are accepted; any other level throws here, which is why the
            // Initialize switch needs no default case.
            switch( m_Level )
            {
                case ENEMYLEVEL.NORMAL:
                    RUN_SPEED = MOVEPARAM( 6f );
                    ATK_POWER = ATTACKPARAM( 20 );
                    break;
                case ENEMYLEVEL.LARGE:
                    RUN_SPEED = MOVEPARAM( 4f );
                    ATK_POWER = ATTACKPARAM( 80 );
                    break;
                default:
                    throw new Exception( "illegal enemy level by sufia : " + level );
            }
        }
        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="param">
        /// GameObject初期化パラメータ
        /// </param>
        /// <returns></returns>
        public override bool Initialize( GameObjectInitParam param )
        {
            // ベースクラス初期化
            base.Initialize( param );

            // アニメーション情報の初期化
            m_AnimModel.Initialize( DataList.TetoraData.DATABODY, false, 4 );   // body
            // Registers the four motions that the state handlers later switch between.
            m_AnimModel.EntryAnimation( DataList.TetoraData.MOTIONWAIT, DataList.TetoraData.DATAWAIT );     // 待機
            m_AnimModel.EntryAnimation( DataList.TetoraData.MOTIONWALK, DataList.TetoraData.DATAWALK );     // 歩行
            m_AnimModel.EntryAnimation( DataList.TetoraData.MOTIONATTACK, DataList.TetoraData.DATAATTACK ); // 攻撃
            m_AnimModel.EntryAnimation( DataList.TetoraData.MOTIONDAMAGE, DataList.TetoraData.DATADAMAGE ); // ダメージ

            // マップ情報の設定
            EntryMap( GAMEMAPOBJECTTYPE.TETORA );

            // 状態変化メソッドの設定
            m_StateProc = new Dictionary<STATE, StateProc>( 5 );
            // One handler per STATE value; Update indexes this dictionary directly, so a state
            // without an entry would throw KeyNotFoundException.
            m_StateProc.Add( STATE.SEEK, StateSeek );       // 探索中
            m_StateProc.Add( STATE.FOLLOW, StateFollow );   // 追跡中
            m_StateProc.Add( STATE.RESPAWN, StateRespawn ); // リスポーン
            m_StateProc.Add( STATE.DAMAGE, StateDamage );   // ダメージ
            m_StateProc.Add( STATE.DEAD, StateDead );       // 死亡

            // パラメータの調整
            switch( m_Level )
            {
                case ENEMYLEVEL.NORMAL:
                    m_AnimModel.Scale = new Vector3( 1.0f );    // スケール
                    m_Collision.Radius = 30;                    // コリジョン半径
                    break;
                case ENEMYLEVEL.LARGE:
                    m_AnimModel.Scale = new Vector3( 1.5f );
                    m_Collision.Radius = 45;
                    break;
            }
            // 大きさ変更用
            m_AnimModel.Scale *= 1.5f;
            m_Collision.Radius *= 1.5f;

            // データ初期化          
            m_CurPos = Pos;
            // Saved after the resize, so the respawn growth runs from 0 up to this final scale at
            // this position.
            m_CurScale = Scale;
            // Starting in RESPAWN makes the enemy grow in from nothing before it can notice the
            // player.
            m_State = STATE.RESPAWN;    // 初期状態：リスポーンで配置

            return true;
        }
        /// <summary>
        /// 破棄処理
        /// </summary>
        public override void Destroy()
        {
            // マップ情報破棄
            LeaveMap();

            // 状態変化メソッド破棄
            m_StateProc.Clear();
            // Once the dictionary is cleared and nulled, Update must not be called again.
            m_StateProc = null;

            // ベースクラス破棄
            base.Destroy();
        }
        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gametime">
        /// ゲーム時間クラス
        /// </param>
        /// <returns></returns>
        public override bool Update( GameTime gametime )
        {
            // ステータスに合致した動作
            m_StateProc[m_State].Invoke();

            // ベースクラスの更新
            base.Update( gametime );

            // The state handler runs before the base update; false is returned only after a
            // handler has set DEAD.
            return m_State != STATE.DEAD;
        }
        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="camera"></param>
        public override void Draw( ModelCamera camera )
        {
            // ベースクラスの描画
            base.Draw( camera );
        }

        // プレイヤー探索処理
        private bool Seeking()
        {
            // ステルス中は無理
            if( m_GamePlayer.Stealth )
                return false;
            // 移動中のプレイヤーのみ見つける
            if( m_GamePlayer.State == PLAYERSTATE.MOVE )
            {
                // Both positions are turned into field cell coordinates and compared by the sum of
                // the X and Y differences. Self at (3,4) and player at (4,5) give 2 and count as
                // near; a player at (5,5) gives 3 and does not.
                int selfx, selfy;
                // 自身のﾏﾄﾘｯｸｽ情報取得
                m_GameField.GetFieldMatrix( Pos, out selfx, out selfy );

                int plyx, plyy;
                // プレイヤーのﾏﾄﾘｯｸｽ情報取得
                m_GameField.GetFieldMatrix( m_GamePlayer.Pos, out plyx, out plyy );

                // 差異をマトリックスで計算
                if( Math.Abs( selfx - plyx ) + Math.Abs( selfy - plyy ) <= 2 )
                {
                    // 近接状態
                    return true;
                }
            }
            // Reached when the player is not in MOVE or is more than two cells away.
            return false;
        }
        // 移動アニメーション切替
        private void MoveAnimation()
        {
            // Depends on the move vector the state handler has just set, so seeking always shows
            // the wait motion.
            if( m_MoveVec != Vector2.Zero )
            {
                m_AnimModel.ChangeAnimation( DataList.TetoraData.MOTIONWALK );
            }
            else
            {
                m_AnimModel.ChangeAnimation( DataList.TetoraData.MOTIONWAIT );
            }
        }

        #region StateProc

        // 探索中
        private void StateSeek()
        {
            // On detection, plays a voice chosen by level and switches to FOLLOW; the chase itself
            // starts on the next frame.
            if( Seeking() )
            {
                // 見つけた
                switch( m_Level )
                {
                    case ENEMYLEVEL.NORMAL:
                        AudioUtil.PlaySmart( AUDIOLABEL.SE_TETORA_KOE_M );
                        break;
                    case ENEMYLEVEL.LARGE:
                        AudioUtil.PlaySmart( AUDIOLABEL.SE_TETORA_KOE_L );
                        break;
                }
                m_State = STATE.FOLLOW;
            }
            // Cleared on every seeking frame, including the one that detects the player, so the
            // enemy stays put; SetMove is not called in this state.
            m_MoveVec = Vector2.Zero;

            MoveAnimation();
        }
        // 追跡中
        private void StateFollow()
        {
            // Checked again every frame, so the chase ends as soon as the player stops moving,
            // enters stealth or gets three or more cells away.
            if( Seeking() )
            {
                // プレーヤーへ向かう
                m_MoveVec = Util3D.CalcMovePointVector( Pos, m_GamePlayer.Pos, RUN_SPEED );
            }
            else
            {
                // 見失った
                m_MoveVec = Vector2.Zero;
                m_State = STATE.SEEK;
            }

            // Also called on the frame the player is lost, with a zero vector.
            SetMove( m_MoveVec );

            MoveAnimation();
        }
        // リスポーン中
        private void StateRespawn()
        {
            // The wait motion is set only on the frame the counter is zero; m_Cnt is incremented
            // after the growth call, so the first growth step uses timer 0.
            if( m_Cnt == 0 )
            {
                m_AnimModel.SetAnimation( DataList.TetoraData.MOTIONWAIT );
            }

            // 位置調整
            if( ProcRespawnDefault( m_CurPos, m_CurScale, m_Cnt ) )
            {
                // ProcRespawnDefault returns true at timer 46, so the growth lasts 47 frames
                // counting from 0 before seeking begins.
                m_State = STATE.SEEK;
            }

            m_Cnt++;
        }
        // ダメージ中
        private void StateDamage()
        {
            // Each phase counts frames in m_Cnt and resets it when it moves on; ChangeDamage and
            // ChangeDead both enter at phase 0.
            switch( m_Phase )
            {
                case 0: // 初期設定
                    // ChangeDead sets Suicide, so a forced death skips the effect but still plays
                    // the damage motion.
                    if( !Suicide )  // 自殺なら演出は無し
                    {
                        m_GameEffect.Entry( EFFECTTYPE.BIKKURI, m_AnimModel.Pos );
                    }
                    m_AnimModel.SetAnimation( DataList.TetoraData.MOTIONDAMAGE, false );// ダメージ中にする
                    m_Phase++;
                    m_Cnt = 0;
                    break;

                case 1: // ダメージモーション開始演出
                    m_Cnt++;
                    // The counter reaches 26 on the last frame, so this pause lasts 26 frames.
                    if( m_Cnt > 25 )
                    {
                        m_Phase++;
                        m_Cnt = 0;
                    }
                    break;
                case 2: // 移動：フィールドトラップへスケール低下しながら移動
                    {
                        // Incremented before the call, so the slide starts at timer 1 and ends at
                        // timer 41 with the model at m_TrapPos and scale 0.
                        m_Cnt++;
                        if( ProcDamageDefault( m_CurPos, m_CurScale, m_TrapPos, m_Cnt ) )
                        {
                            m_Phase++;
                            m_Cnt = 0;
                        }
                    }
                    break;
                case 3: // 演出後、透過色を変化させて、動作を消す
                    m_Cnt++;
                    // After 21 more frames DEAD is set, and Update returns false from then on.
                    if( m_Cnt > 20 )
                    {
                        m_State = STATE.DEAD;
                    }
                    break;

                default:
                    break;
            }

        }
        // 死亡状態
        private void StateDead()
        {
            // 死んだよ！

        }
        #endregion StateProc

        /// <summary>
        /// フィールドオブジェクトタイプを取得
        /// </summary>
        /// <param name="type">
        /// フィールドオブジェクトタイプ（移動後）
        /// </param>
        /// <param name="objelem">
        /// フィールドオブジェクト属性
        /// </param>
        /// <param name="atkelem">
        /// 攻撃属性
        /// </param>
        /// <param name="pos">
        /// 死亡位置（移動前）
        /// </param>
        public override void GetFieldObjectType( out FLDOBJTYPE type, out ELEMENT objelem, out ELEMENT atkelem, out Vector2 pos )
        {
            // ベースクラスの処理
            base.GetFieldObjectType( out type, out objelem, out atkelem, out pos );

            // 大テトラかどうか
            bool Large = m_Level == ENEMYLEVEL.LARGE;

            // The result depends on the trap element saved by ChangeDamage, the field element, and
            // whether the enemy is LARGE; FIRE, WATER, WOOD and EARTH each also set atkelem to
            // themselves. Any other trap element, including the NONE that ChangeDead stores,
            // leaves type at 無効 and reaches the throw below.
            switch( m_TrapElm )
            {
                case ELEMENT.FIRE:  // 炎魔法 ダメージ属性なし
                    {
                        // フィールド属性で変化
                        switch( m_FldElm )
                        {
                            // Fire on a normal tetora gives 移動_木 on every listed field; a LARGE
                            // one gives 大テトラ_炎魔法_木 on NONE or FIRE fields and 大テトラ__木 on WOOD,
                            // WATER or EARTH fields.
                            case FIELDELEMENT.NONE:
                                type = Large ? FLDOBJTYPE.大テトラ_炎魔法_木 : FLDOBJTYPE.移動_木;
                                break;
                            case FIELDELEMENT.WOOD1:
                            case FIELDELEMENT.WOOD2:
                                type = Large ? FLDOBJTYPE.大テトラ__木 : FLDOBJTYPE.移動_木;
                                break;
                            case FIELDELEMENT.FIRE1:
                            case FIELDELEMENT.FIRE2:
                                type = Large ? FLDOBJTYPE.大テトラ_炎魔法_木 : FLDOBJTYPE.移動_木;
                                break;
                            case FIELDELEMENT.WATER1:
                            case FIELDELEMENT.WATER2:
                                type = Large ? FLDOBJTYPE.大テトラ__木 : FLDOBJTYPE.移動_木;
                                break;
                            case FIELDELEMENT.EARTH1:
                            case FIELDELEMENT.EARTH2:
                                type = Large ? FLDOBJTYPE.大テトラ__木 : FLDOBJTYPE.移動_木;
                                break;
                        }
                        atkelem = ELEMENT.FIRE;     // 攻撃属性は炎魔法
                    }
                    break;
                case ELEMENT.WATER: // 水魔法 ダメージ属性なし
                    {
                        // フィールド属性で変化
                        switch( m_FldElm )
                        {
                            // Water on a normal tetora gives 移動_超 on NONE or WATER fields, 移動_超_木
                            // on WOOD and 移動_木炎 on FIRE or EARTH; a LARGE one gives 大テトラ__無 on
                            // every field except WOOD and FIRE.
                            case FIELDELEMENT.NONE:
                                type = Large ? FLDOBJTYPE.大テトラ__無 : FLDOBJTYPE.移動_超;
                                break;
                            case FIELDELEMENT.WOOD1:
                            case FIELDELEMENT.WOOD2:
                                type = Large ? FLDOBJTYPE.大テトラ_水_木 : FLDOBJTYPE.移動_超_木;
                                break;
                            case FIELDELEMENT.FIRE1:
                            case FIELDELEMENT.FIRE2:
                                type = Large ? FLDOBJTYPE.大テトラ_水_木炎 : FLDOBJTYPE.移動_木炎;
                                break;
                            case FIELDELEMENT.WATER1:
                            case FIELDELEMENT.WATER2:
                                type = Large ? FLDOBJTYPE.大テトラ__無 : FLDOBJTYPE.移動_超;
                                break;
                            case FIELDELEMENT.EARTH1:
                            case FIELDELEMENT.EARTH2:
                                type = Large ? FLDOBJTYPE.大テトラ__無 : FLDOBJTYPE.移動_木炎;
                                break;
                        }
                        atkelem = ELEMENT.WATER;    // 攻撃属性は水魔法
                    }
                    break;
                case ELEMENT.WOOD: // 木魔法 ダメージ属性あり
                    {
                        // フィールド属性で変化
                        switch( m_FldElm )
                        {
                            // Wood always gives 木 for a normal tetora; only LARGE ones vary with
                            // the field.
                            case FIELDELEMENT.NONE:
                                type = Large ? FLDOBJTYPE.大テトラ_草 : FLDOBJTYPE.木;
                                break;
                            case FIELDELEMENT.WOOD1:
                            case FIELDELEMENT.WOOD2:
                                type = Large ? FLDOBJTYPE.大テトラ_木と草 : FLDOBJTYPE.木;
                                break;
                            case FIELDELEMENT.FIRE1:
                            case FIELDELEMENT.FIRE2:
                                type = Large ? FLDOBJTYPE.大テトラ_木と炎魔法 : FLDOBJTYPE.木;
                                break;
                            case FIELDELEMENT.WATER1:
                            case FIELDELEMENT.WATER2:
                                type = Large ? FLDOBJTYPE.大テトラ_水魔法_木 : FLDOBJTYPE.木;
                                break;
                            case FIELDELEMENT.EARTH1:
                            case FIELDELEMENT.EARTH2:
                                type = Large ? FLDOBJTYPE.大テトラ_土と草 : FLDOBJTYPE.木;
                                break;
                        }
                        atkelem = ELEMENT.WOOD;     // 攻撃属性は木魔法
                    }
                    break;
                case ELEMENT.EARTH: // 土魔法 ダメージ属性あり
                    {
                        // フィールド属性で変化
                        switch( m_FldElm )
                        {
                            // Earth gives 土 or 大テトラ_土 on every listed field, so only the size
                            // matters here.
                            case FIELDELEMENT.NONE:
                                type = Large ? FLDOBJTYPE.大テトラ_土 : FLDOBJTYPE.土;
                                break;
                            case FIELDELEMENT.WOOD1:
                            case FIELDELEMENT.WOOD2:
                                type = Large ? FLDOBJTYPE.大テトラ_土 : FLDOBJTYPE.土;
                                break;
                            case FIELDELEMENT.FIRE1:
                            case FIELDELEMENT.FIRE2:
                                type = Large ? FLDOBJTYPE.大テトラ_土 : FLDOBJTYPE.土;
                                break;
                            case FIELDELEMENT.WATER1:
                            case FIELDELEMENT.WATER2:
                                type = Large ? FLDOBJTYPE.大テトラ_土 : FLDOBJTYPE.土;
                                break;
                            case FIELDELEMENT.EARTH1:
                            case FIELDELEMENT.EARTH2:
                                type = Large ? FLDOBJTYPE.大テトラ_土 : FLDOBJTYPE.土;
                                break;
                        }
                        atkelem = ELEMENT.EARTH;    // 攻撃属性は土魔法
                    }
                    break;
            }
            // フィールド属性から属性取得
            objelem = GameUtil.GetElement( m_FldElm );

            // 動く床のスケール、位置を決める
            // 誤差はあるが、フォローは無し
            pos = Pos;

            // pos is read from Pos at call time, not from the saved m_CurPos; a field element
            // outside the listed cases also leaves type at 無効 and ends here.
            if( type == FLDOBJTYPE.無効 )
                throw new Exception( "illegal object" );
        }

        /// <summary>
        /// ダメージ攻撃：変化パターン
        /// </summary>
        /// <param name="damage"></param>
        /// <param name="element"></param>
        /// <param name="field"></param>
        public override void ChangeDamage( Vector2 damage, ELEMENT element, FIELDELEMENT field )
        {
            // 状態の更新はダメージ状態でなければ
            if( m_State != STATE.DAMAGE )
            {
                // Only taken when not already in DAMAGE, so a second hit during the sequence keeps
                // the first trap point and elements.
                m_State = STATE.DAMAGE; // ダメージ状態へ
                m_Phase = 0;
                m_Cnt = 0;

                // The current pose becomes the slide's start, while the damage point and elements
                // become its target and the input for GetFieldObjectType.
                m_CurPos = Pos;
                m_CurScale = Scale;
                m_TrapPos = damage;
                m_TrapElm = element;
                m_FldElm = field;
            }
        }
        /// <summary>
        /// 死亡攻撃：変化パターン
        /// </summary>
        public override void ChangeDead()
        {
            // ダメージ中又は死亡後なら意味なし
            if( m_State != STATE.DAMAGE && m_State != STATE.DEAD )
            {
                // Ignored during DAMAGE or DEAD; otherwise marks a forced death so that phase 0
                // skips the effect.
                m_Suicide = true;

                m_State = STATE.DAMAGE; // ダメージ状態へ
                m_Phase = 0;
                m_Cnt = 0;

                // The trap point is the current position, so phase 2 shrinks the enemy in place;
                // m_FldElm keeps whatever value it had before.
                m_CurPos = m_TrapPos = Pos;
                m_CurScale = Scale;
                m_TrapElm = ELEMENT.NONE;
            }
        }
    }
}
