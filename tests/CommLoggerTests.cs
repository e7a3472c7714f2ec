/*
 * Checks that CommLoggerUC's shared instance appends to logHS.txt. A call with a note writes a
 * timestamped note line and then a hex line; a call without one writes only the hex line.
 */
using System;
using System.IO;
using Ixsazo.ExDevice;
using Xunit;

namespace Tests
{
    public class CommLoggerTests
    {
        [Fact]
        public void LogWritesTimedNoteThenHexLine()
        {
            File.Delete("logHS.txt");
            var logger = CommLoggerUC.Instance();
            logger.Log(new byte[] { 0x0A, 0xFF, 0x00 }, "note");
            logger.Log(new byte[] { 0x41 });
            var lines = File.ReadAllLines("logHS.txt");
            Assert.Equal(3, lines.Length);
            Assert.Matches(@"^\d\d\.\d\d\.\d\d note$", lines[0]);
            // Each byte becomes two uppercase hex digits and a space, the last byte included.
            Assert.Equal("0A FF 00 ", lines[1]);
            Assert.Equal("41 ", lines[2]);
        }
    }
}
