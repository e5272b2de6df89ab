/*
 * Gateway IP settings command carrying a list of IpV4Settings entries after the base header,
 * preceded by a one-byte count. ToByte writes at most ten entries, each serialized by the entry
 * itself. FromByte reads the count, then lets each new IpV4Settings parse its own bytes and
 * advances by what it consumed. Entries are named by their position in
 * IpV4Settings.GBE_ETH_INTERFACE.
 */
using System;
using System.Collections.Generic;
using Serialization;

namespace Pex4Lib
{
    /// <summary>
    /// C# wrapper for GwIpSettingsCmd.
    /// </summary>
    public class PcGatewayIpSettingsCmd : PcGatewayCmd
    {
        /// <summary>
        /// Returns the live list rather than a copy, so callers fill the command by adding to it;
        /// Clear and FromByte empty this same list object.
        /// </summary>
        public List<IpV4Settings> IpSettings_O
        {
            get { return mIpSettings_O; }
        }
        private List<IpV4Settings> mIpSettings_O = new List<IpV4Settings>();

        /// <summary>
        /// The default constructor.
        /// </summary>
        public PcGatewayIpSettingsCmd()
        {
            Clear();
        }
        /// <summary>
        /// Another constructor.
        /// </summary>
        /// <param name="_Byte_O">Wrapped data of size Size_U32.</param>
        public PcGatewayIpSettingsCmd(byte[] _Byte_O)
        {
            FromByte(_Byte_O);
        }

        public override void Clear()
        {
            base.Clear();
            mIpSettings_O.Clear();
        }

        /// <summary>
        /// Serializes the command.
        /// </summary>
        /// <returns>A buffer of bytes representing the command. The size of the buffer equals Size_U32.</returns>
        /// <exception cref="Exception">Thrown if the command could not be serialized (contains invalid values for instance).</exception>
        public override byte[] ToByte()
        {
            Serializer lSerializer_O = new Serializer();
            int       lNbItem_i = 0;
            int       lItemIdx_i = 0;

            try
            {
                lSerializer_O.Add(base.ToByte());

                lNbItem_i = mIpSettings_O.Count;
                // Caps the written entries at ten, which also keeps the count within one byte;
                // with 12 entries the count byte is 10 and the last two are not sent.
                if (lNbItem_i > 10)
                {
                    lNbItem_i = 10;
                }
                lSerializer_O.Add((byte)lNbItem_i);
                for (lItemIdx_i = 0; lItemIdx_i < lNbItem_i; lItemIdx_i++)
                {
                    lSerializer_O.Add(mIpSettings_O[lItemIdx_i].ToByte());
                }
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
            int          lNbIpConfig_i = 0;
            int          lIpConfigIdx_i = 0;
            IpV4Settings lIpSetting_O = null;
            string       lInterface_O = "";

            try
            {
                lDeserializer_O.Idx_i += base.FromByte(lDeserializer_O.Idx_i, lDeserializer_O.Stream_U8);

                // The count is taken as read, anywhere from 0 to 255; the cap of ten applies only
                // when writing.
                lNbIpConfig_i = lDeserializer_O.GetByte();
                // Entries already in the list are dropped, so after parsing it holds only what
                // this buffer described.
                mIpSettings_O.Clear();
                for (lIpConfigIdx_i = 0; lIpConfigIdx_i < lNbIpConfig_i; lIpConfigIdx_i++)
                {
                    // Entry i takes the interface name at index i of GBE_ETH_INTERFACE; entries
                    // past the end of that array get an empty name.
                    if (lIpConfigIdx_i < IpV4Settings.GBE_ETH_INTERFACE.Length)
                    {
                        lInterface_O = IpV4Settings.GBE_ETH_INTERFACE[lIpConfigIdx_i];
                    }
                    else
                    {
                        lInterface_O = "";
                    }
                    lIpSetting_O = new IpV4Settings(lInterface_O, "", "", "");
                    // Each entry's length comes from its own FromByte, so the reader moves on by
                    // exactly what that entry consumed.
                    lDeserializer_O.Idx_i += lIpSetting_O.FromByte(lDeserializer_O.Idx_i, lDeserializer_O.Stream_U8);
                    mIpSettings_O.Add(lIpSetting_O);
                }
            }
            catch (Exception)
            {
                Clear();
                throw;
            }
            return lDeserializer_O.NbBytesRead_i;
        }
    }
}
