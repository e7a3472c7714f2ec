using System;
using System.Linq;
using System.Text;
using System.Threading;
using BankComm;
using Serv;
using Xunit;

namespace Tests
{
    public class BankCommTests
    {
        /// <summary>
        /// macKey defaults to the terminal's own MAC key. A test passes a different one to make the
        /// terminal reject the request's hash.
        /// </summary>
        private static Bank_Service Connect(TerminalProcess terminal, string macKey = TerminalProcess.MacKey)
        {
            var service = new Bank_Service();
            service.Port = new TCP_Serial("127.0.0.1", terminal.Port);
            service.Keys = TerminalProcess.Keys(macKey);
            return service;
        }

        [Fact]
        public void RequestGetsItsEncryptedAnswerFromTheTerminal()
        {
            using (var terminal = new TerminalProcess())
            {
                var service = Connect(terminal);
                service.Clear_q_in();
                service.SendRequest(ipc.pack_cmd(ipc.CMD_HALLO, 0, 0, null));
                // The answer must decode as ASCII to exactly "ok"; 2000 is the wait handed to
                // GetAnswer.
                Assert.Equal("ok", Encoding.ASCII.GetString(service.GetAnswer(2000)));
            }
        }

        [Fact]
        public void NakPathsThrowRemoteException()
        {
            using (var terminal = new TerminalProcess())
            {
                var service = Connect(terminal, "FFEEDDCCBBAA99887766554433221100");
                // The Nak is expected from SendRequest itself, before any answer is read.
                // GetBaseException returning the same object means the RemoteException carries no
                // inner exception.
                var error = Assert.Throws<RemoteException>(() => service.SendRequest(ipc.pack_cmd(ipc.CMD_HALLO, 0, 0, null)));
                Assert.Equal(RemoteErr.WRONG_ENC_HASH, error.Error);
                Assert.Same(error, error.GetBaseException());

                // With the right keys restored and the queue cleared, nothing is waiting.
                // GetAnswer(100) must then end in MSGQ_READ_TO rather than block.
                service.Keys = TerminalProcess.Keys();
                service.Clear_q_in();
                error = Assert.Throws<RemoteException>(() => service.GetAnswer(100));
                Assert.Equal(RemoteErr.MSGQ_READ_TO, error.Error);
            }
            // The terminal is started with --key-expired. The KeyExpired handler must have run by
            // the time the RemoteException with KEY_EXPIRED reaches the test.
            using (var terminal = new TerminalProcess("--key-expired"))
            {
                var service = Connect(terminal);
                var fired = false;
                service.KeyExpired += () => fired = true;
                var error = Assert.Throws<RemoteException>(() => service.SendRequest(ipc.pack_cmd(ipc.CMD_SALE, 0, 0, null)));
                Assert.Equal(RemoteErr.KEY_EXPIRED, error.Error);
                Assert.True(fired);
            }
        }

        [Fact]
        public void DisplayOnWriteOffReachTheTerminal()
        {
            using (var terminal = new TerminalProcess())
            {
                var service = Connect(terminal);
                service.LCD_ON();
                service.LCD_WRITE("PARK 10");
                service.LCD_OFF();
                // The terminal's output is read while it runs, so the test waits up to 2000 ms for
                // the last line. The (?s) flag lets .* cross lines, and the pattern requires the
                // three events in order, with the written text shown while the display is on.
                SpinWait.SpinUntil(() => terminal.Output.Contains("LCD off"), 2000);
                Assert.Matches("(?s)LCD on\r?\n.*LCD on: PARK 10\r?\n.*LCD off", terminal.Output);
            }
        }

        [Fact]
        public void IpcPacketLayoutAndChecks()
        {
            var packet = ipc.pack_cmd(0x85, 1, 2, new byte[] { 7, 8, 9 });
            // Trace for three data bytes: 19 bytes in all. The first two bytes hold the big-endian
            // length 13 (19 minus 6), then two zero bytes, then ABLM (65 66 76 77). After that
            // come the command twice, the arguments 1 and 2, the data, and four CRC bytes. The CRC
            // covers offsets 2 to 14.
            Assert.Equal(new byte[] { 0, 13, 0, 0, 65, 66, 76, 77, 0x85, 0x85, 1, 2, 7, 8, 9 }, packet.Take(15));
            Assert.Equal(ipc.crc32(packet, 2, packet.Length - 6), packet.Skip(15));
            // CRC-32 of the len bytes from start: "123456789" gives CBF43926.
            Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, ipc.crc32(Encoding.ASCII.GetBytes("AB123456789"), 2, 9));

            // Its length is big-endian, as check_res reads it.
            ipc.check_res(packet, 0x85);
            // Byte 18 is the last CRC byte; flipping one bit of it must make check_res throw.
            packet[18] ^= 1;
            Assert.Throws<Exception>(() => ipc.check_res(packet, 0x85));
        }

        [Fact]
        public void PrintReceiptRequestAndAnswer()
        {
            var request = new print_rcpt_req { z_no = 12, receipt_no = 345678, eku_no = "9", receipt_type = 3 };
            // The numbers are packed as six-byte BCD, right-aligned: z_no 12 ends in 0x12, and
            // 345678 becomes 34 56 78. eku_no "9" becomes a six-byte field ending in 0x09.
            // receipt_type follows as a single plain byte, for 19 bytes in all.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0x12, 0, 0, 0, 0x34, 0x56, 0x78, 0, 0, 0, 0, 0, 0x09, 3 }, request.ToBinary());

            var slip = Encoding.ASCII.GetBytes("SLIP\n");
            // The answer layout is a 12-byte head, the ASCII code "00" at 12, and the slip length
            // at 14 and 15 (high byte zero here). The bytes 223 and 1 follow, then the slip text
            // from 18, then four trailing bytes.
            var msg = new byte[18 + slip.Length + 4];
            Encoding.ASCII.GetBytes("00").CopyTo(msg, 12);
            msg[15] = (byte)slip.Length;
            msg[16] = 223;
            msg[17] = 1;
            slip.CopyTo(msg, 18);
            var answer = new print_rcpt_ans();
            answer.Parse(msg);
            Assert.Equal(0, answer.response_code);
            Assert.Equal("SLIP\n", answer.print_receipt);

            // A 13-byte message ends before the length and marker bytes, so Parse must throw.
            Assert.Throws<Exception>(() => new print_rcpt_ans().Parse(new byte[13]));
        }
    }
}
