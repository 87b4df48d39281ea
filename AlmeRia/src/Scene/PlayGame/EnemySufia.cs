/*
 * Drives one enemy of type SUFIA through a per-frame state machine. A dictionary maps each STATE
 * to a handler, and Update calls the handler for the current state every frame. The enemy appears
 * (RESPAWN), then strolls around while idle (SEEK). It chases the player when they share
 * neighbouring field panels (FOLLOW), lunges once in range (ATTACK) and pauses afterwards (WAIT).
 * ChangeDamage and ChangeDead are called from outside and push it into DAMAGE, which runs to DEAD,
 * where Update starts returning false. GetFieldObjectType turns the trap element that hit it and
 * the field element under it into a field object type. LoadAhead must run before any instance is
 * initialized, because Initialize reads the shared model data.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;
using UTIL = AlmeRia.Utility.Util3D;

namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// 敵キャラ「すフぃあ」クラス
    /// </summary>
    internal class EnemySufia : BaseGameEnemy
    {
        #region フィールド

        // 走りスピード
        private readonly float RUN_SPEED;
        // 攻撃力,攻撃スピード,攻撃範囲
        private readonly float ATK_POWER;
        private readonly float ATK_SPEED;
        /// <summary>
        /// The attack range is the same for both levels. Only speed and power change with level.
        /// </summary>
        private readonly float ATK_LENGTH = 250.0f;

        // CharaState
        private enum STATE
        {
            SEEK,
            FOLLOW,
            ATTACK,
            WAIT,
            RESPAWN,
            DAMAGE,
            DEAD,
        }
        /// <summary>
        /// Also read by Active, and m_Phase and m_Cnt are reset whenever a state needing sequenced
        /// steps is entered.
        /// </summary>
        private STATE m_State;
        private delegate void StateProc();
        private Dictionary<STATE, StateProc> m_StateProc;

        // 攻撃方向
        private Vector2 m_AttackVec;

        // ランダム移動
        private System.Random m_Strollrand = new System.Random();
        /// <summary>
        /// Counts frames while idle. A new stroll target is picked once it exceeds 300, then it
        /// restarts at a random 0–99.
        /// </summary>
        private int m_Strollcnt;
        /// <summary>
        /// Vector2.Zero means "no stroll target"; IdleStroll stops moving while it holds that
        /// value.
        /// </summary>
        private Vector2 m_Strollpoint = Vector2.Zero;
        private Vector2 m_Strolloldpos;
        /// <summary>
        /// Counts frames in which the enemy barely moved toward its stroll target. At 3 the target
        /// is dropped.
        /// </summary>
        private int m_Strollresign;

        #endregion

        #region プロパティ

        /// <summary>
        /// 攻撃力
        /// </summary>
        public override float AttackPower { get { return ATK_POWER; } }

        /// <summary>
        /// 有効かどうか
        /// </summary>
        public override bool Active
        {
            // True only in SEEK, FOLLOW, ATTACK and WAIT. While appearing, being hit or dead the
            // enemy reports itself inactive.
            get
            {
                switch (m_State)
                {
                    case STATE.SEEK:
                    case STATE.FOLLOW:
                    case STATE.ATTACK:
                    case STATE.WAIT:
                        return true;
                    default:
                        return false;
                }
            }
        }

        #endregion

        #region 事前処理

        /// <summary>
        /// Loads the model and motion data shared by every instance of this class. Pair it with
        /// DeleteAhead once no instance needs the data any more.
        /// </summary>
        public static void LoadAhead(ContentManager content)
        {
            DataList.SufiaData.Load(content);
        }

        public static void DeleteAhead()
        {
            DataList.SufiaData.Unload();
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Accepts only NORMAL and LARGE; any other level throws. m_Level is already set by the
        /// base constructor when the switch reads it. LARGE trades a slower run and lunge for four
        /// times the attack power.
        /// </summary>
        public EnemySufia(ENEMYLEVEL level) : base(ENEMYTYPE.SUFIA, level)
        {
            switch(m_Level)
            {
                default:
                    throw new Exception("illegal enemy level by sufia : " + level);
                case ENEMYLEVEL.NORMAL:
                    RUN_SPEED = MOVEPARAM(5.0f);
                    ATK_POWER = ATTACKPARAM(20.0f);
                    ATK_SPEED = MOVEPARAM(40.0f);
                    break;
                case ENEMYLEVEL.LARGE:
                    RUN_SPEED = MOVEPARAM(3.0f);
                    ATK_POWER = ATTACKPARAM(80.0f);
                    ATK_SPEED = MOVEPARAM(30.0f);
                    break;
            }
        }

        #endregion

        #region BaseGameObject 仮想メソッド

        /// <summary>
        /// Registers five motions by label, puts the enemy on the map and builds the state table
        /// with an entry for every STATE value, so the lookup in Update never misses. The level
        /// scale is then multiplied by a further 1.5: NORMAL ends at scale 1.5 with radius 45,
        /// LARGE at scale 2.25 with radius 67.5. The starting position and scale are kept in
        /// m_CurPos and m_CurScale for the respawn routine.
        /// </summary>
        public override bool Initialize(GameObjectInitParam param)
        {
            // ベースクラスの初期化
            base.Initialize(param);

            // モデルデータセット
            m_AnimModel.Initialize(DataList.SufiaData.DATABODY, false, 5);
            // 待機モーション
            m_AnimModel.EntryAnimation(DataList.SufiaData.MOTIONWAIT, DataList.SufiaData.DATAWAIT);
            // 歩きモーション
            m_AnimModel.EntryAnimation(DataList.SufiaData.MOTIONWALK, DataList.SufiaData.DATAWALK);
            // 走りモーション
            m_AnimModel.EntryAnimation(DataList.SufiaData.MOTIONRUN, DataList.SufiaData.DATARUN);
            // 攻撃モーション
            m_AnimModel.EntryAnimation(DataList.SufiaData.MOTIONATTACK, DataList.SufiaData.DATAATTACK);
            // 衝突モーション
            m_AnimModel.EntryAnimation(DataList.SufiaData.MOTIONDAMAGE, DataList.SufiaData.DATADAMAGE);

            // モデル、マップにセット
            EntryMap(GAMEMAPOBJECTTYPE.SUFIA);

            // 攻撃方向
            m_AttackVec = new Vector2(0);

            // ステートテーブル
            m_StateProc = new Dictionary<STATE, StateProc>(7);
            m_StateProc.Add(STATE.SEEK, new StateProc(StateSeek));
            m_StateProc.Add(STATE.FOLLOW, new StateProc(StateFollow));
            m_StateProc.Add(STATE.ATTACK, new StateProc(StateAttack));
            m_StateProc.Add(STATE.WAIT, new StateProc(StateWait));
            m_StateProc.Add(STATE.RESPAWN, new StateProc(StateRespawn));
            m_StateProc.Add(STATE.DAMAGE, new StateProc(StateDamage));
            m_StateProc.Add(STATE.DEAD, new StateProc(StateDead));

            // パラメータにより行動やスケール等調査
            switch (m_Level)
            {
                case ENEMYLEVEL.NORMAL:
                    m_AnimModel.Scale = new Vector3(1.0f);
                    m_Collision.Radius = 30;
                    break;
                case ENEMYLEVEL.LARGE:
                    m_AnimModel.Scale = new Vector3(1.5f);
                    m_Collision.Radius = 45;
                    break;
            }

            // ※サイズ1.5倍補正
            m_AnimModel.Scale *= 1.5f;
            m_Collision.Radius *= 1.5f;

            // プラットフォーム、フィールドインデックス初期化
            m_CurPos = this.Pos;
            m_CurScale = this.Scale;

            // 出現ステートに
            m_State = STATE.RESPAWN;

            // A random start value staggers when enemies created together pick their first stroll
            // target.
            m_Strollcnt = m_Strollrand.Next(100);

            return true;
        }

        /// <summary>
        /// LeaveMap undoes the EntryMap made in Initialize before the base class is torn down.
        /// </summary>
        public override void Destroy()
        {
            LeaveMap();

            m_Strollrand = null;

            m_StateProc.Clear();
            m_StateProc = null;

            base.Destroy();
        }

        /// <summary>
        /// Runs the current state's handler before the base update, so moves requested with SetMove
        /// this frame are applied in the same frame. Returns false once the enemy is DEAD.
        /// </summary>
        public override bool Update(GameTime gametime)
        {
            // 行動
            m_StateProc[m_State]();

            // ベースクラスの更新処理
            base.Update(gametime);

            return (m_State != STATE.DEAD);
        }

        public override void Draw(ModelCamera camera)
        {
            base.Draw(camera);
        }

        #endregion

        /// <summary>
        /// プレイヤーとの探索距離にいるかどうか
        /// </summary>
        /// <returns></returns>
        private bool Seeking()
        {
            // A stealthed player is never detected, whatever the distance.
            if (m_GamePlayer.Stealth == true)
            {
                return false;
            }

            int ex, ey;
            m_GameField.GetFieldMatrix(this.Pos, out ex, out ey);

            int px, py;
            m_GameField.GetFieldMatrix(m_GamePlayer.Pos, out px, out py);

            // Detection is by field panels, not raw distance. It is true when the enemy's panel is
            // within one step of the player's on both axes, i.e. inside the 3×3 block of panels
            // around the player.
            if (Math.Abs(ex - px) <= 1 && Math.Abs(ey - py) <= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 移動アニメーションを処理
        /// </summary>
        private void MoveAnimation()
        {
            if (m_MoveVec != Vector2.Zero)
            {
                // Speeds above 1.8 use the run motion and lower non-zero speeds use walk. A zero
                // move vector selects the wait motion.
                if (m_MoveVec.Length() > 1.8f)
                {
                    m_AnimModel.ChangeAnimation(DataList.SufiaData.MOTIONRUN);
                }
                else
                {
                    m_AnimModel.ChangeAnimation(DataList.SufiaData.MOTIONWALK);
                }
            }
            else
            {
                m_AnimModel.ChangeAnimation(DataList.SufiaData.MOTIONWAIT);
            }
        }

        /// <summary>
        /// 暇つぶしストロール処理(場所を探索していないときの遊び)
        /// </summary>
        private void IdleStroll()
        {
            if (m_Strollcnt > 300)
            {
                int inow_panel_x, inow_panel_y;
                m_GameField.GetFieldMatrix(Pos, out inow_panel_x, out inow_panel_y);

                // Turns the current panel index into an offset from the middle of the field in
                // world units, then measures the position relative to that point. For example,
                // with PanelNum 5 and panel x 3, the offset is (3−2)×PanelSize.
                int ifield_x = inow_panel_x - (m_GameField.PanelNum / 2);
                int ifield_y = inow_panel_y - (m_GameField.PanelNum / 2);
                Vector2 vfield_pos = new Vector2(ifield_x * m_GameField.PanelSize, ifield_y * m_GameField.PanelSize);
                Vector2 vdistance = Pos - vfield_pos;

                // 今の座標を基に中心からの角度を見る
                float fcentre_angle = (float)Math.Atan2(-vdistance.Y, vdistance.X);

                // ある程度筋のあるストローラー
                // 向かっていない方に90度
                // 逆方向に90度
                // 向かっている方向に90度
                int irand_angle = m_Strollrand.Next(0, 90);
                // The quadrant of the angle picks a 90-degree band for the random heading, which
                // tends to send the enemy back toward its panel's centre rather than further out.
                if (fcentre_angle >= 0)
                {
                    if (fcentre_angle < MathHelper.PiOver2)
                    {
                        // 反対側
                        irand_angle += 180;
                    }
                    else
                    {
                        // 逆側
                        irand_angle += 270;
                    }
                }
                else
                {
                    if (fcentre_angle > -MathHelper.PiOver2)
                    {
                        // 正方向
                        irand_angle += 90;
                    }
                }

                float fangle = MathHelper.ToRadians(irand_angle);
                // Next(5, 10) yields 5–9, so the step is 0.5 to 0.9 of a third of a panel. With
                // PanelSize 300 that is between 50 and 90 units.
                float fdistance = (m_GameField.PanelSize / 3.0f * m_Strollrand.Next(5, 10)) / 10.0f;

                m_Strollpoint.X = Pos.X + (float)(Math.Cos(fangle) * fdistance);
                m_Strollpoint.Y = Pos.Y - (float)(Math.Sin(fangle) * fdistance);

                m_Strollcnt = m_Strollrand.Next(100);

                m_Strolloldpos = Pos;
                m_Strollresign = 0;
            }
            else
            {
                if (m_Strollpoint != Vector2.Zero)
                {
                    // Each frame heads toward the stroll point at RUN_SPEED through the shared
                    // helper.
                    m_MoveVec = UTIL.CalcMovePointVector(Pos, m_Strollpoint, RUN_SPEED);
                    SetMove(m_MoveVec);

                    // 今の座標と前回の座標の距離差
                    Vector2 vpos = m_Strolloldpos - Pos;
                    // A frame counts as stuck when the enemy moved no more than half of RUN_SPEED
                    // since the last frame. After three such frames the target is given up, so an
                    // obstacle cannot hold it in place.
                    if(vpos.Length() <= RUN_SPEED / 2.0f)
                    {
                        // 動いてない扱い
                        m_Strollresign++;
                        if (m_Strollresign >= 3)
                        {
                            m_Strollpoint = Vector2.Zero;
                        }
                    }
                    m_Strolloldpos = Pos;
                }
                else
                {
                    m_MoveVec = Vector2.Zero;
                }

                m_Strollcnt++;
            }
        }

        #region 行動

        /// <summary>
        /// 探索状態(徘徊)
        /// </summary>
        private void StateSeek()
        {
            // When the player is detected, a cry matching the level is played and any stroll
            // target is cleared, so a later return to SEEK starts without one.
            if (Seeking() == true)
            {
                // エネミー上位判別
                switch(m_Level)
                {
                    case ENEMYLEVEL.NORMAL:
                        AudioUtil.PlaySmart(AUDIOLABEL.SE_SUFIA_KOE_M);
                        break;
                    case ENEMYLEVEL.LARGE:
                        AudioUtil.PlaySmart(AUDIOLABEL.SE_SUFIA_KOE_L);
                        break;
                }

                // ストロール終わり
                m_Strollpoint = Vector2.Zero;

                // 追尾ステートに
                m_State = STATE.FOLLOW;
            }
            else
            {
                // 暇つぶしストロール処理
                IdleStroll();

                // 移動時アニメーションを再生
                MoveAnimation();
            }
        }

        /// <summary>
        /// 追尾状態
        /// </summary>
        private void StateFollow()
        {
            // Keeps chasing while the player stays inside the detection block. Losing detection
            // stops the enemy at once and returns it to SEEK.
            if (Seeking() == true)
            {
                // プレイヤーとの距離を計っているか
                Vector2 vtowards = m_GamePlayer.Pos - this.Pos;
                // Inside ATK_LENGTH (250) the direction is frozen into m_AttackVec, and the lunge
                // always follows that direction even if the player moves. Movement stops and the
                // phase and counter are reset for StateAttack.
                if (vtowards.Length() < ATK_LENGTH)
                {
                    // プレイヤーの方向を正規化
                    vtowards.Normalize();
                    m_AttackVec = vtowards;

                    // 攻撃範囲に入っていたら攻撃ステートに以降
                    m_MoveVec = Vector2.Zero;
                    m_State = STATE.ATTACK;
                    m_Phase = 0;
                    m_Cnt = 0;
                    SetAngle(m_AttackVec);
                }
                else
                {
                    // プレイヤーの方向を正規化
                    vtowards.Normalize();
                    m_MoveVec = vtowards * RUN_SPEED;
                }
            }
            else
            {
                // プレイヤーと一定距離以上あったら、探索へ移行する
                m_MoveVec = Vector2.Zero;
                m_State = STATE.SEEK;
            }

            // 座標に反映
            SetMove(m_MoveVec);

            // 移動時アニメーションを再生
            MoveAnimation();
        }

        /// <summary>
        /// 攻撃状態
        /// </summary>
        private void StateAttack()
        {
            // Phase 0 starts the attack motion once. Phase 1 waits until half of that motion has
            // played, with the move vector still zero from FOLLOW. Phase 2 is the lunge.
            switch (m_Phase)
            {
                case 0:
                    // (一回切りのアニメーション)
                    m_AnimModel.SetAnimation(DataList.SufiaData.MOTIONATTACK, false);
                    m_Phase++;
                    break;
                case 1:
                    // (振りかぶりが終わったら減速しながら前進)
                    if (m_AnimModel.PlayAmount >= 0.5f)
                    {
                        m_Phase++;
                        m_Cnt = 0;
                    }
                    break;
                case 2:
                    m_Cnt++;
                    // The lunge speed falls linearly from ATK_SPEED to 0 over 25 frames. At frame
                    // 1 it is 96% of ATK_SPEED, at frame 13 it is 48% and at frame 25 it is 0,
                    // which is when WAIT begins.
                    float ratio = m_Cnt / 25.0f;
                    float speed = MathHelper.Lerp(ATK_SPEED, 0, Math.Min(ratio, 1.0f));
                    m_MoveVec = m_AttackVec * speed;
                    if (m_Cnt >= 25)
                    {
                        // 待機ステートへ移行
                        m_State = STATE.WAIT;
                        m_Cnt = 0;
                    }
                    break;
            }

            // 座標に反映
            SetMove(m_MoveVec);
        }

        private void StateWait()
        {
            m_Cnt++;
            // m_Cnt was reset on entering WAIT, so the enemy pauses at least 101 frames and also
            // until the one-shot attack motion has finished.
            if (m_AnimModel.IsEnd == true && m_Cnt > 100)
            {
                m_State = STATE.SEEK;
            }
        }

        /// <summary>
        /// 出現状態
        /// </summary>
        private void StateRespawn()
        {
            // The wait motion is set only on the first frame, then ProcRespawnDefault runs each
            // frame with the growing counter until it reports that the appearance is done.
            if (m_Cnt == 0)
            {
                m_AnimModel.SetAnimation(DataList.SufiaData.MOTIONWAIT);
            }

            if (ProcRespawnDefault(m_CurPos, m_CurScale, m_Cnt) == true)
            {
                m_State = STATE.SEEK;
            }

            m_Cnt++;
        }

        /// <summary>
        /// 衝突状態
        /// </summary>
        private void StateDamage()
        {
            // Phase 0 shows the alert effect, except for a forced removal via ChangeDead, and
            // starts the damage motion once. Phase 1 holds for 26 frames. Phase 2 runs
            // ProcDamageDefault toward the trap position until it reports completion. Phase 3
            // waits 21 more frames before DEAD.
            switch (m_Phase)
            {
                case 0:
                    if (Suicide == false)
                    {
                        m_GameEffect.Entry(EFFECTTYPE.BIKKURI, m_AnimModel.Pos);   // 気付きアイコン表示
                    }
                    m_AnimModel.SetAnimation(DataList.SufiaData.MOTIONDAMAGE, false);     // ダメージモーションに切り替え
                    m_Phase = 1;
                    m_Cnt = 0;
                    break;
                case 1:
                    m_Cnt++;
                    if (m_Cnt > 25)
                    {
                        // 死亡フェイズに移動
                        m_Phase = 2;
                        m_Cnt = 0;
                    }
                    break;
                case 2:
                    m_Cnt++;
                    if (ProcDamageDefault(m_CurPos, m_CurScale, m_TrapPos, m_Cnt) == true)
                    {
                        m_Phase = 3;
                        m_Cnt = 0;
                    }
                    break;
                case 3:
                    m_Cnt++;
                    if (m_Cnt > 20)
                    {
                        m_State = STATE.DEAD;
                    }
                    break;
            }
        }

        private void StateDead()
        {
        }

        #endregion

        #region 属性情報取得

        /// <summary>
        // プラットフォームに渡す背景情報を取得
        // [代入対象]
        /// 種類
        /// 客体属性
        /// 主体属性
        /// </summary>
        public override void GetFieldObjectType(out FLDOBJTYPE type, out ELEMENT objelem, out ELEMENT atkelem, out Vector2 pos)
        {
            // The base call fills all four outputs first. Any trap element not listed below, such
            // as the NONE set by ChangeDead, keeps the type from the base.
            base.GetFieldObjectType(out type, out objelem, out atkelem, out pos);

            // In each pair below, the first type is for NORMAL and the second for LARGE. For
            // example, water on a FIRE1 field gives 蒸気 for a normal enemy and 泥地 for a large one.
            // A fire trap gives 炎地 or 炎 on every field.
            bool bLargeFlag = (m_Level == ENEMYLEVEL.LARGE);
            // 攻撃属性により設定

            switch(m_TrapElm)
            {
                case ELEMENT.FIRE:
                    switch (m_FldElm)
                    {
                        case FIELDELEMENT.NONE:     type = (bLargeFlag == false) ? FLDOBJTYPE.炎地 : FLDOBJTYPE.炎;  break;
                        case FIELDELEMENT.WOOD1:
                        case FIELDELEMENT.WOOD2:    type = (bLargeFlag == false) ? FLDOBJTYPE.炎地 : FLDOBJTYPE.炎;  break;
                        case FIELDELEMENT.FIRE1:
                        case FIELDELEMENT.FIRE2:    type = (bLargeFlag == false) ? FLDOBJTYPE.炎地 : FLDOBJTYPE.炎;  break;
                        case FIELDELEMENT.WATER1:
                        case FIELDELEMENT.WATER2:   type = (bLargeFlag == false) ? FLDOBJTYPE.炎地 : FLDOBJTYPE.炎;  break;
                        case FIELDELEMENT.EARTH1:
                        case FIELDELEMENT.EARTH2:   type = (bLargeFlag == false) ? FLDOBJTYPE.炎地 : FLDOBJTYPE.炎;  break;
                    }
                    atkelem = ELEMENT.FIRE;
                    break;
                case ELEMENT.WATER:
                    switch (m_FldElm)
                    {
                        case FIELDELEMENT.NONE:     type = (bLargeFlag == false) ? FLDOBJTYPE.水  : FLDOBJTYPE.水地;  break;
                        case FIELDELEMENT.WOOD1:
                        case FIELDELEMENT.WOOD2:    type = (bLargeFlag == false) ? FLDOBJTYPE.水  : FLDOBJTYPE.水地;  break;
                        case FIELDELEMENT.FIRE1:
                        case FIELDELEMENT.FIRE2:    type = (bLargeFlag == false) ? FLDOBJTYPE.蒸気  : FLDOBJTYPE.泥地;  break;
                        case FIELDELEMENT.WATER1:
                        case FIELDELEMENT.WATER2:   type = (bLargeFlag == false) ? FLDOBJTYPE.沼  : FLDOBJTYPE.湖;  break;
                        case FIELDELEMENT.EARTH1:
                        case FIELDELEMENT.EARTH2:   type = (bLargeFlag == false) ? FLDOBJTYPE.水  : FLDOBJTYPE.泥地;  break;
                    }
                    atkelem = ELEMENT.WATER;
                    break;
                case ELEMENT.WOOD:
                    switch (m_FldElm)
                    {
                        case FIELDELEMENT.NONE:     type = (bLargeFlag == false) ? FLDOBJTYPE.森林 : FLDOBJTYPE.木;  break;
                        case FIELDELEMENT.WOOD1:
                        case FIELDELEMENT.WOOD2:    type = (bLargeFlag == false) ? FLDOBJTYPE.森林 : FLDOBJTYPE.木;  break;
                        case FIELDELEMENT.FIRE1:
                        case FIELDELEMENT.FIRE2:    type = (bLargeFlag == false) ? FLDOBJTYPE.枯木 : FLDOBJTYPE.焦木;  break;
                        case FIELDELEMENT.WATER1:
                        case FIELDELEMENT.WATER2:   type = (bLargeFlag == false) ? FLDOBJTYPE.森林 : FLDOBJTYPE.湿木;  break;
                        case FIELDELEMENT.EARTH1:
                        case FIELDELEMENT.EARTH2:   type = (bLargeFlag == false) ? FLDOBJTYPE.森林 : FLDOBJTYPE.木;  break;
                    }
                    atkelem = ELEMENT.WOOD;
                    break;
                case ELEMENT.EARTH:
                    switch (m_FldElm)
                    {
                        case FIELDELEMENT.NONE:     type = (bLargeFlag == false) ? FLDOBJTYPE.土 : FLDOBJTYPE.地; break;
                        case FIELDELEMENT.WOOD1:
                        case FIELDELEMENT.WOOD2:    type = (bLargeFlag == false) ? FLDOBJTYPE.土 : FLDOBJTYPE.地; break;
                        case FIELDELEMENT.FIRE1:
                        case FIELDELEMENT.FIRE2:    type = (bLargeFlag == false) ? FLDOBJTYPE.土 : FLDOBJTYPE.地; break;
                        case FIELDELEMENT.WATER1:
                        case FIELDELEMENT.WATER2:   type = (bLargeFlag == false) ? FLDOBJTYPE.土 : FLDOBJTYPE.地; break;
                        case FIELDELEMENT.EARTH1:
                        case FIELDELEMENT.EARTH2:   type = (bLargeFlag == false) ? FLDOBJTYPE.土 : FLDOBJTYPE.山; break;
                    }
                    atkelem = ELEMENT.EARTH;
                    break;
            }

            // The object element comes from the field under the enemy, converted by
            // GameUtil.GetElement. The attack element comes from the trap.
            objelem = GameUtil.GetElement(m_FldElm);

            pos = Pos;

            // Reaching 無効 after the mapping throws instead of handing an invalid object type
            // onward.
            if (type == FLDOBJTYPE.無効)
            {
                throw new Exception("illegal object");
            }
        }

        #endregion

        #region BaseGameEnemy 仮想メソッド

        /// <summary>
        /// ダメージを通知する
        /// </summary>
        public override void ChangeDamage(Vector2 damage, ELEMENT element, FIELDELEMENT field)
        {
            // ダメージ検知
            if (m_State != STATE.DAMAGE)
            {
                // A hit while already in DAMAGE is ignored, so the first trap's position and
                // elements are kept. Position and scale are captured here as the start point for
                // ProcDamageDefault.
                m_State = STATE.DAMAGE;
                m_Phase = 0;
                m_Cnt = 0;

                m_CurPos = this.Pos;
                m_CurScale = this.Scale;

                m_TrapPos = damage;
                m_TrapElm = element;
                m_FldElm = field;
            }
        }

        /// <summary>
        /// 即時消失
        /// </summary>
        public override void ChangeDead()
        {
            // Forces the removal sequence without a trap. The trap position is the enemy's own
            // position, the element is NONE and m_Suicide suppresses the alert effect. It has no
            // effect once DAMAGE or DEAD has begun.
            if (m_State != STATE.DAMAGE && m_State != STATE.DEAD)
            {
                m_Suicide = true;

                m_State = STATE.DAMAGE;
                m_Phase = 0;
                m_Cnt = 0;

                m_CurPos = this.Pos;
                m_TrapPos = this.Pos;
                m_CurScale = this.Scale;

                m_TrapElm = ELEMENT.NONE;
            }
        }

        #endregion
    }
}
