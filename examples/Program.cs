/*
 * Runs one example chosen by the first command-line argument and exits with 0, or prints the usage
 * and exits with 1 when the name matches no example.
 */
using System;

namespace Examples
{
    /// <summary>
    /// Runs the example named by the first argument.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // With no arguments the switch gets an empty string, so it reaches the usage branch
            // instead of reading past the end of the array.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "commlogger": CommLoggerExample.Run(); break;
                case "comboform": ComboFormExample.Run(); break;
                case "normevio": NormevioExample.Run(); break;
                case "crosstalk": CrossTalkExample.Run(); break;
                case "stathread": STAThreadExample.Run(); break;
                case "agentclient": AgentClientExample.Run(); break;
                default:
                    Console.WriteLine("usage: Examples.exe commlogger|comboform|normevio|crosstalk|stathread|agentclient");
                    return 1;
            }
            return 0;
        }
    }
}
