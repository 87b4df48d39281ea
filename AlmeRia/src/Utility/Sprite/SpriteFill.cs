/*
 * Draws one texture through a SpriteBatch into a destination rectangle, using the colour,
 * rotation, origin, effects and layer depth inherited from SpriteBase. The constructor and
 * ResetResource both set the texture, clear both rectangles and then make the source the whole
 * texture. DestRect stays empty until a caller sets it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace AlmeRia.Utility.Sprite
{
    /// <summary>
    /// 画面全体に指定したテクスチャを描画するスプライト
    /// </summary>
    class SpriteFill : SpriteBase
    {
        /// <summary>
        /// ソースの矩形
        /// </summary>
        public Rectangle SrcRect { get; set; }
        /// <summary>
        /// デスティネーションの矩形
        /// </summary>
        public Rectangle DestRect { get; set; }

        //Texture2D
        private Texture2D m_Texture;       
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tex"></param>
        public SpriteFill(Texture2D tex)
        {
            ResetResource(tex);
        }
        
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~SpriteFill()
        {
            m_Texture = null;
        }

        /// <summary>
        /// リソースの再取得
        /// </summary>
        /// <param name="res"></param>
        public void ResetResource(Texture2D res)
        {
            m_Texture = res;
            // Both rectangles are cleared before SetTexSrc, so a null texture leaves them both
            // empty.
            SrcRect = default(Rectangle);
            DestRect = default(Rectangle);
            //ソース確保
            SetTexSrc();
        }
      
        private void SetTexSrc()
        {
            if (m_Texture != null)
            {
                SrcRect = new Rectangle(0, 0, m_Texture.Width, m_Texture.Height);
            }
        }

        //描画
        public override void Draw(SpriteBatch batch)
        { 
            // A null texture skips drawing. An empty DestRect draws nothing visible.
            if(m_Texture != null)
            {
                //引数の到達側のスプライトバッチに対してスプライト描画
                batch.Draw(m_Texture, DestRect, SrcRect, Color,
                    Rotation, Origin, Effects, LayerDepth);
            }
        }
    }
}
