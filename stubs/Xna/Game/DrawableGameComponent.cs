// Stand-in for XNA 3.1's Microsoft.Xna.Framework.DrawableGameComponent: a component drawn in DrawOrder while
// Visible; Initialize loads its content and Dispose unloads it.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class DrawableGameComponent : GameComponent, IDrawable
    {
        private bool m_Initialized;
        private bool m_Visible = true;
        private int m_DrawOrder;

        public event EventHandler VisibleChanged;
        public event EventHandler DrawOrderChanged;

        /// <summary>
        /// game may be null (Hound's UIManager(GraphicsDevice) does so); such a component loads no content.
        /// </summary>
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game != null ? Game.GraphicsDevice : null; }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible != value)
                {
                    m_Visible = value;
                    if (VisibleChanged != null) { VisibleChanged(this, EventArgs.Empty); }
                }
            }
        }

        public int DrawOrder
        {
            get { return m_DrawOrder; }
            set
            {
                if (m_DrawOrder != value)
                {
                    m_DrawOrder = value;
                    if (DrawOrderChanged != null) { DrawOrderChanged(this, EventArgs.Empty); }
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (!m_Initialized && Game != null)
            {
                // Content is loaded only here and only once; XNA also reloads it whenever the
                // graphics device is recreated, which this stub never does.
                LoadContent();
            }
            m_Initialized = true;
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnloadContent();
            }
            base.Dispose(disposing);
        }
    }
}
