// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input.GamePadButtons (controller stand-in): the buttons read.
namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only A and Start are given here; XNA gives every button.
    /// </summary>
    public struct GamePadButtons
    {
        private Buttons m_Buttons;

        internal GamePadButtons(Buttons buttons) { m_Buttons = buttons; }

        public ButtonState A { get { return (m_Buttons & Buttons.A) != 0 ? ButtonState.Pressed : ButtonState.Released; } }
        public ButtonState Start { get { return (m_Buttons & Buttons.Start) != 0 ? ButtonState.Pressed : ButtonState.Released; } }
    }
}
