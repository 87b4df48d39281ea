// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GraphicsDeviceManager: keeps the preferred back buffer
// settings and makes the (stand-in) GraphicsDevice from them when the game starts.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable
    {
        public static readonly int DefaultBackBufferWidth = 800;
        public static readonly int DefaultBackBufferHeight = 600;

        private readonly Game m_Game;
        private GraphicsDevice m_GraphicsDevice;
        private int m_PreferredBackBufferWidth = DefaultBackBufferWidth;
        private int m_PreferredBackBufferHeight = DefaultBackBufferHeight;
        private bool m_SynchronizeWithVerticalRetrace = true;

        public GraphicsDeviceManager(Game game)
        {
            if (game == null) { throw new ArgumentNullException("game"); }
            m_Game = game;
            // Only IGraphicsDeviceService is registered; XNA's constructor also registers the
            // manager as IGraphicsDeviceManager.
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public GraphicsDevice GraphicsDevice { get { return m_GraphicsDevice; } }

        public int PreferredBackBufferWidth
        {
            get { return m_PreferredBackBufferWidth; }
            set { m_PreferredBackBufferWidth = value; }
        }

        public int PreferredBackBufferHeight
        {
            get { return m_PreferredBackBufferHeight; }
            set { m_PreferredBackBufferHeight = value; }
        }

        public bool SynchronizeWithVerticalRetrace
        {
            get { return m_SynchronizeWithVerticalRetrace; }
            set { m_SynchronizeWithVerticalRetrace = value; }
        }

        /// <summary>
        /// Called by Game before Initialize.
        /// </summary>
        internal void CreateDevice()
        {
            if (m_GraphicsDevice == null)
            {
                // The device receives only the preferred size; SynchronizeWithVerticalRetrace is
                // kept but never passed on, whereas XNA applies it when creating the device.
                m_GraphicsDevice = new GraphicsDevice(m_PreferredBackBufferWidth, m_PreferredBackBufferHeight);
            }
        }

        public void Dispose()
        {
            if (m_GraphicsDevice != null)
            {
                m_GraphicsDevice.Dispose();
                m_GraphicsDevice = null;
            }
        }
    }
}
