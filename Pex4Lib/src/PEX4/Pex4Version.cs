using System;

namespace PEX4
{
    /// <summary>
    /// Version of one part of the board, as the shared memory holds it.
    /// </summary>
    public class Pex4Version
    {
        private UInt32 mMajor_U32;
        public UInt32 Major_U32
        {
            get { return mMajor_U32; }
            set { mMajor_U32 = value; }
        }
        private UInt32 mMinor_U32;
        public UInt32 Minor_U32
        {
            get { return mMinor_U32; }
            set { mMinor_U32 = value; }
        }
        private UInt32 mBuild_U32;
        public UInt32 Build_U32
        {
            get { return mBuild_U32; }
            set { mBuild_U32 = value; }
        }
    }
}
