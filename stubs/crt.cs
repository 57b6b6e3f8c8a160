// Stands in for Microsoft's C++ runtime start-up of a mixed-mode module (the C++/CLI module support):
// the start-up state, the phases that InitializeModule runs, their failures and the exit lists.
using System;

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

// A GC handle kept in 8 bytes of native memory (gcroot).
internal struct GcHandleSlot
{
    public long m_hHandle;
}

namespace CrtImplementationDetails
{
    internal class Progress
    {
        internal enum State
        {
            NotStarted,
            Started,
            Finished
        }
    }

    internal struct LanguageSupport
    {
        public GcHandleSlot m_hMessageErreur;
    }
}

internal partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static int Initialized;
    internal static int Uninitialized;
    internal static int DomainCount;
    internal static bool InitializedPerProcess;
    internal static bool InitializedNative;
    internal static bool InitializedVtables;
    internal static bool StartedNativeRuntime;
    internal static CrtImplementationDetails.Progress.State NativeProgress;
    internal static CrtImplementationDetails.Progress.State ProcessProgress;
    internal static CrtImplementationDetails.Progress.State AppDomainProgress;
    internal static CrtImplementationDetails.Progress.State VtablesProgress;

    // The module has per-process (managed) parts.
    internal static bool HasPerProcess()
    {
        return true;
    }

    // The module has native parts.
    internal static bool HasNative()
    {
        return true;
    }

    /// <summary>
    /// Only marks each phase started and finished; unlike the C++ runtime, which runs the vtable,
    /// native, per-process and per-domain initializers in these phases, this stub runs no
    /// initializer code.
    /// </summary>
    internal unsafe static void RunInitializationPhases(CrtImplementationDetails.LanguageSupport* t)
    {
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize the vtables.\n");
        VtablesProgress = CrtImplementationDetails.Progress.State.Started;
        InitializedVtables = true;
        VtablesProgress = CrtImplementationDetails.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its native code.\n");
        NativeProgress = CrtImplementationDetails.Progress.State.Started;
        if (HasNative() && !InitializedNative && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            __native_startup_state = __enative_startup_state.__initializing;
            StartedNativeRuntime = true;
            __native_startup_state = __enative_startup_state.__initialized;
        }
        InitializedNative = true;
        NativeProgress = CrtImplementationDetails.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its per-process data.\n");
        ProcessProgress = CrtImplementationDetails.Progress.State.Started;
        InitializedPerProcess = true;
        ProcessProgress = CrtImplementationDetails.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its per-AppDomain data.\n");
        AppDomainProgress = CrtImplementationDetails.Progress.State.Started;
        AppDomain.CurrentDomain.DomainUnload += OnDomainUnload;
        AppDomainProgress = CrtImplementationDetails.Progress.State.Finished;
        Initialized = 1;
    }

    internal unsafe static void UninitializeInDefaultDomain()
    {
        UninitializeDefaultDomain(null);
    }

    internal static void ThrowModuleLoadException(string pszMessage, Exception innerException)
    {
        // Throws TypeLoadException where the C++ runtime throws its own ModuleLoadException.
        throw new TypeLoadException(pszMessage, innerException);
    }

    internal static void ThrowModuleUnloadException(Exception innerException, Exception nestedException)
    {
        throw new TypeLoadException("The C++ module failed to unload.\n", nestedException ?? innerException);
    }

    // The exit lists of the C runtime: this module registers nothing in them.
    internal static void _app_exit_callback()
    {
    }

    internal static void _exit_callback()
    {
    }

    internal static void _cexit()
    {
    }
}
