// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.SpriteBatch: draws no pixels. Each draw adds its
// item to the target bound at that moment (see GraphicsDevice): a texture's asset name, a render target
// texture's items, or the string in double quotes. Draws whose colour alpha is 0 add nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch : GraphicsResource
    {
        private bool m_InBeginEnd;

        public SpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        /// <summary>
        /// The blend, sort and state modes are ignored. Items are added at each Draw call in call
        /// order, whereas XNA sends deferred sprites at End and reorders them for BackToFront,
        /// FrontToBack and Texture.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (m_InBeginEnd)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            m_InBeginEnd = true;
        }

        public void End()
        {
            if (!m_InBeginEnd)
            {
                throw new InvalidOperationException("Begin must be called before End can be called.");
            }
            m_InBeginEnd = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            AddTexture(texture, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            AddTexture(texture, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            AddTexture(texture, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            AddString(spriteFont, text, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            AddString(spriteFont, text, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            AddString(spriteFont, text, color);
        }

        private void AddTexture(Texture2D texture, Color color)
        {
            if (texture == null) { throw new ArgumentNullException("texture"); }
            CheckBegun();
            // A fully transparent draw adds no item here, though XNA still submits the sprite.
            if (color.A == 0) { return; }
            if (texture.RenderTarget != null)
            {
                GraphicsDevice.AddItemsOf(texture.RenderTarget);
            }
            else if (!String.IsNullOrEmpty(texture.Name))
            {
                GraphicsDevice.AddItem(texture.Name);
            }
        }

        private void AddString(SpriteFont spriteFont, string text, Color color)
        {
            if (spriteFont == null) { throw new ArgumentNullException("spriteFont"); }
            if (text == null) { throw new ArgumentNullException("text"); }
            CheckBegun();
            if (color.A == 0) { return; }
            GraphicsDevice.AddItem("\"" + text + "\"");
        }

        private void CheckBegun()
        {
            if (!m_InBeginEnd)
            {
                throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");
            }
        }
    }
}
