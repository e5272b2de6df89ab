/*
 * Converts integers to and from little-endian byte arrays, and strings to and from fixed-size byte
 * fields. Writers pass each integer through CpuToLittleEndian before BitConverter.GetBytes, and
 * readers apply LittleEndianToCPU after BitConverter reads, so the array order is little-endian on
 * any CPU. A string is stored either as UTF-16LE or as one byte per character, and the ToArray out
 * flag tells which form was used so the caller can pass the same flag to ToString.
 */
using System;
using System.Text;

namespace Serialization
{
    public static class Converter
    {

        public static byte[] ToArray(UInt64 _Val_U64)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_U64)); }

        public static byte[] ToArray(Int64 _Val_S64)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_S64)); }


        /// <summary>
        /// Example: 0x12345678 yields {0x78, 0x56, 0x34, 0x12} on either byte order.
        /// </summary>
        public static byte[] ToArray(UInt32 _Val_U32)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_U32)); }

        public static byte[] ToArray(Int32 _Val_S32)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_S32)); }


        public static byte[] ToArray(UInt16 _Val_U16)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_U16)); }

        public static byte[] ToArray(Int16 _Val_S16)
        { return BitConverter.GetBytes(Endianness.Conversion.CpuToLittleEndian(_Val_S16)); }


        /// <summary>
        /// Always returns exactly _Size_i bytes, truncating or padding the encoded text; a negative
        /// size makes the allocation throw.
        /// </summary>
        public static byte[] ToArray(String _Str_O, Int32 _Size_i, out bool _Unicode_B)
        {
            Byte[] theResult_ans = new Byte[_Size_i];

            Int32 i;
            byte[] theData_ans = null;
            bool theUnicode_B = false;

            if (_Str_O != null)
            {
                theData_ans = new byte[_Str_O.Length * 2];

                Encoding.Unicode.GetBytes(_Str_O, 0, _Str_O.Length, theData_ans, 0);

                // Encoding.Unicode is little-endian, so odd indexes hold each char's high byte.
                // Any nonzero high byte means a char above U+00FF, which a single byte cannot
                // hold.
                for (i = 1; i < theData_ans.Length; i = i + 2)
                {
                    if (theData_ans[i] != 0x00)
                    {
                        theUnicode_B = true;
                        break;
                    }
                }


                if (theUnicode_B)
                {
                    for (i = 0; i < _Size_i; i++)
                    {
                        if (i < theData_ans.Length)
                        {
                            theResult_ans[i] = theData_ans[i];
                        }
                        else
                        {
                            theResult_ans[i] = 0x00;
                        }
                    }
                }
                else
                {
                    // Keeps the low byte of each char and pads with spaces. For "AB" and size 4,
                    // the bytes {0x41,0,0x42,0} become {0x41,0x42,0x20,0x20}.
                    for (i = 0; i < _Size_i; i++)
                    {
                        if ((i * 2) < theData_ans.Length)
                        {
                            theResult_ans[i] = theData_ans[i * 2];
                        }
                        else
                        {
                            theResult_ans[i] = 0x20;
                        }
                    }
                }
            }
            else
            {
                // A null string gives a field of spaces and reports the single-byte form.
                for (i = 0; i < _Size_i; i++)
                {
                    theResult_ans[i] = Convert.ToByte(' ');
                }
            }

            _Unicode_B = theUnicode_B;

            return theResult_ans;
        }

        public static byte[] ToArray(String _Str_O, Int32 _Size_i)
        {
            bool theUnicodeTmp_B = false;
            return ToArray(_Str_O, _Size_i, out theUnicodeTmp_B);
        }

        public static UInt64 ToUInt64(params byte[] _Byte_O)
        { return ToUInt64(0, _Byte_O); }

        public static Int64 ToInt64(params byte[] _Byte_O)
        { return ToInt64(0, _Byte_O); }


        public static UInt32 ToUInt32(params byte[] _Byte_O)
        { return ToUInt32(0, _Byte_O); }

        public static Int32 ToInt32(params byte[] _Byte_O)
        { return ToInt32(0, _Byte_O); }


        public static UInt16 ToUInt16(params byte[] _Byte_O)
        { return ToUInt16(0, _Byte_O); }

        public static Int16 ToInt16(params byte[] _Byte_O)
        { return ToInt16(0, _Byte_O); }



        /// <summary>
        /// The flag comes first here but last in the three-parameter overload.
        /// </summary>
        public static String ToString(bool _Unicode_B, params byte[] _Byte_O)
        { return ToString(0, _Byte_O, _Unicode_B); }


        public static UInt64 ToUInt64(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt64(_Byte_O, _StartIdx_i)); }

        public static Int64 ToInt64(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt64(_Byte_O, _StartIdx_i)); }


        /// <summary>
        /// BitConverter throws if fewer than four bytes follow _StartIdx_i. The bytes are read in
        /// native order, and LittleEndianToCPU swaps them only on a big-endian CPU.
        /// </summary>
        public static UInt32 ToUInt32(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt32(_Byte_O, _StartIdx_i)); }

        public static Int32 ToInt32(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt32(_Byte_O, _StartIdx_i)); }


        public static UInt16 ToUInt16(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt16(_Byte_O, _StartIdx_i)); }

        public static Int16 ToInt16(int _StartIdx_i, byte[] _Byte_O)
        { return Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt16(_Byte_O, _StartIdx_i)); }



        public static String ToString(int _StartIdx_i, byte[] _Byte_O, bool _Unicode_B)
        {
            String theResult_O = null;

            int theIdx_i = 0;
            int theI_i = 0;
            int theJ_i = 0;

            byte[] theTmpBuffer = null;

            if (_Byte_O != null)
            {
                if (_Unicode_B)
                {
                    // Only trailing NUL chars are trimmed, which removes the 0x00 padding of
                    // ToArray's Unicode form; NULs inside the text remain.
                    theResult_O = Encoding.Unicode.GetString(_Byte_O, _StartIdx_i, _Byte_O.Length - _StartIdx_i);
                    theResult_O = theResult_O.TrimEnd('\0');
                }
                else
                {
                    // The text ends at the first 0x00 at or after _StartIdx_i, or at the end of
                    // the array if there is none.
                    theIdx_i = Array.IndexOf(_Byte_O, (byte)0x00, _StartIdx_i);

                    if (theIdx_i == -1)
                    {
                        theIdx_i = _Byte_O.Length;
                    }

                    // A terminator at index 0 gives "". A terminator exactly at a nonzero start
                    // gives a zero-length buffer, and GetString then also returns "".
                    if (theIdx_i > 0)
                    {
                        // Each byte becomes a UTF-16 unit with a zero high byte, so byte b decodes
                        // to char U+00bb, the reverse of the single-byte ToArray form. For example
                        // {0x48,0x69,0x00} gives "Hi". Space padding is not stripped, so "AB"
                        // stored in 4 bytes reads back as "AB  ".
                        theTmpBuffer = new byte[(theIdx_i - _StartIdx_i) * 2];
                        for (theI_i = 0, theJ_i = _StartIdx_i; theI_i < theTmpBuffer.Length; theI_i++)
                        {
                            if ((theI_i % 2) == 0)
                            {
                                theTmpBuffer[theI_i] = _Byte_O[theJ_i++];
                            }
                            else
                            {
                                theTmpBuffer[theI_i] = 0;
                            }
                        }

                        theResult_O = Encoding.Unicode.GetString(theTmpBuffer, 0, theTmpBuffer.Length);
                    }
                    else
                    {
                        theResult_O = "";
                    }
                }
            }

            return theResult_O;
        }



    }
}
