// GC handles kept in 8 bytes of native memory, one kind per target.
internal struct TypeHandle { public long m_hHandle; }
internal struct MethodInfoArrayHandle { public long m_hHandle; }
internal struct ObjectHandle { public long m_hHandle; }
internal struct AssemblyHandle { public long m_hHandle; }
internal struct ModuleArrayHandle { public long m_hHandle; }
internal struct ConstructorHandle { public long m_hHandle; }
internal struct FieldHandle { public long m_hHandle; }
internal struct TypeArrayHandle { public long m_hHandle; }
internal struct MethodHandle { public long m_hHandle; }
internal struct ExceptionHandle { public long m_hHandle; }
internal struct ModuleHandle { public long m_hHandle; }
internal struct ParameterHandle { public long m_hHandle; }
internal struct PropertyHandle { public long m_hHandle; }
internal struct StreamHandle { public long m_hHandle; }

// What the VM is handed: a CDotNetInstance and a CDotNetAssembly.
internal struct IDotNetInstance { }
internal struct IDotNetAssembly { }

/// <summary>
/// Holds only a handle to a .NET Type, which ConstructType allocates and fills.
/// </summary>
internal struct CDotNetType
{
    public TypeHandle m_hType;
}

/// <summary>
/// The type pointer comes first, then the object handle; for type 4168 the VM value holds a pointer
/// to one of these.
/// </summary>
internal unsafe struct CDotNetInstance
{
    public CDotNetType* m_pclType;
    public ObjectHandle m_hObjet;
}

internal struct CDotNetAssembly
{
    public AssemblyHandle m_hAssemblage;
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
    public ConstructorHandle m_hConstructeur;
}

internal struct CDotNetField
{
    public FieldHandle m_hChamp;
}

internal struct CDotNetMethod
{
    public MethodHandle m_hMethode;
}

internal struct CDotNetStream
{
    public StreamHandle m_hFlux;
}

internal struct CDotNetExecution { }

/// <summary>
/// Has no fields; the loaders take it as t without reading it.
/// </summary>
internal struct CDotNetLoader
{
    internal struct STNomAssemblage
    {
        public CTString m_clNom;
    }
}

/// <summary>
/// A zero handle means no folder was added yet; AddDirectory then creates the list and its
/// resolver.
/// </summary>
internal struct CDotNetFinder
{
    // A List<string> of the folders searched, in order.
    public ObjectHandle m_hRepertoires;

    /// <summary>
    /// Its path string is released by DestructAssemblyInfo.
    /// </summary>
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
