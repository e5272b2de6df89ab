using System;
using System.Collections.Generic;

namespace FtpLib
{
    /// <summary>
    /// Reads typed values from a bytes stream
    /// </summary>
    public class Deserializer
    {
        /// <summary>
        /// Current index in the stream.
        /// </summary>
        protected int mIdx_i;

        /// <summary>
        /// Property for current index in the stream.
        /// </summary>
        public int Idx_i
        {
            get { return this.mIdx_i; }
            set { this.mIdx_i = value; }
        }

        /// <summary>
        /// Stream to be deserialized.
        /// </summary>
        protected byte[] mStream_U8 = new byte[0];

        /// <summary>
        /// Property for the stream to be deserialized.
        /// </summary>
        public byte[] Stream_U8
        {
            get { return this.mStream_U8; }
        }

        /// <summary>
        /// Index of the first byte to be deserialized.
        /// </summary>
        protected int mStartIdx_i;

        /// <summary>
        /// Number of bytes since the first byte deserialized
        /// </summary>
        public int NbBytesRead_i
        {
            // Counts only bytes consumed through this instance. If Idx_i is moved back before the
            // start index, the result can be negative.
            get { return (this.mIdx_i - this.mStartIdx_i); }
        }

        /// <summary>
        /// Converter used for serialization
        /// </summary>
        protected Converter mConverter_O;

        /// <summary>
        /// Constructor
        /// </summary>
        public Deserializer(Converter.Format _Format_E, int _Idx_i, byte[] _Stream_U8)
        {
            // The start index is kept so that NbBytesRead_i can report how many bytes were
            // consumed relative to it. The stream array is stored without being copied.
            this.mIdx_i = _Idx_i;
            this.mStream_U8 = _Stream_U8;
            mStartIdx_i = mIdx_i;
            this.mConverter_O = new Converter(_Format_E);
        }

        /// <summary>
        /// Clear all internal fields
        /// </summary>
        public void Clear()
        {
            // This resets the index but not mStartIdx_i, so NbBytesRead_i after Clear is 0 minus
            // the old start index.
            this.mStream_U8 = new byte[0];
            this.mIdx_i = 0;
        }

        /// <summary>
        /// Get an unsigned byte data type
        /// </summary>
        public byte GetByte()
        {
            // Every getter advances the index by the width it reads. Reading past the end of the
            // array throws IndexOutOfRangeException, and the index may already have moved.
            return this.mStream_U8[this.mIdx_i++];
        }

        /// <summary>
        /// Get a signed byte data type
        /// </summary>
        public sbyte GetSByte()
        {
            return ((sbyte)GetByte());
        }

        /// <summary>
        /// Get a 16 bits unsigned integer
        /// </summary>
        public ushort GetUInt16()
        {
            // C# evaluates array initializers left to right, so the bytes are gathered in stream
            // order before the converter applies the byte order.
            return this.mConverter_O.ToUInt16(new byte[] { this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++] });
        }

        /// <summary>
        /// Get a 16 bits signed integer
        /// </summary>
        public Int16 GetInt16()
        {
            return this.mConverter_O.ToInt16(new byte[] { this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++] });
        }

        /// <summary>
        /// Get a 32 bits unsigned integer
        /// </summary>
        public UInt32 GetUInt32()
        {
            return (this.mConverter_O.ToUInt32(new byte[] { this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++] }));
        }

        /// <summary>
        /// Get a 32 bits signed integer
        /// </summary>
        public Int32 GetInt32()
        {
            return (this.mConverter_O.ToInt32(new byte[] { this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++] }));
        }

        /// <summary>
        /// Get an 64 bits unsigned integer
        /// </summary>
        public UInt64 GetUInt64()
        {
            return (this.mConverter_O.ToUInt64(new byte[] { this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++],
                                                            this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++], this.mStream_U8[this.mIdx_i++] }));
        }

        /// <summary>
        /// Get an 64 bits signed integer
        /// </summary>
        public Int64 GetInt64()
        {
            // The 8 bytes are decoded as unsigned and then reinterpreted. In the default unchecked
            // context, a stored 0xFFFFFFFFFFFFFFFF gives -1.
            return ((Int64)GetUInt64());
        }

        /// <summary>
        /// Get an bytes array
        /// </summary>
        public byte[] GetBytes(int _NbBytes_i)
        {
            List<byte> Val_O = new List<byte>();
            // A count of zero or less returns an empty array and leaves the index unchanged.
            for (int i = 0; i < _NbBytes_i; i++)
            {
                Val_O.Add(this.mStream_U8[this.mIdx_i++]);
            }

            return (Val_O.ToArray());
        }

        /// <summary>
        /// Get a string, non unicode
        /// </summary>
        public string GetString(int _Length_i)
        {
            return (GetString(_Length_i, false));
        }

        /// <summary>
        /// Get a string
        /// </summary>
        public string GetString(int _Length_i, bool _Unicode_B)
        {
            string Str_O = "";
            byte[] Buffer_U8 = new byte[_Length_i];
            // Array.Copy throws if fewer than _Length_i bytes remain. In that case the index is
            // not advanced.
            Array.Copy(this.mStream_U8, this.mIdx_i, Buffer_U8, 0, Buffer_U8.Length);
            // The full fixed length is always consumed, even when the text ends earlier at a 0x00
            // terminator.
            this.mIdx_i += Buffer_U8.Length;

            Str_O = this.mConverter_O.ToString(_Unicode_B, Buffer_U8);
            return (Str_O);
        }
    }
}
