/*
 * Starts the native side of the bridge. Load loads a library, looks up its CrossTalkInit export
 * and calls it once, optionally handing over one .NET object through the calling thread's result
 * list.
 */
using System;
using System.Runtime.InteropServices;
using CrossTalkRight;

namespace CrossTalkRight
{
	public static class DelphiDLL
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate uint DelphiInitDelegate(Int32 aTempObjectID);

		private static DelphiInitDelegate mDelphiInit;

		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string dllToLoad);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
		private static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32.dll")]
		private static extern uint GetCurrentThreadId();

		public static int Load(string aLibraryPathname, object aInitObject = null)
		{
			var libPtr = LoadLibrary(aLibraryPathname);
			if (libPtr == IntPtr.Zero) throw new Exception("Could not load DLL");

			var initPtr = GetProcAddress(libPtr, "CrossTalkInit");
			if (initPtr == IntPtr.Zero) throw new Exception("Cannot find CrossTalkInit");

			mDelphiInit = (DelphiInitDelegate)Marshal.GetDelegateForFunctionPointer(initPtr, typeof(DelphiInitDelegate));

			int objID = -1;

			// The object is passed as its result-list index under the current OS thread ID, the
			// same key HandleEvent uses; -1 means no object.
			if(aInitObject != null)
			{
				var results = Controller.ThreadResults(GetCurrentThreadId());
				results.Add(aInitObject);
				objID = results.Count - 1;
			}

			// The init return value is ignored, and Load returns 0 whenever it does not throw.
			UInt32 res = mDelphiInit(objID);

			return 0;
		}
	}
}
