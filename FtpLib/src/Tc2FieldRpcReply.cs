/*
 * Carries the reply for the same command id, with one 32-bit value as its whole argument block.
 * ToByte packs that value into pArgs_U8 before RpcCmd frames it. FromByte decodes the value from
 * pArgs_U8 after the base parse and a check of the command id.
 */
using System;

namespace FtpLib
{
    /// <summary>
    /// RPC command for the reply from the "Tc" to "Tc Field" function
    /// </summary>
    public class Tc2FieldRpcReply : RpcCmd
    {
        private UInt32 mField_U32;
        public UInt32 Field_U32
        {
            get { return (this.mField_U32); }
            set { this.mField_U32 = value; }
        }

        public Tc2FieldRpcReply()
        {
            this.Clear();
        }

        public Tc2FieldRpcReply(byte[] _Byte_O)
        {
            this.FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();

            this.CmdId_U16 = (UInt16)RPC_CMD_ID.TC2FIELD;

            this.mField_U32 = 0;
        }

        /// <summary>
        /// pArgs_U8 is filled first because base.ToByte computes the length field from it.
        /// </summary>
        public override byte[] ToByte()
        {
            Serializer Serializer_O = new Serializer(this.mEndianness_E);
            byte[] Stream_U8 = null;

            try
            {
                Serializer_O.Add(this.mField_U32);

                this.pArgs_U8 = Serializer_O.ToByte();

                Stream_U8 = base.ToByte();
            }
            catch (Exception)
            {
                Stream_U8 = null;
                throw;
            }

            return (Stream_U8);
        }

        public override int FromByte(byte[] _Byte_O)
        {
            return (FromByte(0, _Byte_O));
        }

        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer Deserializer_O = null;
            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (this.CmdId_U16 == (UInt16)RPC_CMD_ID.TC2FIELD)
                {
                    // Decoded in the byte order ReadHeader detected; fewer than 4 argument bytes
                    // make the read throw, and the catch clears the object and rethrows.
                    Deserializer_O = new Deserializer(this.mEndianness_E, 0, this.pArgs_U8);

                    this.mField_U32 = Deserializer_O.GetUInt32();
                }
                else
                {
                    throw (new Exception(String.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", this.CmdId_U16, (UInt16)RPC_CMD_ID.TC2FIELD)));
                }
            }
            catch (Exception)
            {
                this.Clear();

                throw;
            }

            // Counts only the 4 argument bytes, not the 18-byte frame that carries them.
            return (Deserializer_O.NbBytesRead_i);
        }
    }
}
