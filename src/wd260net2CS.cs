/*
 * Bridges a WLangage virtual machine and .NET objects. Unmanaged structures such as
 * ExceptionHandle, ModuleHandle, ParameterHandle, PropertyHandle and StreamHandle keep a GCHandle
 * in their first pointer-sized slot. The Alloc, Set, Get and Free helpers on Module1 create, fill,
 * read and release that handle, in that order, so native code can refer to managed reflection
 * objects and streams. Native wrappers are torn down through Release/Dispose pairs that run a
 * destruct step and can then hand the memory to the C runtime's delete. LiaisonInstance drives
 * calls into the VM through the shared Module1.gpclAccesVM pointer, while WDObjet is a base whose
 * conversion, clone, arithmetic and comparison members raise WLangage error 200019 unless a
 * subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security;
using WLangage.Runtime;
using System.Diagnostics;
internal partial class Module1
{
    /// <summary>
    /// Binds delete to an entry point of msvcr100.dll with the cdecl convention. The Dispose*
    /// helpers call it to free native wrappers, so those wrappers must have been allocated by the
    /// matching allocator of that same DLL.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcr100.dll", EntryPoint = "??3@YAXPEAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void delete(void* pMemory);
    /// <summary>
    /// Allocation entry point from the same DLL, taking a 64-bit byte count and returning raw
    /// memory; memory obtained here is what delete expects to receive.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcr100.dll", EntryPoint = "??2@YAPEAX_K@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void* @new(ulong nSize);
    /// <summary>
    /// Frees the GCHandle stored in the first slot of the ExceptionHandle, then zeroes the slot.
    /// Converting a zero IntPtr back to a GCHandle throws InvalidOperationException, so a second
    /// free or a later Get on the same slot fails at the conversion instead of acting on a stale
    /// handle value.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeExceptionHandle(ExceptionHandle* t)
    {
        IntPtr intPtr = *(IntPtr*)(t);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(IntPtr*)(t) = IntPtr.Zero;
    }
    /// <summary>
    /// Replaces the target of an already allocated handle without allocating a new one, so one slot
    /// can be retargeted repeatedly; pThis is returned so calls can be chained.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ExceptionHandle* SetExceptionHandleTarget(ExceptionHandle* pThis, Exception obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Reads the handle slot and casts its target to Exception; a target of another type throws
    /// InvalidCastException, and an unset target yields null.
    /// </summary>
    internal unsafe static Exception GetExceptionFromHandle(ExceptionHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (Exception)gchandle.Target;
    }
    /// <summary>
    /// Returns the same stored object as GetExceptionFromHandle; no copy of the exception is made
    /// here.
    /// </summary>
    internal unsafe static Exception GetExceptionFromHandleCopy(ExceptionHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (Exception)gchandle.Target;
    }
    /// <summary>
    /// Null-tolerant release: a null pointer does nothing, otherwise the wrapper is destructed and
    /// its memory freed by passing option bit 1.
    /// </summary>
    internal unsafe static void ReleaseModule(CDotNetModule* t)
    {
        if (t != null)
        {
            DisposeModule(t, 1u);
        }
    }
    /// <summary>
    /// Runs DestructModule, then frees the memory only when bit 0 of bDestroyOptions is set:
    /// options 1 or 3 free it, while 0 or 2 leave the storage to the caller. The returned pointer
    /// is p unchanged, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal unsafe static void* DisposeModule(CDotNetModule* p, uint bDestroyOptions)
    {
        DestructModule(p);
        if ((bDestroyOptions & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }
    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its IntPtr in the slot.
    /// SetModuleHandleTarget fills it later, and FreeModuleHandle must be called exactly once, or
    /// the handle stays allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ModuleHandle* AllocModuleHandle(ModuleHandle* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(IntPtr*)(t) = intPtr;
        return t;
    }
    /// <summary>
    /// Same release rule as FreeExceptionHandle: it frees the handle, then zeroes the slot so that
    /// reusing a freed slot fails at the GCHandle conversion.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeModuleHandle(ModuleHandle* t)
    {
        IntPtr intPtr = *(IntPtr*)(t);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(IntPtr*)(t) = IntPtr.Zero;
    }
    /// <summary>
    /// Points the slot's handle at obj; a normal handle keeps obj reachable until the target is
    /// replaced or the handle is freed.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ModuleHandle* SetModuleHandleTarget(ModuleHandle* pThis, Module obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Casts the handle target back to Module; the result is null when no target has been set since
    /// allocation.
    /// </summary>
    internal unsafe static Module GetModuleFromHandle(ModuleHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (Module)gchandle.Target;
    }
    /// <summary>
    /// Same null check and full release as ReleaseModule, applied to parameter wrappers.
    /// </summary>
    internal unsafe static void ReleaseParameter(CDotNetParameter* t)
    {
        if (t != null)
        {
            DisposeParameter(t, 1u);
        }
    }
    /// <summary>
    /// Destructs first, then frees the memory only if bit 0 of the options is set, mirroring
    /// DisposeModule.
    /// </summary>
    internal unsafe static void* DisposeParameter(CDotNetParameter* p, uint bDestroyOptions)
    {
        DestructParameter(p);
        if ((bDestroyOptions & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }
    /// <summary>
    /// Creates an empty handle for a ParameterInfo; its lifecycle is Alloc, Set, any number of
    /// Gets, then a single Free.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ParameterHandle* AllocParameterHandle(ParameterHandle* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(IntPtr*)(t) = intPtr;
        return t;
    }
    /// <summary>
    /// Releases the parameter handle and zeroes the slot, following the same rule as the other Free
    /// helpers.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeParameterHandle(ParameterHandle* t)
    {
        IntPtr intPtr = *(IntPtr*)(t);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(IntPtr*)(t) = IntPtr.Zero;
    }
    /// <summary>
    /// Stores obj as the target; the same handle may be retargeted without reallocation.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ParameterHandle* SetParameterHandleTarget(ParameterHandle* pThis, ParameterInfo obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Returns the stored ParameterInfo, or null if none was set; any other target type fails the
    /// cast.
    /// </summary>
    internal unsafe static ParameterInfo GetParameterFromHandle(ParameterHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (ParameterInfo)gchandle.Target;
    }
    /// <summary>
    /// Null-tolerant release of a property wrapper: it destructs the wrapper and frees its memory
    /// through option bit 1.
    /// </summary>
    internal unsafe static void ReleaseProperty(CDotNetProperty* t)
    {
        if (t != null)
        {
            DisposeProperty(t, 1u);
        }
    }
    /// <summary>
    /// DestructProperty always runs; delete runs only when bit 0 of bDestroyOptions is set.
    /// </summary>
    internal unsafe static void* DisposeProperty(CDotNetProperty* p, uint bDestroyOptions)
    {
        DestructProperty(p);
        if ((bDestroyOptions & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }
    /// <summary>
    /// Empty handle for a PropertyInfo, to be filled by SetPropertyHandleTarget.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static PropertyHandle* AllocPropertyHandle(PropertyHandle* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(IntPtr*)(t) = intPtr;
        return t;
    }
    /// <summary>
    /// Frees the property handle and zeroes its slot.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreePropertyHandle(PropertyHandle* t)
    {
        IntPtr intPtr = *(IntPtr*)(t);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(IntPtr*)(t) = IntPtr.Zero;
    }
    /// <summary>
    /// Retargets the existing property handle at obj and returns pThis.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static PropertyHandle* SetPropertyHandleTarget(PropertyHandle* pThis, PropertyInfo obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Casts the stored target to PropertyInfo.
    /// </summary>
    internal unsafe static PropertyInfo GetPropertyFromHandle(PropertyHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (PropertyInfo)gchandle.Target;
    }
    internal unsafe static void ReleaseStream(CDotNetStream* t)
    {
    }
    /// <summary>
    /// Yields int.MinValue as the invalid-stream value, whatever t is.
    /// </summary>
    internal unsafe static int GetInvalidStreamValue(CDotNetStream* t)
    {
        return int.MinValue;
    }
    /// <summary>
    /// Maps a numeric seek method to SeekOrigin: 0 gives Begin, 1 gives Current and 2 gives End.
    /// Any other value, such as -1 or 7, falls back to Begin rather than throwing.
    /// </summary>
    internal static SeekOrigin ToSeekOrigin(int eMethod)
    {
        switch (eMethod)
        {
        case 0:
            return SeekOrigin.Begin;
        case 1:
            return SeekOrigin.Current;
        default:
            // The switch has already handled 0 and 1, so this test only separates 2 from every
            // other value.
            return eMethod == 2 ? SeekOrigin.End : SeekOrigin.Begin;
        }
    }
    /// <summary>
    /// Empty handle for a System.IO.Stream; SetStreamHandleTarget attaches the stream later.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StreamHandle* AllocStreamHandle(StreamHandle* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(IntPtr*)(t) = intPtr;
        return t;
    }
    /// <summary>
    /// Frees the stream handle and zeroes its slot; the stream object itself is not closed here.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeStreamHandle(StreamHandle* t)
    {
        IntPtr intPtr = *(IntPtr*)(t);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(IntPtr*)(t) = IntPtr.Zero;
    }
    /// <summary>
    /// Points the stream handle at obj, which keeps the stream reachable while the handle holds it.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StreamHandle* SetStreamHandleTarget(StreamHandle* pThis, System.IO.Stream obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Returns the stored stream, or null if none was set.
    /// </summary>
    internal unsafe static System.IO.Stream GetStreamFromHandle(StreamHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (System.IO.Stream)gchandle.Target;
    }
    /// <summary>
    /// Reports status 0 for every type; t is not read.
    /// </summary>
    internal unsafe static int GetTypeStatus(CDotNetType* t)
    {
        return 0;
    }
    /// <summary>
    /// Reads nNbParamPile values from the VM stack, converted against the constructor's declared
    /// parameters, and then invokes the constructor. A null array with a positive count means the
    /// read failed, so null is returned without invoking. With a count of 0, a null array is passed
    /// on to Invoke, which accepts it for a parameterless constructor. Exceptions raised by the
    /// constructor arrive wrapped by Invoke.
    /// </summary>
    internal unsafe static object InvokeConstructor(CDotNetType* t, ConstructorInfo pclConstructorInfo, CSLevel* pclPile, int nNbParamPile, STOperationDotNet* pstOperation)
    {
        ParameterInfo[] parameters = pclConstructorInfo.GetParameters();
        object[] pstValeurParam = ReadStackValues(pclPile, nNbParamPile, parameters, pstOperation);
        if (nNbParamPile > 0 && pstValeurParam == null)
        {
            return null;
        }
        return pclConstructorInfo.Invoke(pstValeurParam);
    }
    /// <summary>
    /// Picks a constructor that matches the stack contents with FindConstructor, then delegates to
    /// the overload above. A null result covers both "no matching constructor" and "parameter read
    /// failed".
    /// </summary>
    internal unsafe static object InvokeConstructor(CDotNetType* t, CSLevel* pclPile, int nNbParamPile, STOperationDotNet* pstOperation)
    {
        ConstructorInfo constructorInfo = FindConstructor(t, pclPile, nNbParamPile, pstOperation);
        if (constructorInfo == null)
        {
            return null;
        }
        return InvokeConstructor(t, constructorInfo, pclPile, nNbParamPile, pstOperation);
    }
    /// <summary>
    /// Casts the handle target to Type.
    /// </summary>
    internal unsafe static Type GetTypeFromHandle(TypeHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (Type)gchandle.Target;
    }
    /// <summary>
    /// Stores the MethodInfo array itself as the target, so later changes to its elements are
    /// visible through GetMethodsFromHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static MethodInfoArrayHandle* SetMethodsHandleTarget(MethodInfoArrayHandle* pThis, MethodInfo[] obj)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = obj;
        return pThis;
    }
    /// <summary>
    /// Returns the stored MethodInfo array, or null if none was set.
    /// </summary>
    internal unsafe static MethodInfo[] GetMethodsFromHandle(MethodInfoArrayHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (MethodInfo[])gchandle.Target;
    }
    /// <summary>
    /// Casts the handle target to ConstructorInfo.
    /// </summary>
    internal unsafe static ConstructorInfo GetConstructorFromHandle(ConstructorHandle* pThis)
    {
        IntPtr intPtr = *(IntPtr*)(pThis);
        GCHandle gchandle = (GCHandle)intPtr;
        return (ConstructorInfo)gchandle.Target;
    }
}
/// <summary>
/// Triggers the module's global initialisation through gInitModule when an instance is constructed.
/// </summary>
internal class CModuleInit
{
    /// <summary>
    /// Every construction calls gInitModule; the static field below creates the one instance that
    /// the code makes.
    /// </summary>
    public CModuleInit()
    {
        Module1.gInitModule();
    }
    public static void CheckInit()
    {
    }
    /// <summary>
    /// Asks the GC not to finalise this instance.
    /// </summary>
    public void DisposeModuleInit()
    {
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Created during CModuleInit's static initialisation; its constructor is what calls
    /// gInitModule.
    /// </summary>
    public static CModuleInit gpclModuleInit = new CModuleInit();
}
namespace WLangage.Runtime
{
    public class InternalConstructor
    {
        public InternalConstructor()
        {
        }
    }
    /// <summary>
    /// Links WLangage instances to .NET objects and wraps static calls, error reporting and stack
    /// access on the VM held in Module1.gpclAccesVM.
    /// </summary>
    public class LiaisonInstance
    {
        /// <summary>
        /// Context identifier, set only by the private constructor.
        /// </summary>
        private int m_nIdentifiantContexte;
        /// <summary>
        /// WLangage instance number, exposed through nGetInstanceWL.
        /// </summary>
        private long m_nInstanceWL;
        /// <summary>
        /// Table of Factory objects keyed by long, created in the static constructor.
        /// </summary>
        private static Dictionary<long, Factory> ms_TabClasse;
        /// <summary>
        /// Maps registration IDs to weak references, so a registered .NET object can still be
        /// collected; its entry remains and its Target then reads null.
        /// </summary>
        private static Dictionary<long, WeakReference> ms_TabInstance;
        /// <summary>
        /// Last ID handed out; it starts at 0, so the first registration gets 1.
        /// </summary>
        private static long ms_nNextInstanceID;
        /// <summary>
        /// Calls a static method through the VM, with the context ID converted to ulong. A return
        /// of 0 is treated as failure and becomes a WLangage error via xThrowVMError. A negative
        /// context ID becomes a large ulong through the cast; for example, -1 becomes
        /// 18446744073709551615.
        /// </summary>
        public static unsafe void AppelMethodeStatique(int nIdentifiantContexte, ulong qwIdObjet, uint dwIdCode, int nOptions)
        {
            if (Module1.CallStaticMethod(Module1.gpclAccesVM, (ulong)nIdentifiantContexte, qwIdObjet, dwIdCode, nOptions) == 0)
            {
                LiaisonInstance.xThrowVMError();
            }
        }
        public long nGetInstanceWL()
        {
            return this.m_nInstanceWL;
        }
        /// <summary>
        /// Reads the VM's current error number and raises it as a WLangage error, so the error
        /// reflects the VM state at the moment of the call.
        /// </summary>
        public static unsafe void xThrowVMError()
        {
            Module1.ThrowWLangageError(Module1.GetErrorNumber(Module1.gpclAccesVM));
        }
        public static unsafe void TermVM()
        {
            Module1.TerminateVM(Module1.gpclAccesVM);
        }
        /// <summary>
        /// Clears the shared VM stack before a call, so values left by an earlier call are not read
        /// as parameters.
        /// </summary>
        public static unsafe void PrepareAppel()
        {
            Module1.ClearStack(Module1.gpclAccesVM);
        }
        /// <summary>
        /// Clears the stack again after the call, leaving it empty for the next PrepareAppel.
        /// </summary>
        public static unsafe void TermineAppel()
        {
            Module1.ClearStack(Module1.gpclAccesVM);
        }
        /// <summary>
        /// Returns null at once when the VM stack is empty, without reading level nIndice.
        /// Otherwise it reads that level, maps its VM type code to a .NET type, and lets
        /// ConvertFromVM write the converted value into result, passing the VM's external interface
        /// and error object.
        /// </summary>
        public static unsafe object pGetParam(int nIndice)
        {
            object result = null;
            if (Module1.IsStackEmpty(Module1.gpclAccesVM) != 0)
            {
                return null;
            }
            CSLevel* ptr = Module1.GetStackLevel(Module1.gpclAccesVM, nIndice);
            Type type = Module1.GetNetType(Module1.GetLevelType(ptr));
            Module1.ConvertFromVM(ref result, Module1.GetLevelType(ptr), type, ptr, Module1.GetVMExterne(Module1.gpclAccesVM), Module1.GetError(Module1.gpclAccesVM));
            return result;
        }
        /// <summary>
        /// Runs before any static member of LiaisonInstance is used; it calls CheckInit and then
        /// builds both tables.
        /// </summary>
        static LiaisonInstance()
        {
            CModuleInit.CheckInit();
            LiaisonInstance.ms_TabClasse = new Dictionary<long, Factory>();
            LiaisonInstance.ms_TabInstance = new Dictionary<long, WeakReference>();
        }
        /// <summary>
        /// Private, so instances are created only from inside this class.
        /// </summary>
        private LiaisonInstance(int nIdentifiantContexte, long nInstanceWL)
        {
            this.m_nIdentifiantContexte = nIdentifiantContexte;
            this.m_nInstanceWL = nInstanceWL;
        }
        /// <summary>
        /// Pre-increments the counter and registers the object under the new ID; for example, after
        /// two registrations the next object gets ID 3. IDs are never reused, because the counter
        /// only grows, and Dictionary.Add would throw ArgumentException on a repeated key.
        /// </summary>
        private static long __s_nEnregistreObjetNET(object pclObjetNET)
        {
            LiaisonInstance.ms_nNextInstanceID = LiaisonInstance.ms_nNextInstanceID + 1L;
            long num = LiaisonInstance.ms_nNextInstanceID;
            LiaisonInstance.ms_TabInstance.Add(num, new WeakReference(pclObjetNET));
            return num;
        }
        /// <summary>
        /// Asks the GC not to finalise this instance.
        /// </summary>
        private void ReleaseInstance()
        {
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Base for values exchanged with the VM; every conversion, clone and operator hook below
    /// raises error 200019 unless a subclass overrides it.
    /// </summary>
    public class WDObjet
    {
        /// <summary>
        /// Reports WLangage type code 37; WDClasse returns the same code.
        /// </summary>
        public virtual ushort eGetTypeWL()
        {
            return 37;
        }
        /// <summary>
        /// The base class cannot clone; it raises error 200019, and the return null is reached only
        /// if ThrowWLangageError returns.
        /// </summary>
        public virtual WDObjet pclGetClone()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        /// <summary>
        /// Null, or an object of a different runtime type, compares unequal without calling opEgal.
        /// For same-type objects the result comes from opEgal(WDObjet), which in this base class
        /// raises error 200019, so Equals only works in subclasses that override it.
        /// </summary>
        public override bool Equals(object pclObject)
        {
            if (pclObject == null || base.GetType() != pclObject.GetType())
            {
                return false;
            }
            return this.opEgal((WDObjet)pclObject);
        }
        /// <summary>
        /// Delegates to getString, which raises error 200019 unless overridden, so printing a base
        /// WDObjet raises that error.
        /// </summary>
        public override string ToString()
        {
            return this.getString();
        }
        /// <summary>
        /// Each setValeur overload rejects its value with error 200019; subclasses override the
        /// overloads they support.
        /// </summary>
        public virtual void setValeur(DateTime t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        /// <summary>
        /// The char* overload does not read the pointer before raising the error.
        /// </summary>
        public virtual unsafe void setValeur(char* t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(double t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(bool t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(string t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(long t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(int t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        public virtual void setValeur(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
        }
        /// <summary>
        /// Each getter raises error 200019; the default value after the call is returned only if
        /// ThrowWLangageError returns.
        /// </summary>
        public virtual string getString()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual int getInt()
        {
            Module1.ThrowWLangageError(200019u);
            return 0;
        }
        public virtual long getLong()
        {
            Module1.ThrowWLangageError(200019u);
            return 0L;
        }
        public virtual double getDouble()
        {
            Module1.ThrowWLangageError(200019u);
            return 0.0;
        }
        public virtual bool getBoolean()
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// Arithmetic hooks: each opPlus, opMoins, opMult, opDiv and opMod overload raises error
        /// 200019 in the base class.
        /// </summary>
        public virtual WDObjet opPlus(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opPlus(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opPlus(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opPlus(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opPlus(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opPlus(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoins(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMult(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDiv(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        /// <summary>
        /// Ordering hooks: each GreaterThan, opSupEgal, LessThan and opInfEgal overload raises
        /// error 200019 here, so comparing base objects always fails.
        /// </summary>
        public virtual bool GreaterThan(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool GreaterThan(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool GreaterThan(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool GreaterThan(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool GreaterThan(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool GreaterThan(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opSupEgal(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool LessThan(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opInfEgal(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// The opEgal overloads raise error 200019; opEgal(WDObjet) is also the path used by
        /// Equals.
        /// </summary>
        public virtual bool opEgal(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgal(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgal(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgal(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgal(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgal(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// The opDiff overloads are separate from opEgal, so overriding equality does not also
        /// provide inequality.
        /// </summary>
        public virtual bool opDiff(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opDiff(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opDiff(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opDiff(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opDiff(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opDiff(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// The unary hooks opInc, opDec and opMoinsUnaire raise error 200019 in the base class.
        /// </summary>
        public virtual WDObjet opInc()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opDec()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMoinsUnaire()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        public virtual WDObjet opMod(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
        /// <summary>
        /// The opCommencePar overloads raise error 200019 unless overridden.
        /// </summary>
        public virtual bool opCommencePar(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opCommencePar(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opCommencePar(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opCommencePar(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opCommencePar(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opCommencePar(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// The opEgalSouple and opEgalTresSouple overloads also raise error 200019 in the base
        /// class.
        /// </summary>
        public virtual bool opEgalSouple(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalSouple(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalSouple(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalSouple(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalSouple(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalSouple(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(double t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(bool t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(string t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(long t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(int t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        public virtual bool opEgalTresSouple(WDObjet t)
        {
            Module1.ThrowWLangageError(200019u);
            return false;
        }
        /// <summary>
        /// Raises error 200019 and yields a null CAny pointer if that call returns.
        /// </summary>
        public virtual unsafe CAny* _pclGetInternalValue()
        {
            Module1.ThrowWLangageError(200019u);
            return null;
        }
    }
    /// <summary>
    /// WLangage class wrapper reporting the same type code 37 as WDObjet.
    /// </summary>
    public class WDClasse : WDObjet
    {
        public override ushort eGetTypeWL()
        {
            return 37;
        }
        /// <summary>
        /// Returns null instead of raising error 200019, so pclGetClone on a WDClasse gives neither
        /// a clone nor an error.
        /// </summary>
        public override WDObjet pclGetClone()
        {
            return null;
        }
    }
}
