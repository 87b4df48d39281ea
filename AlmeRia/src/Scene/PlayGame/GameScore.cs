/*
 * Tracks the play score and draws it as a ten-digit number beside a label sprite. Scoring events
 * go through AddScore, which raises the target m_NextScore and one of three per-type totals, each
 * clamped to 0..1000000000. These events are enemy kills, field changes, and ScoreTimeBonus, which
 * the caller feeds each frame's game time. Update then steps the shown value m_CurScore toward the
 * target in steps of 29 and rewrites each digit sprite's texture from it. Draw renders the label
 * and digits twice, a grey copy offset by two pixels under a white one. LoadContent must run
 * before Update or Draw, since both use the sprites and textures it creates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeRia.Utility.Sprite;

namespace AlmeRia.Scene.PlayGame
{
    class GameScore : DrawableGameComponent
    {
        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        private ContentManager m_ContentManager;

        private SpriteLayer m_SpriteLayer;

        private Texture2D m_TexLabel;
        private SpriteObj m_SprLabel;

        /// <summary>
        /// The array index equals the digit value, so SetScoreSprite can pick a texture with the
        /// digit directly.
        /// </summary>
        private Texture2D[] m_TexScore;  // 数字 x 10
        private SpriteObj[] m_SprScore;

        /// <summary>
        /// Ten digits hold the clamp limit of 1000000000 exactly; every smaller score has nine
        /// digits or fewer.
        /// </summary>
        const int SCOREMAX = 10;   // スコアの桁数

        /// <summary>
        /// Shown value: it only climbs toward m_NextScore through CalcScore or jumps to it in
        /// FlashScore, so after a negative add it stays above the target until FlashScore.
        /// </summary>
        private int m_CurScore;
        /// <summary>
        /// Target score that every AddScore call moves, kept within 0..1000000000 by ClampScoreAdd.
        /// </summary>
        private int m_NextScore;

        // 加算時間
        private TimeSpan m_TimeBonus;
        /// <summary>
        /// Bonus time seen on the previous ScoreTimeBonus call; paired with m_TimeBonus to spot
        /// when a whole second is crossed once the table is used up.
        /// </summary>
        private TimeSpan m_OldTime;
        /// <summary>
        /// Index of the next unpaid entry in DataList.TimeTable; once it reaches the table length
        /// ScoreTimeBonus switches to per-second scoring.
        /// </summary>
        private int m_TimeBonusIdx;

        // スコアのトータル
        private int m_ScoreObject;
        /// <summary>
        /// Per-type totals are clamped separately from m_NextScore, so once any clamp triggers
        /// their sum can differ from the target total.
        /// </summary>
        private int m_ScoreField;
        private int m_ScoreTime;

        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public int ScoreObject { get { return m_ScoreObject; } }
        public int ScoreField { get { return m_ScoreField; } }
        public int ScoreTime { get { return m_ScoreTime; } }

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public GameScore(Game game)
            : base(game)
        {
        }

        //-----------------------------------------------
        // 独自初期化処理
        //-----------------------------------------------
        protected override void LoadContent()
        {
            // コンテンツマネージャーの生成
            m_ContentManager = new ContentManager(Game.Services, Game.Content.RootDirectory);

            // メンバ初期化
            m_CurScore = 0;
            m_NextScore = 0;
            m_ScoreObject = 0;
            m_ScoreField = 0;
            m_ScoreTime = 0;

            m_TimeBonus = new TimeSpan();
            m_OldTime = new TimeSpan();
            m_TimeBonusIdx = 0;

            // テクスチャ読み込み
            m_TexLabel = m_ContentManager.Load<Texture2D>("Image/Game/score_wp");
            m_TexScore = new Texture2D[SCOREMAX];
            m_TexScore[0] = m_ContentManager.Load<Texture2D>("Image/Game/score_0");
            m_TexScore[1] = m_ContentManager.Load<Texture2D>("Image/Game/score_1");
            m_TexScore[2] = m_ContentManager.Load<Texture2D>("Image/Game/score_2");
            m_TexScore[3] = m_ContentManager.Load<Texture2D>("Image/Game/score_3");
            m_TexScore[4] = m_ContentManager.Load<Texture2D>("Image/Game/score_4");
            m_TexScore[5] = m_ContentManager.Load<Texture2D>("Image/Game/score_5");
            m_TexScore[6] = m_ContentManager.Load<Texture2D>("Image/Game/score_6");
            m_TexScore[7] = m_ContentManager.Load<Texture2D>("Image/Game/score_7");
            m_TexScore[8] = m_ContentManager.Load<Texture2D>("Image/Game/score_8");
            m_TexScore[9] = m_ContentManager.Load<Texture2D>("Image/Game/score_9");

            // Example: the label sits at (80, 300) and digit i at x = 130 + 24 * i, so the ten
            // digits span x 130 to 346 on the same row.
            Vector2 BasePos = new Vector2(80.0f, 300.0f);

            // スプライト初期化
            m_SprLabel = new SpriteObj(m_TexLabel);
            m_SprLabel.Pos = BasePos;
            m_SprScore = new SpriteObj[SCOREMAX];
            for (int i = 0; i < SCOREMAX; i++)
            {
                // All digits start on the zero texture; SetScoreSprite replaces them on the first
                // Update.
                m_SprScore[i] = new SpriteObj(m_TexScore[0]);
                m_SprScore[i].Pos = new Vector2(BasePos.X + 50.0f + i * 24, BasePos.Y);
            }

            // スプライトレイヤー作成
            m_SpriteLayer = new SpriteLayer(Game.GraphicsDevice);

            base.LoadContent();
        }

        //-----------------------------------------------
        // 独自解放処理
        //-----------------------------------------------
        protected override void UnloadContent()
        {
            // スプライトレイヤー解放
            m_SpriteLayer.Clear();

            // スプライト解放
            m_SprLabel = null;
            if (m_SprScore != null)
            {
                for (int i = 0; i < SCOREMAX; i++)
                {
                    m_SprScore[i] = null;
                }
                m_SprScore = null;
            }

            // テクスチャ解放
            if (m_TexLabel != null)
            {
                m_TexLabel.Dispose();
                m_TexLabel = null;
            }
            if (m_TexScore != null)
            {
                for (int i = 0; i < m_TexScore.Length; ++i)
                {
                    m_TexScore[i].Dispose();
                    m_TexScore[i] = null;
                }
                m_TexScore = null;
            }

            if (m_ContentManager != null)
            {
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }

            base.UnloadContent();
        }

        //-----------------------------------------------
        // アップデート処理
        //-----------------------------------------------
        public override void Update(GameTime gametime)
        {
            // While the guide is open the counter and digits freeze, and base.Update is skipped as
            // well.
            if (Guide.IsVisible) return;   // ガイド(属性変更など)表示中は処理しない

            // CalcScore runs before SetScoreSprite so the digits show this frame's stepped value.
            CalcScore();

            // スコアスプライトセット
            SetScoreSprite();

            base.Update(gametime);
        }

        //-----------------------------------------------
        // 描画処理
        //-----------------------------------------------
        public override void Draw(GameTime gametime)
        {
            // ラベル描画
            m_SprLabel.Pos = new Vector2(m_SprLabel.Pos.X + 2, m_SprLabel.Pos.Y + 2);
            m_SprLabel.Color = Color.DimGray;
            for (int i = 0; i < SCOREMAX; i++)
            {
                m_SprScore[i].Pos = new Vector2(m_SprScore[i].Pos.X + 2, m_SprScore[i].Pos.Y + 2);
                m_SprScore[i].Color = Color.DimGray;
            }
            // First pass: label and digits have been moved two pixels down and right and tinted
            // DimGray, drawn as a shadow.
            m_SpriteLayer.Draw(gametime, m_SprLabel);
            m_SpriteLayer.Draw(gametime, m_SprScore);

            // Subtracting the same two pixels restores the LoadContent positions; the +2 and -2
            // must stay paired or the sprites drift a little every frame.
            m_SprLabel.Pos = new Vector2(m_SprLabel.Pos.X - 2, m_SprLabel.Pos.Y - 2);
            m_SprLabel.Color = Color.White;
            for (int i = 0; i < SCOREMAX; i++)
            {
                m_SprScore[i].Pos = new Vector2(m_SprScore[i].Pos.X - 2, m_SprScore[i].Pos.Y - 2);
                m_SprScore[i].Color = Color.White;
            }
            // The white pass is drawn last so it sits over the shadow.
            m_SpriteLayer.Draw(gametime, m_SprLabel);
            m_SpriteLayer.Draw(gametime, m_SprScore);

            base.Draw(gametime);
        }

        //-----------------------------------------------
        // スコア計算
        //-----------------------------------------------
        private void CalcScore()
        {
            // Example: from 0 toward 100 the shown value reads 29, 58, 87, then 116 is cut back to
            // 100, so the count takes four updates.
            if (m_CurScore < m_NextScore)
            {
                m_CurScore += 29;   // 端数出る様に素数入れとく
                if (m_CurScore > m_NextScore)
                {
                    m_CurScore = m_NextScore;
                }
            }
        }

        //-----------------------------------------------
        // スコアスプライトセット
        //-----------------------------------------------
        private void SetScoreSprite()
        {
            // スコアを各桁に変換
            int score = m_CurScore;
            int digit;
            // Fills sprites from the rightmost (index 9) leftward, taking the lowest digit each
            // pass; for 1234, indices 6 to 9 get 1, 2, 3, 4 and indices 0 to 5 get zeros, so
            // leading zeros are drawn. m_CurScore is never negative, so digit stays within 0..9.
            for (int digi = SCOREMAX - 1; digi >= 0; digi--)
            {
                digit = score % 10;
                m_SprScore[digi].ResetResource(m_TexScore[digit]);
                score /= 10;
            }
        }

        //-----------------------------------------------
        // スコア増減
        //-----------------------------------------------
        private void ClampScoreAdd(ref int score, int add)
        {
            score += add;
            // The result is kept in 0..1000000000; for example 999999950 plus 100 becomes
            // 1000000000, and 50 plus -80 becomes 0.
            if (score > 1000000000)  // 上限クランプ
            {
                score = 1000000000;
            }
            if (score < 0)          // 下層クランプ
            {
                score = 0;
            }
        }

        //-----------------------------------------------
        // スコア加算
        //-----------------------------------------------
        private void AddScore(int value, SCORETYPE type)
        {
            // スコア加算
            ClampScoreAdd(ref m_NextScore, value);  // 上限クランプ

            // スコア記録
            switch (type)
            {
                // A SCORETYPE value not listed here still raises m_NextScore but no per-type
                // total.
                case SCORETYPE.OBJECT:
                    ClampScoreAdd(ref m_ScoreObject, value);
                    break;
                case SCORETYPE.FIELD:
                    ClampScoreAdd(ref m_ScoreField, value);
                    break;
                case SCORETYPE.TIME:
                    ClampScoreAdd(ref m_ScoreTime, value);
                    break;
            }
        }

        //-----------------------------------------------
        // スコア表示を即座に更新
        //-----------------------------------------------
        public void FlashScore()
        {
            // Skips the 29-per-update counting; the digit textures follow on the next Update that
            // runs while the guide is hidden.
            m_CurScore = m_NextScore;
        }

        //-----------------------------------------------
        // チェック時間を越えているかをチェック
        //-----------------------------------------------
        private bool OverTimeBonus(ref TimeSpan check)
        {
            // True once bonus time has reached check; the caller then moves on to the next
            // threshold, so each one pays once even though the time stays past it.
            return (m_TimeBonus >= check);
        }

        //-----------------------------------------------
        // スコア加算(タイム)
        //-----------------------------------------------
        public void ScoreTimeBonus(GameTime gametime)
        {
            // 経過時間加算
            m_TimeBonus += gametime.ElapsedGameTime;

            // 加算時間テーブル参照
            if (m_TimeBonusIdx < DataList.TimeTable.Length)
            {
                // While table entries remain, at most one entry pays per call, even if the
                // accumulated time has already passed several thresholds; the rest pay on
                // following calls.
                if (OverTimeBonus(ref DataList.TimeTable[m_TimeBonusIdx].time))
                {
                    AddScore(DataList.TimeTable[m_TimeBonusIdx].score, SCORETYPE.TIME);
                    m_TimeBonusIdx++;
                }
            }
            else
            {
                // ボーナステーブル抜けたら 1 秒ごとに 150 加算
                if ((int)m_TimeBonus.TotalSeconds > (int)m_OldTime.TotalSeconds)
                {
                    // Example: a previous call at 12.9 s and this one at 13.1 s truncate to 12 and
                    // 13, paying 150; a frame spanning two second marks pays 300. Since m_OldTime
                    // is updated on every call, including those spent on the table, no backlog of
                    // earlier seconds is paid when the table runs out.
                    AddScore(150 * ((int)m_TimeBonus.TotalSeconds - (int)m_OldTime.TotalSeconds), SCORETYPE.TIME);
                }
            }

            // Must come after both checks so the per-second test compares with the previous call.
            m_OldTime = m_TimeBonus;
        }

        //-----------------------------------------------
        // スコア加算(敵倒した)
        //-----------------------------------------------
        public void ScoreEnemyBonus(ENEMYLEVEL level)
        {
            switch (level)
            {
                // NORMAL pays 100; every other level falls to default and pays 150.
                case ENEMYLEVEL.NORMAL:
                    AddScore(100, SCORETYPE.OBJECT);
                    break;
                default:
                    AddScore(150, SCORETYPE.OBJECT);
                    break;
            }
        }

        //-----------------------------------------------
        // スコア加算(フィールド属性変化)
        //-----------------------------------------------
        public void ScoreFieldBonus(int appear, int change, int levelup)
        {
            // Example: appear 2, change 1, levelup 1 adds 2000, 1300 and 2500, 5800 in all, as
            // three separate clamped adds to both the target and the field total.
            AddScore(1000 * appear, SCORETYPE.FIELD);
            AddScore(1300 * change, SCORETYPE.FIELD);
            AddScore(2500 * levelup, SCORETYPE.FIELD);
        }

    }
}
