using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The bank terminal stand-in, started on a free loopback port with the test keys.
    /// </summary>
    public sealed class TerminalProcess : IDisposable
    {
        public const string Key = "00112233445566778899AABBCCDDEEFF", Iv = "0F0E0D0C0B0A09080706050403020100", MacKey = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        public readonly int Port;
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        public TerminalProcess(string options = "")
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var exe = Path.Combine(Path.GetDirectoryName(typeof(TerminalProcess).Assembly.Location), "BankTerminal.exe");
            var info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} {3} {4} {5}", exe, Port, Key, Iv, MacKey, options))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            process = Process.Start(info);
            process.StandardOutput.ReadLine();
            // A background thread, so it does not keep the test run alive after the tests end.
            new Thread(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    lock (output) output.AppendLine(line);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// What the stand-in has printed so far.
        /// </summary>
        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public static byte[][] Keys(string macKey = MacKey)
        {
            return new[] { Hex(Key), Hex(Iv), Hex(macKey) };
        }

        private static byte[] Hex(string hex)
        {
            // Two hex digits make one byte; an odd trailing digit is dropped by the integer
            // division.
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }
    }
}
