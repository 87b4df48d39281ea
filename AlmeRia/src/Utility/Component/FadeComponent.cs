/*
 * Draws a full-screen black texture whose opacity follows a level counted in milliseconds between
 * 0 and FadeTime. Update moves the level toward 0 for a fade-in or toward FadeTime for a fade-out
 * by each frame's elapsed time, and keeps IsFade true while it is still moving. Draw turns the
 * level into alpha through GetAlphaTex. Both fields start at 1000, so a fade-in starts fully
 * black, and a fade-out started at the default level is already fully black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace AlmeRia.Utility.Component
{
    // フェードコンポーネント
    public class FadeComponent : DrawableGameComponent
    {
        //黒色画像
        Texture2D blackMatImage;
        private SpriteBatch spriteBatch;
        private ContentManager content;

        //フェード時間
        private float fadeTime = 1000;
        //フェードレベル
        private float fadelevel = 1000;



        public float FadeTime
        {
            get { return fadeTime; }
            set { fadeTime = value; }
        }

        public float FadeLevel
        {
            get { return fadelevel; }
            set { fadelevel = value; }
        }

        public FadeType FadeType
        {
            get;
            set;
        }

        //フェード中かどうか
        public bool IsFade
        {
            get;
            private set;
        }

        public bool IsEffect
        {
            // True while any black is visible, even after the fade has stopped, as at the end of a
            // fade-out.
            get { return GetAlphaTex() != 0; }
        }

        public FadeComponent( Game game )
            : base( game )
        {
            //あえて何もしない
        }

        /// <summary>
        /// Sets IsFade at once, and sets UpdateOrder and DrawOrder to the maximum so the overlay
        /// comes after components with lower orders; the one-argument constructor sets none of
        /// these.
        /// </summary>
        public FadeComponent( Game game, FadeType type )
            : base( game )
        {
            //引数の値を送る
            this.FadeType = type;
            //フェード中に
            this.IsFade = true;

            //一番最後に描画
            this.UpdateOrder = int.MaxValue;
            this.DrawOrder = int.MaxValue;

        }

        /// <summary>
        /// 初期化ファンクション
        /// </summary>
        protected override void LoadContent()
        {

            // A private ContentManager that shares the game's root directory, so the Unload in
            // UnloadContent releases only what this component loaded.
            content = new ContentManager( Game.Services );
            content.RootDirectory = Game.Content.RootDirectory;

            spriteBatch = new SpriteBatch( Game.GraphicsDevice );

            blackMatImage = content.Load<Texture2D>( "Image/Black01" );

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            // Each resource is released once and then nulled, so a later UnloadContent call skips
            // it.
            if( blackMatImage != null )
            {
                blackMatImage.Dispose();
                blackMatImage = null;
            }
            if( spriteBatch != null )
            {
                spriteBatch.Dispose();
                spriteBatch = null;
            }
            if( content != null )
            {
                content.Unload();
                content.Dispose();
                content = null;
            }
            base.UnloadContent();
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update( GameTime gameTime )
        {
            if( FadeType == FadeType.FadeIn )
            {
                if( fadelevel > 0 )
                {
                    IsFade = true;
                    // Example: from level 1000 with 16 ms frames, the level reaches 0 after 63
                    // updates, and IsFade turns false on the update after that.
                    fadelevel -= gameTime.ElapsedGameTime.Milliseconds;
                    if( fadelevel < 0 )
                    {
                        fadelevel = 0;
                    }
                }
                else
                {
                    this.IsFade = false;
                }
            }
            else if( FadeType == FadeType.FadeOut )
            {
                if( fadelevel < fadeTime )
                {
                    IsFade = true;
                    // Clamps at fadeTime; if FadeTime is lowered below the current level the fade
                    // just stops, and the alpha stays at 255.
                    fadelevel += gameTime.ElapsedGameTime.Milliseconds;
                    if( fadelevel > fadeTime )
                    {
                        fadelevel = fadeTime;
                    }
                }
                else
                {
                    IsFade = false;
                }
            }

            //ベースの更新処理
            base.Update( gameTime );
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw( GameTime gameTime )
        {
            GraphicsDevice graphics = Game.GraphicsDevice;
            int alpha = GetAlphaTex();
            // SaveStateMode.SaveState makes End restore the render states that SpriteBatch
            // changed, so this overlay does not disturb later 3D drawing.
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Texture, SaveStateMode.SaveState );
            // A white tint keeps the texture's own color and adds only the computed alpha; the
            // rectangle covers the whole viewport.
            spriteBatch.Draw( blackMatImage, new Rectangle( 0, 0, graphics.Viewport.Width, graphics.Viewport.Height ), new Color( (byte)255, (byte)255, (byte)255, (byte)alpha ) );
            spriteBatch.End();

            //ベースの描画処理
            base.Draw( gameTime );
        }

        /// <summary>
        /// アルファ値を算出
        /// </summary>
        /// <returns></returns>
        private int GetAlphaTex()
        {
            // Linear level to alpha: with fadeTime 1000, a level of 500 gives 127; a level above
            // fadeTime gives 255. A fadeTime of zero divides by zero.
            return (int)MathHelper.Clamp( 255f / fadeTime * fadelevel, 0f, 255f );
        }


    }
}
