/*
 * Checks FtpLib's RPC messages: each command and reply is turned into bytes in both byte orders
 * and parsed back, and a parser given another message's ID must throw. Messages feeds the theory
 * one row per message, built by Row, with a factory for a filled message, a parser from bytes and
 * a flag that marks replies. Separate facts check that a damaged magic number is refused. They
 * also check that the ticket RpcCmd draws on Clear stays distinct across threads and is never zero
 * as the counter wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FtpLib;
using Xunit;

namespace Tests
{
    public class FtpLibTests
    {
        /// <summary>
        /// Each of the seven commands and its reply: a filled message, how to parse it, and
        /// whether it is a reply (each rejects another command's ID, a reply as an answer).
        /// </summary>
        public static IEnumerable<object[]> Messages()
        {
            // Multibyte fields hold values whose bytes all differ, such as 0x01020304, so a
            // byte-order mix-up changes the compared bytes.
            yield return Row(() => new Tc2FieldRpcCmd { TodTc_U8 = 1, Machine_U8 = 2, Camera_U8 = 3, Tc_U32 = 0x01020304, TcSerHigh_U32 = 5, TcSerLow_U32 = 6 }, b => new Tc2FieldRpcCmd(b), false);
            yield return Row(() => new Tc2FieldRpcReply { Field_U32 = 0xA1B2C3D4 }, b => new Tc2FieldRpcReply(b), true);
            yield return Row(() => new Field2TcRpcCmd { TodTc_U8 = 1, Machine_U8 = 2, Camera_U8 = 3, Field_U32 = 0x0A0B0C0D }, b => new Field2TcRpcCmd(b), false);
            yield return Row(() => new Field2TcRpcReply { Tc_U32 = 7, TcSerHigh_U32 = 0x10203040, TcSerLow_U32 = 9 }, b => new Field2TcRpcReply(b), true);
            yield return Row(() => new SeqInOutRpcCmd { SeqId_U16 = 0x1234 }, b => new SeqInOutRpcCmd(b), false);
            yield return Row(() => new SeqInOutRpcReply { InBound_U32 = 0x11223344, OutBound_U32 = 5 }, b => new SeqInOutRpcReply(b), true);
            yield return Row(() => new EssenceSeqInOutRpcCmd { SeqId_U16 = 0x1234, EssenceId_U8 = 3 }, b => new EssenceSeqInOutRpcCmd(b), false);
            yield return Row(() => new EssenceSeqInOutRpcReply { InBound_U32 = 0x11223344, OutBound_U32 = 5 }, b => new EssenceSeqInOutRpcReply(b), true);
            yield return Row(() => new CapacityRpcCmd { SeqId_U16 = 0x0102 }, b => new CapacityRpcCmd(b), false);
            yield return Row(() => new CapacityRpcReply { Capacity_U32 = 0x00FF00EE }, b => new CapacityRpcReply(b), true);
            yield return Row(() => new SeqStatusRpcCmd { SeqId_U16 = 0x0102 }, b => new SeqStatusRpcCmd(b), false);
            yield return Row(() => new SeqStatusRpcReply { ProtectSizeInBlock_U32 = 1, InBound_U32 = 0x01000000, OutBound_U32 = 3, IsGrowing_B = true }, b => new SeqStatusRpcReply(b), true);
            yield return Row(() => new EssenceSeqStatusRpcCmd { SeqId_U16 = 0x0102, EssenceId_U8 = 4 }, b => new EssenceSeqStatusRpcCmd(b), false);
            yield return Row(() => new EssenceSeqStatusRpcReply { ProtectSizeInBlock_U32 = 1, InBound_U32 = 0x01000000, OutBound_U32 = 3, IsGrowing_B = true }, b => new EssenceSeqStatusRpcReply(b), true);
        }

        /// <summary>
        /// The factory is a Func rather than an object, so each byte order in the theory's loop
        /// serializes a fresh message.
        /// </summary>
        private static object[] Row(Func<RpcCmd> _Make_O, Func<byte[], RpcCmd> _Parse_O, bool _IsReply_B)
        {
            return new object[] { _Make_O, _Parse_O, _IsReply_B };
        }

        [Theory]
        [MemberData(nameof(Messages))]
        public void EveryMessageRoundTripsInBothByteOrdersAndChecksTheId(Func<RpcCmd> _Make_O, Func<byte[], RpcCmd> _Parse_O, bool _IsReply_B)
        {
            RpcCmd lReceived_O = null;
            // Little-endian comes first, so the second pass reuses the object parsed in the first.
            foreach (Converter.Format lOrder_E in new[] { Converter.Format.ToLittleEndian, Converter.Format.ToBigEndian })
            {
                RpcCmd lSent_O = _Make_O();
                lSent_O.mEndianness_E = lOrder_E;
                byte[] lBytes_U8 = lSent_O.ToByte();
                // The first byte differs by order, 0x42 for big-endian and 0x48 for little-endian,
                // and the parser recovers mEndianness_E from it.
                Assert.Equal(lOrder_E == Converter.Format.ToBigEndian ? (byte)0x42 : (byte)0x48, lBytes_U8[0]);

                // The big-endian message is read into the object that read the little-endian one.
                if (lReceived_O == null)
                {
                    // The first pass goes through the parsing constructor, which must also check
                    // the ID.
                    lReceived_O = _Parse_O(lBytes_U8);
                }
                else
                {
                    // FromByte on an object that already holds data must overwrite every field,
                    // including the byte order found before.
                    lReceived_O.FromByte(lBytes_U8);
                }

                // The byte order is found from the magic number, and every field comes back.
                Assert.Equal(lOrder_E, lReceived_O.mEndianness_E);
                Assert.Equal(lSent_O.Ticket_U16, lReceived_O.Ticket_U16);
                Assert.Equal(lSent_O.CmdId_U16, lReceived_O.CmdId_U16);
                // Serializing again compares every payload byte, which covers the fields this test
                // does not name one by one.
                Assert.Equal(lBytes_U8, lReceived_O.ToByte());
            }

            // A bare RpcCmd with ID MAX and 16 zero argument bytes matches no message, so every
            // parser must throw: replies with "answer" in the text, commands with "command".
            RpcCmd lOther_O = new RpcCmd { CmdId_U16 = (ushort)RPC_CMD_ID.MAX, pArgs_U8 = new byte[16] };
            Exception lError_O = Assert.ThrowsAny<Exception>(() => _Parse_O(lOther_O.ToByte()));
            Assert.Contains(_IsReply_B ? "Unexpected RPC answer" : "Unexpected RPC command", lError_O.Message);
        }

        [Fact]
        public void BadMagicNumberIsRejected()
        {
            byte[] lBytes_U8 = new CapacityRpcReply { Capacity_U32 = 5 }.ToByte();
            // Zeroing byte 1 alone must be enough for the parser to reject the magic number.
            lBytes_U8[1] = 0x00;

            Exception lError_O = Assert.ThrowsAny<Exception>(() => new CapacityRpcReply(lBytes_U8));
            Assert.Contains("Invalid Magic number", lError_O.Message);
        }

        [Fact]
        public void TwoThreadsNeverDrawTheSameTicket()
        {
            // Fewer tickets than the counter holds, so none comes back through the wrap.
            UInt16[][] lTickets_U16 = { new UInt16[30000], new UInt16[30000] };
            // Each loop has its own RpcCmd, so the test passes only if the ticket source behind
            // Clear is shared and gives every draw its own value.
            System.Threading.Tasks.Parallel.For(0, 2, t =>
            {
                RpcCmd lCmd_O = new RpcCmd();
                for (int i = 0; i < lTickets_U16[t].Length; i++)
                {
                    lCmd_O.Clear();
                    lTickets_U16[t][i] = lCmd_O.Ticket_U16;
                }
            });

            // 60000 distinct values from 60000 draws means no ticket repeated, whether within one
            // thread or across both.
            Assert.Equal(60000, new HashSet<UInt16>(lTickets_U16[0].Concat(lTickets_U16[1])).Count);
        }

        [Fact]
        public void TicketIsNeverZeroAcrossTheWrap()
        {
            RpcCmd lCmd_O = new RpcCmd();
            // 65536 draws, so a 16-bit counter passes through its wrap wherever it starts.
            for (int i = 0; i <= UInt16.MaxValue; i++)
            {
                lCmd_O.Clear();
                if (lCmd_O.Ticket_U16 == 0)
                {
                    Assert.Fail("ticket 0 after " + i + " commands");
                }
            }
        }
    }
}
