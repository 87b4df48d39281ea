// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GameComponent: a component the game updates in
// UpdateOrder while Enabled.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        private readonly Game m_Game;
        private bool m_Enabled = true;
        private int m_UpdateOrder;

        public event EventHandler EnabledChanged;
        public event EventHandler UpdateOrderChanged;

        public GameComponent(Game game)
        {
            m_Game = game;
        }

        ~GameComponent()
        {
            Dispose(false);
        }

        public Game Game { get { return m_Game; } }

        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (EnabledChanged != null) { EnabledChanged(this, EventArgs.Empty); }
                }
            }
        }

        public int UpdateOrder
        {
            get { return m_UpdateOrder; }
            set
            {
                if (m_UpdateOrder != value)
                {
                    m_UpdateOrder = value;
                    if (UpdateOrderChanged != null) { UpdateOrderChanged(this, EventArgs.Empty); }
                }
            }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// As in XNA, a disposed component leaves its game's component list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_Game != null)
            {
                // Unlike XNA's GameComponent, which also raises its Disposed event when disposed,
                // this stub has no Disposed event at all.
                m_Game.Components.Remove(this);
            }
        }
    }
}
