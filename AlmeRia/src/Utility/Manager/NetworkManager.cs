/*
 * A game component that registers itself as a service and wraps one XNA NetworkSession for two
 * players, with one local player, along with a coarse state value and the last error message. A
 * session comes from StartServer or StartInviteServer (create), ConnectInvite (join an accepted
 * invite), or FindServer followed by StartClient. Each of these first calls Reset, which disposes
 * any current session. Callers write outgoing data into the shared PacketWriter, and Update sends
 * it every PacketSendInterval frames, refreshes voice permissions and pumps the session. Ready
 * flags go through SetReady and IsReady to StartGame, and EndGame moves the state on to Cleanup.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace AlmeRia.Utility.Manager
{
    /// <summary>
    /// PCギア混合型の接続をサポートするガワクラス
    /// GamerServiceコンポーネントを忘れずインポート
    /// </summary>
    public class NetworkManager : Microsoft.Xna.Framework.GameComponent
    {
        //最大接続数
        const int maxGamers = 2;
        //ローカル参加数
        const int maxLocalGamers = 1;

        //通信セッション
        NetworkSession networkSession;

        //現在の通信状態
        NetworkStateType state;

        //コネクションタイプ取得
        public ConnectType ConnectType
        {
            // Returns Invalid when there is no session, Server when this machine hosts it, and
            // Client for any peer that joined.
            get
            {
                if (networkSession == null)
                {
                    return ConnectType.Invalid;
                }
                if (networkSession.IsHost)
                {
                    return ConnectType.Server;
                }
                else
                {
                    return ConnectType.Client;
                }
            }
        }

        //通信セッション取得
        public NetworkSession NetworkSession
        {
            get
            {
                return networkSession;
            }
        }

        //全員が準備済みか
        public bool IsReady
        {
            get
            {
                bool tmp = false;
                // The session is dereferenced without a null check, so IsReady may only be read
                // while a session exists.
                if (networkSession.IsEveryoneReady)
                {
                    tmp = true;
                }
                return tmp;
            }
        }

        //全ユーザ取得
        public GamerCollection<NetworkGamer> AllGamer
        {
            get
            {
                // Returns null when no session exists, so callers must check the result before
                // iterating.
                if (networkSession != null)
                {
                    return networkSession.AllGamers;
                }
                return null;
            }
        }

        //ローカルユーザ取得
        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get
            {
                if (networkSession != null)
                {
                    return networkSession.LocalGamers;
                }
                return null;
            }
        }
     
        //リモートユーザ取得
        public GamerCollection<NetworkGamer> RemoteGamers
        {
            get
            {
                if (networkSession != null)
                {
                    return networkSession.RemoteGamers;
                }
                return null;
            }
        }

        //パケットに書き込むやつ
        public PacketWriter PacketWriter
        {
            get
            {
                return packetwriter;
            }
        }

        //パケットを送信するタイミング
        public int PacketSendInterval
        {
            get { return packetsendinterval; }
            // The interval counts Update calls, not time. A value of 0 or less makes every frame a
            // send frame, because the counter is always at least that large.
            set { packetsendinterval = value; }
        }

        //現在の通信状態取得
        public NetworkStateType State
        {
            get { return state; }
        }

        /// <summary>
        /// 最後に記録された直近のエラー
        /// </summary>
        public string LastErrorMessage { get; private set; }

        //パケットに書き込むやつ
        PacketWriter packetwriter = new PacketWriter();

        //パケットを送信するタイミング 6フレーム(約100ミリ秒)ごと
        int packetsendinterval = 6;

        //プレイヤーの管理
        PlayerManager playermanager;

        //コンストラクタ
        public NetworkManager(Game game)
            : base(game)
        {
            // Registering in the constructor lets other components fetch this manager from
            // Game.Services. AddService throws if a NetworkManager service is already registered.
            game.Services.AddService(typeof(NetworkManager), this);
        }

        //初期化
        public override void Initialize()
        {
            // PlayerManager is looked up here and not in the constructor, so it only has to be
            // registered before components are initialized.
            playermanager = Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;
            if (playermanager == null)
            {
                throw new InvalidOperationException("PlayerManagerが見つかりません");
            }
            base.Initialize();
        }

        //破棄
        protected override void Dispose(bool disposing)
        {
            // Reset disposes the live session, so disposing the component also ends the
            // connection.
            Reset();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Counts the frames since the last send. Reset and every send set it back to 0.
        /// </summary>
        int framesSinceLastSend;

        //更新
        public override void Update(GameTime gameTime)
        {
            if (networkSession != null)
            {
                //何フレームか数えてパケットを送るタイミングかどうか計算
                bool dosend = false;
                // Example with interval 6: the counter runs 1, 2 … 6, and on the sixth Update
                // dosend becomes true and the counter returns to 0, giving one send every six
                // frames.
                framesSinceLastSend++;
                if (framesSinceLastSend >= packetsendinterval)
                {
                    dosend = true;
                    framesSinceLastSend = 0;
                }

                //パケットを送るフレームの場合すべてのローカルゲーマーのパケットライターのデータを送信
                if (dosend == true)
                {
                    foreach (LocalNetworkGamer lGamer in networkSession.LocalGamers)
                    {
                        // Gamers are skipped when nothing has been written to the shared writer.
                        // InOrder keeps packets in send order but does not guarantee that they
                        // arrive.
                        if (packetwriter != null && packetwriter.Length > 0)
                        {
                            lGamer.SendData(packetwriter, SendDataOptions.InOrder);
                        }
                    }
                }

                //ゲーマーすべてのボイスを確認しできるかの確認
                foreach (LocalNetworkGamer lGamer in networkSession.LocalGamers)
                {
                    // This runs every frame, so a local gamer's voice to each remote gamer follows
                    // the current HasVoice value, and a headset change takes effect on the next
                    // frame.
                    foreach (NetworkGamer rGamer in networkSession.AllGamers)
                    {
                        if (rGamer.IsLocal == false)
                        {
                            lGamer.EnableSendVoice(rGamer, lGamer.HasVoice);
                        }
                    }
                }

                //ネットワークセッションを更新
                networkSession.Update();

                // The base update only runs while a session exists.
                base.Update(gameTime);
            }
        }

        //サーバーをどこでもひらくひと
        public void StartInviteServer()
        {
            StartServer(true);
        }

        //サーバーをひらくひと
        public void StartServer()
        {
            StartServer(false);
        }

        //実際のではさゲームの管理者側はたて接続者はつなぐ
        private void StartServer(bool Invite)
        {
            try
            {
                Reset();

                // With maxGamers 2, the host takes one slot. An invite server reserves the other
                // as private, leaving zero public slots, so StartClient, which needs a public
                // slot, cannot join it.
                int privateslot = 0;
                if (Invite)
                {
                    privateslot = 1;
                }

                List<SignedInGamer> gamer = new List<SignedInGamer>();
                // Only player one's signed-in gamer becomes the local gamer of the session.
                gamer.Add(playermanager.GetGamerTag(PlayerIndex.One));

                networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, gamer, maxGamers, privateslot, null);

                networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(GamerJoinedEventHandler);
                networkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(SessionEndedEventHandler);
                // Lobby is set only after creation and both hooks succeed. If Create throws,
                // networkSession stays null because Reset cleared it, and the catch records
                // GamerTagError for privilege failures or Error for anything else.
                state = NetworkStateType.Lobby;
            }
            catch (GamerPrivilegeException ex)
            {
                state = NetworkStateType.GamerTagError;
                LastErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                state = NetworkStateType.Error;
                LastErrorMessage = ex.Message;
            }

        }

        //ものさん用はこねくと
        public void ConnectInvite()
        {
            try
            {
                Reset();

                // Joins the session whose invite the player accepted, with at most one local
                // gamer.
                networkSession = NetworkSession.JoinInvited(maxLocalGamers);

                networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(GamerJoinedEventHandler);
                networkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(SessionEndedEventHandler);
                state = NetworkStateType.Lobby;
            }
            catch (GamerPrivilegeException ex)
            {
                state = NetworkStateType.GamerTagError;
                LastErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                state = NetworkStateType.Error;
                LastErrorMessage = ex.Message;
            }
        }

        //アクティブなサーバを対象に探すぅ
        public AvailableNetworkSessionCollection FindServer()
        {
            try
            {
                Reset();

                List<SignedInGamer> gamer = new List<SignedInGamer>();
                gamer.Add(playermanager.GetGamerTag(PlayerIndex.One));

                // Searching first calls Reset, so FindServer drops any current session before
                // listing player-match sessions. A null filter means no property filter.
                AvailableNetworkSessionCollection availsession = NetworkSession.Find(NetworkSessionType.PlayerMatch, gamer, null);

                return availsession;

            }
            catch (GamerPrivilegeException ex)
            {
                state = NetworkStateType.GamerTagError;
                LastErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                state = NetworkStateType.Error;
                LastErrorMessage = ex.Message;
            }

            // Reached only after a caught exception, with State and LastErrorMessage already set.
            return null;
        }

        //クライアントとしてアヴェイラブルネットワークセッションに参加
        public void StartClient(AvailableNetworkSession server)
        {
            // The null check sits outside the try, so a null server throws to the caller instead
            // of being recorded as Error.
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }

            try
            {
                Reset();

                // With no open public slot nothing is joined: the session stays null and State
                // stays Initial from Reset.
                if (server.OpenPublicGamerSlots > 0)
                {
                    networkSession = NetworkSession.Join(server);
                    networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(GamerJoinedEventHandler);
                    networkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(SessionEndedEventHandler);
                    state = NetworkStateType.Lobby;
                }
            }
            catch (GamerPrivilegeException ex)
            {
                state = NetworkStateType.GamerTagError;
                LastErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                state = NetworkStateType.Error;
                LastErrorMessage = ex.Message;
            }



        }

        //切断
        public void Disconnect()
        {
            try
            {
                // With no session this does nothing and leaves State unchanged. Reset then
                // overwrites State with Initial anyway, so Disconnect only shows up as a state
                // when called directly.
                if (networkSession != null)
                {
                    networkSession.Dispose();
                    networkSession = null;
                    state = NetworkStateType.Disconnect;
                }
            }
            catch (Exception ex)
            {
                state = NetworkStateType.Error;
                LastErrorMessage = ex.Message;
            }
        }

        //リセット
        public void Reset()
        {
            Disconnect();
            state = NetworkStateType.Initial;
            framesSinceLastSend = 0;
        }

        //準備完了
        public void SetReady()
        {
            // Acts only in the lobby, and marks index 0, the single local gamer. A session must
            // exist.
            if (networkSession.SessionState == NetworkSessionState.Lobby)
            {
                networkSession.LocalGamers[0].IsReady = true;
            }
        }

        //準備解除
        public void ResetReady()
        {
            if (networkSession.SessionState == NetworkSessionState.Lobby)
            {
                networkSession.ResetReady();
            }
        }

        //ゲームスタート
        public void StartGame()
        {
            // Every machine moves to PlayGame once all gamers are ready, but only the host
            // actually starts the game on the session.
            if (IsReady == true)
            {
                if (networkSession.IsHost)
                {
                    networkSession.StartGame();
                }

                state = NetworkStateType.PlayGame;
            }
        }

        //ゲームエンド
        public void EndGame()
        {
            // Acts only while playing. Otherwise both the session and State are left as they are.
            if (networkSession.SessionState == NetworkSessionState.Playing)
            {
                networkSession.EndGame();

                state = NetworkStateType.Cleanup;
            }
        }

        //ゲームに参加
        private void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
        {
            // When a gamer with voice joins, each local gamer other than the newcomer starts
            // sending voice to it.
            if (e.Gamer.HasVoice)
            {
                foreach (LocalNetworkGamer lGamer in networkSession.LocalGamers)
                {
                    if (lGamer != e.Gamer)
                    {
                        lGamer.EnableSendVoice(e.Gamer, true);
                    }
                }
            }
        }

        //ゲーム終了
        private void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e)
        {

        }
    }
}
