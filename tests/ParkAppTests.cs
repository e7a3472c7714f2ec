using System;
using System.Collections.Generic;
using System.IO;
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
                // The sale is sent and approved; reading its answer fails on the hidden batch format.
                Assert.ThrowsAny<Exception>(() => bank.Pay(25, 1, 42, 1, null, DateTime.Now));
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
                Assert.ThrowsAny<Exception>(() => bank.Pay(10, 1, 7, 1, null, DateTime.Now));
                bank.ShowAndWaitRcpsAndPrint();
                var printed = File.ReadAllText(roll);
                Assert.Contains("--- printed ---", printed);
                Assert.Contains("CARD SALE\nRECEIPT 7", printed);
            }
        }

        [Fact]
        public void PayForcedKeyExchangeRunsItAndReturnsMinusOne()
        {
            using (var terminal = new TerminalProcess("--force keyex"))
            {
                Assert.Equal(-1, Connect(terminal).Pay(25, 1, 1, 1, null, DateTime.Now));
                Assert.Contains("command 129", terminal.Output);
            }
        }

        [Fact]
        public void RcpsPrintJoinsTheSlipsEachEndingWithNewline()
        {
            var bank = new Bank();
            bank.set_buf(new List<string> { "A", "B\n" });
            bank.RcpsPrint();
            Assert.Equal("--- printed ---" + Environment.NewLine + "A\nB\n" + Environment.NewLine, File.ReadAllText(roll));
        }
    }
}
