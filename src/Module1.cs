/*
 * Connects native code with the .NET runtime and owns three jobs. It tracks module load and unload
 * through shared static flags, progress states and a domain counter. It keeps managed objects
 * (types, methods, fields, assemblies, modules, strings) alive for native code through GCHandles
 * stored as 64-bit integers in the first eight bytes of a native slot. It also converts strings,
 * dates and values and builds native type and instance wrappers around managed objects. Each slot
 * must go through Alloc, then any number of Set/Get calls, then Free; Destroy* methods run the
 * destructor and free the memory only when bit 0 of flags is set.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Returns true when no DllMain reason is recorded (uint.MaxValue) or when the vcclrit reason
	/// is set; otherwise it is false only for a DllMain reason of 0 or 1. For example, a DllMain
	/// reason of 1 with the vcclrit reason still at uint.MaxValue gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		bool result;
		if (__native_dllmain_reason == uint.MaxValue)
		{
			result = true;
		}
		else if (__native_vcclrit_reason != uint.MaxValue)
		{
			result = true;
		}
		else
		{
			result = __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
		}
		return result;
	}

	/// <summary>
	/// Ignores the cookie and always returns 0; KeepAlive here only touches a freshly boxed
	/// constant.
	/// </summary>
	internal unsafe static int DoNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Each side of the OR needs its part to exist and be uninitialized; the native side also needs
	/// the startup state still at __uninitialized, so a native runtime already started elsewhere
	/// does not ask for initialization.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		return (HasPerProcess() && !InitializedPerProcess) || (HasNative() && !InitializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	/// <summary>
	/// This and the following Reset* methods each put exactly one flag or progress field back to
	/// its starting value (0, false or NotStarted) and touch nothing else.
	/// </summary>
	internal static void ResetInitializedFlag()
	{
		Initialized = 0;
	}

	internal static void ResetUninitializedFlag()
	{
		Uninitialized = 0;
	}

	internal static void ResetVtablesFlag()
	{
		InitializedVtables = false;
	}

	internal static void ResetNativeProgress()
	{
		NativeProgress = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetProcessProgress()
	{
		ProcessProgress = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetAppDomainProgress()
	{
		AppDomainProgress = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetVtablesProgress()
	{
		VtablesProgress = CrtImplementationDetails.Progress.State.NotStarted;
	}

	/// <summary>
	/// Invokes the stored exit delegate directly, with no null check; CleanupModule calls this
	/// during rollback.
	/// </summary>
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// The exit callback runs before any flag is cleared. The native runtime is shut down with
	/// _cexit only when this module started it; its startup state is then reset, so
	/// NeedsInitialization can report true again. The cookie is ignored and the result is always 0.
	/// </summary>
	internal unsafe static int UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		InitializedPerProcess = false;
		if (StartedNativeRuntime)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			StartedNativeRuntime = false;
		}
		InitializedNative = false;
		return 0;
	}

	/// <summary>
	/// Interlocked.Exchange lets only the first caller that finds Uninitialized at 0 proceed, so
	/// repeated unload events do the work once, and only after Initialized is nonzero. The call
	/// that brings DomainCount to 0 also uninitializes the default domain. For example, with a
	/// count of 2 the first unload only runs the callback (2→1); a later one runs it and
	/// uninitializes (1→0).
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
		{
			bool lastReference = Interlocked.Decrement(ref DomainCount) == 0;
			_app_exit_callback();
			if (lastReference)
			{
				UninitializeInDefaultDomain();
			}
		}
	}

	/// <summary>
	/// Undoes the DomainCount increment made by InitializeModule. Any failure is rethrown as a
	/// module-unload exception that carries both the original load error and the cleanup error; the
	/// bare catch covers throws that are not Exception objects. The t argument is not used.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void CleanupModule(CrtImplementationDetails.LanguageSupport* t, Exception innerException)
	{
		try
		{
			bool lastReference = Interlocked.Decrement(ref DomainCount) == 0;
			RunAppExitCallback();
			if (lastReference)
			{
				UninitializeInDefaultDomain();
			}
		}
		catch (Exception ex)
		{
			ThrowModuleUnloadException(innerException, ex);
		}
		catch
		{
			ThrowModuleUnloadException(innerException, null);
		}
	}

	/// <summary>
	/// Stores a default failure message in the slot before anything else, so a throw from any phase
	/// can still report a message through GetSlotString. Later phases may overwrite that message.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModule(CrtImplementationDetails.LanguageSupport* t)
	{
		bool registered = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetSlotString((GcHandleSlot*)t, "The C++ module failed to load.\n");
			// The increment sits in a finally block so that it and the setting of registered
			// cannot be split by an asynchronous abort; registered then tells the catch blocks
			// whether there is an increment to undo.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref DomainCount);
				registered = true;
			}
			RunInitializationPhases(t);
		}
		catch (Exception ex)
		{
			// Rolls back only when the counter was incremented, then reports the message currently
			// in the slot together with the caught exception.
			if (registered)
			{
				CleanupModule(t, ex);
			}
			ThrowModuleLoadException(GetSlotString((GcHandleSlot*)t), ex);
		}
		catch
		{
			if (registered)
			{
				CleanupModule(t, null);
			}
			ThrowModuleLoadException(GetSlotString((GcHandleSlot*)t), null);
		}
	}

	/// <summary>
	/// Reads the handle from the first eight bytes of t, frees it and zeroes the slot. The other
	/// Free* methods below work the same way, and the zero shows that the slot no longer holds a
	/// live handle.
	/// </summary>
	internal unsafe static void FreeLanguageSupportHandle(CrtImplementationDetails.LanguageSupport* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Does not allocate anything. The slot must already hold an allocated handle, and only its
	/// target is replaced. Returns the same pointer so calls can be chained.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static GcHandleSlot* SetSlotString(GcHandleSlot* slot, string text)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = text;
		return slot;
	}

	/// <summary>
	/// A null target gives null; a non-string target makes the cast throw InvalidCastException.
	/// </summary>
	internal unsafe static string GetSlotString(GcHandleSlot* slot)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		return (string)handle.Target;
	}

	internal unsafe static void ThrowOutOfMemory()
	{
		throw new OutOfMemoryException();
	}

	/// <summary>
	/// Turns a native null-terminated UTF-16 message into a plain Exception.
	/// </summary>
	internal unsafe static void ThrowError(char* pszErrorMsg)
	{
		throw new Exception(ToManagedString(pszErrorMsg));
	}

	internal unsafe static void GetAssemblyLocation(Assembly pCallingAssembly, CTString* clstrPath)
	{
		CopyString(clstrPath, pCallingAssembly.Location);
	}

	/// <summary>
	/// ToString gives the type, message and stack trace, while GetExceptionMessage below copies
	/// only Message.
	/// </summary>
	internal unsafe static void GetExceptionText(CTString* cszMessage, Exception pEx)
	{
		CopyString(cszMessage, pEx.ToString());
	}

	internal unsafe static void GetExceptionMessage(CTString* cszMessage, Exception pEx)
	{
		CopyString(cszMessage, pEx.Message);
	}

	/// <summary>
	/// Writes the eight-byte result of DecimalToCurrency at pVal and returns type code 13, which
	/// GetNetType maps back to decimal.
	/// </summary>
	internal unsafe static ushort StoreDecimal(void* pVal, decimal stDecimal, IVMExterne* piVM)
	{
		*(long*)pVal = DecimalToCurrency(stDecimal, piVM);
		return 13;
	}

	/// <summary>
	/// Reset first so that parts not set here do not keep old values. Precision below one
	/// millisecond is dropped: 12:30:45.1239 is stored with millisecond 123.
	/// </summary>
	internal unsafe static void ToWLDateTime(CDateTime* pclWLDateTime, ref DateTime pNetDateTime)
	{
		ResetDateTime((CDateTimeBase*)pclWLDateTime);
		SetYear((CDateTimeBase*)pclWLDateTime, pNetDateTime.Year);
		SetMonth((CDateTimeBase*)pclWLDateTime, pNetDateTime.Month);
		SetDay((CDateTimeBase*)pclWLDateTime, pNetDateTime.Day);
		SetHour((CDateTimeBase*)pclWLDateTime, pNetDateTime.Hour);
		SetMinute((CDateTimeBase*)pclWLDateTime, pNetDateTime.Minute);
		SetSecond((CDateTimeBase*)pclWLDateTime, pNetDateTime.Second);
		SetMillisecond((CDateTimeBase*)pclWLDateTime, pNetDateTime.Millisecond);
	}

	/// <summary>
	/// The DateTime constructor throws ArgumentOutOfRangeException for invalid parts such as month
	/// 0. The result is boxed, and its Kind is Unspecified.
	/// </summary>
	internal unsafe static object ToNetDateTime(CDateTime* pclWLDateTime)
	{
		return new DateTime(GetYear((CDateTimeBase*)pclWLDateTime), GetMonth((CDateTimeBase*)pclWLDateTime), GetDay((CDateTimeBase*)pclWLDateTime), GetHour((CDateTimeBase*)pclWLDateTime), GetMinute((CDateTimeBase*)pclWLDateTime), GetSecond((CDateTimeBase*)pclWLDateTime), GetMillisecond((CDateTimeBase*)pclWLDateTime));
	}

	/// <summary>
	/// The unmanaged copy is freed right after SetString returns, so SetString has to take its own
	/// copy. A null clIn gives a null pointer.
	/// </summary>
	internal unsafe static void CopyString(CTString* clOut, string clIn)
	{
		char* buffer = (char*)Marshal.StringToHGlobalUni(clIn);
		SetString(clOut, buffer);
		Marshal.FreeHGlobal((IntPtr)buffer);
	}

	/// <summary>
	/// Unlike the other two overloads, this one encodes with the system ANSI code page.
	/// </summary>
	internal unsafe static void CopyString(SessionToken* clOut, string clIn)
	{
		sbyte* buffer = (sbyte*)Marshal.StringToHGlobalAnsi(clIn);
		SetSessionToken(clOut, buffer);
		Marshal.FreeHGlobal((IntPtr)buffer);
	}

	internal unsafe static void CopyString(ContextToken* clOut, string clIn)
	{
		char* buffer = (char*)Marshal.StringToHGlobalUni(clIn);
		SetContextToken(clOut, buffer);
		Marshal.FreeHGlobal((IntPtr)buffer);
	}

	/// <summary>
	/// Both overloads read up to the first null character; a null pointer gives null.
	/// </summary>
	internal unsafe static string ToManagedString(sbyte* pszIn)
	{
		return Marshal.PtrToStringAnsi((IntPtr)pszIn);
	}

	internal unsafe static string ToManagedString(char* pszIn)
	{
		return Marshal.PtrToStringUni((IntPtr)pszIn);
	}

	/// <summary>
	/// Several codes share one .NET type; for example both 21 and 110 give string, and 13 gives
	/// decimal, as StoreDecimal reports. Any code not listed falls back to object, so the method
	/// never throws.
	/// </summary>
	internal static Type GetNetType(ushort eType)
	{
		return eType switch
		{
			4168 => typeof(object), 
			72 => typeof(object), 
			0 => typeof(object), 
			11 => typeof(float), 
			12 => typeof(double), 
			13 => typeof(decimal), 
			1 => typeof(bool), 
			2 => typeof(byte), 
			3 => typeof(ushort), 
			4 => typeof(uint), 
			5 => typeof(ulong), 
			14 => typeof(ulong), 
			15 => typeof(IntPtr), 
			6 => typeof(sbyte), 
			7 => typeof(short), 
			8 => typeof(int), 
			9 => typeof(long), 
			10 => typeof(decimal), 
			20 => typeof(object), 
			21 => typeof(string), 
			22 => typeof(string), 
			23 => typeof(string), 
			110 => typeof(string), 
			17 => typeof(char), 
			81 => typeof(char), 
			16 => typeof(string), 
			18 => typeof(string), 
			19 => typeof(string), 
			24 => typeof(DateTime), 
			25 => typeof(DateTime), 
			26 => typeof(DateTime), 
			27 => typeof(TimeSpan), 
			129 => typeof(DateTime), 
			128 => typeof(DateTime), 
			_ => typeof(object), 
		};
	}

	/// <summary>
	/// For a null object the type passed on is null too.
	/// </summary>
	internal unsafe static ushort ConvertToVM(object pObject, IVMExterne* piVM, CXError* pclError, void* pVal, int* pbSpecial)
	{
		return ConvertValueToVM(pObject, pObject?.GetType(), piVM, pclError, pVal, pbSpecial);
	}

	/// <summary>
	/// Returns null both for null and for objects that are not arrays.
	/// </summary>
	internal static Array AsArray(object pNetObject)
	{
		return pNetObject as Array;
	}

	/// <summary>
	/// The Normal GCHandle keeps t alive until FreeTypeHandle runs; its value is written into the
	/// slot as a 64-bit integer. Every Alloc* needs a matching Free*, or the managed object is
	/// never collected.
	/// </summary>
	internal unsafe static TypeHandle* AllocTypeHandle(TypeHandle* slot, Type t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeTypeHandle(TypeHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	internal unsafe static MethodInfoArrayHandle* AllocMethodInfoArray(MethodInfoArrayHandle* slot, MethodInfo[] t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeMethodInfoArray(MethodInfoArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Returns the target of the handle in the slot, which may be null if nothing was set.
	/// </summary>
	internal unsafe static object GetObject(ObjectHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return handle.Target;
	}

	/// <summary>
	/// Matches an event-handler signature. Flag 1 destroys and frees the global access object, and
	/// clearing the global makes a second call do nothing.
	/// </summary>
	internal unsafe static void ReleaseVMAccess(object sender, EventArgs e)
	{
		if (gpclAccesVM != null)
		{
			DestroyVMAccess(gpclAccesVM, 1u);
		}
		gpclAccesVM = null;
	}

	internal unsafe static void DestroyNetString(WLangage.Runtime.CNetString* t)
	{
		ReleaseContextToken((ContextToken*)t);
	}

	/// <summary>
	/// Null-safe wrapper that destroys the object and frees its memory.
	/// </summary>
	internal unsafe static void DeleteAssembly(CDotNetAssembly* t)
	{
		if (t != null)
		{
			DestroyAssembly(t, 1u);
		}
	}

	/// <summary>
	/// The destructor always runs, and the memory is freed only when bit 0 of flags is set. The
	/// returned pointer must not be used after a freeing call.
	/// </summary>
	internal unsafe static void* DestroyAssembly(CDotNetAssembly* t, uint flags)
	{
		DestructAssembly(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	/// <summary>
	/// Always reports false, whatever assembly is passed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDynamicAssembly(CDotNetAssembly* t)
	{
		return false;
	}

	/// <summary>
	/// Returns null when no managed type matches. Otherwise it allocates a 64-byte wrapper and
	/// constructs it; if construction throws, the memory is freed before rethrowing, and a null
	/// allocation gives null.
	/// </summary>
	internal unsafe static CDotNetType* FindType(CDotNetAssembly* t, char* pszTypeName)
	{
		Type netType = FindNetType(t, pszTypeName);
		if (netType == null)
		{
			return null;
		}
		CDotNetType* typeMemory = (CDotNetType*)@new(64ul);
		CDotNetType* result;
		try
		{
			if (typeMemory != null)
			{
				result = ConstructType(typeMemory, netType);
			}
			else
			{
				result = null;
			}
		}
		catch
		{
			delete(typeMemory);
			throw;
		}
		return result;
	}

	internal unsafe static int HasType(CDotNetAssembly* t, char* pszTypeName)
	{
		return FindNetType(t, pszTypeName) == null ? 0 : 1;
	}

	/// <summary>
	/// Allocates a handle with a null target; SetAssembly fills it in later and GetAssembly reads
	/// it.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static AssemblyHandle* AllocAssemblyHandle(AssemblyHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeAssemblyHandle(AssemblyHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static AssemblyHandle* SetAssembly(AssemblyHandle* slot, Assembly t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	internal unsafe static Assembly GetAssembly(AssemblyHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Assembly)handle.Target;
	}

	/// <summary>
	/// Reads the handle exactly as GetAssembly does.
	/// </summary>
	internal unsafe static Assembly GetAssemblyValue(AssemblyHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Assembly)handle.Target;
	}

	internal unsafe static ModuleArrayHandle* AllocModuleArray(ModuleArrayHandle* slot, Module[] t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeModuleArray(ModuleArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static ModuleArrayHandle* SetModuleArray(ModuleArrayHandle* slot, Module[] t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	internal unsafe static Module[] GetModuleArray(ModuleArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Module[])handle.Target;
	}

	internal unsafe static Module[] GetModuleArrayValue(ModuleArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Module[])handle.Target;
	}

	internal unsafe static void DeleteConstructor(CDotNetConstructor* t)
	{
		if (t != null)
		{
			DestroyConstructor(t, 1u);
		}
	}

	internal unsafe static void* DestroyConstructor(CDotNetConstructor* t, uint flags)
	{
		DestructConstructor(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	[DebuggerStepThrough]
	internal unsafe static ConstructorHandle* AllocConstructorHandle(ConstructorHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeConstructorHandle(ConstructorHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static ConstructorHandle* SetConstructor(ConstructorHandle* slot, ConstructorInfo t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	internal unsafe static ConstructorInfo GetConstructor(ConstructorHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (ConstructorInfo)handle.Target;
	}

	/// <summary>
	/// These three version methods return fixed values, 5, 3 and 20, whatever t is.
	/// </summary>
	internal unsafe static uint GetMajorVersion(CDotNetExecution* t)
	{
		return 5u;
	}

	internal unsafe static uint GetMinorVersion(CDotNetExecution* t)
	{
		return 3u;
	}

	internal unsafe static int GetRevision(CDotNetExecution* t)
	{
		return 20;
	}

	/// <summary>
	/// This and the following operation methods cast the interface pointers to the concrete
	/// instance type and forward to the instance routines; t is not used.
	/// </summary>
	internal unsafe static int CompareInstances(CDotNetExecution* t, IDotNetInstance* piObj1, IDotNetInstance* piObj2)
	{
		return CompareInstance((CDotNetInstance*)piObj1, (CDotNetInstance*)piObj2);
	}

	internal unsafe static IDotNetInstance* ApplyBinaryOperation(CDotNetExecution* t, IDotNetInstance* piObj1, IDotNetInstance* piObj2, STOperationDotNet* pstOperation)
	{
		return (IDotNetInstance*)ApplyInstanceBinaryOperation((CDotNetInstance*)piObj1, (CDotNetInstance*)piObj2, pstOperation);
	}

	internal unsafe static IDotNetInstance* ApplyBinaryOperationEx(CDotNetExecution* t, IDotNetInstance* piObj1, IDotNetInstance* piObj2, STOperationDotNet* pstOperation)
	{
		return (IDotNetInstance*)ApplyInstanceBinaryOperationEx((CDotNetInstance*)piObj1, (CDotNetInstance*)piObj2, pstOperation);
	}

	internal unsafe static IDotNetInstance* ApplyBinaryOperationCompat(CDotNetExecution* t, IDotNetInstance* piObj1, IDotNetInstance* piObj2, STOperationDotNet* pstOperation)
	{
		return (IDotNetInstance*)ApplyInstanceBinaryOperationCompat((CDotNetInstance*)piObj1, (CDotNetInstance*)piObj2, pstOperation);
	}

	internal unsafe static IDotNetInstance* ApplyUnaryOperation(CDotNetExecution* t, IDotNetInstance* piObj, STOperationDotNet* pstOperation)
	{
		return (IDotNetInstance*)ApplyInstanceUnaryOperation((CDotNetInstance*)piObj, pstOperation);
	}

	internal unsafe static int GetIntegerValue(CDotNetExecution* t, IDotNetInstance* piObjet, int* nValeur, STOperationDotNet* pstOperation)
	{
		return GetInstanceIntegerValue((CDotNetInstance*)piObjet, nValeur, pstOperation);
	}

	/// <summary>
	/// Returns 0 as soon as reading the stack value or building the type or instance fails. The
	/// type wrapper comes from the runtime type of the value read, not from a declared type.
	/// *piObjet is written only on success, which returns 1.
	/// </summary>
	internal unsafe static int CreateInstanceFromStack(CDotNetExecution* t, CSLevel* pclPile, IDotNetInstance** piObjet, STOperationDotNet* pstOperation)
	{
		object pVariant = null;
		if (ReadStackValue(ref pVariant, pclPile, null, pstOperation) == 0)
		{
			return 0;
		}
		CDotNetType* typeMemory = (CDotNetType*)@new(64ul);
		CDotNetType* dotNetType;
		try
		{
			if (typeMemory != null)
			{
				dotNetType = ConstructType(typeMemory, pVariant.GetType());
			}
			else
			{
				dotNetType = null;
			}
		}
		catch
		{
			delete(typeMemory);
			throw;
		}
		if (dotNetType == null)
		{
			return 0;
		}
		CDotNetInstance* instanceMemory = (CDotNetInstance*)@new(40ul);
		CDotNetInstance* instance;
		try
		{
			if (instanceMemory != null)
			{
				instance = ConstructInstance(instanceMemory, dotNetType);
			}
			else
			{
				instance = null;
			}
		}
		catch
		{
			delete(instanceMemory);
			throw;
		}
		if (instance == null)
		{
			return 0;
		}
		SetInstanceObject(instance, pVariant);
		*piObjet = (IDotNetInstance*)instance;
		return 1;
	}

	internal unsafe static void DeleteField(CDotNetField* t)
	{
		if (t != null)
		{
			DestroyField(t, 1u);
		}
	}

	internal unsafe static void* DestroyField(CDotNetField* t, uint flags)
	{
		DestructField(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	[DebuggerStepThrough]
	internal unsafe static FieldHandle* AllocFieldHandle(FieldHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeFieldHandle(FieldHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static FieldHandle* SetField(FieldHandle* slot, FieldInfo t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	internal unsafe static FieldInfo GetField(FieldHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (FieldInfo)handle.Target;
	}

	internal unsafe static void* DestroyAssemblyInfo(CDotNetFinder.CAssemblyInfo* t, uint flags)
	{
		DestructAssemblyInfo(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	/// <summary>
	/// Always reports success with 1 after converting the native path to a managed string.
	/// </summary>
	internal unsafe static int AddSearchDirectory(CDotNetFinder* t, char* pszDir)
	{
		AddDirectory(t, ToManagedString(pszDir), false, true);
		return 1;
	}

	/// <summary>
	/// Enum.ToObject throws ArgumentException when pclNetType is not an enum type. It does not
	/// check that the value is defined, so nValeur 7 gives an enum value of 7 even with no member
	/// for it. The type and instance wrappers are then built as in CreateInstanceFromStack.
	/// </summary>
	internal unsafe static CDotNetInstance* CreateEnumInstance(int nValeur, Type pclNetType, STOperationDotNet* pstOperation)
	{
		object value = Enum.ToObject(pclNetType, nValeur);
		CDotNetType* typeMemory = (CDotNetType*)@new(64ul);
		CDotNetType* pclType;
		try
		{
			if (typeMemory != null)
			{
				pclType = ConstructType(typeMemory, pclNetType);
			}
			else
			{
				pclType = null;
			}
		}
		catch
		{
			delete(typeMemory);
			throw;
		}
		if (pclType == null)
		{
			return null;
		}
		CDotNetInstance* t = (CDotNetInstance*)@new(40ul);
		CDotNetInstance* result;
		try
		{
			if (t != null)
			{
				result = ConstructInstance(t, pclType);
			}
			else
			{
				result = null;
			}
		}
		catch
		{
			delete(t);
			throw;
		}
		if (result == null)
		{
			return null;
		}
		SetInstanceObject(result, value);
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static ObjectHandle* AllocObjectHandle(ObjectHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeObjectHandle(ObjectHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static ObjectHandle* SetObject(ObjectHandle* slot, object t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	/// <summary>
	/// Releases the name string before the optional free, following the same flag rule as the other
	/// Destroy* methods.
	/// </summary>
	internal unsafe static void* DestroyAssemblyName(CDotNetLoader.STNomAssemblage* t, uint flags)
	{
		ReleaseAssemblyName(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	internal unsafe static void ReleaseAssemblyName(CDotNetLoader.STNomAssemblage* t)
	{
		ReleaseString((CTString*)t);
	}

	/// <summary>
	/// Clears the error first so the caller only sees errors from this load; the two methods that
	/// follow do the same for their own load calls.
	/// </summary>
	internal unsafe static IDotNetAssembly* LoadAssembly(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
	{
		ResetError(pclErreur);
		return (IDotNetAssembly*)LoadNetAssembly(t, pszFileName, pclErreur);
	}

	internal unsafe static IDotNetAssembly* LoadAssemblyFrom(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
	{
		ResetError(pclErreur);
		return (IDotNetAssembly*)LoadNetAssemblyFrom(t, pszFileName, pclErreur);
	}

	internal unsafe static IDotNetAssembly* LoadAssemblyFile(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
	{
		ResetError(pclErreur);
		return (IDotNetAssembly*)LoadNetAssemblyFile(t, pszFileName, pclErreur);
	}

	internal unsafe static CDotNetLoader.STNomAssemblage* InitAssemblyName(CDotNetLoader.STNomAssemblage* t)
	{
		InitString((CTString*)t);
		return t;
	}

	/// <summary>
	/// Always returns 0, and FindLoadedAssembly below always returns null, whatever path is given.
	/// </summary>
	internal unsafe static int IsAssemblyLoaded(CDotNetLoader* t, char* pszFullPath)
	{
		return 0;
	}

	internal unsafe static IDotNetAssembly* FindLoadedAssembly(CDotNetLoader* t, char* pszFileName)
	{
		return null;
	}

	internal unsafe static Type GetHandleType(TypeHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Type)handle.Target;
	}

	internal unsafe static TypeArrayHandle* AllocTypeArray(TypeArrayHandle* slot, Type[] t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeTypeArray(TypeArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Casts the target to Type[]; a handle holding anything else throws InvalidCastException.
	/// </summary>
	internal unsafe static Type[] GetTypeArray(TypeArrayHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (Type[])handle.Target;
	}

	internal unsafe static void DeleteMethod(CDotNetMethod* t)
	{
		if (t != null)
		{
			DestroyMethod(t, 1u);
		}
	}

	internal unsafe static void* DestroyMethod(CDotNetMethod* t, uint flags)
	{
		DestructMethod(t);
		if ((flags & 1u) != 0)
		{
			delete(t);
		}
		return t;
	}

	/// <summary>
	/// Always returns 0 for any method.
	/// </summary>
	internal unsafe static int GetMethodFlags(CDotNetMethod* t)
	{
		return 0;
	}

	/// <summary>
	/// The instance memory is allocated before the type wrapper. A type construction failure frees
	/// the type memory and then, through the outer catch, the instance memory too, before
	/// rethrowing.
	/// </summary>
	internal unsafe static IDotNetInstance* WrapException(Exception pException)
	{
		CDotNetInstance* instanceMemory = (CDotNetInstance*)@new(40ul);
		CDotNetInstance* result;
		try
		{
			if (instanceMemory != null)
			{
				CDotNetType* typeMemory = (CDotNetType*)@new(64ul);
				CDotNetType* pclType;
				try
				{
					if (typeMemory != null)
					{
						pclType = ConstructType(typeMemory, pException.GetType());
					}
					else
					{
						pclType = null;
					}
				}
				catch
				{
					delete(typeMemory);
					throw;
				}
				result = ConstructInstance(instanceMemory, pclType);
			}
			else
			{
				result = null;
			}
		}
		catch
		{
			delete(instanceMemory);
			throw;
		}
		SetInstanceObject(result, pException);
		return (IDotNetInstance*)result;
	}

	[DebuggerStepThrough]
	internal unsafe static MethodHandle* AllocMethodHandle(MethodHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeMethodHandle(MethodHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static MethodHandle* SetMethod(MethodHandle* slot, MethodInfo t)
	{
		IntPtr value = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)value;
		handle.Target = t;
		return slot;
	}

	internal unsafe static MethodInfo GetMethod(MethodHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (MethodInfo)handle.Target;
	}

	/// <summary>
	/// Reads the handle exactly as GetMethod does.
	/// </summary>
	internal unsafe static MethodInfo GetMethodValue(MethodHandle* t)
	{
		IntPtr value = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)value;
		return (MethodInfo)handle.Target;
	}

	/// <summary>
	/// Like the other Alloc*Handle methods, this starts with a null target that a later set call
	/// fills in, and it must be paired with a free call.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ExceptionHandle* AllocExceptionHandle(ExceptionHandle* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value.ToPointer();
		return slot;
	}
}
