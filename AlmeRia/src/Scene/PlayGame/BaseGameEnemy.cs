/*
 * Base for game enemies: stores the enemy's type, level and player reference, and supplies two
 * frame-counted animations that a subclass runs once per frame. One slides the model toward a
 * damage point while it shrinks and bobs, the other grows it from zero back to full scale in
 * place. Subclasses save the start position, start scale, trap point and elements in the protected
 * fields before running them. They override GetFieldObjectType to turn those saved values into a
 * field object.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// ゲーム用敵キャラクタの基底クラス
    /// </summary>
    abstract class BaseGameEnemy : BaseGameChara
    {
        // ゲーム用プレイヤー
        protected GamePlayer m_GamePlayer;
        // タイプ
        protected ENEMYTYPE m_Type;
        // レベル
        protected ENEMYLEVEL m_Level;
        // 自殺フラグ
        protected bool m_Suicide;

        // 座標退避用
        protected Vector2 m_CurPos;
        /// <summary>
        /// Start scale for both animations: the damage slide shrinks from it and the respawn growth
        /// grows to it.
        /// </summary>
        protected float m_CurScale;
        /// <summary>
        /// Target of the damage slide on the ground plane, with Y standing for the model's Z.
        /// </summary>
        protected Vector2 m_TrapPos;
        protected ELEMENT m_TrapElm;
        protected FIELDELEMENT m_FldElm;

        /// <summary>
        /// Frame count for the damage slide; with an integer timer, the slide reports done on the
        /// call with timer 41.
        /// </summary>
        private readonly float PROCDAMAGEDEFAULT_CNTMAX = 40f;
        private readonly float PROCRESPAWNDEFAULT_CNTMAX = 45f;

        #region Property
        public ENEMYTYPE Type
        {
            get { return m_Type; }
        }
        public ENEMYLEVEL Level
        {
            get { return m_Level; }
        }
        public bool Suicide
        {
            get { return m_Suicide; }
        }
        /// <summary>
        /// Zero unless a subclass overrides it.
        /// </summary>
        public virtual float AttackPower
        {
            get { return 0f; }
        }
        #endregion Property

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type"> 敵タイプ </param>
        /// <param name="level"> 敵レベル </param>
        public BaseGameEnemy( ENEMYTYPE type, ENEMYLEVEL level )
        {
            m_Type = type;
            m_Level = level;
            m_Suicide = false;
        }
        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="param"> GameObject初期化パラメータ </param>
        /// <returns></returns>
        public override bool Initialize( GameObjectInitParam param )
        {
            // ベースクラスの初期化
            base.Initialize( param );

            // GMフレームワーク情報設定
            m_GamePlayer = param.Player;

            return true;
        }
        /// <summary>
        /// 破棄処理
        /// </summary>
        public override void Destroy()
        {
            // GMフレームワーク情報破棄
            m_GamePlayer = null;

            // ベースクラスの破棄
            base.Destroy();
        }

        // ダメージ状態の標準的動作
        protected virtual bool ProcDamageDefault( Vector2 pos, float scale, Vector2 damage, int timer )
        {
            // タイムを正規化
            float val = timer / PROCDAMAGEDEFAULT_CNTMAX;
            val = MathHelper.Clamp( val, 0f, 1f );

            // Example: timer 20 gives val 0.5, so X and Z sit halfway between pos and damage and
            // the scale below is half of scale; at timer 40 the model is at damage with scale 0.
            float xx = MathHelper.Lerp( pos.X, damage.X, val ); // Ｘ座標
            float zz = MathHelper.Lerp( pos.Y, damage.Y, val ); // Ｚ座標
            // Height is changed by a step on each call rather than set outright: with a maximum of
            // 40 the step is +9.5 at timer 1, zero at 20 and negative after that, so the model
            // rises and then sinks, and the clamp keeps it at ground level.
            float yy = m_AnimModel.Pos.Y + ( PROCDAMAGEDEFAULT_CNTMAX / 2f - timer ) * 0.5f;    // Ｙ座標
            yy = Math.Max( yy, 0f ); // 0以下にならないように
            m_AnimModel.Pos = new Vector3( xx, yy, zz );

            float sc = MathHelper.Lerp( scale, 0f, val );   // 移動方向に向かってスケール低下
            Scale = sc;

            return timer > PROCDAMAGEDEFAULT_CNTMAX;
        }
        // リスポーン時の標準的動作
        protected virtual bool ProcRespawnDefault( Vector2 pos, float scale, int timer )
        {
            // タイムを正規化
            float val = timer / PROCRESPAWNDEFAULT_CNTMAX;
            val = MathHelper.Clamp( val, 0f, 1f );

            // Uses the same rising-then-sinking height step as the damage slide, with its midpoint
            // at 22.5 and a smaller factor; X and Z are left as they are.
            float yy = m_AnimModel.Pos.Y + ( PROCRESPAWNDEFAULT_CNTMAX / 2f - timer ) * 0.35f;    // Ｙ座標
            yy = Math.Max( yy, 0f ); // 0以下にならないように
            m_AnimModel.Pos = new Vector3( m_AnimModel.Pos.X, yy, m_AnimModel.Pos.Z );

            float sc = MathHelper.Lerp( 0f, scale, val ); // 0から指定スケールへ変更
            Scale = sc;

            // True from timer 46 on; from timer 45 up the scale already equals scale.
            return timer > PROCRESPAWNDEFAULT_CNTMAX;
        }
        /// <summary>
        /// フィールドオブジェクトジャンルを取得（とらとら基準なので他敵には合わない可能性あり）
        /// </summary>
        /// <param name="type"> フィールドオブジェクトタイプ（移動後） </param>
        /// <param name="objelem"> フィールドオブジェクト属性 </param>
        /// <param name="atkelem"> 攻撃属性 </param>
        /// <param name="pos"> 死亡位置 （移動前） </param>
        public virtual void GetFieldObjectType( out FLDOBJTYPE type, out ELEMENT objelem, out ELEMENT atkelem, out Vector2 pos )
        {
            // These defaults assign every out parameter, so an override can call this first and
            // set only what it needs; 無効 means no result.
            type = FLDOBJTYPE.無効;
            objelem = ELEMENT.NONE;
            atkelem = ELEMENT.NONE;
            pos = Vector2.Zero;
        }
    }
}
