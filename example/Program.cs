/*
 * Encodes a TC2FIELD request and a SET_DATE_TIME gateway command and prints them as hex. It then
 * decodes one reply passed on the command line: a header read chooses the reply class by command
 * id, and that class decodes the whole array again.
 */
using System;
using FtpLib;
using Pex4Lib;

namespace CodecExample
{
    /// <summary>
    /// Builds an RPC request and a PC-gateway command, prints their bytes, then decodes the RPC
    /// reply given as hex on the command line.
    /// </summary>
    static class Program
    {
        static int Main(string[] _Args_O)
        {
            // The initializer runs after the constructor, whose Clear has already set the TC2FIELD
            // id, so these values are kept and the other fields stay 0; ToByte serializes the
            // arguments before the header.
            Tc2FieldRpcCmd lRequest_O = new Tc2FieldRpcCmd { Machine_U8 = 1, Camera_U8 = 2, Tc_U32 = 0x10203040 };
            Console.WriteLine("TC2FIELD request     : " + BitConverter.ToString(lRequest_O.ToByte()));

            // The PcGatewayCmd base writes Cmd_E as the first byte, then the status byte, before
            // the command's own fields.
            PcGatewaySetDateTimeCmd lDateTime_O = new PcGatewaySetDateTimeCmd { Cmd_E = SERVER_CMD.UCODE_API_GBE_CMD_SET_DATE_TIME, Hours_U32 = 13, Minutes_U32 = 5, Day_U32 = 2, Month_U32 = 3, Year_U32 = 2026 };
            Console.WriteLine("SET_DATE_TIME command: " + BitConverter.ToString(lDateTime_O.ToByte()));

            if (_Args_O.Length != 1)
            {
                Console.WriteLine("usage: CodecExample.exe <reply as hex, e.g. 4248000003E8000100120000000500000001>");
                // Exit codes: 2 for wrong usage, 1 for a reply that cannot be decoded or has an
                // unknown id, 0 for success.
                return 2;
            }

            try
            {
                byte[] lReply_U8 = FromHex(_Args_O[0]);
                // Decoding as a plain RpcCmd only reveals the command id; the matching reply class
                // below parses the same array again from its start.
                RpcCmd lHeader_O = new RpcCmd(lReply_U8);
                Console.WriteLine("reply: {0}, ticket {1}, status {2}, byte order {3}", (RPC_CMD_ID)lHeader_O.CmdId_U16, lHeader_O.Ticket_U16, lHeader_O.Status_U16, lHeader_O.mEndianness_E);
                switch ((RPC_CMD_ID)lHeader_O.CmdId_U16)
                {
                    case RPC_CMD_ID.TC2FIELD:
                        Console.WriteLine("  field {0}", new Tc2FieldRpcReply(lReply_U8).Field_U32);
                        break;
                    case RPC_CMD_ID.FIELD2TC:
                        Field2TcRpcReply lTc_O = new Field2TcRpcReply(lReply_U8);
                        // The 64-bit serial is printed as its high and low halves, eight hex
                        // digits each.
                        Console.WriteLine("  tc 0x{0:X8}, serial 0x{1:X8}{2:X8}", lTc_O.Tc_U32, lTc_O.TcSerHigh_U32, lTc_O.TcSerLow_U32);
                        break;
                    case RPC_CMD_ID.SEQINOUT:
                        SeqInOutRpcReply lInOut_O = new SeqInOutRpcReply(lReply_U8);
                        Console.WriteLine("  in {0}, out {1}", lInOut_O.InBound_U32, lInOut_O.OutBound_U32);
                        break;
                    case RPC_CMD_ID.ESSENCESEQINOUT:
                        EssenceSeqInOutRpcReply lEssenceInOut_O = new EssenceSeqInOutRpcReply(lReply_U8);
                        Console.WriteLine("  in {0}, out {1}", lEssenceInOut_O.InBound_U32, lEssenceInOut_O.OutBound_U32);
                        break;
                    case RPC_CMD_ID.CAPACITY:
                        Console.WriteLine("  capacity {0}", new CapacityRpcReply(lReply_U8).Capacity_U32);
                        break;
                    case RPC_CMD_ID.SEQSTATUS:
                        SeqStatusRpcReply lStatus_O = new SeqStatusRpcReply(lReply_U8);
                        Console.WriteLine("  protect {0}, in {1}, out {2}, growing {3}", lStatus_O.ProtectSizeInBlock_U32, lStatus_O.InBound_U32, lStatus_O.OutBound_U32, lStatus_O.IsGrowing_B);
                        break;
                    case RPC_CMD_ID.ESSENCESEQSTATUS:
                        EssenceSeqStatusRpcReply lEssenceStatus_O = new EssenceSeqStatusRpcReply(lReply_U8);
                        Console.WriteLine("  protect {0}, in {1}, out {2}, growing {3}", lEssenceStatus_O.ProtectSizeInBlock_U32, lEssenceStatus_O.InBound_U32, lEssenceStatus_O.OutBound_U32, lEssenceStatus_O.IsGrowing_B);
                        break;
                    default:
                        Console.WriteLine("  unknown command id");
                        return 1;
                }
            }
            catch (Exception lError_O)
            {
                Console.WriteLine("cannot decode: " + lError_O.Message);
                return 1;
            }
            return 0;
        }

        private static byte[] FromHex(string _Hex_O)
        {
            // Dashes and spaces are removed so that BitConverter.ToString output can be passed
            // back as is; each pair of digits then gives one byte.
            string lHex_O = _Hex_O.Replace("-", "").Replace(" ", "");
            // An odd trailing digit is dropped by the integer division, so "ABC" gives the single
            // byte 0xAB; a non-hex pair makes Convert.ToByte throw, which Main reports as "cannot
            // decode".
            byte[] lBytes_U8 = new byte[lHex_O.Length / 2];
            for (int i = 0; i < lBytes_U8.Length; i++)
            {
                lBytes_U8[i] = Convert.ToByte(lHex_O.Substring(2 * i, 2), 16);
            }
            return lBytes_U8;
        }
    }
}
