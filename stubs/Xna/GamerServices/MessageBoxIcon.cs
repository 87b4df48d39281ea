// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }
}
