// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input.GamePadThumbSticks (controller stand-in).
namespace Microsoft.Xna.Framework.Input
{
    public struct GamePadThumbSticks
    {
        private Vector2 m_Left;
        private Vector2 m_Right;

        internal GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            m_Left = leftThumbstick;
            m_Right = rightThumbstick;
        }

        public Vector2 Left { get { return m_Left; } }
        public Vector2 Right { get { return m_Right; } }
    }
}
