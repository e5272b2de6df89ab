using System;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// Base of the PC gateway commands: a header of the command code and the status, one byte
    /// each, that every command writes before its own fields.
    /// </summary>
    public class PcGatewayCmd
    {
        private SERVER_CMD mCmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_IDLE;
        public SERVER_CMD Cmd_E
        {
            get { return mCmd_E; }
            set { mCmd_E = value; }
        }
        private COMMAND_STATUS mStatus_E = COMMAND_STATUS.UCODE_API_GBE_OK_STATUS;
        public COMMAND_STATUS Status_E
        {
            get { return mStatus_E; }
            set { mStatus_E = value; }
        }

        public virtual void Clear()
        {
            mCmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_IDLE;
            mStatus_E = COMMAND_STATUS.UCODE_API_GBE_OK_STATUS;
        }

        /// <summary>
        /// Serializes the header.
        /// </summary>
        /// <returns>The command code byte, then the status byte.</returns>
        public virtual byte[] ToByte()
        {
            Serializer lSerializer_O = new Serializer();

            try
            {
                lSerializer_O.Add((byte)mCmd_E);
                lSerializer_O.Add((byte)mStatus_E);
            }
            catch (Exception)
            {
                lSerializer_O.Clear();
                throw;
            }
            return lSerializer_O.ToByte();
        }
        public virtual int FromByte(byte[] _Byte_O)
        {
            return FromByte(0, _Byte_O);
        }
        public virtual int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer lDeserializer_O = new Deserializer(_StartIdx_i, _Byte_O);

            try
            {
                mCmd_E = (SERVER_CMD)lDeserializer_O.GetByte();
                mStatus_E = (COMMAND_STATUS)lDeserializer_O.GetByte();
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
