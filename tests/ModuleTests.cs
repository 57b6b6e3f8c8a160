/*
 * Checks Module1's startup and unload inside a separate AppDomain. It also checks that each
 * wrapper's dispose or destroy routine clears the handle or string pointer held in its first slot.
 */
using System;
using System.Runtime.InteropServices;
using WLangage.Runtime;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class ModuleTests
{
    /// <summary>
    /// Deriving from MarshalByRefObject makes the child domain write through a proxy into this very
    /// object, so its fields stay readable after that domain is unloaded.
    /// </summary>
    public class Sonde : MarshalByRefObject
    {
        public bool bAvant;
        public bool bDemarre;
        public int nDecharge;
        public bool bAccesLibere;
    }

    [Fact]
    public void FirstUseStartsTheModuleAndUnloadReleasesIt()
    {
        // The child domain gets the current setup information so it can load the same assemblies.
        AppDomain domaine = AppDomain.CreateDomain("module", null, AppDomain.CurrentDomain.SetupInformation);
        Sonde sonde = new Sonde();
        domaine.SetData("sonde", sonde);
        domaine.DoCallBack(Demarre);
        AppDomain.Unload(domaine);
        Assert.True(sonde.bAvant);
        Assert.True(sonde.bDemarre);
        // The unload handler read Uninitialized as 1 when the child domain was unloaded.
        Assert.Equal(1, sonde.nDecharge);
        Assert.True(sonde.bAccesLibere);
    }

    private static void Demarre()
    {
        Sonde sonde = (Sonde)AppDomain.CurrentDomain.GetData("sonde");
        sonde.bAvant = Module1.Initialized == 0;
        // The first PrepareAppel in the new domain must take Module1 from Initialized 0 to
        // started, with AppDomainProgress Finished and gpclAccesVM set.
        LiaisonInstance.PrepareAppel();
        sonde.bDemarre = Module1.Initialized == 1 && Module1.AppDomainProgress == CrtImplementationDetails.Progress.State.Finished && Module1.gpclAccesVM != null;
        AppDomain.CurrentDomain.DomainUnload += delegate
        {
            sonde.nDecharge = Module1.Uninitialized;
            sonde.bAccesLibere = Module1.gpclAccesVM == null;
        };
    }

    [Fact]
    public void ReleasingAWrapperFreesItsSlotThenItsMemory()
    {
        Action<IntPtr>[] tabHandle =
        {
            p => Module1.DisposeModule((CDotNetModule*)p, 0u),
            p => Module1.DisposeParameter((CDotNetParameter*)p, 0u),
            p => Module1.DisposeProperty((CDotNetProperty*)p, 0u),
            p => Module1.DestroyAssembly((CDotNetAssembly*)p, 0u),
            p => Module1.DestroyConstructor((CDotNetConstructor*)p, 0u),
            p => Module1.DestroyField((CDotNetField*)p, 0u),
            p => Module1.DestroyMethod((CDotNetMethod*)p, 0u),
        };
        foreach (Action<IntPtr> pclDetruit in tabHandle)
        {
            // Eight bytes hold one IntPtr in both 32- and 64-bit processes, enough for the single
            // slot each routine must clear.
            void* p = Module1.@new(8);
            *(IntPtr*)p = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
            pclDetruit((IntPtr)p);
            Assert.Equal(IntPtr.Zero, *(IntPtr*)p);
            Module1.delete(p);
        }
        Action<IntPtr>[] tabChaine =
        {
            p => Module1.DestroyAssemblyInfo((CDotNetFinder.CAssemblyInfo*)p, 0u),
            p => Module1.DestroyAssemblyName((CDotNetLoader.STNomAssemblage*)p, 0u),
            p => Module1.DestroyNetString((WLangage.Runtime.CNetString*)p),
        };
        foreach (Action<IntPtr> pclDetruit in tabChaine)
        {
            void* p = Module1.@new(8);
            *(IntPtr*)p = Marshal.StringToHGlobalUni("chemin");
            pclDetruit((IntPtr)p);
            Assert.Equal(IntPtr.Zero, *(IntPtr*)p);
            Module1.delete(p);
        }
    }
}
