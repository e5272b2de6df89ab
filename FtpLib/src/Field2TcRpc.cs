/*
 * Defines the FIELD2TC request and its reply. The request sends the TodTc, Machine and Camera
 * bytes followed by a 32-bit field number. The reply returns a 32-bit Tc value followed by a high
 * and a low 32-bit TcSer word. Both classes follow the same cycle: Clear sets zeros and the
 * FIELD2TC ID, and ToByte serializes the arguments into pArgs_U8 before the RpcCmd base builds the
 * frame. FromByte decodes the base header, rejects any other ID, and reads the arguments back in
 * the order they were written.
 */
using System;
using System.Collections.Concurrent;

namespace FtpLib
{
    /// <summary>
    /// Remote command to request the Data Serveur to update the RTR time code 
    /// (the time code field of the current segment buffer)
    /// Remark: time offset related to the internal codec latency are not applied.
    /// </summary>
    public class Field2TcRpcCmd : RpcCmd
    {
        /// <summary>
        /// The request's fields are written and read in declaration order. Changing the order in
        /// ToByte or FromByte alone shifts every later field.
        /// </summary>
        private byte mTodTc_U8;
        private byte mMachine_U8;
        private byte mCamera_U8;
        private uint mField_U32;

        public byte TodTc_U8
        {
            get { return mTodTc_U8; }
            set { mTodTc_U8 = value; }
        }
        public byte Machine_U8
        {
            get { return mMachine_U8; }
            set { mMachine_U8 = value; }
        }
        public byte Camera_U8
        {
            get { return mCamera_U8; }
            set { mCamera_U8 = value; }
        }
        public uint Field_U32
        {
            get { return mField_U32; }
            set { mField_U32 = value; }
        }

        public Field2TcRpcCmd()
        {
            Clear();
        }
        public Field2TcRpcCmd(byte[] _Byte_O)
        {
            // Throws, leaving the object cleared, when the bytes are not a FIELD2TC frame.
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // After the base reset, the ID is set back to FIELD2TC, which is 2.
            CmdId_U16 = (ushort)RPC_CMD_ID.FIELD2TC;
            mTodTc_U8 = 0;
            mMachine_U8 = 0;
            mCamera_U8 = 0;
            mField_U32 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // The three bytes go first and the 32-bit field last; FromByte calls GetByte three
                // times before GetUInt32 to mirror this.
                S.Add(mTodTc_U8);
                S.Add(mMachine_U8);
                S.Add(mCamera_U8);
                S.Add(mField_U32);

                pArgs_U8 = S.ToByte();
                // The base frame is built only after pArgs_U8 holds this call's arguments.
                ret_U8 = base.ToByte();
            }
            catch (Exception)
            {
                ret_U8 = null;
                // No partial frame is returned; the exception goes on to the caller.
                throw;
            }
            return ret_U8;
        }
        public override int FromByte(byte[] _Byte_O)
        {
            return FromByte(0, _Byte_O);
        }
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                // Header decoding sets CmdId_U16 and pArgs_U8, which the check and the
                // Deserializer below rely on.
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.FIELD2TC)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // The read order must match ToByte. If Machine and Camera were swapped on one
                    // side only, decoding would still succeed but with the two values exchanged.
                    mTodTc_U8 = D.GetByte();
                    mMachine_U8 = D.GetByte();
                    mCamera_U8 = D.GetByte();
                    mField_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.FIELD2TC));
                }
            }
            catch (Exception)
            {
                // Resetting on failure leaves a blank FIELD2TC command rather than a mix of old
                // and decoded values.
                Clear();
                throw;
            }
            // Only a successful read reaches this line, so D is set. The count covers argument
            // bytes only.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to FIELD2TC remote request
    /// </summary>
    public class Field2TcRpcReply : RpcCmd
    {
        /// <summary>
        /// On the wire, the Tc value is followed by the high and then the low TcSer word.
        /// </summary>
        private uint mTc_U32;
        private uint mTcSerHigh_U32;
        private uint mTcSerLow_U32;

        public uint Tc_U32
        {
            get { return mTc_U32; }
            set { mTc_U32 = value; }
        }
        public uint TcSerHigh_U32
        {
            get { return mTcSerHigh_U32; }
            set { mTcSerHigh_U32 = value; }
        }
        public uint TcSerLow_U32
        {
            get { return mTcSerLow_U32; }
            set { mTcSerLow_U32 = value; }
        }


        public Field2TcRpcReply()
        {
            Clear();
        }
        public Field2TcRpcReply(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // The reply shares ID 2 with the request, so the ID check alone cannot tell a request
            // frame from a reply frame.
            CmdId_U16 = (ushort)RPC_CMD_ID.FIELD2TC;
            mTc_U32 = 0;
            mTcSerHigh_U32 = 0;
            mTcSerLow_U32 = 0;
        }
        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                S.Add(mTc_U32);
                S.Add(mTcSerHigh_U32);
                // The high word is written before the low word, and FromByte reads them in the
                // same order.
                S.Add(mTcSerLow_U32);

                pArgs_U8 = S.ToByte();
                ret_U8 = base.ToByte();
            }
            catch (Exception)
            {
                ret_U8 = null;
                throw;
            }
            return ret_U8;
        }
        public override int FromByte(byte[] _Byte_O)
        {
            return FromByte(0, _Byte_O);
        }
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.FIELD2TC)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mTc_U32 = D.GetUInt32();
                    mTcSerHigh_U32 = D.GetUInt32();
                    // Reading the two TcSer words in the opposite order would silently swap the
                    // halves without any error.
                    mTcSerLow_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.FIELD2TC));
                }
            }
            catch (Exception)
            {
                // Any failure leaves a cleared FIELD2TC reply and rethrows.
                Clear();
                throw;
            }
            // Returns the bytes taken from pArgs_U8 by the three 32-bit values.
            return D.NbBytesRead_i;
        }
    }
}
