// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.PacketWriter: a BinaryWriter over memory, emptied by
// LocalNetworkGamer.SendData.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public int Length { get { return (int)BaseStream.Length; } }

        /// <summary>
        /// The bytes written so far; the writer is left empty.
        /// </summary>
        internal byte[] TakeBytes()
        {
            Flush();
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }
}
