using System;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// C# wrapper for GW reboot.
    /// </summary>
    public class PcGatewayRebootCmd : PcGatewayCmd
    {
        /// <summary>
        /// Placeholder word so the message has a 4-byte body after the header; it is always zero
        /// unless read from bytes.
        /// </summary>
        private uint mDummy_U32;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PcGatewayRebootCmd()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayRebootCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mDummy_U32 = 0;
        }

        /// <summary>
        /// Serializes the command.
        /// </summary>
        /// <returns>A buffer of bytes representing the command. The size of the buffer equals Size_U32.</returns>
        /// <exception cref="Exception">Thrown if the command could not be serialized (contains invalid values for instance).</exception>
        public override byte[] ToByte()
        {
            Serializer lSerializer_O = new Serializer();

            try
            {
                lSerializer_O.Add(base.ToByte());
                // The zero word is still written so the message size matches what FromByte expects
                // to read.
                lSerializer_O.Add(mDummy_U32);
            }
            catch (Exception)
            {
                lSerializer_O.Clear();
                throw;
            }
            return lSerializer_O.ToByte();
        }
        public override int FromByte(byte[] _Byte_O)
        {
            return FromByte(0, _Byte_O);
        }
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer lDeserializer_O = new Deserializer(_StartIdx_i, _Byte_O);

            try
            {
                lDeserializer_O.Idx_i += base.FromByte(lDeserializer_O.Idx_i, lDeserializer_O.Stream_U8);
                mDummy_U32 = lDeserializer_O.GetUInt32();
            }
            catch (Exception)
            {
                Clear();
                throw;
            }
            return lDeserializer_O.NbBytesRead_i;
        }
    }
}
