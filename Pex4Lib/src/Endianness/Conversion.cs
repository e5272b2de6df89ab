using System;

namespace Endianness
{
    /// <summary>
    /// Byte order helpers. Each one is a no-op when the CPU already has the target order and
    /// reverses the bytes otherwise.
    /// </summary>
    public static class Conversion
    {
        /// <summary>Little endian to configured CPU endianness</summary>
        public static UInt64 LittleEndianToCPU(UInt64 _Val_U64)
        {
            UInt64 theResult_U = _Val_U64;
            // BitConverter.IsLittleEndian reflects the running CPU, so on x86 and x64 these
            // little-endian calls return the value unchanged.
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Little endian to configured CPU endianness</summary>
        public static Int64 LittleEndianToCPU(Int64 _Val_S64)
        { return (Int64)LittleEndianToCPU((UInt64)_Val_S64); }


        /// <summary>Little endian to configured CPU endianness</summary>
        public static UInt32 LittleEndianToCPU(UInt32 _Val_U32)
        {
            UInt32 theResult_U = _Val_U32;
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Little endian to configured CPU endianness</summary>
        public static Int32 LittleEndianToCPU(Int32 _Val_S32)
        { return (Int32)LittleEndianToCPU((UInt32)_Val_S32); }


        /// <summary>Little endian to configured CPU endianness</summary>
        public static UInt16 LittleEndianToCPU(UInt16 _Val_U16)
        {
            UInt16 theResult_U = _Val_U16;
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Little endian to configured CPU endianness</summary>
        public static Int16 LittleEndianToCPU(Int16 _Val_S16)
        { return (Int16)LittleEndianToCPU((UInt16)_Val_S16); }



        /// <summary>Configured CPU endianness to little endian</summary>
        public static UInt64 CpuToLittleEndian(UInt64 _Val_U64)
        {
            UInt64 theResult_U = _Val_U64;
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(_Val_U64);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to little endian</summary>
        public static Int64 CpuToLittleEndian(Int64 _Val_S64)
        { return (Int64)CpuToLittleEndian((UInt64)_Val_S64); }


        /// <summary>Configured CPU endianness to little endian</summary>
        public static UInt32 CpuToLittleEndian(UInt32 _Val_U32)
        {
            UInt32 theResult_U = _Val_U32;
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to little endian</summary>
        public static Int32 CpuToLittleEndian(Int32 _Val_S32)
        { return (Int32)CpuToLittleEndian((UInt32)_Val_S32); }


        /// <summary>Configured CPU endianness to little endian</summary>
        public static UInt16 CpuToLittleEndian(UInt16 _Val_U16)
        {
            UInt16 theResult_U = _Val_U16;
            if (!BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to little endian</summary>
        public static Int16 CpuToLittleEndian(Int16 _Val_S16)
        { return (Int16)CpuToLittleEndian((UInt16)_Val_S16); }



        /// <summary>Big endian to configured CPU endianness</summary>
        public static UInt64 BigEndianToCPU(UInt64 _Val_U64)
        {
            UInt64 theResult_U = _Val_U64;
            // On a little-endian CPU big-endian data must be reversed, so 0x11223344 becomes
            // 0x44332211.
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Big endian to configured CPU endianness</summary>
        public static Int64 BigEndianToCPU(Int64 _Val_S64)
        { return (Int64)BigEndianToCPU((UInt64)_Val_S64); }


        /// <summary>Big endian to configured CPU endianness</summary>
        public static UInt32 BigEndianToCPU(UInt32 _Val_U32)
        {
            UInt32 theResult_U = _Val_U32;
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Big endian to configured CPU endianness</summary>
        public static Int32 BigEndianToCPU(Int32 _Val_S32)
        { return (Int32)BigEndianToCPU((UInt32)_Val_S32); }


        /// <summary>Big endian to configured CPU endianness</summary>
        public static UInt16 BigEndianToCPU(UInt16 _Val_U16)
        {
            UInt16 theResult_U = _Val_U16;
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }

            return theResult_U;
        }
        /// <summary>Big endian to configured CPU endianness</summary>
        public static Int16 BigEndianToCPU(Int16 _Val_S16)
        { return (Int16)BigEndianToCPU((UInt16)_Val_S16); }



        /// <summary>Configured CPU endianness to big endian</summary>
        public static UInt64 CpuToBigEndian(UInt64 _Val_U64)
        {
            UInt64 theResult_U = _Val_U64;
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(_Val_U64);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to big endian</summary>
        public static Int64 CpuToBigEndian(Int64 _Val_S64)
        { return (Int64)CpuToBigEndian((UInt64)_Val_S64); }


        /// <summary>Configured CPU endianness to big endian</summary>
        public static UInt32 CpuToBigEndian(UInt32 _Val_U32)
        {
            UInt32 theResult_U = _Val_U32;
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to big endian</summary>
        public static Int32 CpuToBigEndian(Int32 _Val_S32)
        { return (Int32)CpuToBigEndian((UInt32)_Val_S32); }


        /// <summary>Configured CPU endianness to big endian</summary>
        public static UInt16 CpuToBigEndian(UInt16 _Val_U16)
        {
            UInt16 theResult_U = _Val_U16;
            if (BitConverter.IsLittleEndian)
            {
                theResult_U = Swap(theResult_U);
            }
            return theResult_U;

        }
        /// <summary>Configured CPU endianness to big endian</summary>
        public static Int16 CpuToBigEndian(Int16 _Val_S16)
        { return (Int16)CpuToBigEndian((UInt16)_Val_S16); }



        /// <summary>
        /// Reverses the bytes through an array. The casts back from signed reads keep all bits, so
        /// nothing overflows.
        /// </summary>
        private static UInt64 Swap(UInt64 _Val_U64)
        {
            byte[] theUIntBytes = BitConverter.GetBytes(_Val_U64);
            Array.Reverse(theUIntBytes);

            return (UInt64)BitConverter.ToInt64(theUIntBytes, 0);
        }
        private static Int64 Swap(Int64 _Val_S64)
        { return (Int64)Swap((UInt64)_Val_S64); }

        private static UInt32 Swap(UInt32 _Val_U32)
        {
            byte[] theUIntBytes = BitConverter.GetBytes(_Val_U32);
            Array.Reverse(theUIntBytes);

            return (UInt32)BitConverter.ToInt32(theUIntBytes, 0);
        }
        private static Int32 Swap(Int32 _Val_S32)
        { return (Int32)Swap((UInt32)_Val_S32); }

        private static UInt16 Swap(UInt16 _Val_U16)
        {
            byte[] theUIntBytes = BitConverter.GetBytes(_Val_U16);
            Array.Reverse(theUIntBytes);

            return (UInt16)BitConverter.ToInt16(theUIntBytes, 0);
        }
        private static Int16 Swap(Int16 _Val_S16)
        { return (Int16)Swap((UInt16)_Val_S16); }



    }
}
