/*
 * Plays a host against Controller step by step. It creates objects under numbers chosen here (1 to
 * 4), calls methods and reads or sets members on them, and moves a byte array through a pinned
 * buffer. It then destroys the four objects and tries a missing type and a native library. Each
 * call's return value is printed, and result is reused as the ref slot of every MethodCall and
 * ValueGet.
 */
using System;
using System.IO;
using System.Threading;
using CrossTalkRight;

namespace Examples
{
    /// <summary>
    /// Does the Delphi host's part: calls Controller as a host would and prints what each call returned.
    /// </summary>
    static class CrossTalkExample
    {
        /// <summary>
        /// The id the host passes for a constructor or method: Controller's hash of the parameters' type names.
        /// </summary>
        static int Id(params string[] typeNames)
        {
            // No parameter types give 0. Otherwise each name gets a trailing colon, so
            // Id("String") hashes "String:" and Id("Byte[]") hashes "Byte[]:". String hash codes
            // can differ between processes, so these ids hold only within this one.
            return typeNames.Length == 0 ? 0 : (string.Join(":", typeNames) + ":").GetHashCode();
        }

        public static unsafe void Run()
        {
            var ct = new Controller();
            // Most Controller calls below take this managed thread id as their first argument.
            var thread = (uint)Thread.CurrentThread.ManagedThreadId;
            ulong result = 0;
            Console.WriteLine("edition: " + AZKlooch.Edition);
            Console.WriteLine("SetUserPath: " + ct.SetUserPath(AppDomain.CurrentDomain.BaseDirectory));
            Console.WriteLine("LoadAssemblyFromGAC: " + ct.LoadAssemblyFromGAC("System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            Console.WriteLine("ObjectCreate StringBuilder(\"Hello\"): " + ct.ObjectCreate(thread, "System.Text.StringBuilder", Id("String"), 1, new object[] { "Hello" }));
            Console.WriteLine("MethodCall Append(\", world\"): " + ct.MethodCall(thread, 1, null, "Append", Id("String"), ref result, new object[] { ", world" }));
            uint match;
            // The value Append left in result is passed to ObjectMatch as an int, and the object
            // number written to match is printed.
            Console.WriteLine("ObjectMatch: " + ct.ObjectMatch(thread, (int)result, out match) + ", object " + match);
            Console.WriteLine("MethodCall ToString: " + ct.MethodCall(thread, 1, null, "ToString", 0, ref result, null) + ", \"" + ct.StringResult(thread, (int)result) + "\"");
            // The last argument is false for the Length property and true for the FILETIME field
            // dwLowDateTime below.
            Console.WriteLine("ValueSet Length = 5: " + ct.ValueSet(thread, 1, null, "Length", null, new object[] { 5 }, false));
            Console.WriteLine("ValueGet Length: " + ct.ValueGet(thread, 1, null, "Length", null, ref result, false) + ", " + result);

            Console.WriteLine("ObjectCreate FILETIME: " + ct.ObjectCreate(thread, "System.Runtime.InteropServices.ComTypes.FILETIME", 0, 2, null));
            Console.WriteLine("ValueSet field dwLowDateTime = 1234: " + ct.ValueSet(thread, 2, null, "dwLowDateTime", null, new object[] { 1234 }, true));
            Console.WriteLine("ValueGet field dwLowDateTime: " + ct.ValueGet(thread, 2, null, "dwLowDateTime", null, ref result, true) + ", " + result);

            // Object 0 together with a type name reaches the static Encoding.ASCII. The next line
            // passes result with 3, and GetBytes and GetString are then called on object 3.
            Console.WriteLine("ValueGet Encoding.ASCII: " + ct.ValueGet(thread, 0, "System.Text.Encoding", "ASCII", null, ref result, false));
            Console.WriteLine("ObjectTransform: " + ct.ObjectTransform(thread, (int)result, 3));
            Console.WriteLine("MethodCall GetBytes(\"abc\"): " + ct.MethodCall(thread, 3, null, "GetBytes", Id("String"), ref result, new object[] { "abc" }));
            Console.WriteLine("ObjectTransform: " + ct.ObjectTransform(thread, (int)result, 4));
            var buffer = new byte[8];
            // fixed pins buffer so that host stays valid while Controller copies into and out of
            // it. The buffer has eight bytes, while "abc" encodes to three.
            fixed (byte* host = buffer)
            {
                Console.WriteLine("CopyToDelphiArray: " + ct.CopyToDelphiArray(thread, 4, host, buffer.Length) + ", " + BitConverter.ToString(buffer));
                host[0] = (byte)'x';
                Console.WriteLine("CopyFromDelphiArray: " + ct.CopyFromDelphiArray(thread, host, 3, 4));
            }
            // GetString is given the array that mDelphiToNet holds under 4.
            Console.WriteLine("MethodCall GetString: " + ct.MethodCall(thread, 3, null, "GetString", Id("Byte[]"), ref result, new object[] { ct.mDelphiToNet[4] }) + ", \"" + ct.StringResult(thread, (int)result) + "\"");
            Console.WriteLine("ObjectDestroy: " + ct.ObjectDestroy(1) + ", " + ct.ObjectDestroy(2) + ", " + ct.ObjectDestroy(3) + ", " + ct.ObjectDestroy(4));
            Console.WriteLine("Ping: " + Controller.Ping());

            Console.WriteLine("ObjectCreate No.Such.Type: " + ct.ObjectCreate(thread, "No.Such.Type", 0, 5, null) + ", " + ct.StringResult(thread, -1));

            var library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libDelphiLib.so");
            Console.WriteLine("DelphiDLL.Load: " + DelphiDLL.Load(library, "init object"));
        }
    }
}
