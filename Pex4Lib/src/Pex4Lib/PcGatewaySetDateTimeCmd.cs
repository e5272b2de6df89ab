/*
 * Date and time setting command whose body is six 32-bit values after the base header: hours,
 * minutes, seconds, day, month and year, in that order. ToByte and FromByte must keep that order
 * in step, and FromByte reports the header plus 24 body bytes as consumed.
 */
using System;
using Serialization;

namespace Pex4Lib
{
    public class PcGatewaySetDateTimeCmd : PcGatewayCmd
    {
        /// <summary>
        /// None of the setters checks a range: a value such as 25 hours or month 0 is stored and
        /// serialized unchanged.
        /// </summary>
        private uint mHours_U32;
        public uint  Hours_U32
        {
            get { return mHours_U32; }
            set { mHours_U32 = value; }
        }
        private uint mMinutes_U32;
        public uint  Minutes_U32
        {
            get { return mMinutes_U32; }
            set { mMinutes_U32 = value; }
        }
        private uint mSeconds_U32;
        public uint  Seconds_U32
        {
            get { return mSeconds_U32; }
            set { mSeconds_U32 = value; }
        }
        private uint mDay_U32;
        public uint  Day_U32
        {
            get { return mDay_U32; }
            set { mDay_U32 = value; }
        }
        private uint mMonth_U32;
        public uint  Month_U32
        {
            get { return mMonth_U32; }
            set { mMonth_U32 = value; }
        }
        private uint mYear_U32;
        public uint  Year_U32
        {
            get { return mYear_U32; }
            set { mYear_U32 = value; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PcGatewaySetDateTimeCmd()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewaySetDateTimeCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            // Every part becomes zero, so a new command carries day 0, month 0 and year 0 until
            // the caller sets them.
            mHours_U32 = 0;
            mMinutes_U32 = 0;
            mSeconds_U32 = 0;
            mDay_U32 = 0;
            mMonth_U32 = 0;
            mYear_U32 = 0;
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
                // Time fields come before date fields; the reads in FromByte follow the same
                // sequence.
                lSerializer_O.Add(mHours_U32);
                lSerializer_O.Add(mMinutes_U32);
                lSerializer_O.Add(mSeconds_U32);
                lSerializer_O.Add(mDay_U32);
                lSerializer_O.Add(mMonth_U32);
                lSerializer_O.Add(mYear_U32);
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
                // Reading consumes 6 × 4 = 24 bytes; a buffer that ends earlier throws from
                // GetUInt32, and the catch below resets all six fields.
                mHours_U32   = lDeserializer_O.GetUInt32();
                mMinutes_U32 = lDeserializer_O.GetUInt32();
                mSeconds_U32 = lDeserializer_O.GetUInt32();
                mDay_U32     = lDeserializer_O.GetUInt32();
                mMonth_U32   = lDeserializer_O.GetUInt32();
                mYear_U32    = lDeserializer_O.GetUInt32();
            }
            catch (Exception)
            {
                Clear();
                throw;
            }
            // The count includes the header because the Deserializer measures from _StartIdx_i,
            // not from the first body byte.
            return lDeserializer_O.NbBytesRead_i;
        }
    }
}
