/*
 * Runs one enemy as a small state machine. It appears (RESPAWN), wanders (SEEK), chases the player
 * while the player is within one field panel (FOLLOW), plays a capture sequence when hit (DAMAGE)
 * and then does nothing (DEAD). Each Update calls the current state's handler from a table built
 * in Initialize, then runs the base update, and returns false once the enemy is DEAD so the caller
 * removes it. ChangeDamage and ChangeDead, called from outside, are the only ways into DAMAGE. The
 * level sets speed, attack power, model scale and hit radius, and only NORMAL and LARGE are
 * accepted.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// 敵キャラ「ミスミ」クラス
    /// </summary>
    internal class EnemyMisumi : BaseGameEnemy
    {
        #region フィールド

        // 走りスピード,攻撃力
        private readonly float RUN_SPEED;
        private readonly float ATK_POWER;

        // CharaState
        private enum STATE
        {
            SEEK,       // 探索(徘徊)
            FOLLOW,     // 追跡
            RESPAWN,    // 出現
            DAMAGE,     // 衝突
            DEAD,       // 死亡
        }
        private STATE m_State;
        private delegate void StateProc();
        private Dictionary<STATE, StateProc> m_StateProc;

        // ランダム移動
        private System.Random m_Strollrand = new System.Random();
        private int m_Strollcnt;
        private Vector2 m_Strollpoint;

        #endregion

        #region プロパティ

        /// <summary>
        /// 攻撃力
        /// </summary>
        public override float AttackPower { get { return ATK_POWER; } }

        /// <summary>
        /// 有効かどうか（探索中・追跡中のみ）
        /// </summary>
        public override bool Active
        {
            get { return m_State == STATE.SEEK || m_State == STATE.FOLLOW; }
        }

        #endregion

        #region 事前処理

        /// <summary>
        /// Shared model and motion data must be loaded through this before any instance runs
        /// Initialize, which reads that data from DataList.MisumiData.
        /// </summary>
        public static void LoadAhead(ContentManager content)
        {
            DataList.MisumiData.Load(content);
        }

        public static void DeleteAhead()
        {
            DataList.MisumiData.Unload();
        }

        #endregion

        /// <summary>
        /// コンストラクタ（NORMAL と LARGE のみ）
        /// </summary>
        public EnemyMisumi(ENEMYLEVEL level) : base(ENEMYTYPE.MISUMI, level)
        {
            // Any level other than NORMAL or LARGE throws, so every instance that gets built has
            // its readonly speed and power set.
            switch (m_Level)
            {
                default:
                    throw new Exception("illegal enemy level by misumi : " + level);
                case ENEMYLEVEL.NORMAL:
                    RUN_SPEED = MOVEPARAM(5.0f);
                    ATK_POWER = ATTACKPARAM(20.0f);
                    break;
                case ENEMYLEVEL.LARGE:
                    RUN_SPEED = MOVEPARAM(3.5f);
                    ATK_POWER = ATTACKPARAM(80.0f);
                    break;
            }
        }

        #region BaseGameObject 仮想メソッド

        public override bool Initialize(GameObjectInitParam param)
        {
            // ベースクラスの初期化
            base.Initialize(param);

            // モデルデータセット（待機・走り・衝突モーション）
            m_AnimModel.Initialize(DataList.MisumiData.DATABODY, false, 3);
            // MoveAnimation, StateRespawn and StateDamage switch among these three motions by
            // their MOTION labels.
            m_AnimModel.EntryAnimation(DataList.MisumiData.MOTIONWAIT, DataList.MisumiData.DATAWAIT);
            m_AnimModel.EntryAnimation(DataList.MisumiData.MOTIONRUN, DataList.MisumiData.DATARUN);
            m_AnimModel.EntryAnimation(DataList.MisumiData.MOTIONDAMAGE, DataList.MisumiData.DATADAMAGE);

            // モデル、マップにセット
            EntryMap(GAMEMAPOBJECTTYPE.MISUMI);

            // ステートテーブル
            m_StateProc = new Dictionary<STATE, StateProc>(5) {
                { STATE.SEEK, StateSeek },
                { STATE.FOLLOW, StateFollow },
                { STATE.RESPAWN, StateRespawn },
                { STATE.DAMAGE, StateDamage },
                { STATE.DEAD, StateDead },
            };

            // スケールと当たり半径：大きいミスミは1.5倍、さらに全体を1.5倍補正
            float size = (m_Level == ENEMYLEVEL.LARGE) ? 1.5f : 1.0f;
            // NORMAL gives scale 1.5 and radius 30 × 1.5 = 45; LARGE gives scale 2.25 and radius
            // 30 × 1.5 × 1.5 = 67.5.
            m_AnimModel.Scale = new Vector3(size * 1.5f);
            m_Collision.Radius = 30 * size * 1.5f;

            // 出現ステートに（リスポーンはこのスケールまで拡大する）
            m_CurPos = this.Pos;
            m_CurScale = this.Scale;
            m_State = STATE.RESPAWN;

            return true;
        }

        public override void Destroy()
        {
            // The enemy leaves the map before the base teardown. The state table is dropped, so
            // Update must not be called after Destroy.
            LeaveMap();

            m_Strollrand = null;
            m_StateProc = null;

            base.Destroy();
        }

        /// <summary>
        /// The state handler runs before the base update, and the table has an entry for every
        /// STATE, so the lookup never misses. A state change made by a handler takes effect from
        /// the next call.
        /// </summary>
        public override bool Update(GameTime gametime)
        {
            // 行動
            m_StateProc[m_State]();

            // ベースクラスの更新処理
            base.Update(gametime);

            // 死亡したら false：呼び出し側が退場させる
            return (m_State != STATE.DEAD);
        }

        #endregion

        /// <summary>
        /// プレイヤーが自分のパネルか周囲8パネルにいるか（ステルス中は見つけない）
        /// </summary>
        private bool Seeking()
        {
            // While the player is in stealth the enemy never notices them, so FOLLOW falls back to
            // SEEK.
            if (m_GamePlayer.Stealth == true)
            {
                return false;
            }

            int ex, ey, px, py;
            m_GameField.GetFieldMatrix(this.Pos, out ex, out ey);
            m_GameField.GetFieldMatrix(m_GamePlayer.Pos, out px, out py);

            // Compares field panel coordinates. An enemy at (3,4) and a player at (4,5) are
            // neighbours, so this returns true; a player at (5,4) is two columns away, so it
            // returns false.
            return Math.Abs(ex - px) <= 1 && Math.Abs(ey - py) <= 1;
        }

        /// <summary>
        /// 移動していれば走り、止まっていれば待機モーション
        /// </summary>
        private void MoveAnimation()
        {
            m_AnimModel.ChangeAnimation((m_MoveVec != Vector2.Zero) ? DataList.MisumiData.MOTIONRUN : DataList.MisumiData.MOTIONWAIT);
        }

        /// <summary>
        /// 暇つぶしストロール処理：200～300フレームごとに、半パネル先の
        /// ランダムな地点（フィールド内）へ向かう
        /// </summary>
        private void IdleStroll()
        {
            // The counter starts at 0, so the first call picks a point at once. After that a new
            // point is picked every 200 to 299 calls, since Next(100) yields 0 to 99.
            m_Strollcnt--;
            if (m_Strollcnt <= 0)
            {
                float fangle = (float)(m_Strollrand.NextDouble() * MathHelper.TwoPi);
                float fdistance = m_GameField.PanelSize / 2.0f;
                // Targets are clamped to 95% of half the world size on each axis, so a point
                // chosen near the edge is pulled back inside.
                float flimit = m_GameField.WorldSize / 2.0f * 0.95f;
                m_Strollpoint.X = MathHelper.Clamp(Pos.X + (float)Math.Cos(fangle) * fdistance, -flimit, flimit);
                m_Strollpoint.Y = MathHelper.Clamp(Pos.Y + (float)Math.Sin(fangle) * fdistance, -flimit, flimit);

                m_Strollcnt = 200 + m_Strollrand.Next(100);
            }

            // The move vector is recomputed every frame from the current position toward the
            // stored point.
            m_MoveVec = Util3D.CalcMovePointVector(Pos, m_Strollpoint, RUN_SPEED);
            SetMove(m_MoveVec);
        }

        #region 行動

        /// <summary>
        /// 探索状態(徘徊)
        /// </summary>
        private void StateSeek()
        {
            if (Seeking() == true)
            {
                // 気付いた：鳴き声
                AudioUtil.PlaySmart((m_Level == ENEMYLEVEL.LARGE) ? AUDIOLABEL.SE_MISUMI_KOE_L : AUDIOLABEL.SE_MISUMI_KOE_M);

                // 次に探索へ戻ったら、その場から新しいストロールを始める
                m_Strollcnt = 0;
                m_State = STATE.FOLLOW;
            }
            else
            {
                IdleStroll();
                MoveAnimation();
            }
        }

        /// <summary>
        /// 追跡状態：見失ったら探索へ戻る
        /// </summary>
        private void StateFollow()
        {
            if (Seeking() == true)
            {
                m_MoveVec = Util3D.CalcMovePointVector(Pos, m_GamePlayer.Pos, RUN_SPEED);
            }
            else
            {
                // The enemy stops for this frame, and wandering resumes on the next SEEK frame.
                m_MoveVec = Vector2.Zero;
                m_State = STATE.SEEK;
            }

            SetMove(m_MoveVec);
            MoveAnimation();
        }

        /// <summary>
        /// 出現状態
        /// </summary>
        private void StateRespawn()
        {
            // The wait motion is set only on the first frame. ProcRespawnDefault gets the frame
            // count and the saved position and scale, and SEEK starts once it reports done.
            if (m_Cnt == 0)
            {
                m_AnimModel.SetAnimation(DataList.MisumiData.MOTIONWAIT);
            }
            if (ProcRespawnDefault(m_CurPos, m_CurScale, m_Cnt) == true)
            {
                m_State = STATE.SEEK;
            }
            m_Cnt++;
        }

        /// <summary>
        /// 衝突状態：0 開始、1 ダメージモーション26フレーム、2 罠へ吸い込み、
        /// 3 21フレーム後に死亡
        /// </summary>
        private void StateDamage()
        {
            // m_Cnt is incremented before the checks and reset to 0 on each phase change, so phase
            // 1 lasts 26 frames (m_Cnt 1 to 26) and phase 3 lasts 21 frames.
            m_Cnt++;
            bool next = false;
            switch (m_Phase)
            {
                case 0:
                    // 自殺なら気付きアイコンは無し
                    if (Suicide == false)
                    {
                        m_GameEffect.Entry(EFFECTTYPE.BIKKURI, m_AnimModel.Pos);
                    }
                    m_AnimModel.SetAnimation(DataList.MisumiData.MOTIONDAMAGE, false);
                    // Phase 0 always finishes on its first frame.
                    next = true;
                    break;
                case 1: next = (m_Cnt > 25); break;
                case 2: next = ProcDamageDefault(m_CurPos, m_CurScale, m_TrapPos, m_Cnt); break;
                case 3: next = (m_Cnt > 20); break;
            }
            if (next)
            {
                m_Phase++;
                m_Cnt = 0;
            }
            // Once phase 3 completes, m_Phase is 4 and the enemy enters DEAD, where nothing more
            // happens.
            if (m_Phase > 3)
            {
                m_State = STATE.DEAD;
            }
        }

        private void StateDead()
        {
        }

        #endregion

        #region 属性情報取得

        /// <summary>
        /// 捕獲後に残すフィールドオブジェクト：罠の属性で決まり、大きいミスミは大きな物
        /// </summary>
        public override void GetFieldObjectType(out FLDOBJTYPE type, out ELEMENT objelem, out ELEMENT atkelem, out Vector2 pos)
        {
            // The base call fills in defaults. The type is replaced only for the four trap
            // elements listed, so any other element, such as NONE from ChangeDead, keeps the base
            // type.
            base.GetFieldObjectType(out type, out objelem, out atkelem, out pos);

            bool bLargeFlag = (m_Level == ENEMYLEVEL.LARGE);
            switch (m_TrapElm)
            {
                case ELEMENT.FIRE:  type = bLargeFlag ? FLDOBJTYPE.たき火 : FLDOBJTYPE.ローソク; break;
                case ELEMENT.WATER: type = bLargeFlag ? FLDOBJTYPE.池 : FLDOBJTYPE.湧き水; break;
                case ELEMENT.WOOD:  type = bLargeFlag ? FLDOBJTYPE.針葉樹 : FLDOBJTYPE.花; break;
                case ELEMENT.EARTH: type = bLargeFlag ? FLDOBJTYPE.岩 : FLDOBJTYPE.積み石; break;
            }
            atkelem = m_TrapElm;

            // 客体属性は倒されたフィールドの属性
            objelem = GameUtil.GetElement(m_FldElm);
            pos = Pos;
        }

        #endregion

        #region BaseGameEnemy 仮想メソッド

        /// <summary>
        /// ダメージを通知する
        /// </summary>
        public override void ChangeDamage(Vector2 damage, ELEMENT element, FIELDELEMENT field)
        {
            // Only a hit that arrives outside DAMAGE starts the sequence; further hits while it
            // runs are ignored and reset neither the phase, the counter nor the trap data.
            if (m_State != STATE.DAMAGE)
            {
                m_State = STATE.DAMAGE;
                m_Phase = 0;
                m_Cnt = 0;

                // Position and scale are frozen here and passed to ProcDamageDefault along with
                // the trap position.
                m_CurPos = this.Pos;
                m_CurScale = this.Scale;

                m_TrapPos = damage;
                m_TrapElm = element;
                m_FldElm = field;
            }
        }

        /// <summary>
        /// 即時消失：その場で縮んで消える（ダメージ中・死亡後は無視）
        /// </summary>
        public override void ChangeDead()
        {
            if (m_State != STATE.DAMAGE && m_State != STATE.DEAD)
            {
                // Sets the flag that makes phase 0 skip the notice effect. It then passes the
                // enemy's own position with ELEMENT.NONE, so GetFieldObjectType keeps the base
                // type.
                m_Suicide = true;
                ChangeDamage(this.Pos, ELEMENT.NONE, m_FldElm);
            }
        }

        #endregion
    }
}
