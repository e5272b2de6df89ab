/*
 * Capability query command whose body is two 32-bit values, a capability word and a board type,
 * followed by a hardware description in a fixed DESCRIPTION_SIZE field. ToByte writes the base
 * header and then these fields. FromByte reads them back in the same order and returns the total
 * bytes consumed from the start index, header included.
 */
using System;
using Serialization;

namespace Pex4Lib
{
    // TGwGetCapabilities

    /// <summary>
    /// C# wrapper for TGwGetCapabilities.
    /// </summary>
    public class PcGatewayGetCapabilitiesCmd : PcGatewayCmd
    {
        /// <summary>
        /// Width of the description field: the reader takes exactly 128 bytes here, so the body
        /// read is 4 + 4 + 128 = 136 bytes past the header.
        /// </summary>
        private const int DESCRIPTION_SIZE = 128;
        private UInt32 mCapabilities_U32;
        public UInt32 Capabilities_U32
        {
            get { return mCapabilities_U32; }
            set { mCapabilities_U32 = value; }
        }
        private UInt32 mBoardType_U32;
        public UInt32 BoardType_U32
        {
            get { return mBoardType_U32; }
            set { mBoardType_U32 = value; }
        }
        public string HardwareDescription_O
        {
            get { return mHardwareDescription_O; }
            set { mHardwareDescription_O = value; }
        }
        private string mHardwareDescription_O = "";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PcGatewayGetCapabilitiesCmd()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayGetCapabilitiesCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mCapabilities_U32 = 0;
            mBoardType_U32 = 0;
            mHardwareDescription_O = "";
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
                lSerializer_O.Add(mCapabilities_U32);
                lSerializer_O.Add(mBoardType_U32);
                // Written with DESCRIPTION_SIZE as its width, matching the fixed-length read of
                // the description in FromByte.
                lSerializer_O.Add(mHardwareDescription_O, DESCRIPTION_SIZE);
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
                // Capabilities and board type are read before the description, in the order ToByte
                // wrote them.
                mCapabilities_U32 = lDeserializer_O.GetUInt32();
                mBoardType_U32 = lDeserializer_O.GetUInt32();
                mHardwareDescription_O = lDeserializer_O.GetString(DESCRIPTION_SIZE);
            }
            catch (Exception)
            {
                // On a short or malformed buffer every field returns to zero or empty before the
                // exception is rethrown.
                Clear();
                throw;
            }
            return lDeserializer_O.NbBytesRead_i;
        }
    }
}
