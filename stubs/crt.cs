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

namespace b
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
    internal static int ht;
    internal static int hr;
    internal static int hz;
    internal static bool hv;
    internal static bool hy;
    internal static bool hi;
    internal static bool ic;
    internal static b.Progress.State hg;
    internal static b.Progress.State ho;
    internal static b.Progress.State hw;
    internal static b.Progress.State hl;

    // The module has per-process (managed) parts.
    internal static bool bkt()
    {
        return true;
    }

    // The module has native parts.
    internal static bool bku()
    {
        return true;
    }

    internal unsafe static void blf(b.LanguageSupport* t)
    {
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize the vtables.\n");
        hl = b.Progress.State.Started;
        hi = true;
        hl = b.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its native code.\n");
        hg = b.Progress.State.Started;
        if (bku() && !hy && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            __native_startup_state = __enative_startup_state.__initializing;
            ic = true;
            __native_startup_state = __enative_startup_state.__initialized;
        }
        hy = true;
        hg = b.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its per-process data.\n");
        ho = b.Progress.State.Started;
        hv = true;
        ho = b.Progress.State.Finished;
        SetSlotString((GcHandleSlot*)t, "The C++ module failed to initialize its per-AppDomain data.\n");
        hw = b.Progress.State.Started;
        AppDomain.CurrentDomain.DomainUnload += OnDomainUnload;
        hw = b.Progress.State.Finished;
        ht = 1;
    }

    internal unsafe static void bli()
    {
        UninitializeDefaultDomain(null);
    }

    internal static void ced(string pszMessage, Exception innerException)
    {
        throw new TypeLoadException(pszMessage, innerException);
    }

    internal static void cef(Exception innerException, Exception nestedException)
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
