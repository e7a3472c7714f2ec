using System;
using System.Linq;
using System.Text;
using Normevio;

namespace Examples
{
    /// <summary>
    /// Builds a Print command, then answers it with a well-formed reply and with a corrupted one.
    /// </summary>
    static class NormevioExample
    {
        public static void Run()
        {
            var cmd = new CmdNew(7, CmdAction.Execute, CmdDataType.Print, Encoding.ASCII.GetBytes("HELLO"));
            Console.WriteLine("command: " + BitConverter.ToString(cmd.ToArray()));

            // The printer's reply is laid out as ToArray lays out a packet: same id, action and type.
            var reply = new CmdNew(7, CmdAction.Execute, CmdDataType.Print, Encoding.ASCII.GetBytes("OK 0001")).ToArray();
            Console.WriteLine("reply data: " + Encoding.ASCII.GetString(cmd.AnalyseResponseAndGetData(reply)));

            var corrupted = reply.ToArray();
            corrupted[8] ^= 0x20;
            try
            {
                cmd.AnalyseResponseAndGetData(corrupted);
            }
            catch (Exception exception)
            {
                Console.WriteLine("corrupted reply: " + exception.Message);
            }
        }
    }
}
