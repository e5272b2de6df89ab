/*
 * Holds three version triples plus PCIe negotiated speed and width, and converts them to and from
 * a flat byte block through Serializer and Deserializer. ToByte and FromByte walk the same eleven
 * UInt32 values in the same order: the API, H3xPex4 and Plx8608 versions as Major, Minor, Build,
 * then speed and width. Any field that is added or moved must change both methods in the same way,
 * or old blocks will decode into the wrong fields.
 */
using System;
using PEX4;
using Serialization;

namespace Pex4Lib
{
    public class SharedMemData
    {
        public Pex4Version ApiVersion_O
        {
            get { return mApiVersion_O; }
            set { mApiVersion_O = value; }
        }
        public Pex4Version H3xPex4Version_O
        {
            get { return mH3xPex4Version_O; }
            set { mH3xPex4Version_O = value; }
        }
        public Pex4Version Plx8608Version_O
        {
            get { return mPlx8608Version_O; }
            set { mPlx8608Version_O = value; }
        }
        public Pex4PcieStatus PcieStatus_O
        {
            get { return mPcieStatus_O; }
            set { mPcieStatus_O = value; }
        }

        private Pex4Version mApiVersion_O = new Pex4Version();
        private Pex4Version mH3xPex4Version_O = new Pex4Version();
        private Pex4Version mPlx8608Version_O = new Pex4Version();
        private Pex4PcieStatus mPcieStatus_O = new Pex4PcieStatus();

        /// <summary>
        /// Clear is virtual, so an override in a derived class runs here, before that class's own
        /// constructor body.
        /// </summary>
        public SharedMemData()
        {
            Clear();
        }

        public virtual void Clear()
        {
            mApiVersion_O = new Pex4Version();
            mH3xPex4Version_O = new Pex4Version();
            mPlx8608Version_O = new Pex4Version();
            mPcieStatus_O = new Pex4PcieStatus();
        }

        /// <summary>
        /// If any Add throws, the serializer is cleared and the exception is rethrown, so no
        /// partial block is returned. A property set to null makes its Add line throw a
        /// NullReferenceException.
        /// </summary>
        public virtual byte[] ToByte()
        {
            Serializer theSer_O = new Serializer();

            try
            {
                theSer_O.Add(ApiVersion_O.Major_U32);
                theSer_O.Add(ApiVersion_O.Minor_U32);
                theSer_O.Add(ApiVersion_O.Build_U32);

                theSer_O.Add(H3xPex4Version_O.Major_U32);
                theSer_O.Add(H3xPex4Version_O.Minor_U32);
                theSer_O.Add(H3xPex4Version_O.Build_U32);

                theSer_O.Add(Plx8608Version_O.Major_U32);
                theSer_O.Add(Plx8608Version_O.Minor_U32);
                theSer_O.Add(Plx8608Version_O.Build_U32);

                theSer_O.Add(PcieStatus_O.NegotiatedSpeed_U32);
                theSer_O.Add(PcieStatus_O.NegotiatedWidth_U32);
            }
            catch (Exception)
            {
                theSer_O.Clear();
                throw;
            }

            return theSer_O.ToByte();
        }

        public virtual int FromByte(byte[] _Byte_O)
        { return FromByte(0, _Byte_O); }
        /// <summary>
        /// Values are written into the existing version and status objects, so references that
        /// callers already hold see the new values. The return value is the deserializer's
        /// NbBytesRead_i after the eleven reads, counted from _StartIdx_i.
        /// </summary>
        public virtual int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer theDser_O = new Deserializer(_StartIdx_i, _Byte_O);

            try
            {
                ApiVersion_O.Major_U32 = theDser_O.GetUInt32();
                ApiVersion_O.Minor_U32 = theDser_O.GetUInt32();
                ApiVersion_O.Build_U32 = theDser_O.GetUInt32();

                H3xPex4Version_O.Major_U32 = theDser_O.GetUInt32();
                H3xPex4Version_O.Minor_U32 = theDser_O.GetUInt32();
                H3xPex4Version_O.Build_U32 = theDser_O.GetUInt32();

                Plx8608Version_O.Major_U32 = theDser_O.GetUInt32();
                Plx8608Version_O.Minor_U32 = theDser_O.GetUInt32();
                Plx8608Version_O.Build_U32 = theDser_O.GetUInt32();

                PcieStatus_O.NegotiatedSpeed_U32 = theDser_O.GetUInt32();
                PcieStatus_O.NegotiatedWidth_U32 = theDser_O.GetUInt32();
            }
            catch (Exception)
            {
                // Clear swaps in fresh objects and discards the fields already read. Objects a
                // caller fetched earlier keep those partial values.
                Clear();
                throw;
            }

            return theDser_O.NbBytesRead_i;
        }
    }
}
