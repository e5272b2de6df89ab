using System;
using FtpLib.Endianness;

namespace FtpLib
{
    /// <summary>
    /// Tool class to perform conversion of variable types following the local endianness.
    /// Endianness is ordering of bytes in memory. Check <a href="http://en.wikipedia.org/wiki/Endianness">Endianness</a> on Wikipedia.
    /// Edited bytes arrays will be provided in <see cref="Converter.Format.ToBigEndian">Big Endian</see> or 
    /// <see cref="Converter.Format.ToLittleEndian">Little Endian</see> format depending on the format specified 
    /// at Converter instantiation (<see cref="Converter"/>). <br/>
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Converter format
        /// </summary>
        public enum Format : byte
        {
            /// <summary>
            /// Little endian format
            /// </summary>
            ToLittleEndian = 0,
            /// <summary>
            /// Big Endian format
            /// </summary>
            ToBigEndian = 1
        };

        /// <summary>
        /// Format used for conversion
        /// </summary>
        public Format Format_E
        {
            // Only two states exist, so any value other than ToLittleEndian set through the setter
            // becomes big endian.
            get { return this.mToLittleEndian_B == true ? Format.ToLittleEndian : Format.ToBigEndian; }
            set { this.mToLittleEndian_B = value == Format.ToLittleEndian; }
        }

        /// <summary>
        /// Define the default conversion format
        /// </summary>
        private bool mToLittleEndian_B = true;

        /// <summary>
        /// Default class constructor
        /// </summary>
        /// <param name="_Format_E">Conversion format</param>
        public Converter(Format _Format_E)
        {           
            this.Format_E = _Format_E;
        }

        /// <summary>
        /// Convert a unsigned 64 bits integer to an array.
        /// </summary>
        /// <param name="_Val_U64">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(UInt64 _Val_U64)
        {
            // The output is always the full width of the type: 8 bytes here, 4 for 32 bits and 2
            // for 16 bits.
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_U64));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_U64));
            }
            return (Net_aU8);
        }

        /// <summary>
        /// Convert a signed 64 bits integer to an array.
        /// </summary>
        /// <param name="_Val_S64">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(Int64 _Val_S64)
        {
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_S64));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_S64));
            }
            return (Net_aU8);
        }
        /// <summary>
        /// Convert a unsigned 32 bits integer to an array.
        /// </summary>
        /// <param name="_Val_U32">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(UInt32 _Val_U32)
        {
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_U32));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_U32));
            }
            return (Net_aU8);
        }

        /// <summary>
        /// Convert a signed 32 bits integer to an array.
        /// </summary>
        /// <param name="_Val_S32">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(Int32 _Val_S32)
        {
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_S32));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_S32));
            }
            return (Net_aU8);
        }

        /// <summary>
        /// Convert a unsigned 16 bits integer to an array.
        /// </summary>
        /// <param name="_Val_U16">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(UInt16 _Val_U16)
        {
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_U16));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_U16));
            }
            return (Net_aU8);
        }

        /// <summary>
        /// Convert a signed 16 bits integer to an array.
        /// </summary>
        /// <param name="_Val_S16">Value to convert</param>
        /// <returns>Bytes array</returns>
        public byte[] ToArray(Int16 _Val_S16)
        {
            byte[] Net_aU8;
            // Use 'BitConverter con convert the input value to a bytes array. Since the CPU has its own 
            // endianness then we have to define at what format (Big Endian or Little Endian) we want to 
            // have the resulting array of bytes
            if (this.mToLittleEndian_B)
            {
                // Get an array in Little Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToLittleEndian(_Val_S16));
            }
            else
            {
                // Get an array in Big Endian format
                Net_aU8 = BitConverter.GetBytes(Conversion.CpuToBigEndian(_Val_S16));
            }
            return (Net_aU8);
        }

        /// <summary>
        /// Output array of bytes is 16 bits alignment, meaning that bytes are written from left to right
        /// </summary>
        /// <param name="_Str_O">Input string</param>
        /// <param name="_Size_i">Size of the array</param>
        /// <param name="_Unicode_B">true if a non-zero byte has been found in the input string, false otherwise</param>
        /// <returns>Array</returns>
        public byte[] ToArray(String _Str_O, int _Size_i, out bool _Unicode_B)
        {
            // The result is always exactly _Size_i bytes long. Longer input is truncated and
            // shorter input is padded.
            byte[] Arr_aOut = new byte[_Size_i];
            byte[] Arr_aIn = null;
            int i = 0;
            bool Unicode_B = false;

            // Test first if input string is valid
            if (_Str_O != null)
            {
                // A non-unicode string seems to be considered as a unicode string, but every odd bytes is set to 0x00.
                // Test if that's the case or not
                Arr_aIn = new byte[_Str_O.Length * 2];
                // Encoding.Unicode is UTF-16 little endian, so each character takes 2 bytes, low
                // byte first. For example, "AB" gives 41 00 42 00.
                System.Text.Encoding.Unicode.GetBytes(_Str_O, 0, _Str_O.Length, Arr_aIn, 0);

                // The first byte is pointless since we are in little endian byte order. Start testing at byte 1
                i = 1;
                // If every high byte is 0x00, all characters fit in one byte. An empty string also
                // counts as non-unicode here.
                while (i < Arr_aIn.Length)
                {
                    if (Arr_aIn[i] != 0x00)
                    {
                        Unicode_B = true;
                        break;
                    }
                    else
                    {
                        i += 2;
                    }
                }

                // Unicode version
                if (Unicode_B)
                {
                    // UTF-16 bytes are copied as they are and padded with 0x00. A _Size_i that is
                    // odd can cut a character in half.
                    i = 0;
                    while (i < _Size_i)
                    {
                        if (i < Arr_aIn.Length)
                        {
                            Arr_aOut[i] = Arr_aIn[i];
                        }
                        else
                        {
                            // Fill the end of the array with 0x00
                            Arr_aOut[i] = 0x00;
                        }
                        i++;
                    }
                }

                // Non-unicode version
                else
                {
                    i = 0;
                    while (i < _Size_i)
                    {
                        // Only the low byte of each character is kept. For example, "AB" with
                        // _Size_i 4 gives 41 42 20 20.
                        if ((i * 2) < Arr_aIn.Length)
                        {
                            Arr_aOut[i] = Arr_aIn[i * 2];
                        }
                        else
                        {
                            // Fill the end of the array with 0x20 (white space)
                            Arr_aOut[i] = 0x20;
                        }
                        i++;
                    }
                }
            }
            else
            {
                // A null string produces _Size_i spaces and reports non-unicode.
                i = 0;
                while (i < _Size_i)
                {
                    Arr_aOut[i] = Convert.ToByte(' ');
                    i++;
                }
            }

            // The caller learns which form was written, so it can decode later with the matching
            // ToString flag.
            _Unicode_B = Unicode_B;
            return (Arr_aOut);
        }
        /// <summary>
        /// Output array of bytes is 16 bits alignment, meaning that bytes are written from left to right
        /// </summary>
        /// <param name="_Str_O">Input string</param>
        /// <param name="_Size_i">Size of the array</param>    
        /// <returns>Array</returns>
        public byte[] ToArray(String _Str_O, int _Size_i)
        {
            bool BoolTmp = false;

            // The unicode flag is discarded. Callers that need to know which layout was written
            // must use the overload with the out parameter.
            return (ToArray(_Str_O, _Size_i, out BoolTmp));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 64 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>64 bits integer</returns>
        public UInt64 ToUInt64(params byte[] _Byte_O)
        {
            // The start index 0 means the array must hold at least the type width, or BitConverter
            // throws. Extra bytes beyond that are ignored.
            return (ToUInt64(0, _Byte_O));
        }
        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 64 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>64 bits integer</returns>
        public Int64 ToInt64(params byte[] _Byte_O)
        {
            return (ToInt64(0, _Byte_O));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 32 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>32 bits integer</returns>
        public UInt32 ToUInt32(params byte[] _Byte_O)
        {
            return (ToUInt32(0, _Byte_O));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 32 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>32 bits integer</returns>
        public Int32 ToInt32(params byte[] _Byte_O)
        {
            return (ToInt32(0, _Byte_O));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 16 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>16 bits integer</returns>
        public UInt16 ToUInt16(params byte[] _Byte_O)
        {
            return (ToUInt16(0, _Byte_O));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 16 bits integer
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>16 bits integer</returns>
        public Int16 ToInt16(params byte[] _Byte_O)
        {
            return (ToInt16(0, _Byte_O));
        }
        /// <summary>
        /// Convert an array of unsigned 8 bits integers to a string object
        /// </summary>
        /// <param name="_Byte_O">Array to convert</param>
        /// <param name="_Unicode_B">Indicate if the input string is Unicode or not</param>
        /// <returns>String object</returns>
        public String ToString(bool _Unicode_B, params byte[] _Byte_O)
        {
            return (ToString(0, _Byte_O, _Unicode_B));
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 64 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>64 bits integer</returns>
        public UInt64 ToUInt64(int _StartIdx_i, byte[] _Byte_O)
        {
            UInt64 Net_U64;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_U64 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt64(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_U64 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToUInt64(_Byte_O, _StartIdx_i));
            }
            return (Net_U64);
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 64 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>64 bits integer</returns>
        public Int64 ToInt64(int _StartIdx_i, byte[] _Byte_O)
        {
            Int64 Net_S64;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_S64 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt64(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_S64 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToInt64(_Byte_O, _StartIdx_i));
            }
            return (Net_S64);
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 32 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>32 bits integer</returns>
        public UInt32 ToUInt32(int _StartIdx_i, byte[] _Byte_O)
        {
            UInt32 Net_U32;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_U32 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt32(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_U32 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToUInt32(_Byte_O, _StartIdx_i));
            }
            return (Net_U32);
        }
        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 32 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>32 bits integer</returns>
        public Int32 ToInt32(int _StartIdx_i, byte[] _Byte_O)
        {
            Int32 Net_S32;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_S32 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt32(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_S32 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToInt32(_Byte_O, _StartIdx_i));
            }
            return (Net_S32);
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an unsigned 16 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>16 bits integer</returns>
        public UInt16 ToUInt16(int _StartIdx_i, byte[] _Byte_O)
        {
            UInt16 Net_U16;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_U16 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToUInt16(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_U16 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToUInt16(_Byte_O, _StartIdx_i));
            }
            return (Net_U16);
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to an signed 16 bits integer
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <returns>16 bits integer</returns>
        public Int16 ToInt16(int _StartIdx_i, byte[] _Byte_O)
        {
            Int16 Net_S16;
            // Use 'BitConverter' with the input array of bytes. The resulting value will be cpu endian depending. This mean that
            // if this code is running on a little endian machine, the resulting value will be little endian. Similarly, if
            // this code is running on a big endian machine, the resulting value will be big endian.
            // Hence we need to calculate the endianness to get a cpu endian value.

            if (this.mToLittleEndian_B)
            {
                // Little endian to cpu endian
                Net_S16 = Endianness.Conversion.LittleEndianToCPU(BitConverter.ToInt16(_Byte_O, _StartIdx_i));
            }
            else
            {
                // Big endian to cpu endian
                Net_S16 = Endianness.Conversion.BigEndianToCPU(BitConverter.ToInt16(_Byte_O, _StartIdx_i));
            }
            return (Net_S16);
        }

        /// <summary>
        /// Convert an array of unsigned 8 bits integers to a string
        /// </summary>
        /// <param name="_StartIdx_i">Start index from the source array</param>
        /// <param name="_Byte_O">Array to convert</param>
        /// <param name="_Unicode_B">Indicate if the input array is unicode or not</param>
        /// <returns>String object</returns>
        public String ToString(int _StartIdx_i, byte[] _Byte_O, bool _Unicode_B)
        {
            // A null array returns null rather than an empty string.
            String Str_O = null;
            int Index_i = 0;
            int i = 0;
            int j = 0;
            byte[] Buffer_U8 = null;

            if (_Byte_O != null)
            {
                if (_Unicode_B)
                {
                    // Unicode text runs to the end of the array, and only trailing U+0000
                    // characters are removed. Embedded zeros stay in the result.
                    Str_O = System.Text.Encoding.Unicode.GetString(_Byte_O, _StartIdx_i, (_Byte_O.Length - _StartIdx_i));
                    Str_O = Str_O.TrimEnd(new char[] {System.Convert.ToChar(0)});
                }
                else
                {
                    // In single-byte mode the text stops at the first 0x00 at or after the start
                    // index. If there is no 0x00, it runs to the end of the array.
                    Index_i = Array.IndexOf(_Byte_O, (byte)0x00, _StartIdx_i);

                    if (Index_i == -1)
                    {
                        Index_i = _Byte_O.Length;
                    }
 
                    // Index_i is an absolute position. When it equals the start index, the text is
                    // empty and the buffer below has length 0.
                    if (Index_i > 0)
                    {
                        // Each byte is widened to a UTF-16 unit with a zero high byte, which maps
                        // bytes 0..255 directly to U+0000..U+00FF. For example, 41 42 becomes 41
                        // 00 42 00, which decodes to "AB".
                        Buffer_U8 = new byte[((Index_i - _StartIdx_i)*2)];

                        i = 0;
                        j = _StartIdx_i;
                        while (i < Buffer_U8.Length)
                        {
                            if ((i % 2) == 0)
                            {
                                Buffer_U8[i] = _Byte_O[j];
                                j++;
                            }
                            else
                            {
                                Buffer_U8[i] = 0x00;
                            }
                            i++;
                        }
                        Str_O = System.Text.Encoding.Unicode.GetString(Buffer_U8, 0, (Buffer_U8.Length));
                    }
                    else
                    {
                        Str_O = "";
                    }
                }
            }
            return (Str_O);
        }
    }
}
