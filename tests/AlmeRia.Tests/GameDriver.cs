using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Hound.Scene;

namespace AlmeRia.Tests
{
    /// <summary>
    /// Runs GameMain as Program.Main does, one frame per Tick, with the pad stand-in reading
    /// keys the test presses and the screen lines captured.
    /// </summary>
    internal sealed class GameDriver : IDisposable
    {
        /// <summary>Keys for the pad stand-in: the queued key, else '.' (a frame with no key).</summary>
        private sealed class KeyScript : TextReader
        {
            public readonly Queue<char> Keys = new Queue<char>();
            public override int Peek() { lock (Keys) { return Keys.Count > 0 ? Keys.Peek() : '.'; } }
            public override int Read() { lock (Keys) { return Keys.Count > 0 ? Keys.Dequeue() : '.'; } }
        }

        private readonly KeyScript m_Keys = new KeyScript();
        private readonly StringWriter m_Output = new StringWriter();
        private readonly TextReader m_OldIn = Console.In;
        private readonly TextWriter m_OldOut = Console.Out;

        public GameMain Game { get; private set; }
        public SceneManager Scenes { get; private set; }

        public GameDriver(params string[] args)
        {
            Console.SetIn(m_Keys);
            Console.SetOut(TextWriter.Synchronized(m_Output));
            Game = new GameMain(args);
            Game.Tick();
            Scenes = Game.Components.OfType<SceneManager>().Single();
        }

        /// <summary>What the stand-ins wrote: screen lines, audio, message boxes.</summary>
        public string Output { get { return m_Output.ToString(); } }

        /// <summary>Presses a key for one frame.</summary>
        public void Press(char key)
        {
            lock (m_Keys.Keys) { m_Keys.Keys.Enqueue(key); }
            Game.Tick();
        }

        /// <summary>Queues keys for the pad's next frame, e.g. "(ew)" for keys held together, and runs it.</summary>
        public void Press(string keys)
        {
            lock (m_Keys.Keys) { foreach (char key in keys) { m_Keys.Keys.Enqueue(key); } }
            Game.Tick();
        }

        /// <summary>Runs frames until done holds; scene loads run on their own thread, so the bound is time.</summary>
        public void TickUntil(Func<bool> done, string what, int seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    throw new TimeoutException("never reached: " + what);
                }
                Game.Tick();
                Thread.Sleep(1);
            }
        }

        /// <summary>Runs frames until the active scene is a T and its load has finished.</summary>
        public T WaitScene<T>() where T : Hound.Scene.Scene
        {
            TickUntil(() => Scenes.ActiveScene is T && !Scenes.IsLoadingScene, typeof(T).Name);
            return (T)Scenes.ActiveScene;
        }

        public void Ticks(int frames)
        {
            for (int i = 0; i < frames; i++) { Game.Tick(); }
        }

        public void Dispose()
        {
            Game.Dispose();
            Console.SetIn(m_OldIn);
            Console.SetOut(m_OldOut);
        }
    }
}
