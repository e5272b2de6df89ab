/*
 * Byte-level writer and reader used by the command classes. Serializer appends values to a growing
 * list and hands back an array in ToByte. Deserializer walks an array from a start index, with
 * each Get call consuming its value's width and advancing Idx_i. Multi-byte values go through
 * Converter, which decides their byte order, and strings occupy a fixed number of bytes. A nested
 * parser shares the reader's array through Stream_U8 and returns its byte count for the caller to
 * add to Idx_i.
 */
using System;
using System.Collections.Generic;

namespace Serialization
{
    #region Serialization
    public class Serializer
    {
        protected List<byte> mList_O = new List<byte>();
        public Serializer()
        {
            Clear();
        }

        public void Clear()
        {
            mList_O.Clear();
        }

        public void Drop(int _Idx_i, int _Count_i)
        {
            mList_O.RemoveRange(_Idx_i, _Count_i);
        }

        public void Add(byte _Byte_U8)
        {
            mList_O.Add(_Byte_U8);
        }

        public void Add(sbyte _Byte_S8)
        {
            // In the default unchecked context the cast keeps the bit pattern, so -1 is written as
            // 0xFF.
            Add((byte)_Byte_S8);
        }

        public void Add(ushort _Short_U16)
        {
            mList_O.AddRange( Converter.ToArray( _Short_U16));
        }

        public void Add(short _Short_S16)
        {
            mList_O.AddRange(Converter.ToArray(_Short_S16));
        }

        public void Add(uint _Int32_U32)
        {
            mList_O.AddRange(Converter.ToArray(_Int32_U32));
        }

        public void Add(int _Int32_S32)
        {
            mList_O.AddRange(Converter.ToArray(_Int32_S32));
        }

        public void Add(ulong _Int64_U64)
        {
            mList_O.AddRange(Converter.ToArray(_Int64_U64));
        }
        public void Add(long _Int64_S64)
        {
            // Written as its unsigned bit pattern; GetInt64 reverses this with the opposite cast.
            Add((ulong)_Int64_S64);
        }
        public void Add(byte[] _ByteArray_O)
        {
            mList_O.AddRange(_ByteArray_O);
        }
        public void Add(string _Str_O, int _Length_i)
        {
            mList_O.AddRange(Converter.ToArray(_Str_O, _Length_i));
        }

        public byte[] ToByte()
        {
            // List.ToArray copies, so later Add calls do not change a buffer already returned.
            return mList_O.ToArray();
        }
    }
    #endregion

    #region Deserialization
    public class Deserializer
    {
        protected int mIdx_i;
        /// <summary>
        /// Settable so a caller can skip past bytes that a nested parser read from the same
        /// Stream_U8.
        /// </summary>
        public int Idx_i
        {
            get { return mIdx_i; }
            set { mIdx_i = value; }
        }
        public byte[] Stream_U8
        {
            get { return mStream_U8; }
        }

        protected int mStartIdx_i;

        // Number of bytes read since construction.
        public int NbBytesRead_i
        {
            // Example: a reader built at index 10 that has read one byte and one 32-bit value sits
            // at 15 and reports 5.
            get { return mIdx_i - mStartIdx_i; }
        }
        protected byte[] mStream_U8 = new byte[0];

        public Deserializer(int _Idx_i, byte[] _Stream_U8)
        {
            mIdx_i = _Idx_i;
            // The array is held by reference, not copied, so nested readers built from Stream_U8
            // see the same bytes.
            mStream_U8 = _Stream_U8;
            mStartIdx_i = mIdx_i;
        }
        public void Clear()
        {
            mStream_U8 = new byte[0];
            mIdx_i = 0;
        }
        public byte GetByte()
        {
            // Reading past the end of the array throws IndexOutOfRangeException.
            return mStream_U8[mIdx_i++];
        }
        public sbyte GetSByte()
        {
            return (sbyte)GetByte();
        }
        public UInt16 GetUInt16()
        {
            byte[] b = new byte[2];
            b[0] = mStream_U8[mIdx_i++];
            b[1] = mStream_U8[mIdx_i++];
            // The two bytes are passed in stream order; Converter decides how they combine into a
            // number.
            return Serialization.Converter.ToUInt16(b);
        }
        public Int16 GetInt16()
        {
            byte[] b = new byte[2];
            b[0] = mStream_U8[mIdx_i++];
            b[1] = mStream_U8[mIdx_i++];
            return Serialization.Converter.ToInt16(b);
        }
        public UInt32 GetUInt32()
        {
            byte[] b = new byte[4];
            b[0] = mStream_U8[mIdx_i++];
            b[1] = mStream_U8[mIdx_i++];
            b[2] = mStream_U8[mIdx_i++];
            b[3] = mStream_U8[mIdx_i++];
            return Serialization.Converter.ToUInt32(b);
        }
        public Int32 GetInt32()
        {
            byte[] b = new byte[4];
            b[0] = mStream_U8[mIdx_i++];
            b[1] = mStream_U8[mIdx_i++];
            b[2] = mStream_U8[mIdx_i++];
            b[3] = mStream_U8[mIdx_i++];
            return Serialization.Converter.ToInt32(b);
        }
        public UInt64 GetUInt64()
        {
            byte[] b = new byte[8];
            b[0] = mStream_U8[mIdx_i++];
            b[1] = mStream_U8[mIdx_i++];
            b[2] = mStream_U8[mIdx_i++];
            b[3] = mStream_U8[mIdx_i++];
            b[4] = mStream_U8[mIdx_i++];
            b[5] = mStream_U8[mIdx_i++];
            b[6] = mStream_U8[mIdx_i++];
            b[7] = mStream_U8[mIdx_i++];
            return Serialization.Converter.ToUInt64(b);
        }
        public Int64 GetInt64()
        {
            return (Int64)GetUInt64();
        }
        public byte[] GetBytes(int _NbBytes_i)
        {
            List<byte> ret = new List<byte>();
            for (int i = 0; i < _NbBytes_i; i++)
                ret.Add(mStream_U8[mIdx_i++]);
            return ret.ToArray();
        }
        public string GetString(int _Length_i)
        {
            return GetString(_Length_i, false);
        }
        public string GetString(int _Length_i, bool _Unicode_B)
        {
            string str = "";
            byte[] b = new byte[_Length_i];
            // Exactly _Length_i bytes are consumed whatever text they hold, so fields after the
            // string stay at fixed offsets; Array.Copy throws if fewer bytes remain.
            Array.Copy(mStream_U8, mIdx_i, b, 0, b.Length);
            mIdx_i += b.Length;
            // _Unicode_B selects how Converter decodes the bytes; GetString(int) passes false.
            str = Serialization.Converter.ToString(_Unicode_B, b);
            return str;
        }
    }
    #endregion
}
