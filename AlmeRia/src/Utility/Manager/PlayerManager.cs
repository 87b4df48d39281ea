/*
 * Tracks up to four player slots, each bound to a gamepad. It keeps asking for sign-in while a
 * slot that needs a gamer tag is not signed in or has its pad disconnected. The constructor
 * registers the component as a game service. EntryPlayer binds a slot to the first unused pad
 * whose Start or A button is held. Update then runs CheckGamePadConnect every frame, which opens
 * the system sign-in screen or a message box when a slot fails its check. showsignedindialog stops
 * the sign-in screen from reopening each frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace AlmeRia.Utility.Manager
{
    /// <summary>
    /// Xbox360の入力を管理するクラス
    /// </summary>
    public class PlayerManager : GameComponent
    {
        /// <summary>
        /// プレイヤーの入力情報取得
        /// </summary>
        public PlayerInfo[] PlayerInfo { get { return playerlist; } } PlayerInfo[] playerlist = new PlayerInfo[4];
        /// <summary>
        /// サインインダイアログを表示中か否か
        /// </summary>
        bool showsignedindialog = false;

        /// <summary>
        /// コンポーネントプロセスの開始
        /// </summary>
        /// <param name="game"></param>
        public PlayerManager(Game game)
            : base(game)
        {
            // Other code can look this component up through Game.Services by its type.
            game.Services.AddService(typeof(PlayerManager), this);
        }

        /// <summary>
        /// コンポーネントプロセスの終了
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            CheckGamePadConnect();
            base.Update(gameTime);
        }

        /// <summary>
        /// プレイヤーの入力処理を開始
        /// </summary>
        /// <param name="index">プレイヤーインデックス</param>
        /// <param name="needsignedin">サインインしているか</param>
        /// <returns></returns>
        public bool EntryPlayer(PlayerIndex index, bool needsignedin)
        {
            // 指定のプレイヤーが入力中の場合
            if (playerlist[(int)index] != null)
            {
                // A slot that is already bound counts as success, without its pad being checked
                // again.
                return true;
            }

            // プレイヤーのコントローラーをチェックし更新がある場合，新規プレイヤーとして登録する
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                // Pads are scanned from One to Four, and a pad counts only if Start or A is held
                // at that moment.
                if (GamePad.GetState(i).Buttons.Start != ButtonState.Pressed &&
                    GamePad.GetState(i).Buttons.A != ButtonState.Pressed)
                {
                    continue;
                }
                // 指定のプレイヤー以外が該当のコントローラーを使っているか チェック
                bool isnew = true;
                // A pad bound to any slot is skipped. Example: if slot Two is requested while pad
                // One, held by slot One, and pad Three both press A, slot Two is bound to pad
                // Three.
                for (int j = 0; j < playerlist.Length; j++)
                {
                    if (playerlist[j] != null && playerlist[j].Index == i)
                    {
                        isnew = false;
                    }
                }

                // 利用されていない場合
                if (isnew)
                {
                    playerlist[(int)index] = new PlayerInfo(i);
                    playerlist[(int)index].NeedGamerTag = needsignedin;
                    return true;
                }
            }
            // No unused pad had Start or A pressed; the caller can try again on a later frame.
            return false;
        }

        /// <summary>
        /// プレイヤーの入力管理から除外
        /// </summary>
        /// <param name="index"></param>
        public void LeavePlayer(PlayerIndex index)
        {
            // Freeing the slot lets the next EntryPlayer call take its pad.
            playerlist[(int)index] = null;
        }

        /// <summary>
        /// ゲームパッド認証 確認
        /// Guideを使うため 大幅改修
        /// </summary>
        public void CheckGamePadConnect()
        {
            // ガイド表示中ではない
            if (!Guide.IsVisible)
            {
                bool needsignedin = false;  // サインインチェックフラグ
                bool needonline = false;    // 要オンライン
                int needindex = 0;

                // プレイヤー初期化チェック
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    // プレイヤ－がセットされ，かつ，接続チェックされていないコントローラー
                    if (playerlist[(int)i] != null &&
                        !CheckGamePadConnect(i) &&
                        playerlist[(int)i].NeedGamerTag)
                    {
                        // When several slots fail, the last one scanned sets needindex, stored one
                        // higher than its slot index.
                        needindex = ((int)i) + 1;
                        needsignedin = true;
                        // オンラインが必要
                        if (playerlist[(int)i].NeedOnline)
                        {
                            needonline = true;
                        }
                    }
                }

                if (needsignedin)
                {
                    // Guide.ShowSignIn takes a pane count of 1, 2 or 4, so a value of 3 takes the
                    // message box path instead. So does any frame after the sign-in screen has
                    // already been shown.
                    if (needindex != 3 && !showsignedindialog)
                    {
                        Guide.ShowSignIn(needindex, needonline);
                        showsignedindialog = true;
                    }
                    else
                    {
                        MessageBox.SignInCheck(CallbackAlertMessageBox);
                    }
                }
                else
                {
                    // Once no slot needs sign-in, the sign-in screen may be shown again the next
                    // time one fails.
                    showsignedindialog = false;
                }
            }
        }
        /// <summary>
        /// メッセージボックス黙認(エラー通知なし)
        /// </summary>
        /// <param name="result"></param>
        void CallbackAlertMessageBox(IAsyncResult result)
        {
            // A null result means the box closed without a choice. Button 0 clears NeedGamerTag on
            // every bound slot, so later checks stop asking for sign-in.
            int? mresult = Guide.EndShowMessageBox(result);
            if (mresult != null){
                if (mresult == 0){
                    for (int i = 0; i < playerlist.Length; i++) {
                        if (playerlist[i] != null){
                            playerlist[i].NeedGamerTag = false;
                        }
                    }
                }
            }
            // The flag is reset in every case, so the next failing check can show the sign-in
            // screen again.
            showsignedindialog = false;
        }

        /// <summary>
        /// ゲームパッド登録されている情報と同じか
        /// </summary>
        /// <param name="index">プレイヤーインデックス</param>
        /// <returns></returns>
        public bool CheckGamePadConnect(PlayerIndex index)
        {
            // The checks run in order: the slot is bound, it is signed in when a tag is required,
            // and its bound pad is connected.
            if (playerlist[(int)index] == null)
            {
                // プレイヤー割り当て未実施
                return false;
            }
            if (playerlist[(int)index].NeedGamerTag &&
                GetGamerTag(index) == null)
            {
                // サインインしていない
                return false;
            }
            if (!GamePad.GetState(playerlist[(int)index].Index).IsConnected)
            {
                // 接続していない
                return false;
            }
            return true;
        }

        /// <summary>
        /// サインインしたゲーマータグと登録ゲーマータグが同じか
        /// </summary>
        /// <param name="index">プレイヤーインデックス</param>
        /// <returns></returns>
        public SignedInGamer GetGamerTag(PlayerIndex index)
        {
            SignedInGamer tmptarget = null;
            if (playerlist[(int)index] == null)
            {
                // プレイヤー割り当て未実施
                return null;
            }
            // Without NeedGamerTag this returns null, even when a gamer is signed in on that pad.
            if (playerlist[(int)index].NeedGamerTag)
            {
                for (int gamer = 0; gamer < SignedInGamer.SignedInGamers.Count; gamer++)
                {
                    // The match uses the pad stored in the slot, not the slot index itself, and
                    // TagName is updated to the signed-in gamer's tag.
                    if (SignedInGamer.SignedInGamers[gamer] != null &&
                        SignedInGamer.SignedInGamers[gamer].PlayerIndex == playerlist[(int)index].Index)
                    {
                        tmptarget = SignedInGamer.SignedInGamers[gamer];
                        if (playerlist[(int)index].TagName != tmptarget.Gamertag)
                        {
                            playerlist[(int)index].TagName = tmptarget.Gamertag;
                        }
                        break;
                    }
                }
            }
            return tmptarget;
        }
    }
}
