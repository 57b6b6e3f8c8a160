// GC handles kept in 8 bytes of native memory, one kind per target.
internal struct TypeHandle { public long m_hHandle; }
internal struct MethodInfoArrayHandle { public long m_hHandle; }
internal struct ChannelHandle { public long m_hHandle; }
internal struct FileHandle { public long m_hHandle; }
internal struct ModuleArrayHandle { public long m_hHandle; }
internal struct FolderHandle { public long m_hHandle; }
internal struct GroupHandle { public long m_hHandle; }
internal struct TypeArrayHandle { public long m_hHandle; }
internal struct MethodHandle { public long m_hHandle; }
internal struct StreamHandle { public long m_hHandle; }
internal struct ModuleHandle { public long m_hHandle; }
internal struct ParameterHandle { public long m_hHandle; }
internal struct PropertyHandle { public long m_hHandle; }
internal struct CursorHandle { public long m_hHandle; }

// What the VM is handed: a CDotNetInstance and a CDotNetAssembly.
internal struct IDotNetInstance { }
internal struct IDotNetAssembly { }

internal struct CDotNetType
{
    public TypeHandle m_hType;
}

internal unsafe struct CDotNetInstance
{
    public CDotNetType* m_pclType;
    public ChannelHandle m_hObjet;
}

internal struct CDotNetAssembly
{
    public FileHandle m_hAssemblage;
}

internal struct CDotNetModule
{
    public ModuleHandle m_hModule;
}

internal struct CDotNetParameter
{
    public ParameterHandle m_hParametre;
}

internal struct CDotNetProperty
{
    public PropertyHandle m_hPropriete;
}

internal struct CDotNetConstructor
{
    public FolderHandle m_hConstructeur;
}

internal struct CDotNetField
{
    public GroupHandle m_hChamp;
}

internal struct CDotNetMethod
{
    public MethodHandle m_hMethode;
}

internal struct CDotNetStream
{
    public CursorHandle m_hFlux;
}

internal struct CDotNetExecution { }

internal struct CDotNetLoader
{
    internal struct STNomAssemblage
    {
        public CTString m_clNom;
    }
}

internal struct CDotNetFinder
{
    // A List<string> of the folders searched, in order.
    public ChannelHandle m_hRepertoires;

    internal struct CAssemblyInfo
    {
        public CTString m_clChemin;
    }
}

namespace WLangage.Runtime
{
    internal struct CNetString
    {
        public ContextToken m_clChaine;
    }

    // The type of LiaisonInstance's class table.
    public abstract class Factory
    {
    }
}
