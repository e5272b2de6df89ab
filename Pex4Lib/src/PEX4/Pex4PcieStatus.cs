using System;

namespace PEX4
{
    /// <summary>
    /// PCIe link to the server as the board negotiated it; a width of 0 means no link.
    /// </summary>
    public class Pex4PcieStatus
    {
        private UInt32 mNegotiatedSpeed_U32;
        public UInt32 NegotiatedSpeed_U32
        {
            get { return mNegotiatedSpeed_U32; }
            set { mNegotiatedSpeed_U32 = value; }
        }
        private UInt32 mNegotiatedWidth_U32;
        public UInt32 NegotiatedWidth_U32
        {
            get { return mNegotiatedWidth_U32; }
            set { mNegotiatedWidth_U32 = value; }
        }
    }
}
