/*
 * Serves a native host that drives .NET objects through numeric IDs. It loads assemblies, creates
 * objects from a type name and a constructor signature hash, calls methods, and reads and writes
 * fields and properties. It also copies byte arrays and forwards .NET events back through a
 * registered callback. Objects the host keeps live in the two ID maps; anything else a call
 * returns is parked in a per-thread result list and handed back as an index, which StringResult,
 * ObjectMatch or ObjectTransform resolve later. Most entry points catch errors, return a Result
 * code and store the exception text per thread, where StringResult(-1) reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Data;
using System.Diagnostics;
using System.IO;

namespace CrossTalkRight
{
	public sealed class Controller
	{
		/// <summary>
		/// Per-thread lists that the host reads by index; an index stays valid only until the next
		/// MethodCall, ValueGet or ValueSet on that thread clears the list.
		/// </summary>
		private static Dictionary<uint, List<Object>> mResults = new Dictionary<uint, List<Object>>();
		/// <summary>
		/// Holds the last exception text for each thread, or null after a clear.
		/// </summary>
		private static Dictionary<uint, string> mExceptions = new Dictionary<uint, string>();
		/// <summary>
		/// Event arguments keyed by call ID; an entry exists only while the host callback for that
		/// event runs.
		/// </summary>
		private static Dictionary<uint, object[]> mEventParams = new Dictionary<uint, object[]>();

		private static uint mEventCallID = 0;

		/// <summary>
		/// Matches keys by reference, so two distinct objects that compare equal by value still get
		/// separate host IDs.
		/// </summary>
		public class ObjectComparer : IEqualityComparer<Object>
		{
			public Int32 GetHashCode(Object aObj)
			{
				return aObj.GetHashCode();
			}

			public new Boolean Equals(Object aObj1, Object aObj2)
			{
				return aObj1 == aObj2;
			}
		}

		/// <summary>
		/// Reverse map used by ObjectMatch; both maps change together under the mDelphiToNet lock.
		/// </summary>
		public Dictionary<Object, UInt32> mNetToDelphi;
		public Dictionary<UInt32, Object> mDelphiToNet = new Dictionary<UInt32, Object>();

		public Controller()
		{
			mNetToDelphi = new Dictionary<Object, uint>(new ObjectComparer());
		}

		/// <summary>
		/// Dictionary.Add throws on an ID or object that is already registered; callers catch the
		/// exception and report NETException.
		/// </summary>
		private void ObjectAdd(UInt32 aDelphiObjID, Object aObj)
		{
			lock (mDelphiToNet)
			{
				mDelphiToNet.Add(aDelphiObjID, aObj);
				mNetToDelphi.Add(aObj, aDelphiObjID);
			}
		}

		private static EventHandlerDelegate mEventHandler;
		public static Int32 SetEventHandler(Int32 aHandler)
		{
			// The pointer arrives as a 32-bit integer and is wrapped as a cdecl delegate, which
			// HandleEvent calls for every forwarded event.
			mEventHandler = (EventHandlerDelegate)Marshal.GetDelegateForFunctionPointer(new IntPtr(aHandler), typeof(EventHandlerDelegate));
			return 0;
		}

		/// <summary>
		/// Codes returned to the host; only Ok is non-negative.
		/// </summary>
		struct Result
		{
			public const int Ok = 0;
			public const int GenericException = -1;
			public const int LicenseProblem = -2;
			public const int NETException = -3;
			public const int CrossTalkException = -4;
		}

		private string mUserPath;

		public int SetUserPath(string aPath)
		{
			try
			{
				mUserPath = aPath;
			}
			catch
			{
				return Result.GenericException;
			}
			return Result.Ok;
		}

		public int LoadAssemblyFromGAC(string aAsmName)
		{
			try
			{
				Assembly.Load(aAsmName);
			}
			catch
			{
				return Result.GenericException;
			}
			return Result.Ok;
		}

		public int LoadAssembly(string aAsmPathName)
		{
			try
			{
        // comment out the following two lines if you don't want the user path search at run time
        // this will make it appear like the dynamic assemblies are part of the application exe
				string AsmPathName = Path.Combine(mUserPath, Path.GetFileName(aAsmPathName));
				if (File.Exists(AsmPathName))  aAsmPathName = AsmPathName;

				Assembly.LoadFrom(aAsmPathName);
			}
			catch (Exception E)
			{
				return Result.GenericException;
			}
			return Result.Ok;
		}

		/// <summary>
		/// Searches the loaded assemblies in AppDomain order, ignoring case, and returns the first
		/// match or null; a type is found only after its assembly has been loaded.
		/// </summary>
		private Type FindType(string aTypeName)
		{
			Type tType = null;
			foreach (var tAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				tType = tAssembly.GetType(aTypeName, false, true);
				if (tType != null)
					break;
			}
			return tType;
		}

		/// <summary>
		/// Creates the list on first use and also resets that thread's exception slot. The lock
		/// order, mResults and then mExceptions, is not reversed anywhere else.
		/// </summary>
		internal static List<Object> ThreadResults(UInt32 aThreadID)
		{
			List<Object> tResult;

      /*
       * ClearResults multithread data race fix
       */

			lock (mResults)
			{
				if (!mResults.TryGetValue(aThreadID, out tResult))
				{
					lock (mExceptions)
					{
						mExceptions[aThreadID] = null;
					}
					tResult = new List<object>();
					mResults.Add(aThreadID, tResult);
				}
			}
			return tResult;
		}

		/// <summary>
		/// Identifies an overload by hashing its parameter type names; for example, (Int32, String)
		/// hashes the text "Int32:String:". No parameters gives 0, and the host must send the same
		/// number.
		/// </summary>
		private int ParamsHashCode(ParameterInfo[] aParams)
		{
			if (aParams.Length == 0)
			{
				return 0;
			}
			else
			{
				var l_sb = new StringBuilder();
				for (var idx = 0; idx < aParams.Length; idx++)
				{
					l_sb.Append(aParams[idx].ParameterType.Name + ":");
				}
				return l_sb.ToString().GetHashCode();
			}
		}

		private void t_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Sets the expiry flag unless the lowercased process name is "bds". Once set, the flag
			// is never cleared, so every later Check fails.
			if (Process.GetCurrentProcess().ProcessName.ToLower() != "bds")
				mEDone = true;
		}

		private bool mEDone = false;
		/// <summary>
		/// Throws once the evaluation timer has expired; ExportWrap, MethodCall, ValueSet and
		/// ValueGet call it first.
		/// </summary>
		private void Check()
		{
			if (mEDone)
			{
				throw new ECTException("This is an evaluation version. Your session time has elapsed.");
			}
		}

		public int ObjectCreate(uint aThreadID, string aTypeName, Int32 aCtorID, UInt32 aObjID, object[] aParams)
		{
			try
			{
				Type tType = FindType(aTypeName);

				if (tType == null)
				{
					throw new ECTException("Type not found: " + aTypeName);
				}

        // Eval allows every type but arms a 300000 ms (five-minute) timer for each created object.
        // Licensed editions instead need Pro for types outside the GAC and for DataSet subclasses,
        // so Std is limited to the other GAC types.
        if (AZKlooch.Edition == AZKlooch.EditionType.Eval)
        {
          int millis = 300000;
          var t = new System.Timers.Timer(millis);
          t.Elapsed += new System.Timers.ElapsedEventHandler(t_Elapsed);
          t.Start();
        }
        else
        {
					if (!tType.Assembly.GlobalAssemblyCache && !AZKlooch.IsPro())
					{
						return Result.LicenseProblem;
					}

					if (tType.IsSubclassOf(typeof(System.Data.DataSet)) && !AZKlooch.IsPro())
					{
						return Result.LicenseProblem;
					}
				}

				object tObj = null;
				// Null parameters select the public parameterless constructor.
				if (aParams == null)
				{
					tObj = Activator.CreateInstance(tType);
				}
				else
				{
					ConstructorInfo[] tCtors = tType.GetConstructors();
					foreach (ConstructorInfo tCtor in tCtors)
					{
						ParameterInfo[] tCtorParams = tCtor.GetParameters();
						int tParamHash = ParamsHashCode(tCtorParams);
						// Enum arguments arrive as plain numbers and are converted in place before
						// invoking.
						if (aCtorID == tParamHash)
						{
							for (var i = 0; i < tCtorParams.Length; i++)
							{
								if (tCtorParams[i].ParameterType.IsEnum)
								{
									aParams[i] = Enum.ToObject(tCtorParams[i].ParameterType, aParams[i]);
								}
							}
							tObj = tCtor.Invoke(aParams);
						}
					}

					if (tObj == null)
						throw new Exception("Constructor not found.");
				}

				// Registers the new object under the host's chosen ID, which later calls pass as
				// aObjID.
				ObjectAdd(aObjID, tObj);
			}
			catch (Exception ex)
			{
				LogException(aThreadID, ex);
				return Result.NETException;
			}
			return Result.Ok;
		}

		/// <summary>
		/// An unknown ID throws KeyNotFoundException, which is reported as GenericException without
		/// logging a message.
		/// </summary>
		public int ObjectDestroy(UInt32 aDelphiObjID)
		{
			object tObj;
			try
			{
				lock (mDelphiToNet)
				{
					tObj = mDelphiToNet[aDelphiObjID];
					mDelphiToNet.Remove(aDelphiObjID);
					mNetToDelphi.Remove(tObj);
				}
			}
			catch
			{
				return Result.GenericException;
			}
			return 0;
		}

		/// <summary>
		/// Packs a value into 64 bits. Integers are widened, so an int of -1 becomes all ones; bool
		/// becomes 1 or 0, and enums go through Convert.ToUInt64. Floating and decimal values are
		/// stored as their ToString text, other objects and null are stored as they are, and in
		/// those cases the returned number is the list index. Any other struct throws.
		/// </summary>
		private static ulong ConvertResult(uint aThreadID, object aResult)
		{
			if (aResult is int)
				return (ulong)(int)aResult;
			else if (aResult is short)
				return (ulong)(short)aResult;
			else if (aResult is ushort)
				return (ulong)(ushort)aResult;
			else if (aResult is uint)
				return (ulong)(uint)aResult;
			else if (aResult is long)
				return (ulong)(long)aResult;
			else if (aResult is ulong)
				return (ulong)aResult;
			else if (aResult is byte)
				return (byte)aResult;
			else if (aResult is char)
				return (char)aResult;
			else if (aResult is bool)
				return (bool)aResult ? (uint)1 : (uint)0;
			else if (aResult is Enum)
				return Convert.ToUInt64(aResult, CultureInfo.InvariantCulture);
			else if (aResult is float || aResult is double || aResult is decimal)
			{
				List<object> tResList = ThreadResults(aThreadID);
				tResList.Add(aResult.ToString());
				return (ulong)tResList.Count - 1;
			}
			else if (aResult is ValueType)
				throw new ECTException("Unhandled result type.");
			else
			{
				List<object> tResList = ThreadResults(aThreadID);
				tResList.Add(aResult);
				return (ulong)tResList.Count - 1;
			}
		}

		/// <summary>
		/// Stores the value, or null if it is not a string, and returns its result index.
		/// </summary>
		public int ConvertStringToResult(uint aThreadID, object aValue)
		{
			List<object> tResList = ThreadResults(aThreadID);
			tResList.Add(aValue as string);
			return tResList.Count - 1;
		}

		/// <summary>
		/// Gives the host ID of an object from the result list, or 0 when the object was never
		/// registered.
		/// </summary>
		public int ObjectMatch(uint aThreadID, Int32 aTempObjID, out UInt32 rDelphiObjID)
		{
			object tObj;
			try
			{
				tObj = ThreadResults(aThreadID)[aTempObjID];
				lock (mDelphiToNet)
				{
					if (!mNetToDelphi.TryGetValue(tObj, out rDelphiObjID))
						rDelphiObjID = 0;
				}
			}
			catch (Exception ex)
			{
				rDelphiObjID = 0;
				LogException(aThreadID, ex);
				return Result.NETException;
			}
			return Result.Ok;
		}

		/// <summary>
		/// Registers a result-list object under a new host ID so that it survives the next clear.
		/// </summary>
		public int ObjectTransform(uint aThreadID, Int32 aTempObjID, UInt32 aObjID)
		{
			object tObj;
			try
			{
				tObj = ThreadResults(aThreadID)[aTempObjID];
				ObjectAdd(aObjID, tObj);
			}
			catch (Exception ex)
			{
				LogException(aThreadID, ex);
				return Result.NETException;
			}
			return Result.Ok;
		}

		private object ObjByID(UInt32 aObjID)
		{
			lock (mDelphiToNet)
			{
				return mDelphiToNet[aObjID];
			}
		}

		/// <summary>
		/// Shared error handling for the array copies; reflection-wrapped exceptions are unwrapped
		/// so the logged text names the real cause.
		/// </summary>
		public int ExportWrap(uint aThreadID, Action aFunc)
		{
			try
			{
				Check();
				aFunc();
			}
			catch (Exception E)
			{
				if (E is TargetInvocationException)
				{
					LogException(aThreadID, E.InnerException);
				}
				else
				{
					LogException(aThreadID, E);
				}
				return Result.NETException;
			}
			return Result.Ok;
		}
		/// <summary>
		/// With a 10-byte source, a start of 4 and a length of 8, 4+8 = 12 exceeds 10 and the check
		/// throws.
		/// </summary>
		private void CheckArrayBounds(int aSrcStart, int aSrcLength, int aDestStart, int aDestLength, int aRequestedLength)
		{
			if (aRequestedLength > aSrcLength)
			{
				throw new Exception("Array: Requested length longer than source array length.");
			}

			if (aSrcStart + aRequestedLength > aSrcLength || aDestStart + aRequestedLength > aDestLength)
			{
				throw new Exception("Array: Bounds check failure.");
			}
		}

		/// <summary>
		/// Copies from the registered byte[] into the host buffer; a length of -1 means the whole
		/// managed array.
		/// </summary>
		public unsafe int CopyToDelphiArray(uint aThreadID, uint aObjID, byte* aDelphiArray, Int32 aDelphiArrayLength, int aSrcStart = 0, int aDestStart = 0, int aLength = -1)
		{
			return ExportWrap(aThreadID, () =>
			{
				byte[] tArray = ObjByID(aObjID) as byte[];
				aLength = aLength == -1 ? tArray.Length : aLength;
				CheckArrayBounds(aSrcStart, tArray.Length, aDestStart, aDelphiArrayLength, aLength);
				for (int i = 0; i < aLength; i++)
				{
					aDelphiArray[aDestStart + i] = tArray[aSrcStart + i];
				}
			});
		}

		/// <summary>
		/// Copies the other way; a length of -1 means the whole host buffer, checked against the
		/// managed array's length.
		/// </summary>
		public unsafe int CopyFromDelphiArray(uint aThreadID, byte* aDelphiArray, Int32 aDelphiArrayLength, uint aObjID, int aSrcStart = 0, int aDestStart = 0, int aLength = -1)
		{
			return ExportWrap(aThreadID, () =>
			{
				byte[] tArray = ObjByID(aObjID) as byte[];
				aLength = aLength == -1 ? aDelphiArrayLength : aLength;
				CheckArrayBounds(aSrcStart, aDelphiArrayLength, aDestStart, tArray.Length, aLength);
				for (int i = 0; i < aLength; i++)
				{
					tArray[aDestStart + i] = aDelphiArray[aSrcStart + i];
				}
			});
		}

		public int MethodCall(UInt32 aThreadID, uint aObjID, string aClassName, string aMethodName, Int32 aMethodID, ref UInt64 rResult, object[] aParams)
		{
			try
			{
				Check();
				object tObj = null;
				Type tType;
				// An ID of 0 means a static call on the type named by aClassName.
				if (aObjID != 0)
				{
					tObj = ObjByID(aObjID);
					tType = tObj.GetType();
				}
				else
				{
					tType = FindType(aClassName);
				}

				// Clearing here invalidates the indexes from this thread's earlier calls.
				ClearResults(aThreadID);

				MethodInfo tMethod = null;
				// Without parameters, the public parameterless overload is taken by name.
				// Otherwise both the name and the signature hash must match, and the first such
				// method wins.
				if (aParams == null)
				{
					tMethod = tType.GetMethod(aMethodName, new Type[0]);
				}
				else
				{
					MethodInfo[] tMethods = tType.GetMethods();
					foreach (MethodInfo lMethod in tMethods)
					{
						if (lMethod.Name == aMethodName)
						{
							ParameterInfo[] lMethodParams = lMethod.GetParameters();
							int tParamHash = ParamsHashCode(lMethodParams);
							if (aMethodID == tParamHash)
							{
								tMethod = lMethod;
								for (var i = 0; i < lMethodParams.Length; i++)
								{
									if (lMethodParams[i].ParameterType.IsEnum)
									{
										aParams[i] = Enum.ToObject(lMethodParams[i].ParameterType, aParams[i]);
									}
								}

								break;
							}
						}
					}

					if (tMethod == null)
					{
						throw new ECTException("Method not found: " + aMethodName);
					}
				}

				// A void method returns null, which ConvertResult stores as a null entry.
				var tRes = tMethod.Invoke(tObj, aParams);
				rResult = ConvertResult(aThreadID, tRes);
			}
			catch (Exception ex)
			{
				if (ex is TargetInvocationException)
				{
					LogException(aThreadID, ex.InnerException);
				}
				else
				{
					LogException(aThreadID, ex);
				}
				return Result.NETException;
			}

			return Result.Ok;
		}

		/// <summary>
		/// Chains inner messages in parentheses, for example "A (B (C))".
		/// </summary>
		private string CollectExceptionMessages(Exception e)
		{
			var tResult = e.Message;
			if (e.InnerException != null)
			{
				tResult += " (" + CollectExceptionMessages(e.InnerException) + ")";
			}
			return tResult;
		}

		private void LogException(UInt32 aThreadID, Exception aException)
		{
			lock (mExceptions)
			{
				mExceptions[aThreadID] = aException.GetType().Name + ": " + CollectExceptionMessages(aException);
			}
		}

		// use hte following three functions to handle exceptions gracefully

		public Int32 StringLength(UInt32 aThreadID, Int32 aTempObjID)
		{
			// A value of -1 selects the thread's exception text instead of a result entry.
			if (aTempObjID == -1)
			{
				lock (mExceptions)
				{
					return mExceptions[aThreadID].Length;
				}
			}
			else
			{
				// The entry is cast to string, so it must be one that ConvertStringToResult or a
				// floating-point result stored.
				string tResult = (string)ThreadResults(aThreadID)[aTempObjID];
				return tResult.Length;
			}
		}

		public string StringResult(UInt32 aThreadID, Int32 aTempObjID)
		{
			if (aTempObjID == -1)
			{
				lock (mExceptions)
				{
					return mExceptions[aThreadID];
				}
			}
			else
			{
				return (string)ThreadResults(aThreadID)[aTempObjID];
			}
		}

		/// <summary>
		/// Takes mExceptions and releases it before ThreadResults takes mResults, keeping the lock
		/// order consistent.
		/// </summary>
		public void ClearResults(UInt32 aThreadID)
		{
			lock (mExceptions)
			{
				mExceptions[aThreadID] = null;
			}
			ThreadResults(aThreadID).Clear();
		}

		/// <summary>
		/// Builds the index-parameter signature from the runtime types of the arguments, so a null
		/// argument throws.
		/// </summary>
		private Type[] GetTypes(object[] aParams)
		{
			if (aParams == null)
			{
				return new Type[0];
			}
			Type[] res = new Type[aParams.Length];
			for (int i = 0; i < aParams.Length; i++)
			{
				res[i] = aParams[i].GetType();
			}
			return res;
		}

		public int ValueSet(UInt32 aThreadID, uint aObjID, string aClassName, string aPropName, object[] aParams, object[] aValue, bool aField)
		{
			try
			{
				Check();
				ClearResults(aThreadID);

				// Only the first element of aValue is used.
				object lValue = aValue[0];
				object tObj = null;
				Type tType;
				if (aObjID != 0)
				{
					tObj = ObjByID(aObjID);
					tType = tObj.GetType();
				}
				else
				{
					tType = FindType(aClassName);
				}

				if (aField)
				{
					var vField = tType.GetField(aPropName);
					if (vField == null)
					{
						throw new Exception("Field not found: " + aPropName);
					}
					Type tFieldType = vField.FieldType;
					// Numeric values for enum fields and properties are converted to the enum type
					// before setting.
					if (tFieldType.IsEnum)
					{
						lValue = Enum.ToObject(tFieldType, lValue);
					}
					vField.SetValue(tObj, lValue);
				}
				else
				{
					var vProp = tType.GetProperty(aPropName, GetTypes(aParams));
					if (vProp == null)
					{
						throw new Exception("Property not found: " + aPropName);
					}
					Type tPropType = vProp.PropertyType;
					if (tPropType.IsEnum)
					{
						lValue = Enum.ToObject(tPropType, lValue);
					}
					vProp.SetValue(tObj, lValue, aParams);
				}
			}
			catch (Exception ex)
			{
				LogException(aThreadID, ex);
				return Result.NETException;
			}
			return Result.Ok;
		}

		public int ValueGet(UInt32 aThreadID, uint aObjID, string aClassName, string aPropName, object[] aParams, ref ulong rValue, bool aField)
		{
			try
			{
				Check();
				ClearResults(aThreadID);

				object tObj = null;
				Type tType;
				if (aObjID != 0)
				{
					tObj = ObjByID(aObjID);
					tType = tObj.GetType();
				}
				else
				{
					tType = FindType(aClassName);
				}

				object tVal;

				if (aField)
				{
					var valField = tType.GetField(aPropName);
					if (valField == null)
					{
						throw new Exception("Field not found: " + aPropName);
					}
					tVal = valField.GetValue(tObj);
				}
				else
				{
					var lProp = tType.GetProperty(aPropName, GetTypes(aParams));
					if (lProp == null)
					{
						throw new Exception("Property not found: " + aPropName);
					}
					tVal = lProp.GetValue(tObj, aParams);
				}
				// The value read goes through ConvertResult, so non-integer results reach the host
				// as indexes.
				rValue = ConvertResult(aThreadID, tVal);
			}
			catch (Exception ex)
			{
				LogException(aThreadID, ex);
				return Result.NETException;
			}
			return Result.Ok;
		}

		public static Int32 Ping()
		{
			return 42;
		}

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate uint EventHandlerDelegate(uint aObjID, ulong* aParams, uint aEventCallID, int aEventIdx);

		/// <summary>
		/// Runs on whichever thread raised the event. It assigns a call ID, packs each argument
		/// into 64 bits, calls the host callback with a pinned array and then drops the stored
		/// arguments.
		/// </summary>
		public static unsafe void HandleEvent(object[] aParams, uint aObjID, int aEventIdx)
		{
			uint tEventCallID;
			lock (mEventParams)
			{
				tEventCallID = mEventCallID;
				// The counter wraps to 0 after uint.MaxValue in the default unchecked context.
				++mEventCallID;
				mEventParams.Add(tEventCallID, aParams);
			}

			UInt64[] tParams = new UInt64[aParams.Length];
			for (int i = 0; i < aParams.Length; i++)
			{
				object o = aParams[i];
				Type oType = o?.GetType();
				if (oType == typeof(Int16)) { tParams[i] = (ulong)(Int16)aParams[i]; }
				else if (oType == typeof(Int32)) { tParams[i] = (ulong)(Int32)aParams[i]; }
				else if (oType == typeof(UInt16)) { tParams[i] = (UInt16)aParams[i]; }
				else if (oType == typeof(UInt32)) { tParams[i] = (ulong)(UInt32)aParams[i]; }
				else if (oType == typeof(UInt64)) { tParams[i] = (ulong)aParams[i]; }
				else if (oType == typeof(Byte)) { tParams[i] = (byte)aParams[i]; }
				else if (oType == typeof(SByte)) { tParams[i] = (ulong)(SByte)aParams[i]; }
				else if (oType == typeof(Boolean))
				{
					var tVal = (bool)aParams[i];
					tParams[i] = tVal ? (uint)1 : (uint)0;
				}
				else if (oType != null)
				{
					// Other types go through ConvertResult with the OS thread ID, so objects land
					// in that thread's result list and the host receives their index.
					var id = AppDomain.GetCurrentThreadId();
					tParams[i] = ConvertResult((uint)id, aParams[i]);
				}
				else
				{
					// Null arguments are rejected.
					throw new ECTException("Unhandled type in event params.");
				}
			}

			// Pinning keeps the pointer valid for the whole callback.
			fixed (UInt64* tParamsPtr = tParams)
			{
				mEventHandler(aObjID, tParamsPtr, tEventCallID, aEventIdx);
			}

			lock (mEventParams)
			{
				mEventParams.Remove(tEventCallID);
			}
		}

		/// <summary>
		/// Attaches a generated handler to the named event, so every raise reaches HandleEvent with
		/// the arguments, the object ID and aEventIdx.
		/// </summary>
		public int SetEvent(uint aThreadID, UInt32 aObjID, string aEventName, Int32 aEventIdx)
		{
			try
			{
				object tObj = ObjByID(aObjID);
				EventInfo tEvent = tObj.GetType().GetEvent(aEventName);

				var handlerType = tEvent.EventHandlerType;

				var eventMethod = handlerType.GetMethod("Invoke");
				var eventParams = eventMethod.GetParameters();
				var paramTypes = new Type[eventParams.Length];

				for (int i = 0; i < eventParams.Length; ++i)
				{
					paramTypes[i] = eventParams[i].ParameterType;
				}

				// The dynamic method copies the event delegate's parameter list so that
				// CreateDelegate can bind it to the handler type.
				DynamicMethod handler = new DynamicMethod("", eventMethod.ReturnType, paramTypes);

				ILGenerator generator = handler.GetILGenerator();

				LocalBuilder valueArray = generator.DeclareLocal(typeof(Object[]));
				generator.Emit(OpCodes.Ldc_I4, eventParams.Length);
				generator.Emit(OpCodes.Newarr, typeof(Object));
				generator.Emit(OpCodes.Stloc, valueArray);

				// Each argument is stored in an object array, with value types boxed first.
				for (int i = 0; i < eventParams.Length; i++)
				{
					generator.Emit(OpCodes.Ldloc, valueArray);
					generator.Emit(OpCodes.Ldc_I4, i);
					generator.Emit(OpCodes.Ldarg, i);
					if (eventParams[i].ParameterType.IsValueType)
						generator.Emit(OpCodes.Box, eventParams[i].ParameterType);
					generator.Emit(OpCodes.Stelem_Ref);
				}

				generator.Emit(OpCodes.Ldloc, valueArray);
				generator.Emit(OpCodes.Ldc_I4, aObjID);
				generator.Emit(OpCodes.Ldc_I4, aEventIdx);

				MethodInfo vEventHandleMethod = typeof(Controller).GetMethod("HandleEvent", BindingFlags.Static | BindingFlags.Public);
				generator.Emit(OpCodes.Call, vEventHandleMethod);

				generator.Emit(OpCodes.Ret);

				tEvent.AddEventHandler(tObj, handler.CreateDelegate(handlerType));
			}
			catch (Exception E)
			{
				LogException(aThreadID, E);
				return Result.NETException;
			}
			return Result.Ok;
		}
	}
}
