/*
 * Tracks one player's gamepad by keeping this frame's and the previous frame's state, which Update
 * shifts once per frame. Trigger queries compare the two snapshots to catch the frame a button
 * changes, while plain queries look only at the current one. Every query also needs the pad to be
 * connected at the moment of the call. Helper methods combine triggers for confirm, cancel and the
 * four directions, and read stick vectors or their lengths.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Utility.Component
{
    // 入力検出入力クラス
    public class PadMonitor : GameComponent
    {
        //対象となるプレイヤー
        PlayerIndex playerindex;

        GamePadState CurrentGamePadStates;
        GamePadState LastGamePadStates;

        public bool IsChange
        {
            // Compares whole snapshots with the state type's inequality operator, so it does not
            // single out any button.
            get { return CurrentGamePadStates != LastGamePadStates; }
        }

        public PadMonitor( Game game, PlayerIndex playerindex )
            : base( game )
        {
            this.playerindex = playerindex;
        }

        #region Initialize
        public override void Initialize()
        {
            // Both snapshots start the same, so no trigger can fire before the first Update.
            LastGamePadStates = GamePad.GetState( playerindex );
            CurrentGamePadStates = GamePad.GetState( playerindex );
            base.Initialize();
        }
        #endregion Initialize

        #region Update
        /// <summary>
        /// Must run once per frame before any query: calling it twice in one frame makes both
        /// snapshots nearly equal and hides that frame's edges.
        /// </summary>
        public override void Update( GameTime gametime )
        {
            //キーの現在値を最終値に格納
            LastGamePadStates = CurrentGamePadStates;
            //キーの現在値を取得
            CurrentGamePadStates = GamePad.GetState( playerindex );
        }
        #endregion Update

        #region IsPressed
        // 押下検出
        public bool IsPressedTrigger( Buttons button )
        {
            // The connection is checked with a fresh GetState, not the stored snapshot. Example: A
            // up last frame and down now gives true for this frame only; if A is held, the result
            // turns false after the next Update.
            return
                GamePad.GetState( playerindex ).IsConnected &&
                CurrentGamePadStates.IsButtonDown( button ) &&
                LastGamePadStates.IsButtonUp( button );
        }
        public bool IsPressed( Buttons button )
        {
            return
                GamePad.GetState( playerindex ).IsConnected &&
                CurrentGamePadStates.IsButtonDown( button );
        }
        // 解放検出
        public bool IsReleasedTrigger( Buttons button )
        {
            // Mirrors IsPressedTrigger: true only on the frame the button goes from down to up.
            return
                GamePad.GetState( playerindex ).IsConnected &&
                CurrentGamePadStates.IsButtonUp( button ) &&
                LastGamePadStates.IsButtonDown( button );
        }

        public bool IsReleased( Buttons button )
        {
            // With no pad connected this returns false, so released and pressed are both false
            // then.
            return
                GamePad.GetState( playerindex ).IsConnected &&
                CurrentGamePadStates.IsButtonUp( button );
        }
        #endregion IsPressed

        #region Function
        // AかSTART入力判定
        public bool IsAorStart()
        {
            // A press edge on either button counts, so holding one while pressing the other fires
            // again.
            if( IsPressedTrigger( Buttons.A ) || IsPressedTrigger( Buttons.Start ) )
                return true;
            return false;
        }
        // BかBACK入力判定
        public bool IsBorBack()
        {
            if( IsPressedTrigger( Buttons.B ) || IsPressedTrigger( Buttons.Back ) )
                return true;
            return false;
        }
        // 矢印押下検出
        // 上
        public bool IsArrowUp()
        {
            // Stick directions are read as buttons, so pushing the left stick up counts once per
            // push, like a D-pad press.
            if( IsPressedTrigger( Buttons.DPadUp ) || IsPressedTrigger( Buttons.LeftThumbstickUp ) )
                return true;
            return false;
        }
        // 下
        public bool IsArrowDown()
        {
            if( IsPressedTrigger( Buttons.DPadDown ) || IsPressedTrigger( Buttons.LeftThumbstickDown ) )
                return true;
            return false;
        }
        // 右
        public bool IsArrowRight()
        {
            if( IsPressedTrigger( Buttons.DPadRight ) || IsPressedTrigger( Buttons.LeftThumbstickRight ) )
                return true;
            return false;
        }
        // 左
        public bool IsArrowLeft()
        {
            if( IsPressedTrigger( Buttons.DPadLeft ) || IsPressedTrigger( Buttons.LeftThumbstickLeft ) )
                return true;
            return false;
        }

        // スティック値取得
        public Vector2 GetStickValue( Buttons stick )
        {
            if( GamePad.GetState( playerindex ).IsConnected )
            {
                // Only LeftStick and RightStick are recognised; any other value, or a disconnected
                // pad, falls through to a zero vector.
                if( stick == Buttons.LeftStick )
                {
                    return CurrentGamePadStates.ThumbSticks.Left;
                }
                else if( stick == Buttons.RightStick )
                {
                    return CurrentGamePadStates.ThumbSticks.Right;
                }
            }
            return new Vector2( 0f ); // デフォルトはゼロ
        }
        // スティック値の長さを取得
        public float GetStickLength( Buttons stick )
        {
            if( GamePad.GetState( playerindex ).IsConnected )
            {
                if( stick == Buttons.LeftStick )
                {
                    // The length of the stick vector; for example, 0.6 right and 0.8 up give 1.0.
                    return CurrentGamePadStates.ThumbSticks.Left.Length();
                }
                else if( stick == Buttons.RightStick )
                {
                    return CurrentGamePadStates.ThumbSticks.Right.Length();
                }
            }
            return 0f;  // デフォルトは0.0f
        }

        #endregion Function
    }
}
