/*
 * Draws an integer as a fixed row of digit sprites spaced 24 pixels apart. Initialize loads ten
 * digit textures into a private ContentManager and builds one sprite per figure. Setting Value
 * splits the number into digits from right to left and swaps each sprite's texture. Draw can hide
 * leading zeros, then draws the row twice: gray and shifted 2 pixels as a shadow, then white in
 * place. Initialize must come before any other call, and Destroy releases sprites, textures and
 * the content manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AlmeRia.Utility.Sprite;

namespace AlmeRia.Utility
{
    class ScoreObject
    {
        ContentManager m_ContentManager;
        SpriteLayer m_SpriteLayer;  //影を表示するため、板ポリを２ｏ重表示
        Texture2D[] m_TexScore;
        SpriteObj[] m_SprScore;
        /// <summary>
        /// Digit shown by each sprite, read by Draw to find leading zeros.
        /// </summary>
        int[] m_ValScore;


        /// <summary>
        /// Setter only: digit i goes to X + 24*i, so three figures at (100, 50) sit at x 100, 124
        /// and 148.
        /// </summary>
        public Vector2 Pos { set { for (int i = 0; i < m_SprScore.Length; i++) { m_SprScore[i].Pos = new Vector2(value.X + (i * 24), value.Y); } } }

        int m_Value;
        /// <summary>
        /// Digits beyond the figure count are dropped: with 3 figures, 1234 shows 234. Value must
        /// not be negative, since a negative remainder is not a texture index.
        /// </summary>
        public int Value { get { return m_Value; } set { m_Value = value; ReleaseValueToSprites(value); } }
        public bool Shadow { get; set; }
        public bool ZeroDisp { get; set; }

        public void Initialize(Game game, int fig)
        {
            // A private ContentManager, so Destroy's Unload frees only these textures.
            m_ContentManager = new ContentManager(game.Services, game.Content.RootDirectory);

            //画像初期化
            m_TexScore = new Texture2D[10];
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

            //版ポリ初期化
            m_SprScore = new SpriteObj[fig];
            for (int i = 0; i < fig; i++)
            {
                // Every sprite starts showing 0.
                m_SprScore[i] = new SpriteObj(m_TexScore[0]);
            }

            //表示優先管理オブジェクト
            m_SpriteLayer = new SpriteLayer(game.GraphicsDevice);

            //数値管理テーブル
            m_ValScore = new int[fig];

            
            // Pos and Value both use the sprite array, and Value also fills m_ValScore, so both
            // must come after those arrays are created.
            Pos = Vector2.Zero;
            Value = 0;
            Shadow = true;
            ZeroDisp = true;
        }

        public void Destroy()
        {
            //版ポリを消す
            for (int i = 0; i < m_SprScore.Length; i++)
            {
                m_SprScore[i].ResetResource(null);
                m_SprScore[i] = null;
            }
            m_SprScore = null;


            //画像の破棄  
            for (int i = 0; i < 10; i++)
            {
                m_TexScore[i].Dispose();
                m_TexScore[i] = null;
            }
            m_TexScore = null;
            m_ValScore = null;


            //マネージャなくなったので　破棄
            if (m_ContentManager != null)
            {
                // Unloads the manager after the textures it loaded have been disposed above.
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }
        }

        public void Update()
        {
        }


        public void Draw(GameTime gametime)
        {
            //表示
            for (int i = 0; i < m_SprScore.Length; i++)
            {
                m_SprScore[i].Visible = true;
            }

            //ゼロ表示
            if (!ZeroDisp)
            {
                // Stops one short of the end, so the last digit always shows: 5 figures holding 42
                // read 00042 and display only 42.
                for (int i = 0; i < m_SprScore.Length - 1; i++)
                {
                    if (m_ValScore[i] != 0)
                        break;
                    m_SprScore[i].Visible = false;
                }
            }

            
            //影
            for (int i = 0; i < m_SprScore.Length; i++)
            {
                // Shifted by +2 for the shadow and back by -2 below, so Pos ends unchanged even
                // when Shadow is false.
                m_SprScore[i].Pos = new Vector2(m_SprScore[i].Pos.X + 2, m_SprScore[i].Pos.Y + 2);
                m_SprScore[i].Color = Color.DimGray;
            }
            if (Shadow)
            {
                m_SpriteLayer.Draw(gametime, m_SprScore);
            }


            //本体
            for (int i = 0; i < m_SprScore.Length; i++)
            {
                m_SprScore[i].Pos = new Vector2(m_SprScore[i].Pos.X - 2, m_SprScore[i].Pos.Y - 2);
                m_SprScore[i].Color = Color.White;
            }
            m_SpriteLayer.Draw(gametime, m_SprScore);
        }

        
        

        void ReleaseValueToSprites(int value)
        {
            int val;
            // Fills from the rightmost sprite: 4 figures with 507 give digits 0, 5, 0, 7.
            for (int i = m_SprScore.Length-1; i >= 0; i--)
            {
                val = value % 10;
                m_SprScore[i].ResetResource(m_TexScore[val]);
                m_ValScore[i] = val;
                value /= 10;
            }
        }

    }
}
