// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input.ButtonState (controller stand-in).
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released = 0,
        Pressed = 1,
    }
}
