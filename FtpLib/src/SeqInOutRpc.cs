/*
 * Defines two request/reply pairs, SEQINOUT and its per-essence variant ESSENCESEQINOUT. Each
 * request carries a 16-bit sequence ID, and the essence variant adds one essence byte after it.
 * Each reply returns a 32-bit InBound value followed by a 32-bit OutBound value. Every class
 * serializes its arguments into pArgs_U8 with mEndianness_E before calling the RpcCmd base ToByte.
 * FromByte decodes the base header, throws on any ID other than its own, and reads the arguments
 * in write order. A request and its reply share one ID, so the class chosen by the caller decides
 * the argument layout.
 */
using System;
using System.Collections.Concurrent;

namespace FtpLib
{
    /// <summary>
    /// Remote command to request the Data Serveur to insert or extract all the available DA samples
    /// </summary>
    public class SeqInOutRpcCmd : RpcCmd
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
        
        public SeqInOutRpcCmd() 
        {
            Clear();
        }
        public SeqInOutRpcCmd(byte[] _Byte_O) 
        {
            // Throws, leaving the object cleared, when the bytes are not a SEQINOUT frame.
            FromByte(_Byte_O);
        }

        public override void Clear() 
        {
            base.Clear();
            // The ID is set after base.Clear() so the cleared object identifies as SEQINOUT, which
            // is 3.
            CmdId_U16 = (ushort)RPC_CMD_ID.SEQINOUT;
            mSeqId_U16 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try 
            {
                S.Add(mSeqId_U16);

                // pArgs_U8 is assigned before base.ToByte() is called, so the frame is built from
                // this call's arguments.
                pArgs_U8 = S.ToByte();
                ret_U8 = base.ToByte();
            }
            catch (Exception)
            {
                // On a serialization error no frame is returned and the exception reaches the
                // caller.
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
        /// The header is decoded first. The sequence ID is read only when the decoded ID is
        /// SEQINOUT; any other ID throws.
        /// </summary>
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.SEQINOUT)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mSeqId_U16 = D.GetUInt16();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.SEQINOUT));
                }
            }
            catch (Exception)
            {
                // Any failure, including the ID mismatch, resets the object to an empty SEQINOUT
                // command before rethrowing.
                Clear();
                throw;
            }
            // D is always set when this line runs, since the null case throws. The count covers
            // the sequence ID bytes, not the header.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to SEQINOUT remote request
    /// </summary>
    public class SeqInOutRpcReply : RpcCmd
    {
        /// <summary>
        /// The inbound and outbound values travel in this order, inbound first.
        /// </summary>
        private UInt32 mInBound_U32;
        private UInt32 mOutBound_U32;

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

        
        public SeqInOutRpcReply() 
        {
            Clear();
        }
        public SeqInOutRpcReply(byte[] _Byte_O) 
        {
            // Throws and clears the object for any frame whose header ID is not 3.
            FromByte(_Byte_O);
        }

        public override void Clear() 
        {
            base.Clear();
            // The reply uses the same ID as the request, so a SEQINOUT request frame also passes
            // this class's ID check.
            CmdId_U16 = (ushort)RPC_CMD_ID.SEQINOUT;
            mInBound_U32 = 0;
            mOutBound_U32 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // InBound is written before OutBound, and FromByte reads them back in that order.
                S.Add(mInBound_U32);
                S.Add(mOutBound_U32);

                pArgs_U8 = S.ToByte();
                // The arguments are stored before the base frame is built from them.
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

                if (CmdId_U16 == (ushort)RPC_CMD_ID.SEQINOUT)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // Only frames with ID 3 get this far. A frame with ID 4, for example, throws
                    // "ID is 4 when 3 was expected".
                    mInBound_U32 = D.GetUInt32();
                    mOutBound_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.SEQINOUT));
                }
            }
            catch (Exception)
            {
                // Failure leaves both values at 0 and the ID at SEQINOUT before rethrowing.
                Clear();
                throw;
            }
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Remote command to request the Data Serveur to insert or extract the available DA samples, for an indicated essence only
    /// </summary>
    public class EssenceSeqInOutRpcCmd : RpcCmd
    {
        /// <summary>
        /// On the wire, the sequence identifier is followed by the essence byte.
        /// </summary>
        private UInt16 mSeqId_U16;
        /// <summary>
        /// The essence selector is not range-checked here; any byte value from 0 to 255 is encoded
        /// as given.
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

        public EssenceSeqInOutRpcCmd() 
        {
            Clear();
        }
        public EssenceSeqInOutRpcCmd(byte[] _Byte_O) 
        {
            FromByte(_Byte_O);
        }

        public override void Clear() 
        {
            base.Clear();
            // After the base reset, the ID becomes ESSENCESEQINOUT, which is 4.
            CmdId_U16 = (ushort)RPC_CMD_ID.ESSENCESEQINOUT;
            mSeqId_U16 = 0;
            mEssenceId_U8 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // The 16-bit ID goes before the essence byte, and FromByte reads GetUInt16 then
                // GetByte to match.
                S.Add(mSeqId_U16);
                S.Add(mEssenceId_U8);
                
                pArgs_U8 = S.ToByte();
                // pArgs_U8 already holds both arguments when the base frame is built.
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
        /// The arguments are decoded only when the header ID is ESSENCESEQINOUT, which is 4; any
        /// other ID throws.
        /// </summary>
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer D = null;

            try
            {
                base.FromByte(_StartIdx_i, _Byte_O);

                if (CmdId_U16 == (ushort)RPC_CMD_ID.ESSENCESEQINOUT)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    mSeqId_U16 = D.GetUInt16();
                    mEssenceId_U8 = D.GetByte();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC command (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.ESSENCESEQINOUT));
                }
            }
            catch (Exception)
            {
                // A failed decode leaves an empty ESSENCESEQINOUT command and rethrows.
                Clear();
                throw;
            }
            // The count covers the three argument fields, not the header.
            return D.NbBytesRead_i;
        }
    }

    /// <summary>
    /// Answer of the Data Serveur to ESSENCESEQINOUT remote request
    /// </summary>
    public class EssenceSeqInOutRpcReply : RpcCmd
    {
        /// <summary>
        /// The layout matches SeqInOutRpcReply; the two replies are told apart only by the header
        /// ID.
        /// </summary>
        private UInt32 mInBound_U32;
        private UInt32 mOutBound_U32;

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


        public EssenceSeqInOutRpcReply() 
        {
            Clear();
        }
        public EssenceSeqInOutRpcReply(byte[] _Byte_O) 
        {
            FromByte(_Byte_O);
        }

        public override void Clear() 
        {
            base.Clear();
            // The ID is 4, the same as the essence request.
            CmdId_U16 = (ushort)RPC_CMD_ID.ESSENCESEQINOUT;
            mInBound_U32 = 0;
            mOutBound_U32 = 0;
        }

        public override byte[] ToByte()
        {
            Serializer S = new Serializer(mEndianness_E);
            byte[] ret_U8 = null;

            try
            {
                // InBound precedes OutBound, mirroring the read order in FromByte.
                S.Add(mInBound_U32);
                S.Add(mOutBound_U32);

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

                if (CmdId_U16 == (ushort)RPC_CMD_ID.ESSENCESEQINOUT)
                {
                    D = new Deserializer(mEndianness_E, 0, pArgs_U8);
                    // A SEQINOUT frame (ID 3) carrying the same two values is rejected here,
                    // because only the ID differs.
                    mInBound_U32 = D.GetUInt32();
                    mOutBound_U32 = D.GetUInt32();
                }
                else
                {
                    throw new Exception(string.Format("Unexpected RPC answer (ID is {0} when {1} was expected)", CmdId_U16, (ushort)RPC_CMD_ID.ESSENCESEQINOUT));
                }
            }
            catch (Exception)
            {
                // A failed decode leaves a zeroed ESSENCESEQINOUT reply and rethrows.
                Clear();
                throw;
            }
            // Returns the bytes taken by the two 32-bit values.
            return D.NbBytesRead_i;
        }
    }
}
