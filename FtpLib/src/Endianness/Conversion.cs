using System;

namespace FtpLib.Endianness
{
    /// <summary>
    /// Class to handle endianness convertion for simple data format (int, float, double, ...)
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Converts a 64-bit unsigned integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U64">The ordered byte encoded 64-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 64-bit unsigned integer</returns>
        public static UInt64 LittleEndianToCPU(UInt64 _Val_U64)
        {
            // On little endian hosts the value passes through unchanged; a swap happens only on
            // big endian hosts.
            UInt64 Net_U64 = _Val_U64;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U64 = Swap(Net_U64);
            }
            return (Net_U64);
        }
        /// <summary>
        /// Converts a 64-bit signed integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S64">The ordered byte encoded 64-bit signed integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 64-bit signed integer</returns>
        public static Int64 LittleEndianToCPU(Int64 _Val_S64)
        {
            // The signed overloads reinterpret the bits as unsigned and back. The casts only
            // reorder bytes and never change the bit pattern.
            return ((Int64)LittleEndianToCPU((UInt64)_Val_S64));
        }

        /// <summary>
        /// Converts a 32-bit unsigned integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U32">The ordered byte encoded 32-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 32-bit unsigned integer</returns>
        public static UInt32 LittleEndianToCPU(UInt32 _Val_U32)
        {
            UInt32 Net_U32 = _Val_U32;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U32 = Swap(Net_U32);
            }
            return (Net_U32);
        }

        /// <summary>
        /// Converts a 32-bit signed integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S32">The ordered byte encoded 32-bit signed integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 32-bit signed integer</returns>
        public static Int32 LittleEndianToCPU(Int32 _Val_S32)
        {
            return ((Int32)LittleEndianToCPU((UInt32)_Val_S32));
        }

        /// <summary>
        /// Converts a 16-bit unsigned integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U16">The ordered byte encoded 16-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 16-bit unsigned integer</returns>
        public static UInt16 LittleEndianToCPU(UInt16 _Val_U16)
        {
            UInt16 Net_U16 = _Val_U16;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U16 = Swap(Net_U16);
            }
            return (Net_U16);
        }

        /// <summary>
        /// Converts a 16-bit signed integer from little-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S16">The ordered byte encoded 16-bit signed integer</param>
        /// <returns>The appropriately ordered value of the little-endian encoded 16-bit signed integer</returns>
        public static Int16 LittleEndianToCPU(Int16 _Val_S16)
        {
            return ((Int16)LittleEndianToCPU((UInt16)_Val_S16));
        }

        /// <summary>
        /// Converts a 64-bit unsigned integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_U64">The ordered byte encoded 64-bit unsigned integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 64-bit unsigned integer</returns>
        public static UInt64 CpuToLittleEndian(UInt64 _Val_U64)
        {
            UInt64 Net_U64 = _Val_U64;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U64 = Swap(_Val_U64);
            }
            return (Net_U64);
        }

        /// <summary>
        /// Converts a 64-bit signed integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_S64">The ordered byte encoded 64-bit signed integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 64-bit signed integer</returns>
        public static Int64 CpuToLittleEndian(Int64 _Val_S64)
        {
            return ((Int64)CpuToLittleEndian((UInt64)_Val_S64));
        }

        /// <summary>
        /// Converts a 32-bit unsigned integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_U32">The ordered byte encoded 32-bit unsigned integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 32-bit unsigned integer</returns>
        public static UInt32 CpuToLittleEndian(UInt32 _Val_U32)
        {
            UInt32 Net_U32 = _Val_U32;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U32 = Swap(Net_U32);
            }
            return (Net_U32);
        }

        /// <summary>
        /// Converts a 32-bit signed integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_S32">The ordered byte encoded 32-bit signed integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 32-bit signed integer</returns>
        public static Int32 CpuToLittleEndian(Int32 _Val_S32)
        {
            return ((Int32)CpuToLittleEndian((UInt32)_Val_S32));
        }

        /// <summary>
        /// Converts a 16-bit unsigned integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_U16">The ordered byte encoded 16-bit unsigned integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 16-bit unsigned integer</returns>
        public static UInt16 CpuToLittleEndian(UInt16 _Val_U16)
        {
            UInt16 Net_U16 = _Val_U16;
            if (BitConverter.IsLittleEndian == false)
            {
                Net_U16 = Swap(Net_U16);
            }
            return (Net_U16);
        }

        /// <summary>
        /// Converts a 16-bit signed integer from the value's CPU's native endianness to little endian ordering
        /// </summary>
        /// <param name="_Val_S16">The ordered byte encoded 16-bit signed integer</param>
        /// <returns>The little-endian ordered value of the CPU's native ordered 16-bit signed integer</returns>
        public static Int16 CpuToLittleEndian(Int16 _Val_S16)
        {
            return ((Int16)CpuToLittleEndian((UInt16)_Val_S16));
        }

        /// <summary>
        /// Converts a 64-bit unsigned integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U64">The ordered byte encoded 64-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 64-bit unsigned integer</returns>
        public static UInt64 BigEndianToCPU(UInt64 _Val_U64)
        {
            UInt64 Net_U64 = _Val_U64;
            // The big endian direction swaps on little endian hosts, which is the reverse
            // condition of the little endian methods above.
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U64 = Swap(Net_U64);
            }
            return (Net_U64);
        }

        /// <summary>
        /// Converts a 64-bit signed integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S64">The ordered byte encoded 64-bit signed integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 64-bit signed integer</returns>
        public static Int64 BigEndianToCPU(Int64 _Val_S64)
        {
            return ((Int64)BigEndianToCPU((UInt64)_Val_S64));
        }

        /// <summary>
        /// Converts a 32-bit unsigned integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U32">The ordered byte encoded 32-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 32-bit unsigned integer</returns>
        public static UInt32 BigEndianToCPU(UInt32 _Val_U32)
        {
            UInt32 Net_U32 = _Val_U32;
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U32 = Swap(Net_U32);
            }
            return (Net_U32);
        }

        /// <summary>
        /// Converts a 32-bit signed integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S32">The ordered byte encoded 32-bit signed integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 32-bit signed integer</returns>
        public static Int32 BigEndianToCPU(Int32 _Val_S32)
        {
            return ((Int32)BigEndianToCPU((UInt32)_Val_S32));
        }

        /// <summary>
        /// Converts a 16-bit unsigned integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_U16">The ordered byte encoded 16-bit unsigned integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 16-bit unsigned integer</returns>
        public static UInt16 BigEndianToCPU(UInt16 _Val_U16)
        {
            UInt16 Net_U16 = _Val_U16;
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U16 = Swap(Net_U16);
            }
            return (Net_U16);
        }

        /// <summary>
        /// Converts a 16-bit signed integer from big-endian to the value's CPU's native endianness
        /// </summary>
        /// <param name="_Val_S16">The ordered byte encoded 16-bit signed integer</param>
        /// <returns>The appropriately ordered value of the big-endian encoded 16-bit signed integer</returns>
        public static Int16 BigEndianToCPU(Int16 _Val_S16)
        {
            return ((Int16)BigEndianToCPU((UInt16)_Val_S16));
        }

        /// <summary>
        /// Converts a 64-bit unsigned integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_U64">The ordered byte encoded 64-bit unsigned integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 64-bit unsigned integer</returns>
        public static UInt64 CpuToBigEndian(UInt64 _Val_U64)
        {
            UInt64 Net_U64 = _Val_U64;
            // For example, 0x0102030405060708 on a little endian host becomes 0x0807060504030201,
            // so GetBytes then emits 01 02 ... 08.
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U64 = Swap(_Val_U64);
            }
            return (Net_U64);
        }
        /// <summary>
        /// Converts a 64-bit signed integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_S64">The ordered byte encoded 64-bit signed integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 64-bit signed integer</returns>
        public static Int64 CpuToBigEndian(Int64 _Val_S64)
        {
            return ((Int64)CpuToBigEndian((UInt64)_Val_S64));
        }
        /// <summary>
        /// Converts a 32-bit unsigned integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_U32">The ordered byte encoded 32-bit unsigned integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 32-bit unsigned integer</returns>
        public static UInt32 CpuToBigEndian(UInt32 _Val_U32)
        {
            UInt32 Net_U32 = _Val_U32;
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U32 = Swap(Net_U32);
            }
            return (Net_U32);
        }

        /// <summary>
        /// Converts a 32-bit signed integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_S32">The ordered byte encoded 32-bit signed integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 32-bit signed integer</returns>
        public static Int32 CpuToBigEndian(Int32 _Val_S32)
        {
            return ((Int32)CpuToBigEndian((UInt32)_Val_S32));
        }

        /// <summary>
        /// Converts a 16-bit unsigned integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_U16">The ordered byte encoded 16-bit unsigned integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 16-bit unsigned integer</returns>
        public static UInt16 CpuToBigEndian(UInt16 _Val_U16)
        {
            UInt16 Net_U16 = _Val_U16;
            if (BitConverter.IsLittleEndian == true)
            {
                Net_U16 = Swap(Net_U16);
            }
            return (Net_U16);
        }

        /// <summary>
        /// Converts a 16-bit signed integer from the value's CPU's native endianness to big endian ordering
        /// </summary>
        /// <param name="_Val_S16">The ordered byte encoded 16-bit signed integer</param>
        /// <returns>The big-endian ordered value of the CPU's native ordered 16-bit signed integer</returns>
        public static Int16 CpuToBigEndian(Int16 _Val_S16)
        {
            return ((Int16)CpuToBigEndian((UInt16)_Val_S16));
        }

        /// <summary>
        /// The bytes are reversed in place. Swap is its own inverse, so applying it twice restores
        /// the original value.
        /// </summary>
        private static UInt64 Swap(UInt64 _Val_U64)
        {
            byte[] Arr_U8 = BitConverter.GetBytes(_Val_U64);
            Array.Reverse(Arr_U8);
            // Reading the bytes back as signed and casting to unsigned keeps the bit pattern in
            // the default unchecked context.
            return ((UInt64)BitConverter.ToInt64(Arr_U8, 0));
        }

        private static Int64 Swap(Int64 _Val_S64)
        {
            return ((Int64)Swap((UInt64)_Val_S64));
        }

        private static UInt32 Swap(UInt32 _Val_U32)
        {
            byte[] Arr_U8 = BitConverter.GetBytes(_Val_U32);
            Array.Reverse(Arr_U8);
            return ((UInt32)BitConverter.ToInt32(Arr_U8, 0));
        }

        private static Int32 Swap(Int32 _Val_S32)
        {
            return ((Int32)Swap((UInt32)_Val_S32));
        }

        private static UInt16 Swap(UInt16 _Val_U16)
        {
            byte[] Arr_U8 = BitConverter.GetBytes(_Val_U16);
            Array.Reverse(Arr_U8);
            // For example, 0x1234 becomes 0x3412.
            return ((UInt16)BitConverter.ToInt16(Arr_U8, 0));
        }

        private static Int16 Swap(Int16 _Val_S16)
        {
            return ((Int16)Swap((UInt16)_Val_S16));

        }
    }
}
