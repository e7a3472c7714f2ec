using System;
using System.Threading;
using CrossTalkWPF;

namespace Examples
{
    /// <summary>
    /// Runs a subscriber on CrossTalkWPF's STA thread and waits for it.
    /// </summary>
    static class STAThreadExample
    {
        public static void Run()
        {
            var sta = new STAThread();
            sta.Run += (s, e) => Console.WriteLine("Run on a thread in apartment " + Thread.CurrentThread.GetApartmentState());
            sta.Start(false);
            sta.Join();
            Console.WriteLine("joined");
        }
    }
}
