/*
 * Runs a started game through the services that its scenes leave unused: a save and load round
 * trip through StorageManager, the sign-in check's answer reaching PlayerManager, a host and a
 * client NetworkManager exchanging a packet and stepping through session states, the avatar
 * animation, and vibration pulses. Most tests first pass the title with SignIn, which presses
 * Start and marks player one as needing a signed-in profile. The save test changes the
 * process-wide trial mode and XDG_DATA_HOME and restores both in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AlmeRia.Scene.Title;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using Hound.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace AlmeRia.Tests
{
    /// <summary>
    /// The parts the running game holds but never reaches (storage, message boxes, network, avatar,
    /// vibration), called on a started GameMain through the stand-ins' services.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>Player one enters on the title with Start, then needs a signed-in profile.</summary>
        private static PlayerManager SignIn(GameDriver game)
        {
            // Start is pressed only after the press-start logo has reached the output, so the
            // press lands on that step of the title.
            game.WaitScene<TitleScene>();
            game.TickUntil(() => game.Output.Contains("Image/Title/rogo_pessstart"), "press start");
            game.Press('S');
            PlayerManager players = (PlayerManager)game.Game.Services.GetService(typeof(PlayerManager));
            // This flag makes the game ask for a profile; the sign-in test expects the message box
            // answer to clear it again.
            players.PlayerInfo[0].NeedGamerTag = true;
            return players;
        }

        [Fact]
        public void SaveAndLoadRoundTripWhenPaidOnly()
        {
            // The trial flag and XDG_DATA_HOME are kept so that the finally block can put them
            // back; the save goes under a fresh random temp folder, so no earlier file is read.
            bool trial = Guide.SimulateTrialMode;
            string datahome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                using (GameDriver game = new GameDriver())
                {
                    SignIn(game);
                    StorageManager storage = (StorageManager)game.Game.Services.GetService(typeof(StorageManager));
                    FadeComponent fade = game.Game.Components.OfType<FadeComponent>().Single();
                    // The save is expected at this path below the temp folder; the test reads its
                    // root element and later overwrites it.
                    string file = Path.Combine(folder, "SavedGames", "MyGameProject", "MyGameSave.sav");
                    // GameMain fades in when its save or load thread is done.
                    Action<Action, string> run = (call, what) =>
                    {
                        // The fade is forced to Fixed first so that the wait below only ends when
                        // the game itself switches to FadeIn after the save or load thread, not on
                        // a fade left from before.
                        fade.FadeType = FadeType.Fixed;
                        call();
                        game.TickUntil(() => fade.FadeType == FadeType.FadeIn, what);
                    };

                    // Paid: the device selector's answer lets GameMain load by itself; no file gives the defaults.
                    Save.SaveData first = storage.SaveData;
                    // Leaving trial mode starts the load, and with no file the defaults come back:
                    // a new SaveData whose first three stages are open, the fourth closed, and
                    // rank 4 named "---".
                    run(() => Guide.SimulateTrialMode = false, "load on sign-in");
                    Save.SaveData data = storage.SaveData;
                    Assert.NotSame(first, data);
                    Assert.Equal(new[] { true, true, true, false }, data.OpenStage.Take(4));
                    Assert.Equal("---", data.RankData[4].GamerName);

                    // Three values are changed so that the round trip can be checked field by
                    // field; the load must return a new object carrying them.
                    data.OpenStage[4] = true;
                    data.RankData[4].Score = 1234;
                    data.RankData[4].GamerName = "TD";
                    run(game.Game.SaveData, "save");
                    // The file must be XML whose root element is SaveData.
                    Assert.Equal("SaveData", XDocument.Load(file).Root.Name.LocalName);
                    run(game.Game.LoadData, "load");
                    Assert.NotSame(data, storage.SaveData);
                    Assert.True(storage.SaveData.OpenStage[4]);
                    Assert.Equal(1234, storage.SaveData.RankData[4].Score);
                    Assert.Equal("TD", storage.SaveData.RankData[4].GamerName);

                    // Unpaid: the save is refused, so the file keeps the paid score.
                    Guide.SimulateTrialMode = true;
                    // In trial mode the save is refused, so 5678 stays in memory only; the load
                    // after leaving trial mode reads 1234 back, which shows the file was not
                    // touched.
                    storage.SaveData.RankData[4].Score = 5678;
                    game.Game.SaveData();
                    run(() => { Guide.SimulateTrialMode = false; game.Game.LoadData(); }, "load after the refused save");
                    Assert.Equal(1234, storage.SaveData.RankData[4].Score);

                    // A file that is not a SaveData gives the defaults.
                    File.WriteAllText(file, "<Foreign />");
                    // The foreign root loads as defaults: score 0 and stage 4 closed.
                    run(game.Game.LoadData, "load of a foreign file");
                    Assert.Equal(0, storage.SaveData.RankData[4].Score);
                    Assert.False(storage.SaveData.OpenStage[4]);
                }
            }
            finally
            {
                // These always run, even when an assert fails, so later tests see the original
                // trial mode and data folder.
                Guide.SimulateTrialMode = trial;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", datahome);
                if (Directory.Exists(folder)) { Directory.Delete(folder, true); }
            }
        }

        [Fact]
        public void SignInCheckAnswerReachesPlayerManager()
        {
            using (GameDriver game = new GameDriver())
            {
                // Slot 1 gets a new PlayerInfo for pad Two that needs a profile; its flag clearing
                // shows the answer came back to PlayerManager.
                PlayerManager players = SignIn(game);
                // Player Two entered on a pad that is now unplugged (the stand-in's pad Two is).
                players.PlayerInfo[1] = new PlayerInfo(PlayerIndex.Two);
                players.PlayerInfo[1].NeedGamerTag = true;
                game.TickUntil(() => !players.PlayerInfo[1].NeedGamerTag, "the answer reaching the callback");

                LocalizedTextDictionary texts = game.Game.Content.Load<LocalizedTextDictionary>("Font/MsgBoxTextlist");
                // The output shows the check for slot 2 (numbered from one). The expected message
                // box line is built from the same localized dictionary the game loads, so it
                // matches whichever language the texts resolve to.
                Assert.Contains("sign-in: 2", game.Output);
                Assert.Contains("message box: " + texts["title_warning"] + ": " + texts["text_savescore"]
                    + " [" + texts["btn_yes"] + "] [" + texts["btn_no"] + "]", game.Output);
                // The first button (the focused one) drops the profile need of every player.
                Assert.False(players.PlayerInfo[0].NeedGamerTag);

                // The fourth slot is checked too.
                players.PlayerInfo[3] = new PlayerInfo(PlayerIndex.Two);
                // Slot 3 is filled the same way; "sign-in: 4" shows the check goes on to the
                // fourth slot.
                players.PlayerInfo[3].NeedGamerTag = true;
                game.TickUntil(() => game.Output.Contains("sign-in: 4"), "the fourth slot's sign-in");
            }
        }

        private static NetworkManager AddNetwork(GameDriver game)
        {
            SignIn(game);
            // The NetworkManager is added as a game component so that its Update runs on each
            // tick.
            NetworkManager network = new NetworkManager(game.Game);
            game.Game.Components.Add(network);
            return network;
        }

        [Fact]
        public void NetworkHostAndClientExchangeAPacket()
        {
            using (GameDriver hostgame = new GameDriver())
            {
                NetworkManager host = AddNetwork(hostgame);
                // The server has to exist before the client searches; Single fails the test unless
                // exactly one session is found.
                host.StartServer();
                using (GameDriver clientgame = new GameDriver())
                {
                    NetworkManager client = AddNetwork(clientgame);
                    client.StartClient(client.FindServer().Single());
                    Assert.Equal(ConnectType.Server, host.ConnectType);
                    Assert.Equal(ConnectType.Client, client.ConnectType);
                    Assert.Equal(NetworkStateType.Lobby, client.State);

                    // The host's Update sends its packet writer every sixth frame.
                    host.PacketWriter.Write("hello");
                    hostgame.Ticks(5);
                    Assert.False(client.LocalGamers[0].IsDataAvailable);
                    hostgame.Ticks(1);
                    PacketReader reader = new PacketReader();
                    NetworkGamer sender;
                    // The client's first local gamer receives the data, and the sender must be the
                    // client's only remote gamer, the host.
                    client.LocalGamers[0].ReceiveData(reader, out sender);
                    Assert.Equal("hello", reader.ReadString());
                    Assert.Same(client.RemoteGamers.Single(), sender);

                    // Ready, start and end of a game.
                    host.SetReady();
                    client.SetReady();
                    host.StartGame();
                    client.StartGame();
                    Assert.Equal(NetworkStateType.PlayGame, client.State);
                    Assert.Equal(NetworkSessionState.Playing, client.NetworkSession.SessionState);
                    host.EndGame();
                    Assert.Equal(NetworkStateType.Cleanup, host.State);
                    Assert.Equal(NetworkSessionState.Lobby, client.NetworkSession.SessionState);

                    // No invite was accepted: joining one fails into the error state.
                    client.ConnectInvite();
                    Assert.Equal(NetworkStateType.Error, client.State);
                    Assert.Null(client.NetworkSession);
                    Assert.False(string.IsNullOrEmpty(client.LastErrorMessage));
                }
            }
        }

        [Fact]
        public void AvatarAnimationAdvancesWithTheGame()
        {
            using (GameDriver game = new GameDriver())
            {
                game.WaitScene<TitleScene>();
                AvatarComponent avatar = new AvatarComponent(game.Game);
                game.Game.Components.Add(avatar);
                // 30 ticks at 1/60 s each give 30 × 1/60 = 0.5 s of animation, checked to three
                // places.
                game.Ticks(30);
                Assert.Equal(0.5, avatar.Animation.CurrentPosition.TotalSeconds, 3);
            }
        }

        [Fact]
        public void VibrationPulseEndsAfterItsTime()
        {
            using (GameDriver game = new GameDriver())
            {
                game.WaitScene<TitleScene>();
                VibrationComponent vibration = new VibrationComponent(game.Game, PlayerIndex.One);
                game.Game.Components.Add(vibration);
                // Left runs at 0.5 for 100 ms and right at 1.0 for 50 ms, so right stops first.
                vibration.Set(MotorType.Left, 0.5f, 100);
                vibration.Set(MotorType.Right, 1.0f, 50);
                // Only output written after this mark is searched, so nothing earlier can match.
                int start = game.Output.Length;
                game.TickUntil(() => game.Output.IndexOf("vibration: One 0 0", start) >= 0, "the pulse ending");

                string[] lines = game.Output.Substring(start).Split('\n')
                    .Select(line => line.Trim()).Where(line => line.StartsWith("vibration:")).ToArray();
                // Exactly three vibration lines are expected: both motors on, then right off after
                // its 50 ms, then both off after left's 100 ms.
                Assert.Equal(new[] { "vibration: One 0.5 1", "vibration: One 0.5 0", "vibration: One 0 0" }, lines);
            }
        }
    }
}
