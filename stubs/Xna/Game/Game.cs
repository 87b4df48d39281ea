// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Game: the game loop. Run makes the GraphicsDevice,
// initializes the game and runs frames at a fixed 1/60 s step, paced in real time, until Exit; Tick runs one
// frame without waiting. A frame reads the pad, updates, draws, then writes the screen line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        /// <summary>XNA's default TargetElapsedTime: 1/60 s.</summary>
        private static readonly TimeSpan s_Step = TimeSpan.FromTicks(166667);

        private readonly GameServiceContainer m_Services = new GameServiceContainer();
        private readonly GameComponentCollection m_Components = new GameComponentCollection();
        private readonly List<IGameComponent> m_NotYetInitialized = new List<IGameComponent>();
        private readonly GameTime m_GameTime = new GameTime();
        private ContentManager m_Content;
        private bool m_Started;
        private bool m_InRun;
        private volatile bool m_ExitRequested;
        private int m_FrameNumber;

        public Game()
        {
            m_Content = new ContentManager(m_Services);
            m_Components.ComponentAdded += GameComponentAdded;
            m_Components.ComponentRemoved += GameComponentRemoved;
        }

        public GameComponentCollection Components { get { return m_Components; } }

        public GameServiceContainer Services { get { return m_Services; } }

        public ContentManager Content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = m_Services.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return service != null ? service.GraphicsDevice : null;
            }
        }

        /// <summary>
        /// Starts the game, then runs one frame after another, each 1/60 s after the last, until Exit.
        /// </summary>
        public void Run()
        {
            EnsureStarted();
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (!m_ExitRequested)
            {
                RunFrame();
                frames++;
                TimeSpan due = TimeSpan.FromTicks(s_Step.Ticks * frames);
                TimeSpan wait = due - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                else if (wait < TimeSpan.FromSeconds(-0.5))
                {
                    // Far behind (a long load or a pause): pace from now instead of hurrying.
                    clock.Restart();
                    frames = 0;
                }
            }
        }

        /// <summary>
        /// Runs one frame without waiting, starting the game first if it has not been started.
        /// </summary>
        public void Tick()
        {
            EnsureStarted();
            RunFrame();
        }

        /// <summary>
        /// Makes Run return after the current frame.
        /// </summary>
        public void Exit()
        {
            m_ExitRequested = true;
        }

        protected virtual void Initialize()
        {
            while (m_NotYetInitialized.Count != 0)
            {
                IGameComponent component = m_NotYetInitialized[0];
                m_NotYetInitialized.RemoveAt(0);
                component.Initialize();
            }
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Updates the enabled components in UpdateOrder (equal orders: order of adding).
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            List<IUpdateable> updateables = m_Components.OfType<IUpdateable>().OrderBy(u => u.UpdateOrder).ToList();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                {
                    updateable.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws the visible components in DrawOrder (equal orders: order of adding).
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> drawables = m_Components.OfType<IDrawable>().OrderBy(d => d.DrawOrder).ToList();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                {
                    drawable.Draw(gameTime);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                IGameComponent[] components = m_Components.ToArray();
                foreach (IGameComponent component in components)
                {
                    IDisposable disposable = component as IDisposable;
                    if (disposable != null) { disposable.Dispose(); }
                }
                if (m_Started)
                {
                    UnloadContent();
                }
                m_Content.Unload();
                GraphicsDeviceManager manager = m_Services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager;
                if (manager != null) { manager.Dispose(); }
            }
        }

        /// <summary>
        /// What Run does before its loop: the device, then Initialize (components, then LoadContent).
        /// </summary>
        private void EnsureStarted()
        {
            if (m_Started) { return; }
            m_Started = true;
            GraphicsDeviceManager manager = m_Services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager;
            if (manager != null) { manager.CreateDevice(); }
            Initialize();
            m_InRun = true;
        }

        private void RunFrame()
        {
            m_FrameNumber++;
            m_GameTime.Advance(s_Step);
            GamePad.BeginFrame();
            Update(m_GameTime);
            GraphicsDevice device = GraphicsDevice;
            if (device != null) { device.BeginFrame(); }
            Draw(m_GameTime);
            if (device != null) { device.Present(m_FrameNumber); }
        }

        private void GameComponentAdded(object sender, GameComponentCollectionEventArgs e)
        {
            // Before the game has initialized, Initialize takes them in turn; after, they start at once.
            if (m_InRun)
            {
                e.GameComponent.Initialize();
            }
            else
            {
                m_NotYetInitialized.Add(e.GameComponent);
            }
        }

        private void GameComponentRemoved(object sender, GameComponentCollectionEventArgs e)
        {
            m_NotYetInitialized.Remove(e.GameComponent);
        }
    }
}
