// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio.AudioStopOptions.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate,
    }
}
