using System;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// IPv4 settings of one Ethernet interface of the gateway. The interface name is not sent:
    /// the position of the entry in the list gives it.
    /// </summary>
    public class IpV4Settings
    {
        /// <summary>
        /// Ethernet interfaces of the gateway, in port order.
        /// </summary>
        public static string[] GBE_ETH_INTERFACE = { "eth0", "eth1", "eth2", "eth3" };

        private string mInterface_O = "";
        private string mAddress_O = "";
        private string mMask_O = "";
        private string mGateway_O = "";

        public IpV4Settings(string _Interface_O, string _Address_O, string _Mask_O, string _Gateway_O)
        {
            mInterface_O = _Interface_O;
            mAddress_O = _Address_O;
            mMask_O = _Mask_O;
            mGateway_O = _Gateway_O;
        }

        /// <summary>
        /// Serializes the address, the mask and the gateway, 4 bytes each.
        /// </summary>
        public byte[] ToByte()
        {
            Serializer lSerializer_O = new Serializer();

            try
            {
                lSerializer_O.Add(SafeConvertToU32(mAddress_O));
                lSerializer_O.Add(SafeConvertToU32(mMask_O));
                lSerializer_O.Add(SafeConvertToU32(mGateway_O));
            }
            catch (Exception)
            {
                lSerializer_O.Clear();
                throw;
            }
            return lSerializer_O.ToByte();
        }
        public int FromByte(int _StartIdx_i, byte[] _Byte_O)
        {
            Deserializer lDeserializer_O = new Deserializer(_StartIdx_i, _Byte_O);

            try
            {
                mAddress_O = SafeConvertFromU32(lDeserializer_O.GetUInt32());
                mMask_O = SafeConvertFromU32(lDeserializer_O.GetUInt32());
                mGateway_O = SafeConvertFromU32(lDeserializer_O.GetUInt32());
            }
            catch (Exception)
            {
                mAddress_O = "";
                mMask_O = "";
                mGateway_O = "";
                throw;
            }
            return lDeserializer_O.NbBytesRead_i;
        }

        /// <summary>
        /// Dotted text to a value whose most significant byte is the first part: "192.168.0.1"
        /// gives 0xC0A80001. Text that is not an address gives 0.
        /// </summary>
        public static UInt32 SafeConvertToU32(string _Address_O)
        {
            UInt32 lResult_U32 = 0;

            if (!Pex4Manager.IsValidIp(_Address_O))
            {
                return 0;
            }
            foreach (string lPart_O in _Address_O.Split('.'))
            {
                lResult_U32 = (lResult_U32 << 8) | byte.Parse(lPart_O);
            }
            return lResult_U32;
        }

        /// <summary>
        /// The value back to dotted text, most significant byte first.
        /// </summary>
        public static string SafeConvertFromU32(UInt32 _Address_U32)
        {
            return String.Format("{0}.{1}.{2}.{3}", (_Address_U32 >> 24) & 0xFF, (_Address_U32 >> 16) & 0xFF, (_Address_U32 >> 8) & 0xFF, _Address_U32 & 0xFF);
        }
    }
}
