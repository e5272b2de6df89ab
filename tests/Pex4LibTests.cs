/*
 * Checks Pex4Lib's PC-gateway commands, its IPv4 text conversion, the shared-memory record and the
 * log. Commands gives the theory each command filled with test values, together with its parsing
 * constructor. The theory serializes a command, checks that the command code and status are the
 * first two bytes, parses it back and compares both the bytes and the length FromByte reports.
 * DownloadFtpBytes builds the download-FTP command from raw Serializer bytes, and a separate fact
 * checks its getters. Other facts cover the cap of ten IP settings, zero for bad address text,
 * SharedMemData clearing itself after a failed read, and the log level filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pex4Lib;
using Serialization;
using Xunit;

namespace Tests
{
    public class Pex4LibTests
    {
        /// <summary>
        /// Each PC-gateway command, filled, with how to parse it back.
        /// </summary>
        public static IEnumerable<object[]> Commands()
        {
            // Two entries, so both the count and the repeated per-entry fields are exercised.
            PcGatewayIpSettingsCmd lIpSettings_O = new PcGatewayIpSettingsCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_SET_IP_SETTINGS };
            lIpSettings_O.IpSettings_O.Add(new IpV4Settings("eth0", "192.168.1.10", "255.255.255.0", "192.168.1.1"));
            lIpSettings_O.IpSettings_O.Add(new IpV4Settings("eth1", "10.0.0.2", "255.0.0.0", "10.0.0.1"));

            yield return Row(lIpSettings_O, b => new PcGatewayIpSettingsCmd(b));
            yield return Row(new PcGatewayDownloadFtpCmd(DownloadFtpBytes()), b => new PcGatewayDownloadFtpCmd(b));
            yield return Row(new PcGatewayDownloadPciCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_PCI, Offset_U32 = 0x01020304 }, b => new PcGatewayDownloadPciCmd(b));
            yield return Row(new PcGatewayDownloadFileCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_FILE, Offset_U32 = 1, Size_U32 = 2, FileSize_U32 = 3 }, b => new PcGatewayDownloadFileCmd(b));
            yield return Row(new PcGatewayGetCapabilitiesCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_CMD_GET_CAPABILITIES, Capabilities_U32 = 1, BoardType_U32 = 2, HardwareDescription_O = "PEX4" }, b => new PcGatewayGetCapabilitiesCmd(b));
            yield return Row(new PcGatewayRebootCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_CMD_REBOOT, Status_E = COMMAND_STATUS.UCODE_API_GBE_PC_NEED_RESTART }, b => new PcGatewayRebootCmd(b));
            // Every field gets a different value, so two swapped fields would change the bytes.
            yield return Row(new PcGatewaySetDateTimeCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_CMD_SET_DATE_TIME, Hours_U32 = 13, Minutes_U32 = 5, Seconds_U32 = 9, Day_U32 = 2, Month_U32 = 3, Year_U32 = 2026 }, b => new PcGatewaySetDateTimeCmd(b));
            yield return Row(new PcGatewayStartCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_START, StartMode_U32 = 1 }, b => new PcGatewayStartCmd(b));
        }

        /// <summary>
        /// A download command as the gateway sends it: its address and path have no setters.
        /// </summary>
        private static byte[] DownloadFtpBytes()
        {
            // Writes the layout the parser reads: command byte, status byte, progress byte, the
            // address as a 32-bit number, then the path in a 128-byte field.
            Serializer lDownloadFtp_O = new Serializer();
            lDownloadFtp_O.Add((byte)SERVER_CMD.UCODE_API_GBE_PC_GATEWAY_CMD_DOWNLOAD_FTP);
            lDownloadFtp_O.Add((byte)COMMAND_STATUS.UCODE_API_GBE_INSTALL_IS_PENDING_STATUS);
            lDownloadFtp_O.Add((byte)42);
            // The same conversion that IpV4ConversionsAndBadText checks, so the command's getter
            // must turn this number back into the same dotted text.
            lDownloadFtp_O.Add(IpV4Settings.SafeConvertToU32("172.16.0.9"));
            lDownloadFtp_O.Add("/C/LSMCE/CONST/GBE/Gateway.exe", 128);

            return lDownloadFtp_O.ToByte();
        }

        private static object[] Row(PcGatewayCmd _Cmd_O, Func<byte[], PcGatewayCmd> _Parse_O)
        {
            return new object[] { _Cmd_O, _Parse_O };
        }

        [Theory]
        [MemberData(nameof(Commands))]
        public void EveryGatewayCommandRoundTrips(PcGatewayCmd _Sent_O, Func<byte[], PcGatewayCmd> _Parse_O)
        {
            byte[] lBytes_U8 = _Sent_O.ToByte();
            // Every command starts with its code and then its status; a status that was never set
            // keeps its default value and must round-trip as well.
            Assert.Equal((byte)_Sent_O.Cmd_E, lBytes_U8[0]);
            Assert.Equal((byte)_Sent_O.Status_E, lBytes_U8[1]);

            PcGatewayCmd lReceived_O = _Parse_O(lBytes_U8);

            Assert.Equal(_Sent_O.Cmd_E, lReceived_O.Cmd_E);
            Assert.Equal(_Sent_O.Status_E, lReceived_O.Status_E);
            Assert.Equal(lBytes_U8, lReceived_O.ToByte());
            // FromByte returns the number of bytes it consumed, and consuming the whole buffer
            // shows that no field was skipped.
            Assert.Equal(lBytes_U8.Length, lReceived_O.FromByte(lBytes_U8));
        }

        [Fact]
        public void DownloadFtpCommandReadsAddressAndPath()
        {
            PcGatewayDownloadFtpCmd lCmd_O = new PcGatewayDownloadFtpCmd(DownloadFtpBytes());

            Assert.Equal(42, lCmd_O.Progress_U8);
            Assert.Equal("172.16.0.9", lCmd_O.IpAddress_O);
            // TrimEnd, because the path is read back at the full fixed width it was written with.
            Assert.Equal("/C/LSMCE/CONST/GBE/Gateway.exe", lCmd_O.Path_O.TrimEnd());
        }

        [Fact]
        public void IpSettingsCountIsCappedAtTenOnWrite()
        {
            PcGatewayIpSettingsCmd lCmd_O = new PcGatewayIpSettingsCmd();
            // Twelve entries, two over the cap, each with an empty interface name.
            for (int i = 0; i < 12; i++)
            {
                lCmd_O.IpSettings_O.Add(new IpV4Settings("", "10.0.0." + i, "255.0.0.0", "10.0.0.254"));
            }

            byte[] lBytes_U8 = lCmd_O.ToByte();

            // Byte 2 is the entry count, after the command and status bytes. With each entry
            // taking 12 bytes, 3 + 10 * 12 = 123 shows that exactly ten were written.
            Assert.Equal(10, lBytes_U8[2]);
            Assert.Equal(3 + 10 * 12, lBytes_U8.Length);
            PcGatewayIpSettingsCmd lBack_O = new PcGatewayIpSettingsCmd(lBytes_U8);
            Assert.Equal(10, lBack_O.IpSettings_O.Count);
        }

        [Fact]
        public void IpV4ConversionsAndBadText()
        {
            Assert.Equal(0xC0A80001u, IpV4Settings.SafeConvertToU32("192.168.0.1"));
            Assert.Equal("192.168.0.1", IpV4Settings.SafeConvertFromU32(0xC0A80001u));
            // All bits set checks that no step overflows or sign-extends.
            Assert.Equal("255.255.255.255", IpV4Settings.SafeConvertFromU32(IpV4Settings.SafeConvertToU32("255.255.255.255")));
            // Null, empty text, a wrong part count, a part over 255, letters, a minus sign and a
            // leading space must all give 0.
            foreach (string lBad_O in new[] { null, "", "1.2.3", "1.2.3.4.5", "256.1.1.1", "a.b.c.d", "1.2.3.-4", " 1.2.3.4" })
            {
                Assert.Equal(0u, IpV4Settings.SafeConvertToU32(lBad_O));
            }
        }

        [Fact]
        public void SharedMemDataRoundTripsAndClearsOnFailure()
        {
            // One field is set in each part of the record, so a part skipped in either direction
            // shows up.
            SharedMemData lSent_O = new SharedMemData();
            lSent_O.ApiVersion_O.Major_U32 = 1;
            lSent_O.H3xPex4Version_O.Minor_U32 = 2;
            lSent_O.Plx8608Version_O.Build_U32 = 3;
            lSent_O.PcieStatus_O.NegotiatedSpeed_U32 = 5;
            lSent_O.PcieStatus_O.NegotiatedWidth_U32 = 4;
            byte[] lBytes_U8 = lSent_O.ToByte();

            SharedMemData lReceived_O = new SharedMemData();
            // 44 is the whole record, and FromByte returns how many bytes it consumed.
            Assert.Equal(44, lReceived_O.FromByte(lBytes_U8));
            Assert.Equal(lBytes_U8, lReceived_O.ToByte());
            Assert.Equal(4u, lReceived_O.PcieStatus_O.NegotiatedWidth_U32);

            // Too short: the versions read first are dropped again.
            Assert.ThrowsAny<Exception>(() => lReceived_O.FromByte(new byte[40]));
            // All zeros shows that the failed read reset every part, not only the part where it
            // stopped.
            Assert.Equal(new byte[44], lReceived_O.ToByte());
        }

        [Fact]
        public void LogWritesWhatPassesItsLevelAndDropsTheRest()
        {
            // A new name each run, because the test checks that the file does not exist yet.
            string lFile_O = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                Log lLog_O = new Log(lFile_O);
                lLog_O.WriteInfo("dropped at the default level");
                // At the default level the entry is dropped and the file is not even created.
                Assert.False(File.Exists(lFile_O));

                lLog_O.LoggingLevel_E = Log.LogType.INFO;
                lLog_O.WriteDebug("debug line");
                lLog_O.WriteInfo("info line");
                // With these two flags the exception line carries no prefix, unlike the info line,
                // as the exact match below requires.
                lLog_O.WriteException("exception line", true, false);
                // Closed before reading, so the lines are flushed and the file is free.
                lLog_O.Close();

                string[] lLines_O = File.ReadAllLines(lFile_O);
                Assert.Equal(2, lLines_O.Length);
                Assert.EndsWith("INFO       - info line", lLines_O[0]);
                Assert.Equal("EXCEPTION  - exception line", lLines_O[1]);
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete does not throw when the file was
                // never created.
                File.Delete(lFile_O);
            }
        }
    }
}
