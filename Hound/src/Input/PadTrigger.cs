/*
 * Tracks one gamepad across frames by keeping this frame's state and the previous frame's state,
 * and answers edge questions from the pair: a button or stick direction counts only on the frame
 * it changes. Update shifts current into last before reading the pad, so both start as default
 * states and the first Update compares against an empty state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Hound.Input
{
    /// <summary>
    /// ゲームパッドの今回と前回の状態を持ち、押された瞬間を調べます。
    /// Update を毎フレーム呼んでください。
    /// </summary>
    public class PadTrigger : GameComponent
    {
        /// <summary>スティックを倒したとみなす値</summary>
        private const float stickthreshold = 0.5f;

        /// <summary>対象のプレイヤー</summary>
        private PlayerIndex playerindex;
        /// <summary>今回のパッドの状態</summary>
        private GamePadState current;
        /// <summary>前回のパッドの状態</summary>
        private GamePadState last;

        /// <summary>前回からパッドの状態が変わったかどうかを取得します</summary>
        public bool IsChange
        {
            get { return current != last; }
        }


        /// <summary>PadTrigger クラスのインスタンスを初期化します (game は null でもかまいません)</summary>
        public PadTrigger(Game game, PlayerIndex playerindex)
            : base(game)
        {
            this.playerindex = playerindex;
        }


        /// <summary>パッドの状態を更新します</summary>
        public override void Update(GameTime gameTime)
        {
            last = current;
            current = GamePad.GetState(playerindex);
            base.Update(gameTime);
        }

        /// <summary>ボタンが押された瞬間かどうかを取得します</summary>
        public bool IsPress(Buttons button)
        {
            return current.IsButtonDown(button) && last.IsButtonUp(button);
        }
        /// <summary>左スティックを上に倒した瞬間かどうかを取得します</summary>
        public bool IsLeftStickUp()
        {
            // The stick counts as pushed up when Y goes from at most 0.5 to above it: 0.3 then 0.7
            // returns true, while 0.7 then 0.8 returns false.
            return current.ThumbSticks.Left.Y > stickthreshold &&
                   last.ThumbSticks.Left.Y <= stickthreshold;
        }
        /// <summary>左スティックを下に倒した瞬間かどうかを取得します</summary>
        public bool IsLeftStickDown()
        {
            // This mirrors the up test, using the threshold -0.5.
            return current.ThumbSticks.Left.Y < -stickthreshold &&
                   last.ThumbSticks.Left.Y >= -stickthreshold;
        }
    }
}
