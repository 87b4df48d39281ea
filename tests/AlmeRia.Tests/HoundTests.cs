using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AlmeRia.Scene.Title;
using AlmeRia.Utility;
using AlmeRia.Utility.Manager;
using Hound.Audio;
using Hound.Debug;
using Hound.Graphics.Sprite;
using Hound.Input;
using Hound.Scene;
using Hound.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AlmeRia.Tests
{
    /// <summary>Hound's scenes, audio, pad triggers, texts, UI and sprite layers, inside the running game.</summary>
    public class HoundTests
    {
        /// <summary>Notes whether its Initialize and Dispose ran on the test's thread or the loader's.</summary>
        private sealed class ProbeScene : Hound.Scene.Scene
        {
            public readonly List<string> Log = new List<string>();
            /// <summary>
            /// Set when the probe is constructed, which happens on the test's thread, so "on main"
            /// means the thread that built the probe.
            /// </summary>
            private readonly int m_MainThread = Thread.CurrentThread.ManagedThreadId;
            public ProbeScene(SceneManager manager) : base(manager) { }
            private void Note(string what)
            {
                Log.Add(what + (Thread.CurrentThread.ManagedThreadId == m_MainThread ? " on main" : " on loader"));
            }
            protected override void Initialize() { Note("init"); }
            protected override void Dispose() { Note("exit"); }
            protected override void Update(GameTime gametime) { }
            protected override void Draw(GameTime gametime) { }
        }

        private sealed class ProbeAdapter : UISceneAdapter
        {
            public readonly List<string> Messages = new List<string>();
            public override void Reset() { }
            public override void SendMessage(object sender, object param, ref UIEventArg arg)
            {
                // Logs the event type, plus " X" while X is held, e.g. "OnInput X" on the press
                // frame and "OnInput" on the release frame.
                Messages.Add(arg.Type + (arg.padstate.IsPress(Buttons.X) ? " X" : ""));
            }
            /// <summary>Added to the UIManager when this adapter updates.</summary>
            public ProbeAdapter Next;
            /// <summary>
            /// Each update queues Next, if set, through UIManager. Setting IsInit lets a test tell
            /// whether this adapter's Update has run at all.
            /// </summary>
            public override void Update(GameTime gametime)
            {
                if (Next != null) { UIManager.AddTask(Next); }
                IsInit = true;
            }
            public override void Draw(GameTime gametime, SpriteBatch sprite) { }
        }

        private sealed class TextureNode : Node
        {
            private readonly Texture2D m_Texture;
            public TextureNode(Texture2D texture) { m_Texture = texture; }
            protected override void Update(GameTime gametime) { }
            protected override void Draw(SpriteBatch spritebatch, GameTime gametime)
            {
                spritebatch.Draw(m_Texture, new Rectangle(0, 0, 64, 64), Color.White);
            }
        }

        private static string LastFrame(GameDriver game)
        {
            // Keeps only the newest screen line, so checks see the current frame and not earlier
            // ones. Returns "" before any frame is drawn, so Contains checks on it don't throw.
            return game.Output.Split('\n').LastOrDefault(line => line.StartsWith("frame ")) ?? "";
        }

        [Fact]
        public void SceneChangeExitsAndInitializesOnTheLoadThreadThenSwaps()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                game.WaitScene<RootMenu>();
                ProbeScene probe = new ProbeScene(game.Scenes);
                game.Scenes.ChangeScene(probe);
                // ChangeScene only schedules the change; Initialize has not run yet when it
                // returns.
                Assert.Empty(probe.Log);
                game.TickUntil(() => game.Scenes.ActiveScene == probe, "probe active");
                // Initialize ran on a thread other than the one that built the probe, so scene
                // loads happen off the test's thread.
                Assert.Equal(new[] { "init on loader" }, probe.Log);
                game.WaitScene<ProbeScene>();

                game.Scenes.ChangeScene(new TitleScene(game.Scenes));
                // The outgoing scene stays active while the next one loads.
                Assert.Same(probe, game.Scenes.ActiveScene);
                Assert.DoesNotContain("audio: play 02_12GameMarchNoid1", game.Output);
                game.TickUntil(() => game.Scenes.ActiveScene is TitleScene, "title active");
                // the title's Initialize (which starts its music) ran before it became the active scene
                Assert.Contains("audio: play 02_12GameMarchNoid1", game.Output);
                // The outgoing scene's Dispose also ran on the loader thread, and only once.
                Assert.Equal(new[] { "init on loader", "exit on loader" }, probe.Log);
            }
        }

        [Fact]
        public void SceneUpdatesAndDrawsItsComponentsOnlyWhileEnabledAndVisible()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                DebugMenu menu = game.WaitScene<RootMenu>().Components.OfType<DebugMenu>().Single();
                // Waits for the menu's first drawn frame so the later frame checks have a
                // baseline.
                game.TickUntil(() => LastFrame(game).Contains("\"Press Start\""), "menu drawn");

                menu.Enabled = false;
                // While the menu is disabled, the 'S' press and the frame after it leave it with
                // its single entry.
                game.Press('S');
                game.Ticks(1);
                Assert.Single(menu.Entries);
                menu.Enabled = true;
                game.Press('S');
                // Once the menu is enabled again, one press opens the seven-entry scene list,
                // including "Title".
                Assert.Equal(7, menu.Entries.Count);

                game.Ticks(1);
                Assert.Contains("\"Title\"", LastFrame(game));
                menu.Visible = false;
                game.Ticks(1);
                // Hiding the menu removes its text from the next frame, even though it still
                // updates.
                Assert.DoesNotContain("\"Title\"", LastFrame(game));
            }
        }

        [Fact]
        public void PadTriggerReportsPressAndTiltOnlyOnTheFrameTheyBegin()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                PadTrigger pad = new PadTrigger(game.Game, PlayerIndex.One);
                game.Game.Components.Add(pad);
                // One empty frame gives the trigger a previous state to compare against before the
                // first press.
                game.Ticks(1);
                game.Press('X');
                Assert.True(pad.IsPress(Buttons.X) && pad.IsChange);
                // A second consecutive 'X' is a held button: neither a new press nor a change.
                game.Press('X');
                Assert.False(pad.IsPress(Buttons.X) || pad.IsChange);
                game.Ticks(1);
                // The release frame counts as a change but not as a press.
                Assert.True(pad.IsChange && !pad.IsPress(Buttons.X));

                game.Press('w');
                Assert.True(pad.IsLeftStickUp() && !pad.IsLeftStickDown());
                // Holding the stick up for a second frame no longer reports a tilt; only a new
                // direction does, as 's' shows.
                game.Press('w');
                Assert.False(pad.IsLeftStickUp());
                game.Press('s');
                Assert.True(pad.IsLeftStickDown());
            }
        }

        [Fact]
        public void AudioManagerTracksPlayedCuesUntilStopped()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                const string cue = "03_10GameMarchNoid3";
                AudioManager audio = game.Game.Components.OfType<AudioManager>().Single();
                Assert.False(audio.IsPlaying(cue));
                AudioUtil.PlaySmart(AUDIOLABEL.BGM_RESULT);
                // The second PlaySmart while the cue plays does not start it again: the expected
                // log below has one "play" for both calls.
                AudioUtil.PlaySmart(AUDIOLABEL.BGM_RESULT);
                Assert.True(audio.IsPlaying(cue));
                AudioUtil.PlayRestart(AUDIOLABEL.BGM_RESULT);
                AudioUtil.Stop(AUDIOLABEL.BGM_RESULT);
                Assert.False(audio.IsPlaying(cue));
                // Expected order: one play from PlaySmart, stop then play from PlayRestart, and
                // stop from Stop. The filter trims '\r' from line ends, and the second word of
                // each line is the verb.
                Assert.Equal(new[] { "play", "stop", "play", "stop" },
                    game.Output.Split('\n').Where(l => l.StartsWith("audio: ") && l.TrimEnd('\r').EndsWith(" " + cue))
                        .Select(l => l.Split(' ')[1]));

                AudioUtil.PlayAudio(AUDIOLABEL.SE_BUTTON_A);
                Assert.Contains("audio: play 03_13SE_Abutton1", game.Output);
                // The sound effect is printed as played but is not reported as playing afterwards.
                Assert.False(audio.IsPlaying("03_13SE_Abutton1"));
            }
        }

        [Fact]
        public void MessageBoxShowsTheTextsLoadedForIt()
        {
            // (the sign-in check's text is seen through the game in ServiceTests)
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                MessageBox.SignOut(PlayerIndex.One, null);
                MessageBox.StorageCheck(PlayerIndex.One, null);
                // One frame is enough for both queued boxes to be shown with their loaded texts.
                game.Ticks(1);
                Assert.Contains("message box: Error: Please sign in with a gamer profile to continue. [Yes]", game.Output);
                Assert.Contains("message box: Warning: No storage device is selected, so your score will not be saved. Continue? [Yes] [No]", game.Output);
            }
        }

        [Fact]
        public void UIManagerSendsPadChangesToAnAddedAdapter()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                UIManager ui = new UIManager(game.Game);
                game.Game.Components.Add(ui);
                ProbeAdapter adapter = new ProbeAdapter();
                ui.AddTask(adapter);
                game.Ticks(1);
                // Drops whatever the adapter received while it was being added, so only the press
                // below is counted.
                adapter.Messages.Clear();

                game.Press('X');
                game.Ticks(2);
                // Press frame and release frame: two messages, with X seen only on the first.
                Assert.Equal(new[] { "OnInput X", "OnInput" }, adapter.Messages);

                // An adapter added in the first pass into a slot freed before it gets its update in
                // the pass for new adapters, and there adds one more.
                ProbeAdapter later = new ProbeAdapter();
                ui.AddTask(later);
                game.Ticks(1);
                // Disabling the first adapter frees its slot for the adapters queued during the
                // next frames.
                adapter.IsEnable = false;
                ProbeAdapter third = new ProbeAdapter();
                later.Next = new ProbeAdapter { Next = third };
                game.Ticks(2);
                // third only becomes initialized if its own Update ran. That shows a chain of two
                // adapters, each queued while the UI manager was updating, was added and updated
                // within two frames.
                Assert.True(third.IsEnable && third.IsInit);
            }
        }

        [Fact]
        public void SpriteManagerDrawsLayersByPriorityThroughTheirPostEffect()
        {
            using (GameDriver game = new GameDriver("rootmenu"))
            {
                SpriteManager sprites = new SpriteManager(game.Game);
                game.Game.Components.Add(sprites);
                Layer ghost = new Layer();
                ghost.Sprite = new TextureNode(game.Game.Content.Load<Texture2D>("Image/Help/01_KeyConfig_E"));
                ghost.PostEffect += delegate(SpriteBatch spritebatch, Texture2D texture, GameTime gametime)
                {
                    spritebatch.Draw(texture, new Rectangle(0, 0, 1280, 720), Color.White);
                    spritebatch.Draw(texture, new Rectangle(4, 4, 1280, 720), Color.White);
                };
                Layer back = new Layer();
                // A lower priority than the default puts this layer's texture first in the frame.
                back.Priority = -1;
                back.Sprite = new TextureNode(game.Game.Content.Load<Texture2D>("Image/Help/02_Screen_E"));
                sprites.AddLayer(ghost);
                sprites.AddLayer(back);

                game.Ticks(1);
                // Adding the layer points its sprite back at that layer.
                Assert.Same(ghost, ghost.Sprite.Layer);
                // Expected order: back's texture, then ghost's texture once for each of the two
                // Draw calls in its post effect.
                Assert.Contains(" Image/Help/02_Screen_E Image/Help/01_KeyConfig_E Image/Help/01_KeyConfig_E", LastFrame(game));
                back.IsVisible = false;
                game.Ticks(1);
                // A hidden layer is left out of the frame entirely.
                Assert.DoesNotContain("02_Screen_E", LastFrame(game));
            }
        }
    }
}
