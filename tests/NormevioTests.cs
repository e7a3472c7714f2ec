/*
 * Checks the byte layout of a CmdNew packet and the checks AnalyseResponseAndGetData applies to a
 * reply. A command's own packet serves as a valid reply. Each failure case either copies that
 * packet and breaks one field, or builds a packet from a command with one value changed. Every
 * refusal is matched on its exception message, so changing a message text in CmdNew breaks these
 * tests.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Normevio;
using Xunit;

namespace Tests
{
    public class NormevioTests
    {
        private static readonly byte[] Data = { 0x41, 0x42, 0x43 };

        /// <summary>
        /// The defaults give the command every reply is checked against: id 9, GiveMe, Print and
        /// the three bytes of Data.
        /// </summary>
        private static CmdNew Command(byte id = 9, CmdAction action = CmdAction.GiveMe, byte[] data = null)
        {
            return new CmdNew(id, action, CmdDataType.Print, data ?? Data);
        }

        [Fact]
        public void ToArrayLaysOutHeaderDataAndHash()
        {
            var packet = Command().ToArray();
            // Start byte 0x01, id 9, the action and data type bytes, the data length 3 as four
            // little-endian bytes, then the data; a SHA-256 hash of these eleven bytes follows, 43
            // bytes in all.
            var body = new byte[] { 0x01, 9, 0x3c, 0x70, 3, 0, 0, 0, 0x41, 0x42, 0x43 };
            Assert.Equal(body, packet.Take(11));
            Assert.Equal(SHA256.Create().ComputeHash(body), packet.Skip(11));
        }

        [Fact]
        public void AnalyseResponseAndGetDataChecks()
        {
            var reply = Command().ToArray();
            Assert.Equal(Data, Command().AnalyseResponseAndGetData(reply));

            Action<byte[], string> refused = (bytes, message) =>
                Assert.Equal(message, Assert.Throws<Exception>(() => Command().AnalyseResponseAndGetData(bytes)).Message);
            var wrongStart = reply.ToArray();
            wrongStart[0] = 2;
            refused(wrongStart, "Invalid starting byte expected:01 ,found 02");
            // Cutting the last four hash bytes leaves 39 of the 43 bytes.
            refused(reply.Take(39).ToArray(), "Invalid length!");
            var wrongLength = reply.ToArray();
            // Declares four data bytes where only three are present.
            wrongLength[4] = 4;
            refused(wrongLength, "Invalid length!");
            var wrongHash = reply.ToArray();
            // Index 9 is the second data byte, so the body no longer matches its hash while the
            // length stays right.
            wrongHash[9] ^= 1;
            refused(wrongHash, "Invalid hash!");
            refused(Command(id: 8).ToArray(), "Invalid response, the received CmdId is different than expected!");
            refused(Command(action: CmdAction.Execute).ToArray(), "Invalid response, the received CmdAction is different than expected!");
            // 0x71 differs from the Print byte 0x70 seen in the layout above.
            var otherType = new CmdNew(9, CmdAction.GiveMe, (CmdDataType)0x71, Data).ToArray();
            refused(otherType, "Invalid response, the received CmdDataType is different than expected!");
        }
    }
}
