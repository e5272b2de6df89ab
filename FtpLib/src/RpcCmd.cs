/*
 * Defines the framed message shared by all RPC commands and replies: a fixed header of magic
 * number, flag, timeout, ticket and length, then an argument block, then a return status and a
 * command id. ToByte writes the frame in the byte order held in mEndianness_E. FromByte first
 * calls ReadHeader, which detects the byte order from the magic number, and then reads the rest of
 * the frame after the header. Subclasses fill pArgs_U8 before calling the base ToByte and decode
 * it after the base FromByte. A process-wide counter, guarded by a static lock, gives each Clear
 * call a new ticket.
 */
using System;

namespace FtpLib
{
    /// <summary>
    /// Base RPC command class
    /// </summary>
    public class RpcCmd
    {
        /// <summary>
        /// Read big-endian, a stream starting with bytes 0x42 0x48 gives this value; the swapped
        /// constant is what that same read gives when the sender wrote little-endian.
        /// </summary>
        public const UInt16 RPC_MAGIC_NUMBER = 0x4248;

        public const UInt16 RPC_MAGIC_NUMBER_SWAPPED = 0x4842;

        public const Converter.Format RPC_ENDIANNESS = Converter.Format.ToBigEndian;

        public const UInt16 RPC_DEFAULT_TIMEOUT = 1000;

        /// <summary>
        /// Shared by every instance across threads and only changed inside the lock on S_Lock_O.
        /// </summary>
        private static UInt16 S_TicketGenerator_U16 = 0;

        private static object S_Lock_O = new object();

        private UInt16 mFlag_U16;
        public UInt16 Flag_U16
        {
            get { return (this.mFlag_U16); }
            set { this.mFlag_U16 = value; }
        }

        private UInt16 mTimeout_U16 = RPC_DEFAULT_TIMEOUT;
        public UInt16 Timeout_U16
        {
            get { return (this.mTimeout_U16); }
            set { this.mTimeout_U16 = value; }
        }

        private UInt16 mTicket_U16;
        public UInt16 Ticket_U16
        {
            get { return (this.mTicket_U16); }
            set { this.mTicket_U16 = value; }
        }

        /// <summary>
        /// Length of the whole frame in bytes; ToByte overwrites it, and FromByte uses it to size
        /// the argument block.
        /// </summary>
        private UInt16 mLength_U16;
        public UInt16 Length_U16
        {
            get { return (this.mLength_U16); }
            set { this.mLength_U16 = value; }
        }

        private UInt16 mStatus_U16;
        public UInt16 Status_U16
        {
            get { return (this.mStatus_U16); }
            set { this.mStatus_U16 = value; }
        }

        private UInt16 mCmdId_U16;
        public UInt16 CmdId_U16
        {
            get { return (this.mCmdId_U16); }
            set { this.mCmdId_U16 = value; }
        }

        private byte[] mpArgs_U8;
        public byte[] pArgs_U8
        {
            get { return (this.mpArgs_U8); }
            set { this.mpArgs_U8 = value; }
        }

        /// <summary>
        /// ReadHeader sets this to the detected order and ToByte reuses it, so an object filled
        /// from a little-endian stream also writes little-endian until Clear restores big-endian.
        /// </summary>
        public Converter.Format mEndianness_E = RPC_ENDIANNESS;

        public RpcCmd()
        {
            this.Clear();
        }

        /// <summary>
        /// Does not call Clear, so the ticket and the other fields come from the stream; if
        /// FromByte throws, its catch runs Clear before the exception leaves the constructor.
        /// </summary>
        public RpcCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public virtual void Clear()
        {
            lock (S_Lock_O)
            {
                S_TicketGenerator_U16++;
                // Keep a non zero counter !
                if (S_TicketGenerator_U16 == 0)
                {
                    S_TicketGenerator_U16++;
                }
                // Copied under the lock, so that no other thread moves the counter in between.
                this.mTicket_U16 = S_TicketGenerator_U16;
            }

            this.mFlag_U16 = 0;
            this.mTimeout_U16 = RPC_DEFAULT_TIMEOUT;
            this.mLength_U16 = 0;
            this.mCmdId_U16 = 0;

            this.mStatus_U16 = 0;
            this.mpArgs_U8 = null;

            this.mEndianness_E = RPC_ENDIANNESS;
        }

        /// <summary>
        /// With 15 argument bytes the length is 14 + 15 = 29: 10 header bytes, the arguments, then
        /// 4 bytes of status and command id. Arguments longer than 65521 bytes push the sum past
        /// 65535, and the cast keeps only the low 16 bits.
        /// </summary>
        public virtual byte[] ToByte()
        {
            Serializer Serializer_O = new Serializer(mEndianness_E);
            try
            {
                // Compute total length: header (14 bytes) + args + return
                this.mLength_U16 = (UInt16)(/* header */14 +
                                /* args */ (this.mpArgs_U8 != null ? this.mpArgs_U8.Length : 0));

                // Add header
                Serializer_O.Add(RPC_MAGIC_NUMBER);
                Serializer_O.Add(this.mFlag_U16);
                Serializer_O.Add(this.mTimeout_U16);
                Serializer_O.Add(this.mTicket_U16);
                Serializer_O.Add(this.mLength_U16);

                // Add arguments
                if (this.mpArgs_U8 != null)
                {
                    Serializer_O.Add(this.mpArgs_U8);
                }


                // Add return status
                Serializer_O.Add(this.mStatus_U16);

                // Add command ID
                Serializer_O.Add(this.mCmdId_U16);
            }
            catch (Exception)
            {
                Serializer_O.Clear();
                throw;
            }

            // Get the serialized byte stream
            return (Serializer_O.ToByte());
        }

        public virtual int FromByte(byte[] _Byte_O)
        {
            return (FromByte(0, _Byte_O));
        }

        public virtual int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer Deserializer_O = null;
            int NbBytesRead_i = 0;
            try
            {
                // Read Header
                NbBytesRead_i = this.ReadHeader(_StartIdx_i, _Byte_O);
                // Reading resumes right after the header in the byte order ReadHeader detected; a
                // length under 14 gives a negative count, which the loop in GetBytes treats as
                // zero.
                Deserializer_O = new Deserializer(this.mEndianness_E, _StartIdx_i + NbBytesRead_i, _Byte_O);

                // Arguments array
                this.mpArgs_U8 = Deserializer_O.GetBytes(mLength_U16 - 14);

                // Return status
                this.mStatus_U16 = Deserializer_O.GetUInt16();

                // Commande ID
                this.mCmdId_U16 = Deserializer_O.GetUInt16();
            }
            catch (Exception)
            {
                this.Clear();
                throw;
            }

            // The count starts after the header, so for 15 argument bytes this returns 19, not the
            // 29 of the full frame.
            return (Deserializer_O.NbBytesRead_i);
        }

        /// <summary>
        /// Reads the 10-byte header and returns that count. The probe sets mEndianness_E only on a
        /// match; if neither constant is seen, the second read, in whatever order was set before,
        /// cannot give the direct magic number, so the method clears the object and throws.
        /// </summary>
        public int ReadHeader(int _StartIdx_i, byte[] _Byte_O)
        {
            // The first read is a big-endian probe, whatever order a previous message left, to
            // see which of the two magic orders is present.
            Deserializer Deserializer_O = new Deserializer(Converter.Format.ToBigEndian, _StartIdx_i, _Byte_O);
            UInt16 MagicNumber_U16 = 0;
            try
            {
                //Read the magic number, in biggest endianness possible
                MagicNumber_U16 = Deserializer_O.GetUInt16();

                //If we find the direct magic number
                if (MagicNumber_U16 == RPC_MAGIC_NUMBER)
                {
                    this.mEndianness_E = Converter.Format.ToBigEndian;
                }

                //Or the swapped version
                else if (MagicNumber_U16 == RPC_MAGIC_NUMBER_SWAPPED)
                {
                    this.mEndianness_E = Converter.Format.ToLittleEndian;
                }

                // Restart deserializing stream
                Deserializer_O = new Deserializer(this.mEndianness_E, _StartIdx_i, _Byte_O);

                // Read Magic number
                MagicNumber_U16 = Deserializer_O.GetUInt16();
                // After a little-endian match, bytes 0x48 0x42 read little-endian give 0x4248
                // here, so both accepted orders pass this test.
                if (MagicNumber_U16 == RPC_MAGIC_NUMBER)
                {
                    // Flag
                    this.mFlag_U16 = Deserializer_O.GetUInt16();

                    // Command timeout
                    this.mTimeout_U16 = Deserializer_O.GetUInt16();

                    // Ticket
                    this.mTicket_U16 = Deserializer_O.GetUInt16();

                    // Length
                    this.mLength_U16 = Deserializer_O.GetUInt16();
                }
                else
                {
                    throw (new Exception(String.Format("Invalid Magic number. Received 0x{0:X} - Expected 0x{1:X}", MagicNumber_U16, RPC_MAGIC_NUMBER)));
                }
            }
            catch (Exception)
            {
                this.Clear();
                throw;
            }

            return (Deserializer_O.NbBytesRead_i);
        }
    }
}
