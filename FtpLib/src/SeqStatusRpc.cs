/*
 * Defines the SEQSTATUS and ESSENCESEQSTATUS request/reply pairs. Requests carry a 16-bit sequence
 * ID, and the essence variant adds one essence byte. Both replies return four 32-bit words in a
 * fixed order: ProtectSizeInBlock, InBound, OutBound and a growing flag. Each class serializes its
 * arguments into pArgs_U8 with mEndianness_E and then calls the RpcCmd base ToByte. FromByte
 * decodes the base header, throws on a foreign ID, and reads the arguments back in write order. On
 * any decoding failure the object is cleared to its own ID and the exception is rethrown.
 */
using System;
using System.Collections.Concurrent;

namespace FtpLib
{
    /// <summary>
    /// Remote command to request the Data Serveur for statistics on the indicated sequence
    /// </summary>
    public class SeqStatusRpcCmd : RpcCmd
    {
        /// <summary>
        /// The sequence identifier is the only request argument and is 0 after Clear.
        /// </summary>
        private UInt16 mSeqId_U16;

        public UInt16 SeqId_U16
        {
            get { return mSeqId_U16; }
            set { mSeqId_U16 = value; }
        }

        public SeqStatusRpcCmd()
        {
            Clear();
        }
        public SeqStatusRpcCmd(byte[] _Byte_O)
        {
            // Throws, leaving the object cleared, when the bytes are not a SEQSTATUS frame.
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // After the base reset, the ID is set back to SEQSTATUS, which is 6.
            CmdId_U16 = (ushort)RPC_CMD_ID.SEQSTATUS;
            mSeqId_U16 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                S.Add(mSeqId_U16);

                // The base frame is built only after pArgs_U8 holds the sequence ID.
                pArgs_U8 = S.ToByte();
                ret_U8 = base.ToByte();
            }
            catch (Exception)
            {
                // No partial frame is returned; the exception goes on to the caller.
                ret_U8 = null;
                throw;
            }
            return ret_U8;
        }
        public override int FromByte(byte[] _Byte_O)
        {
            return FromByte(0, _Byte_O);
        }
        /// <summary>
        /// The sequence ID is decoded only when the header ID is SEQSTATUS, which is 6; any other
        /// ID throws.
        /// </summary>
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.SEQSTATUS)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mSeqId_U16 = D.GetUInt16();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.SEQSTATUS));
                }
            }
            catch (Exception)
            {
                // Any failure, including the ID mismatch, resets the object to an empty SEQSTATUS
                // command before rethrowing.
                Clear();
                throw;
            }
            // D is set whenever this line runs. The count covers argument bytes only.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to SEQSTATUS remote request
    /// </summary>
    public class SeqStatusRpcReply : RpcCmd
    {
        /// <summary>
        /// These four words are written and read in declaration order.
        /// </summary>
        private UInt32 mProtectSizeInBlock_U32;
        private UInt32 mInBound_U32;
        private UInt32 mOutBound_U32;
        /// <summary>
        /// The growing flag is kept as a full 32-bit word, not as a bool, so the encoded argument
        /// block holds four 32-bit values.
        /// </summary>
        private UInt32 mIsGrowing_U32;

        public UInt32 ProtectSizeInBlock_U32
        {
            get { return mProtectSizeInBlock_U32; }
            set { mProtectSizeInBlock_U32 = value; }
        }
        public UInt32 InBound_U32
        {
            get { return mInBound_U32; }
            set { mInBound_U32 = value; }
        }
        public UInt32 OutBound_U32
        {
            get { return mOutBound_U32; }
            set { mOutBound_U32 = value; }
        }
        /// <summary>
        /// The setter stores 1 for true and 0 for false, while the getter treats any nonzero word
        /// as true. So a decoded word of 2 reads as true, yet ToByte sends 2 back unless the setter
        /// is called first.
        /// </summary>
        public Boolean IsGrowing_B
        {
            get { return mIsGrowing_U32 != 0; }
            set { mIsGrowing_U32 = (value == true) ? (UInt32)1 : (UInt32)0; }
        }

        public SeqStatusRpcReply() { Clear(); }
        public SeqStatusRpcReply(byte[] _Byte_O) { FromByte(_Byte_O); }

        public override void Clear()
        {
            base.Clear();
            // The reply shares ID 6 with the request, so the ID check cannot tell a request frame
            // from a reply frame.
            CmdId_U16 = (ushort)RPC_CMD_ID.SEQSTATUS;
            mProtectSizeInBlock_U32 = 0;
            mInBound_U32 = 0;
            mOutBound_U32 = 0;
            mIsGrowing_U32 = 0;
        }
        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // The write order here must match the four GetUInt32 calls in FromByte.
                S.Add(mProtectSizeInBlock_U32);
                S.Add(mInBound_U32);
                S.Add(mOutBound_U32);
                S.Add(mIsGrowing_U32);

                pArgs_U8 = S.ToByte();
                // pArgs_U8 is assigned before the base frame is built.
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

                if (CmdId_U16 == (ushort)RPC_CMD_ID.SEQSTATUS)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // The words are read in write order. A SEQSTATUS frame whose arguments hold
                    // fewer than four words fails inside the Deserializer, and the catch below
                    // clears the reply.
                    mProtectSizeInBlock_U32 = D.GetUInt32();
                    mInBound_U32 = D.GetUInt32();
                    mOutBound_U32 = D.GetUInt32();
                    mIsGrowing_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.SEQSTATUS));
                }
            }
            catch (Exception)
            {
                // Failure leaves all four words at 0 and the ID at SEQSTATUS.
                Clear();
                throw;
            }
            // Returns the bytes taken from pArgs_U8 by the four 32-bit words.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Remote command to request the Data Serveur for statistics on the indicated essence on the indicated sequece
    /// </summary>
    public class EssenceSeqStatusRpcCmd : RpcCmd
    {
        /// <summary>
        /// On the wire, the sequence identifier comes before the essence byte.
        /// </summary>
        private UInt16 mSeqId_U16;
        /// <summary>
        /// The essence selector is not range-checked; any byte from 0 to 255 is encoded as given.
        /// </summary>
        private byte mEssenceId_U8;
        
        public UInt16 SeqId_U16
        {
            get { return mSeqId_U16; }
            set { mSeqId_U16 = value; }
        }

        public byte EssenceId_U8
        {
            get { return mEssenceId_U8; }
            set { mEssenceId_U8 = value; }
        }

        public EssenceSeqStatusRpcCmd() { Clear(); }
        /// <summary>
        /// Throws, leaving the object cleared, for any header ID other than 7.
        /// </summary>
        public EssenceSeqStatusRpcCmd(byte[] _Byte_O) { FromByte(_Byte_O);  }

        public override void Clear()
        {
            base.Clear();
            // After the base reset, the ID becomes ESSENCESEQSTATUS, which is 7.
            CmdId_U16 = (ushort)RPC_CMD_ID.ESSENCESEQSTATUS;
            mSeqId_U16 = 0;
            mEssenceId_U8 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // The 16-bit ID is written before the essence byte, and FromByte reads GetUInt16
                // then GetByte to match.
                S.Add(mSeqId_U16);
                S.Add(mEssenceId_U8);
                
                pArgs_U8 = S.ToByte();
                // Both arguments are in pArgs_U8 before the base frame is built.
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
        /// <summary>
        /// The arguments are decoded only when the header ID is ESSENCESEQSTATUS, which is 7; any
        /// other ID throws.
        /// </summary>
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.ESSENCESEQSTATUS)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mSeqId_U16 = D.GetUInt16();
                    mEssenceId_U8 = D.GetByte();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.ESSENCESEQSTATUS));
                }
            }
            catch (Exception)
            {
                // A failed decode leaves an empty ESSENCESEQSTATUS command and rethrows.
                Clear();
                throw;
            }
            // The count covers the sequence ID and the essence byte, not the header.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to ESSENCESEQSTATUS remote request
    /// </summary>
    public class EssenceSeqStatusRpcReply : RpcCmd
    {
        /// <summary>
        /// The layout matches SeqStatusRpcReply, and the two replies differ only in their header
        /// ID.
        /// </summary>
        private UInt32 mProtectSizeInBlock_U32;
        private UInt32 mInBound_U32;
        private UInt32 mOutBound_U32;
        private UInt32 mIsGrowing_U32;

        public UInt32 ProtectSizeInBlock_U32
        {
            get { return mProtectSizeInBlock_U32; }
            set { mProtectSizeInBlock_U32 = value; }
        }
        public UInt32 InBound_U32
        {
            get { return mInBound_U32; }
            set { mInBound_U32 = value; }
        }
        public UInt32 OutBound_U32
        {
            get { return mOutBound_U32; }
            set { mOutBound_U32 = value; }
        }
        /// <summary>
        /// Same encoding as SeqStatusRpcReply.IsGrowing_B: setting stores 1 or 0, and reading
        /// treats any nonzero word as true.
        /// </summary>
        public Boolean IsGrowing_B
        {
            get { return mIsGrowing_U32 != 0; }
            set { mIsGrowing_U32 = (value == true) ? (UInt32)1 : (UInt32)0; }
        }

        public EssenceSeqStatusRpcReply() 
        {
            Clear();
        }

        public EssenceSeqStatusRpcReply(byte[] _Byte_O) 
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // The ID is 7, shared with the essence status request.
            CmdId_U16 = (ushort)RPC_CMD_ID.ESSENCESEQSTATUS;
            mProtectSizeInBlock_U32 = 0;
            mInBound_U32 = 0;
            mOutBound_U32 = 0;
            mIsGrowing_U32 = 0;
        }
        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // The four words are written in the order FromByte reads them.
                S.Add(mProtectSizeInBlock_U32);
                S.Add(mInBound_U32);
                S.Add(mOutBound_U32);
                S.Add(mIsGrowing_U32);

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

                if (CmdId_U16 == (ushort)RPC_CMD_ID.ESSENCESEQSTATUS)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // A SEQSTATUS frame (ID 6) with an identical body is rejected before reaching
                    // this read, since only the ID differs.
                    mProtectSizeInBlock_U32 = D.GetUInt32();
                    mInBound_U32 = D.GetUInt32();
                    mOutBound_U32 = D.GetUInt32();
                    mIsGrowing_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.ESSENCESEQSTATUS));
                }
            }
            catch (Exception)
            {
                // Any failure leaves a zeroed ESSENCESEQSTATUS reply and rethrows.
                Clear();
                throw;
            }
            // Returns the bytes taken by the four 32-bit words.
            return D.NbBytesRead_i;
        }
    }
}
