using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using BankComm;
using ParkApp_demo;
using Serv;
using Stubs;
using Xunit;

namespace Tests
{
    public class ParkAppTests : IDisposable
    {
        private readonly string roll = Path.GetTempFileName();

        public ParkAppTests()
        {
            // The static field is replaced for each test instance, so every test writes to its own
            // temporary file.
            FormMain.fp = new FiscalPrinter(roll);
        }

        public void Dispose()
        {
            File.Delete(roll);
        }

        /// <summary>
        /// Bank joined as FormMain joins it.
        /// </summary>
        private static Bank Connect(TerminalProcess terminal)
        {
            var bank = new Bank();
            bank.Init();
            bank.SetPort(new TCP_Serial("127.0.0.1", terminal.Port));
            bank.SetKeys(TerminalProcess.Keys());
            return bank;
        }

        private static Bank_Service Service(Bank bank)
        {
            // Reads the private bank_serv field by reflection so a test can send raw packets
            // through the same connection Bank uses.
            return (Bank_Service)typeof(Bank).GetField("bank_serv", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bank);
        }

        /// <summary>
        /// Pay stops at the amount's hidden separator before anything is sent, so the sale goes as
        /// the terminal gets it: amount 10.00 and the receipt number in BCD, in sale_req's layout.
        /// </summary>
        private static void Sale(Bank bank, uint receiptNo)
        {
            Assert.Throws<FormatException>(() => bank.Pay(10, 1, receiptNo, 1, null, DateTime.Now));
            var data = new byte[52];
            data[4] = 0x10;
            // Packs the two decimal digits into one BCD byte: 42 gives 4*16+2 = 0x42 and 7 gives
            // 0x07, which holds for two-digit receipt numbers only.
            data[18] = (byte)(receiptNo / 10 * 16 + receiptNo % 10);
            Service(bank).SendRequest(ipc.pack_cmd(ipc.CMD_SALE, 0, 0, data));
        }

        [Fact]
        public void HalloForcedEndOfDayPrintsTheEndOfDaySlip()
        {
            using (var terminal = new TerminalProcess("--force eod"))
            {
                Connect(terminal).Hallo();
                var printed = File.ReadAllText(roll);
                Assert.Contains("--- printed ---", printed);
                Assert.Contains("END OF DAY", printed);
            }
        }

        [Fact]
        public void PrintLaterStoresTheSlipOfTheSaleSent()
        {
            using (var terminal = new TerminalProcess())
            {
                var bank = Connect(terminal);
                Sale(bank, 42);
                // The slip is requested for the sale just sent, then handed to the printer as
                // stored rather than printed.
                bank.SaleRcpReq();
                bank.RcpsSendForLaterPrinting();
                var stored = File.ReadAllText(roll);
                Assert.Contains("--- stored for later printing ---", stored);
                Assert.Contains("RECEIPT 42", stored);
            }
        }

        [Fact]
        public void ShowPrintsTheSlipOfTheLastSale()
        {
            using (var terminal = new TerminalProcess())
            {
                var bank = Connect(terminal);
                Sale(bank, 7);
                bank.ShowAndWaitRcpsAndPrint();
                var printed = File.ReadAllText(roll);
                Assert.Contains("--- printed ---", printed);
                Assert.Contains("CARD SALE\nRECEIPT 7\nAMOUNT 10.00", printed);

                // A short answer where a slip is awaited fails check_res.
                Service(bank).SendRequest(ipc.pack_cmd(ipc.CMD_HALLO, 0, 0, null));
                Assert.Throws<Exception>(() => bank.WaitRcpsAndPrint());
            }
        }

        [Fact]
        public void KeyExAndEncryptionOnAndOffReachTheTerminal()
        {
            using (var terminal = new TerminalProcess())
            {
                var bank = Connect(terminal);
                bank.KeyEx();
                bank.SetEncrypt(true);
                bank.SetEncrypt(false);
                SpinWait.SpinUntil(() => terminal.Output.Contains("command 128,"), 2000);
                // The three command lines must appear in this order, the order in which the three
                // calls were made.
                Assert.Matches("(?s)command 129,.*command 127,.*command 128,", terminal.Output);
            }
        }

        [Fact]
        public void RcpsPrintJoinsTheSlipsEachEndingWithNewline()
        {
            var bank = new Bank();
            // set_buf fills the slip buffer directly, so RcpsPrint runs without a terminal.
            bank.set_buf(new List<string> { "A", "B\n" });
            bank.RcpsPrint();
            // The expected text shows a newline added after A but none after B, which already ends
            // with one, between the header line and a closing line break.
            Assert.Equal("--- printed ---" + Environment.NewLine + "A\nB\n" + Environment.NewLine, File.ReadAllText(roll));
        }
    }
}
