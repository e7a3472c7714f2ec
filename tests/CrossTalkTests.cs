/*
 * Checks Controller, which keeps .NET objects under numeric ids per calling thread and lets the
 * caller create them, call their methods and get or set their values. Each call returns 0 on
 * success or -3 on failure, and the failure text is read back with StringResult(thread, -1).
 * Further tests check that loading a native library reaches its init entry, and that STAThread
 * runs its Run subscriber on an STA thread.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using CrossTalkRight;
using CrossTalkWPF;
using Xunit;

namespace Tests
{
    public class CrossTalkTests
    {
        private readonly Controller controller = new Controller();
        /// <summary>
        /// The managed thread id is the thread key passed to every Controller call.
        /// </summary>
        private readonly uint thread = (uint)Thread.CurrentThread.ManagedThreadId;
        /// <summary>
        /// Passed wherever the arguments are a single string, and 0 wherever there are none.
        /// </summary>
        private static readonly int StringParam = "String:".GetHashCode();

        [Fact]
        public void ControllerCreatesCallsAndSetsValues()
        {
            ulong result = 0;
            // Trace: StringBuilder("ab") is stored as object 11. Append("cd") makes it abcd, and
            // setting Length to 3 cuts it to abc. ValueGet puts the number 3 straight into result.
            // ToString instead returns a handle in result, which StringResult turns into "abc".
            Assert.Equal(0, controller.ObjectCreate(thread, "System.Text.StringBuilder", StringParam, 11, new object[] { "ab" }));
            Assert.Equal(0, controller.MethodCall(thread, 11, null, "Append", StringParam, ref result, new object[] { "cd" }));
            Assert.Equal(0, controller.ValueSet(thread, 11, null, "Length", null, new object[] { 3 }, false));
            Assert.Equal(0, controller.ValueGet(thread, 11, null, "Length", null, ref result, false));
            Assert.Equal(3ul, result);
            Assert.Equal(0, controller.MethodCall(thread, 11, null, "ToString", 0, ref result, null));
            Assert.Equal("abc", controller.StringResult(thread, (int)result));
        }

        [Fact]
        public unsafe void ErrorPaths()
        {
            ulong result = 0;
            // An unknown type name gives -3, and the error text names the type.
            Assert.Equal(-3, controller.ObjectCreate(thread, "No.Such.Type", 0, 12, null));
            Assert.Equal("ECTException: Type not found: No.Such.Type", controller.StringResult(thread, -1));

            controller.ObjectCreate(thread, "System.Text.StringBuilder", 0, 13, null);
            Assert.Equal(-3, controller.MethodCall(thread, 13, null, "NoSuchMethod", StringParam, ref result, new object[] { "x" }));
            Assert.Equal("ECTException: Method not found: NoSuchMethod", controller.StringResult(thread, -1));

            // Object id 0 with a type name calls the static getter. ObjectTransform then stores
            // the returned result under id 15, and the byte array from GetBytes under id 16.
            controller.MethodCall(thread, 0, "System.Text.Encoding", "get_ASCII", 0, ref result, null);
            controller.ObjectTransform(thread, (int)result, 15);
            controller.MethodCall(thread, 15, null, "GetBytes", StringParam, ref result, new object[] { "abc" });
            controller.ObjectTransform(thread, (int)result, 16);
            var host = stackalloc byte[8];
            // GetBytes("abc") gives only 3 bytes, so a request for 4 fails with -3 and the message
            // below.
            Assert.Equal(-3, controller.CopyToDelphiArray(thread, 16, host, 8, 0, 0, 4));
            Assert.Equal("Exception: Array: Requested length longer than source array length.", controller.StringResult(thread, -1));

            // An event argument that is null is refused as an unhandled type.
            Assert.Throws<ECTException>(() => Controller.HandleEvent(new object[] { null }, 13, 0));

            AZKlooch.SetLicense("Someone", 1, Convert.ToBase64String(new byte[40]));
            Assert.Equal(AZKlooch.EditionType.Eval, AZKlooch.Edition);
        }

        /// <summary>
        /// Native code writes to file descriptor 1 directly, so the test redirects that descriptor
        /// instead of Console.Out.
        /// </summary>
        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int fd2);

        [Fact]
        public void DelphiDllLoadPassesTheObjectIdToCrossTalkInit()
        {
            var dir = Path.GetDirectoryName(typeof(CrossTalkTests).Assembly.Location);
            var output = Path.GetTempFileName();
            // Flushing first keeps buffered Console output out of the capture file.
            Console.Out.Flush();
            var saved = dup(1);
            using (var file = File.OpenWrite(output))
            {
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                try
                {
                    Assert.Equal(0, DelphiDLL.Load(Path.Combine(dir, "libDelphiLib.so"), "init"));
                }
                finally
                {
                    // Restored in finally, so a failing Load does not leave standard output
                    // pointing at the temp file.
                    dup2(saved, 1);
                }
            }
            // The object is the first result of this thread: id 0.
            Assert.Equal("CrossTalkInit: object id 0\n", File.ReadAllText(output));
            File.Delete(output);
        }

        [Fact]
        public void STAThreadRunsItsSubscriberOnAnStaThread()
        {
            var apartment = ApartmentState.Unknown;
            var sta = new STAThread();
            sta.Run += (s, e) => apartment = Thread.CurrentThread.GetApartmentState();
            sta.Start(true);
            // Join waits for the thread, so the apartment the subscriber recorded is read only
            // after it has run.
            sta.Join();
            Assert.Equal(ApartmentState.STA, apartment);
        }
    }
}
