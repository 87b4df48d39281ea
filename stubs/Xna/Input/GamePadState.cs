// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input.GamePadState (controller stand-in): what one frame's
// key gives a pad (see GamePad).
namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only IsConnected, Buttons and ThumbSticks are kept; XNA's state also has Triggers, DPad and
    /// PacketNumber, so here trigger and DPad keys show only through IsButtonDown.
    /// </summary>
    public struct GamePadState
    {
        private bool m_IsConnected;
        private Buttons m_Buttons;
        private Vector2 m_LeftThumbstick;
        private Vector2 m_RightThumbstick;

        internal GamePadState(bool isConnected, Buttons buttons, Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            m_IsConnected = isConnected;
            m_Buttons = buttons;
            m_LeftThumbstick = leftThumbstick;
            m_RightThumbstick = rightThumbstick;
        }

        public bool IsConnected { get { return m_IsConnected; } }
        public GamePadButtons Buttons { get { return new GamePadButtons(m_Buttons); } }
        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(m_LeftThumbstick, m_RightThumbstick); } }

        public bool IsButtonDown(Buttons button) { return (m_Buttons & button) == button; }
        public bool IsButtonUp(Buttons button) { return (m_Buttons & button) != button; }

        public static bool operator ==(GamePadState left, GamePadState right)
        {
            return left.m_IsConnected == right.m_IsConnected && left.m_Buttons == right.m_Buttons
                && left.m_LeftThumbstick == right.m_LeftThumbstick && left.m_RightThumbstick == right.m_RightThumbstick;
        }

        public static bool operator !=(GamePadState left, GamePadState right) { return !(left == right); }

        public override bool Equals(object obj) { return obj is GamePadState && this == (GamePadState)obj; }
        public override int GetHashCode() { return (int)m_Buttons ^ m_LeftThumbstick.GetHashCode() ^ m_RightThumbstick.GetHashCode(); }
    }
}
