/*
 * Three gateway download commands, each wrapping a PcGatewayCmd header with its own fixed body
 * that it writes to and reads from a byte buffer. ToByte emits the base header first and then the
 * fields in a set order. FromByte reads the same order back from a start index and returns how
 * many bytes it consumed, header included, so a caller can walk a buffer holding several records.
 * On any exception both paths drop their partial work and rethrow, and FromByte also resets the
 * object with Clear.
 */
using System;
using System.Text;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// Body after the header is one progress byte, an IPv4 address packed into four bytes through
    /// IpV4Settings, and a path held in a fixed PATH_SIZE field, so FromByte reads 1 + 4 + 128 =
    /// 133 bytes past the header.
    /// </summary>
    public class PcGatewayDownloadFtpCmd : PcGatewayCmd
    {
        /// <summary>
        /// Width of the path field in the buffer; the reader takes exactly this many bytes whatever
        /// the path's length, so writer and reader must use the same value.
        /// </summary>
        private const int PATH_SIZE = 128;
        private byte mProgress_U8;
        public byte Progress_U8
        {
            get { return mProgress_U8; }
            set { mProgress_U8 = value; }
        }
        /// <summary>
        /// Address and path have no setters; inside this class they are filled only by FromByte and
        /// reset by Clear.
        /// </summary>
        public string IpAddress_O
        {
            get { return mIpAddress_O; }
        }
        public string Path_O
        {
            get { return mPath_O; }
        }
        private string mIpAddress_O = "";
        private string mPath_O = "";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PcGatewayDownloadFtpCmd()
        {
            // Sets progress to zero and both strings to empty before any use.
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayDownloadFtpCmd(byte[] _Byte_O)
        {
            // If parsing fails, FromByte resets the fields and the exception propagates out of
            // this constructor.
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mProgress_U8 = 0;
            mIpAddress_O = "";
            mPath_O = "";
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
                // Header bytes go first; FromByte relies on this order so the base class parses
                // its part before the body is read.
                lSerializer_O.Add(base.ToByte());

                lSerializer_O.Add(mProgress_U8);

                // The address string is sent as a 32-bit value; SafeConvertFromU32 turns it back
                // into a string on read.
                lSerializer_O.Add(IpV4Settings.SafeConvertToU32(mIpAddress_O));
                lSerializer_O.Add(mPath_O, PATH_SIZE);
            }
            catch (Exception)
            {
                // Partial bytes are discarded and the exception reaches the caller, so no
                // truncated buffer is returned.
                lSerializer_O.Clear();
                throw;
            }

            return lSerializer_O.ToByte();
        }
        public override int FromByte(byte[] _Byte_O)
        {
            // Parses a whole buffer starting at its first byte.
            return FromByte(0, _Byte_O);
        }
        public override int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            // The Deserializer remembers _StartIdx_i, so NbBytesRead_i at the end counts the
            // header bytes as well as the body.
            Deserializer lDeserializer_O = new Deserializer(_StartIdx_i, _Byte_O);

            try
            {
                // base.FromByte returns how many header bytes it consumed; advancing Idx_i by that
                // count leaves the reader on the first body byte.
                lDeserializer_O.Idx_i += base.FromByte(lDeserializer_O.Idx_i, lDeserializer_O.Stream_U8);

                mProgress_U8  = lDeserializer_O.GetByte();
                mIpAddress_O = IpV4Settings.SafeConvertFromU32(lDeserializer_O.GetUInt32());
                mPath_O      = lDeserializer_O.GetString(PATH_SIZE);
            }
            catch (Exception)
            {
                // Resetting keeps the object from holding a mix of new and stale field values once
                // the exception is rethrown.
                Clear();
                throw;
            }
            // Example: starting at index 10 with an H-byte header, the body ends at 10 + H + 133,
            // and the value returned is H + 133.
            return lDeserializer_O.NbBytesRead_i;
        }
    }

    // TGwDownload
    public class PcGatewayDownloadPciCmd : PcGatewayCmd
    {
        /// <summary>
        /// Body layout is Offset, Size and HbufAddress as three 32-bit values, 12 bytes after the
        /// header; only Offset has a public setter, while the other two are filled by FromByte.
        /// </summary>
        private uint mOffset_U32;
        private uint mSize_U32;
        private uint mHbufAddress_U32;

        public uint Offset_U32
        {
            get { return mOffset_U32; }
            set { mOffset_U32 = value; }
        }
        public uint Size_U32
        {
            get { return mSize_U32; }
        }
        public uint HbufAddress_U32
        {
            get { return mHbufAddress_U32; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PcGatewayDownloadPciCmd() : base()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayDownloadPciCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mOffset_U32 = 0;
            mSize_U32 = 0;
            mHbufAddress_U32 = 0;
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
                // Field order here must match the reads in FromByte; reordering either side shifts
                // every later value.
                lSerializer_O.Add(mOffset_U32);
                lSerializer_O.Add(mSize_U32);
                lSerializer_O.Add(mHbufAddress_U32);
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

                mOffset_U32 = lDeserializer_O.GetUInt32();
                mSize_U32 = lDeserializer_O.GetUInt32();
                mHbufAddress_U32 = lDeserializer_O.GetUInt32();
            }
            catch (Exception)
            {
                Clear();
                throw;
            }
            return lDeserializer_O.NbBytesRead_i;
        }
    }

    // TGwDownloadFile
    public class PcGatewayDownloadFileCmd : PcGatewayCmd
    {
        /// <summary>
        /// Six 32-bit body values, 24 bytes after the header, written and read in declaration
        /// order. The fields marked Out are still serialized, so a request carries whatever they
        /// hold, which is zero after Clear.
        /// </summary>
        private uint mOffset_U32;
        private uint mSize_U32;
        private uint mHbufAddress_U32;
        private uint mFileSize_U32; // Out
        private uint mDirection_U32; // Out
        private uint mFileType_U32; // Out

        public uint Offset_U32
        {
            get { return mOffset_U32; }
            set { mOffset_U32 = value; }
        }
        public uint Size_U32
        {
            get { return mSize_U32; }
            set { mSize_U32 = value;}
        }
        public uint HbufAddress_U32
        {
            get { return mHbufAddress_U32; }
        }
        public uint FileSize_U32
        {
            get { return mFileSize_U32; }
            set { mFileSize_U32 = value; }
        }
        public uint Direction_U32
        {
            get { return mDirection_U32; }
        }
        public uint FileType_U32
        {
            get { return mFileType_U32; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PcGatewayDownloadFileCmd()
            : base()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayDownloadFileCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mOffset_U32 = 0;
            mSize_U32 = 0;
            mHbufAddress_U32 = 0;
            mFileSize_U32 = 0;
            mDirection_U32 = 0;
            mFileType_U32 = 0;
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
                lSerializer_O.Add(mOffset_U32);
                lSerializer_O.Add(mSize_U32);
                lSerializer_O.Add(mHbufAddress_U32);
                lSerializer_O.Add(mFileSize_U32);
                lSerializer_O.Add(mDirection_U32);
                lSerializer_O.Add(mFileType_U32);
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

                mOffset_U32 = lDeserializer_O.GetUInt32();
                mSize_U32 = lDeserializer_O.GetUInt32();
                mHbufAddress_U32 = lDeserializer_O.GetUInt32();
                // Reading stops after FileType; any bytes beyond the 24-byte body are left for the
                // caller, who learns where to continue from the returned count.
                mFileSize_U32 = lDeserializer_O.GetUInt32();
                mDirection_U32 = lDeserializer_O.GetUInt32();
                mFileType_U32 = lDeserializer_O.GetUInt32();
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
