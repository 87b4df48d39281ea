/*
 * Shows the loading screen: a full-screen background image, a scaled "NOW LOADING" label and a 3D
 * character looping a run animation. It also keeps a timed table of 64×64 cells on a sprite sheet.
 * The constructor builds that table and creates the model and camera. Initialize loads everything
 * through a ContentManager owned by this scene, so Dispose can unload it all without touching
 * Game.Content. Update advances the timer and the model's animation. Draw puts the sprites and
 * text first, then the model.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Hound.Scene;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.Loading
{
    public class LoadingScene : Hound.Scene.Scene
    {
        #region フィールド定義

        // リソース管理
        private ContentManager contentmanager = null;
        // 背景画像
        private Texture2D loadimage = null;
        // spriteRender
        private SpriteFill backimage = null;
        // 文字列表示
        private FontObject loadingfont = null;
        // スプライトリスト
        private SpriteLayer spritelayer = null;
        /// <summary>
        /// Holds 65 entries: 4 rows × 16 columns of the sheet plus one closing entry that points
        /// back at the first cell.
        /// </summary>
        private AnimeInfo[] AnimeTable = new AnimeInfo[65];
        // アニメカーソル
        private int animecursor = 0;
        // アニメタイマ
        private int animetimer = 0;
        // キャラクターアニメ
        private AnimationModel m_AnimModel;
        private ModelCamera m_Camera;

        /// <summary>
        /// Time is the moment, in milliseconds from the start of a cycle, at which the cursor moves
        /// past this entry. SrcRect is the entry's cell on the sheet.
        /// </summary>
        private struct AnimeInfo
        {
            public float Time;
            public Rectangle SrcRect;
            public AnimeInfo(float time, Rectangle rect)
            {
                Time = time;
                SrcRect = rect;
            }
        }

        #endregion

        #region コンストラクタ

        public LoadingScene(SceneManager manager) : base(manager) 
        {
            //アニメーション配置テーブル
            //総枚数65枚
            int cnt = 0;
            float time = 0.0f;
            float frame_time = 1000.0f / 60.0f; //60fpsの1frame時間= 16.666666667[msec]
            // Walks the sheet row by row. Within a row, entries are one 60 fps frame apart (about
            // 16.67 ms), and after the 16th cell the time jumps by a full 1000 ms. Row 0 spans 0
            // to 250 ms, and entry 16 starts at 1250 ms. After four rows the time is 5000 ms,
            // which the closing entry takes.
            for (int row = 0; row < 4; row++)
            {//4行
                for (int col = 0; col < 16; col++) 
                {//1方向16枚
                    AnimeTable[cnt] = new AnimeInfo(time,
                                                    new Rectangle(col * 64, row * 64, 64, 64));
                    if (col == 15) {
                        time += 1000.0f;  //次の角度まで
                    }
                    else {
                        time += frame_time;//時間
                    }
                    cnt++;
                }
            }
            AnimeTable[cnt++] = new AnimeInfo(time, new Rectangle( 0, 0, 64, 64));

            m_AnimModel = new AnimationModel();
            m_Camera = new ModelCamera();
        }

        #endregion

        #region Scene 仮想メソッド

        protected override void Initialize()
        {
            contentmanager = new ContentManager(Game.Services, Game.Content.RootDirectory);

            // 背景紙
            loadimage = contentmanager.Load<Texture2D>("image/loading");
            backimage = new SpriteFill(loadimage);
            backimage.DestRect = new Rectangle(0, 0, (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);

            // 文字列表示
            loadingfont = new FontObject();
            loadingfont.Initialize(Game, GameData.FontObjectResource, "NOW LOADING");
            loadingfont.Pos = new Vector2(880, 630);
            loadingfont.Scale = new Vector2(0.4f);

            // スプライトリスト
            spritelayer = new SpriteLayer(Game.GraphicsDevice);
            spritelayer.Entry(backimage);

            // キャラクターアニメ
            m_AnimModel.Initialize(contentmanager.Load<Model>("Model/Chara/sufia/sufia_body"));
            m_AnimModel.EntryAnimation("nowload", contentmanager.Load<Model>("Model/Chara/sufia/sufia_run"));
            m_AnimModel.SetAnimation("nowload");

            // Turns the character about −0.78 rad (roughly −45°) around Y, so it runs diagonally
            // across the view.
            m_AnimModel.Rotation = new Vector3(0.0f, -0.78f, 0.0f);
            m_AnimModel.Scale = new Vector3(0.4f);
            m_AnimModel.Pos = new Vector3(95, 0, 610);

            // キャラクター表示
            m_Camera.Initialize((int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight);
            m_Camera.Pos = new Vector3(0.0f, 250.0f, 1000.0f);
            m_Camera.SetTarget(Vector3.Zero);
        }

        protected override void Dispose()
        {
            spritelayer.Clear();
            spritelayer = null;

            backimage = null;

            if (loadimage != null)
            {
                loadimage.Dispose();
                loadimage = null;
            }

            this.loadingfont.Destroy();
            this.loadingfont = null;

            if (contentmanager != null)
            {
                this.contentmanager.Unload();
                this.contentmanager.Dispose();
                this.contentmanager = null;
            }

        }

        protected override void Update(GameTime gametime)
        {
            // アニメーション処理
            animetimer += gametime.ElapsedGameTime.Milliseconds;
            // Moves on by at most one entry per frame, once the timer has passed the current
            // entry's time. Passing the last entry (5000 ms) resets both cursor and timer, so the
            // cycle restarts from cell 0.
            if ( AnimeTable[animecursor].Time < animetimer) {
                animecursor++;
                if (animecursor >= AnimeTable.Length) {
                    animecursor = 0;
                    animetimer = 0;
                }
            }

            // キャラクターアニメ更新
            m_AnimModel.Update(gametime);
        }

        protected override void Draw(GameTime gametime)
        {
            // The background and text are drawn first. Depth testing is then switched on just
            // before the model, so the 3D character is depth-tested and appears over the 2D layer.
            spritelayer.Draw(gametime);
            loadingfont.Draw(gametime);

            // モデルの描画
            GraphicsDevice.RenderState.DepthBufferEnable = true;
            m_AnimModel.Draw(m_Camera);
        }

        #endregion
    }
}
