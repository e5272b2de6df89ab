/*
 * Defines the CAPACITY request and reply: the request carries a 16-bit sequence ID and the reply a
 * 32-bit capacity value. Each object encodes its arguments with a Serializer in mEndianness_E,
 * stores them in pArgs_U8, and then lets the RpcCmd base build the full frame. Decoding runs the
 * other way: the base header is decoded first, the ID is checked, and then the arguments are read
 * back from pArgs_U8. Request and reply share the same CAPACITY ID, so the ID check cannot tell
 * them apart, and the class the caller picks decides how the arguments are read.
 */
using System;
using System.Collections.Concurrent;

namespace FtpLib
{
    /// <summary>
    /// Remote command to request the Data Serveur for one segment buffer capacity
    /// This includes the RTR part, the application part, and the time code part, defined in the reply
    /// </summary>
    public class CapacityRpcCmd : RpcCmd
    {
        /// <summary>
        /// The sequence identifier is the request's only argument and is 0 after Clear.
        /// </summary>
        private UInt16 mSeqId_U16;

        public UInt16 SeqId_U16
        {
            get { return mSeqId_U16; }
            set { mSeqId_U16 = value; }
        }

        public CapacityRpcCmd()
        {
            Clear();
        }
        public CapacityRpcCmd(byte[] _Byte_O)
        {
            // This is the decoding constructor. On a wrong ID or a failed read, FromByte clears
            // the object and rethrows, so construction itself throws.
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // The ID is set again after the base reset, so a freshly cleared object encodes as
            // CAPACITY.
            CmdId_U16 = (ushort)RPC_CMD_ID.CAPACITY;
            mSeqId_U16 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                S.Add(mSeqId_U16);

                // pArgs_U8 must be assigned before base.ToByte() is called, because that call is
                // given no other argument data.
                pArgs_U8 = S.ToByte();
                ret_U8 = base.ToByte();
            }
            catch (Exception)
            {
                // A serialization failure returns no partial frame; the exception goes on to the
                // caller.
                ret_U8 = null;
                throw;
            }
            return ret_U8;
        }
        public override int FromByte(byte[] _Byte_O)
        {
            // Passing index 0 means the frame header must sit at the very start of the array.
            return FromByte(0, _Byte_O);
        }
        /// <summary>
        /// The arguments are read from offset 0 of pArgs_U8 once the header shows CAPACITY, which
        /// is 5; any other ID throws.
        /// </summary>
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                // The base call sets CmdId_U16 and pArgs_U8, and both the ID test and the
                // Deserializer below depend on them.
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.CAPACITY)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mSeqId_U16 = D.GetUInt16();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.CAPACITY));
                }
            }
            catch (Exception)
            {
                // Any failure, including the ID mismatch thrown above, resets the object to an
                // empty CAPACITY command before rethrowing, so old and partly decoded values never
                // mix.
                Clear();
                throw;
            }
            // D is non-null here because the only path that leaves it null throws. The count
            // covers argument bytes, not the header.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to CAPACITY remote request
    /// </summary>
    public class CapacityRpcReply : RpcCmd
    {
        /// <summary>
        /// The capacity value is the reply's only argument.
        /// </summary>
        private UInt32 mCapacity_U32;

        public UInt32 Capacity_U32
        {
            get { return mCapacity_U32; }
            set { mCapacity_U32 = value; }
        }
        
        public CapacityRpcReply()
        {
            Clear();
        }
        public CapacityRpcReply(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // The reply reuses the request's CAPACITY ID; only the argument layout differs.
            CmdId_U16 = (ushort)RPC_CMD_ID.CAPACITY;
            mCapacity_U32 = 0;
        }
        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                S.Add(mCapacity_U32);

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

                if (CmdId_U16 == (ushort)RPC_CMD_ID.CAPACITY)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // A header holding SEQINOUT, for example, does not reach this read; it throws
                    // "ID is 3 when 5 was expected".
                    mCapacity_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.CAPACITY));
                }
            }
            catch (Exception)
            {
                Clear();
                throw;
            }
            // Returns the number of bytes taken from pArgs_U8 by the capacity field alone.
            return D.NbBytesRead_i;
        }
    }
}
