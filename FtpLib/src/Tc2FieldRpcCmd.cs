/*
 * Carries a request whose arguments are three single bytes followed by three 32-bit values, packed
 * into the base argument block. ToByte serializes these fields into pArgs_U8 and then lets RpcCmd
 * build the frame around them. FromByte lets RpcCmd parse the frame and detect the byte order,
 * checks the command id, and then decodes pArgs_U8 in the same field order.
 */
using System;

namespace FtpLib
{
    /// <summary>
    /// RPC command for the "Tc" to "Tc Field" function
    /// </summary>
    public class Tc2FieldRpcCmd : RpcCmd
    {
        private byte mTodTc_U8;
        public byte TodTc_U8
        {
            get { return (this.mTodTc_U8); }
            set { this.mTodTc_U8 = value; }
        }

        private byte mMachine_U8;
        public byte Machine_U8
        {
            get { return (this.mMachine_U8); }
            set { this.mMachine_U8 = value; }
        }

        private byte mCamera_U8;
        public byte Camera_U8
        {
            get { return (this.mCamera_U8); }
            set { this.mCamera_U8 = value; }
        }

        private UInt32 mTc_U32;
        public UInt32 Tc_U32
        {
            get { return (this.mTc_U32); }
            set { this.mTc_U32 = value; }
        }

        private UInt32 mTcSerHigh_U32;
        public UInt32 TcSerHigh_U32
        {
            get { return (this.mTcSerHigh_U32); }
            set { this.mTcSerHigh_U32 = value; }
        }

        private UInt32 mTcSerLow_U32;
        public UInt32 TcSerLow_U32
        {
            get { return (this.mTcSerLow_U32); }
            set { this.mTcSerLow_U32 = value; }
        }

        public Tc2FieldRpcCmd()
        {
            this.Clear();
        }

        /// <summary>
        /// The implicit base constructor runs Clear first, which draws a ticket and sets the
        /// command id; FromByte then replaces these with the stream's values.
        /// </summary>
        public Tc2FieldRpcCmd(byte[] _Byte_O)
        {
            this.FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();

            // Requests carry command id 1 (TC2FIELD); on receipt, the arguments are parsed only
            // for that id.
            this.CmdId_U16 = (UInt16)RPC_CMD_ID.TC2FIELD;

            this.mTodTc_U8 = 0;
            this.mMachine_U8 = 0;
            this.mCamera_U8 = 0;
            this.mTc_U32 = 0;
            this.mTcSerHigh_U32 = 0;
            this.mTcSerLow_U32 = 0;
        }

        /// <summary>
        /// FromByte expects these six fields to take 3 + 3 × 4 = 15 bytes, which with the 14 fixed
        /// bytes gives a length field of 29.
        /// </summary>
        public override byte[] ToByte()
        {
            Serializer Serializer_O = new Serializer(this.mEndianness_E);
            byte[] Stream_U8 = null;

            try
            {
                Serializer_O.Add(this.mTodTc_U8);
                Serializer_O.Add(this.mMachine_U8);
                Serializer_O.Add(this.mCamera_U8);
                Serializer_O.Add(this.mTc_U32);
                Serializer_O.Add(this.mTcSerHigh_U32);
                Serializer_O.Add(this.mTcSerLow_U32);

                // pArgs_U8 must be set before base.ToByte, which reads it to compute the length
                // and to append the arguments.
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
                    // The block is read from index 0 in the byte order found by ReadHeader; a
                    // block shorter than 15 bytes makes an index read fail, and the catch below
                    // clears the object and rethrows.
                    Deserializer_O = new Deserializer(this.mEndianness_E, 0, this.pArgs_U8);

                    this.mTodTc_U8 = Deserializer_O.GetByte();
                    this.mMachine_U8 = Deserializer_O.GetByte();
                    this.mCamera_U8 = Deserializer_O.GetByte();
                    this.mTc_U32 = Deserializer_O.GetUInt32();
                    this.mTcSerHigh_U32 = Deserializer_O.GetUInt32();
                    this.mTcSerLow_U32 = Deserializer_O.GetUInt32();
                }
                else
                {
                    // Thrown inside the try, so this also passes through Clear, which resets the
                    // command id to TC2FIELD.
                    throw (new Exception(String.Format("Unexpected RPC command (ID is {0} when {1} was expected)", this.CmdId_U16, (UInt16)RPC_CMD_ID.TC2FIELD)));
                }
            }
            catch (Exception)
            {
                this.Clear();

                throw;
            }

            // Returns only the argument bytes decoded here, 15 on success; Deserializer_O is
            // non-null whenever this line is reached.
            return (Deserializer_O.NbBytesRead_i);
        }
    }
}
