using System;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// C# wrapper for GwSTART_t.
    /// </summary>
    public class PcGatewayStartCmd : PcGatewayCmd
    {
        /// <summary>
        /// Count of reserved 32-bit words, so the body is 4 + 20 * 4 = 84 bytes after the header.
        /// </summary>
        private const int NB_RESERVED = 20;
        private uint mStartMode_U32;
        public uint StartMode_U32
        {
            get { return mStartMode_U32; }
            set { mStartMode_U32 = value; }
        }
        private UInt32[] mReserved_U32 = new UInt32[NB_RESERVED];

        /// <summary>
        /// The default constructor.
        /// </summary>
        public PcGatewayStartCmd()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayStartCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mStartMode_U32 = 0;
            // A fresh array replaces the old one so reserved words are zeroed; it must keep
            // NB_RESERVED entries or ToByte changes the message size.
            mReserved_U32 = new UInt32[NB_RESERVED];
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
                lSerializer_O.Add(mStartMode_U32);
                // Reserved words are sent as stored, so values read by FromByte are echoed back
                // unchanged.
                foreach (UInt32 r in mReserved_U32)
                {
                    lSerializer_O.Add(r);
                }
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
                mStartMode_U32 = lDeserializer_O.GetUInt32();
                // Reads into the existing array, which must already hold NB_RESERVED entries; the
                // constructor from bytes relies on the field initializer for that.
                for (int i = 0; i < NB_RESERVED; i++)
                {
                    mReserved_U32[i] = lDeserializer_O.GetUInt32();
                }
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
