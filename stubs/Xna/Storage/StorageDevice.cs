// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageDevice: always connected; its containers are
// real folders on this machine.
namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected { get { return true; } }

        /// <summary>
        /// Opens the container folder of the title, creating it when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }
}
