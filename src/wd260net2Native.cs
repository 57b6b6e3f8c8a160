/*
 * Lets a host VM work with .NET. Assemblies are loaded into native blocks that hold GC handles,
 * types and constructors are looked up, and values move both ways between the VM's layout and .NET
 * objects. Operators run through the op_ method that ms_tabOperateur names for the requested
 * operation, and the result is wrapped as a new instance. Loading, conversion and operator
 * failures write a message into the caller's CXError and return null or 0 instead of throwing.
 * gInitModule must run first, as it takes the access that gpclAccesVM holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Null until gInitModule runs; ReleaseVMAccess is then hooked to domain unload and, in the
    /// default domain, to process exit.
    /// </summary>
    internal unsafe static CAccesVM* gpclAccesVM;

    // The .NET operator methods, in the order of STOperationDotNet's operations.
    private static readonly string[] ms_tabOperateur =
    {
        "op_Addition", "op_Subtraction", "op_Multiply", "op_Division", "op_Modulus", "op_Equality", "op_Inequality",
        "op_LessThan", "op_GreaterThan", "op_LessThanOrEqual", "op_GreaterThanOrEqual", "op_UnaryNegation", "op_Increment", "op_Decrement"
    };

    /// <summary>
    /// Frees the support structure's GC handle whether or not start-up throws, and only then takes
    /// the VM access, so a failed start-up leaves gpclAccesVM unset.
    /// </summary>
    internal unsafe static void gInitModule()
    {
        CrtImplementationDetails.LanguageSupport languageSupport;
        // Writing the new handle into the structure's first 8 bytes fills the message slot that
        // the start-up phases write their failure text to.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(long*)&languageSupport = (long)value.ToPointer();
        try
        {
            InitializeModule(&languageSupport);
        }
        finally
        {
            FreeLanguageSupportHandle(&languageSupport);
        }
        gpclAccesVM = VM.pclGetAccesVM();
        AppDomain.CurrentDomain.DomainUnload += ReleaseVMAccess;
        // DomainUnload is not raised for the default domain, so there the access is also released
        // at process exit.
        if (AppDomain.CurrentDomain.IsDefaultAppDomain())
        {
            AppDomain.CurrentDomain.ProcessExit += ReleaseVMAccess;
        }
    }

    /// <summary>
    /// Always throws; for example 1002 gives "WLangage error 1002."
    /// </summary>
    internal static void ThrowWLangageError(uint nErreur)
    {
        throw new Exception("WLangage error " + nErreur + ".");
    }

    internal unsafe static CDotNetType* ConstructType(CDotNetType* t, Type pclNetType)
    {
        AllocTypeHandle(&t->m_hType, pclNetType);
        return t;
    }

    /// <summary>
    /// The object handle is allocated here but holds no object until SetInstanceObject stores one,
    /// so the two calls go in that order.
    /// </summary>
    internal unsafe static CDotNetInstance* ConstructInstance(CDotNetInstance* t, CDotNetType* pclType)
    {
        t->m_pclType = pclType;
        AllocObjectHandle(&t->m_hObjet);
        return t;
    }

    internal unsafe static void SetInstanceObject(CDotNetInstance* t, object pclObjet)
    {
        SetObject(&t->m_hObjet, pclObjet);
    }

    /// <summary>
    /// Each Destruct method frees only the handle inside the block; the block's own memory is left
    /// to whoever allocated it.
    /// </summary>
    internal unsafe static void DestructModule(CDotNetModule* t)
    {
        FreeModuleHandle(&t->m_hModule);
    }

    internal unsafe static void DestructParameter(CDotNetParameter* t)
    {
        FreeParameterHandle(&t->m_hParametre);
    }

    internal unsafe static void DestructProperty(CDotNetProperty* t)
    {
        FreePropertyHandle(&t->m_hPropriete);
    }

    internal unsafe static void DestructAssembly(CDotNetAssembly* t)
    {
        FreeAssemblyHandle(&t->m_hAssemblage);
    }

    internal unsafe static void DestructConstructor(CDotNetConstructor* t)
    {
        FreeConstructorHandle(&t->m_hConstructeur);
    }

    internal unsafe static void DestructField(CDotNetField* t)
    {
        FreeFieldHandle(&t->m_hChamp);
    }

    internal unsafe static void DestructMethod(CDotNetMethod* t)
    {
        FreeMethodHandle(&t->m_hMethode);
    }

    internal unsafe static void DestructAssemblyInfo(CDotNetFinder.CAssemblyInfo* t)
    {
        ReleaseString(&t->m_clChemin);
    }

    /// <summary>
    /// The three loaders differ only in the Assembly method passed on: Load takes a display name
    /// such as the System.Numerics one, while LoadFrom and LoadFile take a path.
    /// </summary>
    internal unsafe static CDotNetAssembly* LoadNetAssembly(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
    {
        return pclChargeAssemblage(Assembly.Load, pszFileName, pclErreur);
    }

    internal unsafe static CDotNetAssembly* LoadNetAssemblyFrom(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
    {
        return pclChargeAssemblage(Assembly.LoadFrom, pszFileName, pclErreur);
    }

    internal unsafe static CDotNetAssembly* LoadNetAssemblyFile(CDotNetLoader* t, char* pszFileName, CXError* pclErreur)
    {
        return pclChargeAssemblage(Assembly.LoadFile, pszFileName, pclErreur);
    }

    /// <summary>
    /// Any exception from the load becomes the error message and a null result; on success the
    /// caller gets a new block whose handle points to the assembly, and DestructAssembly frees that
    /// handle.
    /// </summary>
    private unsafe static CDotNetAssembly* pclChargeAssemblage(Func<string, Assembly> pclCharge, char* pszFileName, CXError* pclErreur)
    {
        Assembly pclAssemblage;
        try
        {
            pclAssemblage = pclCharge(ToManagedString(pszFileName));
        }
        catch (Exception ex)
        {
            GetExceptionMessage(&pclErreur->m_clMessage, ex);
            return null;
        }
        CDotNetAssembly* pclAssembly = (CDotNetAssembly*)@new((ulong)sizeof(CDotNetAssembly));
        SetAssembly(AllocAssemblyHandle(&pclAssembly->m_hAssemblage), pclAssemblage);
        return pclAssembly;
    }

    /// <summary>
    /// Assembly.GetType with only a name returns null for an unknown type, so null means not found;
    /// the name must be namespace-qualified, as in System.Numerics.Complex.
    /// </summary>
    internal unsafe static Type FindNetType(CDotNetAssembly* t, char* pszTypeName)
    {
        return GetAssembly(&t->m_hAssemblage).GetType(ToManagedString(pszTypeName));
    }

    /// <summary>
    /// The first call, seen by a zero handle, creates the list and hooks one AssemblyResolve
    /// handler; the handler captures the list itself, so folders added later are searched too.
    /// </summary>
    internal unsafe static void AddDirectory(CDotNetFinder* t, string pszDir, bool bSousRepertoires, bool bALaFin)
    {
        if (t->m_hRepertoires.m_hHandle == 0)
        {
            List<string> tabRepertoire = new List<string>();
            SetObject(AllocObjectHandle(&t->m_hRepertoires), tabRepertoire);
            AppDomain.CurrentDomain.AssemblyResolve += delegate (object sender, ResolveEventArgs args)
            {
                string pszFichier = new AssemblyName(args.Name).Name + ".dll";
                foreach (string pszRepertoire in tabRepertoire)
                {
                    string pszChemin = Path.Combine(pszRepertoire, pszFichier);
                    if (File.Exists(pszChemin))
                    {
                        return Assembly.LoadFrom(pszChemin);
                    }
                }
                return null;
            };
        }
        List<string> tabNouveau = new List<string> { pszDir };
        if (bSousRepertoires)
        {
            tabNouveau.AddRange(Directory.GetDirectories(pszDir, "*", SearchOption.AllDirectories));
        }
        List<string> tabRepertoires = (List<string>)GetObject(&t->m_hRepertoires);
        // The block goes in whole at the end or the front: adding B, with subfolder B\C, in front
        // of [A] gives [B, B\C, A]; a folder added twice appears twice.
        tabRepertoires.InsertRange(bALaFin ? tabRepertoires.Count : 0, tabNouveau);
    }

    // Writes a .NET value in the VM's layout and gives its WLangage type: the first that GetNetType gives that .NET type for.
    internal unsafe static ushort ConvertValueToVM(object pObject, Type pclType, IVMExterne* piVM, CXError* pclError, void* pVal, int* pbSpecial)
    {
        *pbSpecial = 0;
        // The cases are disjoint types, so only null needs to come first; a boxed enum matches
        // none of them and, like the example's Complex, becomes an instance.
        switch (pObject)
        {
            case null:
                return 0;
            case bool bValeur:
                *(byte*)pVal = (byte)(bValeur ? 1 : 0);
                return 1;
            case byte nValeur:
                *(byte*)pVal = nValeur;
                return 2;
            case ushort nValeur:
                *(ushort*)pVal = nValeur;
                return 3;
            case uint nValeur:
                *(uint*)pVal = nValeur;
                return 4;
            case ulong nValeur:
                *(ulong*)pVal = nValeur;
                return 5;
            case IntPtr nValeur:
                *(IntPtr*)pVal = nValeur;
                return 15;
            case sbyte nValeur:
                *(sbyte*)pVal = nValeur;
                return 6;
            case short nValeur:
                *(short*)pVal = nValeur;
                return 7;
            case int nValeur:
                *(int*)pVal = nValeur;
                return 8;
            case long nValeur:
                *(long*)pVal = nValeur;
                return 9;
            case float rValeur:
                *(float*)pVal = rValeur;
                return 11;
            case double rValeur:
                *(double*)pVal = rValeur;
                return 12;
            case decimal stDecimal:
                return StoreDecimal(pVal, stDecimal, piVM);
            case char cValeur:
                *(char*)pVal = cValeur;
                return 17;
            case string pszValeur:
                // The target is cleared before the copy, as the bytes at pVal may hold anything.
                InitString((CTString*)pVal);
                CopyString((CTString*)pVal, pszValeur);
                return 21;
            case DateTime dtValeur:
                ToWLDateTime((CDateTime*)pVal, ref dtValeur);
                return 24;
            case TimeSpan tsValeur:
                *(long*)pVal = tsValeur.Ticks;
                return 27;
        }
        *(CDotNetInstance**)pVal = pclNouvelleInstance(pObject);
        *pbSpecial = 1;
        // Any other object is wrapped in a new native instance whose pointer is written to pVal,
        // and *pbSpecial = 1 marks that case.
        return 4168;
    }

    // Reads a value of the VM's layout, then converts it to pclType.
    internal unsafe static int ConvertFromVM(ref object pVariant, ushort eType, Type pclType, void* pVal, IVMExterne* piVM, CXError* pclErreur)
    {
        // The layout is read by the .NET type that eType maps to, not by pclType, which only
        // drives the conversion at the end.
        Type pclNetType = GetNetType(eType);
        switch (Type.GetTypeCode(pclNetType))
        {
            case TypeCode.Boolean:
                pVariant = *(byte*)pVal != 0;
                break;
            case TypeCode.Byte:
                pVariant = *(byte*)pVal;
                break;
            case TypeCode.UInt16:
                pVariant = *(ushort*)pVal;
                break;
            case TypeCode.UInt32:
                pVariant = *(uint*)pVal;
                break;
            case TypeCode.UInt64:
                pVariant = *(ulong*)pVal;
                break;
            case TypeCode.SByte:
                pVariant = *(sbyte*)pVal;
                break;
            case TypeCode.Int16:
                pVariant = *(short*)pVal;
                break;
            case TypeCode.Int32:
                pVariant = *(int*)pVal;
                break;
            case TypeCode.Int64:
                pVariant = *(long*)pVal;
                break;
            case TypeCode.Single:
                pVariant = *(float*)pVal;
                break;
            case TypeCode.Double:
                pVariant = *(double*)pVal;
                break;
            case TypeCode.Decimal:
                // Decimals are kept as currency, a long scaled by 10,000: 12345 reads back as
                // 1.2345.
                pVariant = decimal.FromOACurrency(*(long*)pVal);
                break;
            case TypeCode.Char:
                pVariant = *(char*)pVal;
                break;
            case TypeCode.String:
                pVariant = new string(((CTString*)pVal)->m_pszChaine);
                break;
            case TypeCode.DateTime:
                pVariant = ToNetDateTime((CDateTime*)pVal);
                break;
            default:
                // IntPtr and TimeSpan have TypeCode.Object, so they are told apart here; any other
                // type landing here reads as null for type 0 or else as an instance pointer.
                if (pclNetType == typeof(IntPtr))
                {
                    pVariant = *(IntPtr*)pVal;
                }
                else if (pclNetType == typeof(TimeSpan))
                {
                    pVariant = new TimeSpan(*(long*)pVal);
                }
                else if (eType == 0)
                {
                    pVariant = null;
                }
                else
                {
                    pVariant = GetObject(&(*(CDotNetInstance**)pVal)->m_hObjet);
                }
                break;
        }
        if (pVariant == null || pclType == null || pclType.IsInstanceOfType(pVariant))
        {
            return 1;
        }
        try
        {
            // An int 3 read for a double becomes 3.0 and a string "5" becomes an int; "abc" for an
            // int throws, giving the message and 0 while pVariant keeps the unconverted value.
            pVariant = Convert.ChangeType(pVariant, pclType, CultureInfo.InvariantCulture);
            return 1;
        }
        catch (Exception ex)
        {
            GetExceptionMessage(&pclErreur->m_clMessage, ex);
            return 0;
        }
    }

    internal unsafe static int ReadStackValue(ref object pVariant, CSLevel* pclPile, Type pclType, STOperationDotNet* pstOperation)
    {
        // With no target type the level's own .NET type is used, so nothing is converted; the
        // level pointer itself is pVal, as its value bytes come first.
        ushort eType = GetLevelType(pclPile);
        return ConvertFromVM(ref pVariant, eType, pclType ?? GetNetType(eType), pclPile, null, &pstOperation->clErreur);
    }

    internal unsafe static object[] ReadStackValues(CSLevel* pclPile, int nNbParamPile, ParameterInfo[] tabParametre, STOperationDotNet* pstOperation)
    {
        object[] tabValeur = new object[nNbParamPile];
        // Level i feeds parameter i; the first failure returns null, dropping the values already
        // read.
        for (int i = 0; i < nNbParamPile; i++)
        {
            if (ReadStackValue(ref tabValeur[i], pclPile + i, tabParametre[i].ParameterType, pstOperation) == 0)
            {
                return null;
            }
        }
        return tabValeur;
    }

    internal unsafe static ConstructorInfo FindConstructor(CDotNetType* t, CSLevel* pclPile, int nNbParamPile, STOperationDotNet* pstOperation)
    {
        Type pclNetType = GetTypeFromHandle(&t->m_hType);
        // Constructors are tried in the order reflection gives, which .NET does not fix; the first
        // whose parameter count matches and whose parameters all accept the values wins, so 3 and
        // 4 select Complex(double, double).
        foreach (ConstructorInfo pclConstructeur in pclNetType.GetConstructors())
        {
            ParameterInfo[] tabParametre = pclConstructeur.GetParameters();
            if (tabParametre.Length == nNbParamPile && ReadStackValues(pclPile, nNbParamPile, tabParametre, pstOperation) != null)
            {
                // Failed attempts may have left a message, which success clears; when none fits,
                // the message below replaces it.
                ResetError(&pstOperation->clErreur);
                return pclConstructeur;
            }
        }
        CopyString(&pstOperation->clErreur.m_clMessage, "No constructor of " + pclNetType.FullName + " takes these " + nNbParamPile + " values.");
        return null;
    }

    internal unsafe static int CompareInstance(CDotNetInstance* pclObj1, CDotNetInstance* pclObj2)
    {
        object pclObjet1 = GetObject(&pclObj1->m_hObjet);
        object pclObjet2 = GetObject(&pclObj2->m_hObjet);
        // CompareTo is used only when the first object is IComparable and the second has its
        // runtime type; otherwise only equality is known, giving 0 or 1 and never a negative, as
        // for two Complex values.
        if (pclObjet1 is IComparable pclComparable && pclObjet1.GetType().IsInstanceOfType(pclObjet2))
        {
            return pclComparable.CompareTo(pclObjet2);
        }
        return Equals(pclObjet1, pclObjet2) ? 0 : 1;
    }

    internal unsafe static CDotNetInstance* ApplyInstanceBinaryOperation(CDotNetInstance* pclObj1, CDotNetInstance* pclObj2, STOperationDotNet* pstOperation)
    {
        return pclAppliqueOperateur(new object[] { GetObject(&pclObj1->m_hObjet), GetObject(&pclObj2->m_hObjet) }, pstOperation);
    }

    internal unsafe static CDotNetInstance* ApplyInstanceBinaryOperationEx(CDotNetInstance* pclObj1, CDotNetInstance* pclObj2, STOperationDotNet* pstOperation)
    {
        return ApplyInstanceBinaryOperation(pclObj1, pclObj2, pstOperation);
    }

    internal unsafe static CDotNetInstance* ApplyInstanceBinaryOperationCompat(CDotNetInstance* pclObj1, CDotNetInstance* pclObj2, STOperationDotNet* pstOperation)
    {
        return ApplyInstanceBinaryOperation(pclObj1, pclObj2, pstOperation);
    }

    internal unsafe static CDotNetInstance* ApplyInstanceUnaryOperation(CDotNetInstance* pclObj, STOperationDotNet* pstOperation)
    {
        return pclAppliqueOperateur(new object[] { GetObject(&pclObj->m_hObjet) }, pstOperation);
    }

    internal unsafe static int GetInstanceIntegerValue(CDotNetInstance* pclObj, int* nValeur, STOperationDotNet* pstOperation)
    {
        try
        {
            *nValeur = Convert.ToInt32(GetObject(&pclObj->m_hObjet), CultureInfo.InvariantCulture);
            return 1;
        }
        catch (Exception ex)
        {
            GetExceptionMessage(&pstOperation->clErreur.m_clMessage, ex);
            return 0;
        }
    }

    // Runs the operator method that the operation names, found on either operand's type; its result is a new instance.
    private unsafe static CDotNetInstance* pclAppliqueOperateur(object[] tabOperande, STOperationDotNet* pstOperation)
    {
        // eOperation indexes ms_tabOperateur, so both must keep the same order: Mult is 2 and
        // gives op_Multiply.
        string pszOperateur = ms_tabOperateur[(int)pstOperation->eOperation];
        Type[] tabType = Array.ConvertAll(tabOperande, pclOperande => pclOperande.GetType());
        foreach (Type pclType in tabType)
        {
            // Looked up as public static with the operands' runtime types as parameter types,
            // first on the first operand's type, then the second's; the example's (3+4i) times
            // itself gives -7+24i.
            MethodInfo pclMethode = pclType.GetMethod(pszOperateur, BindingFlags.Public | BindingFlags.Static, null, tabType, null);
            if (pclMethode != null)
            {
                try
                {
                    return pclNouvelleInstance(pclMethode.Invoke(null, tabOperande));
                }
                catch (TargetInvocationException ex)
                {
                    // Invoke wraps what the operator throws, so the inner exception's message is
                    // the one reported.
                    GetExceptionMessage(&pstOperation->clErreur.m_clMessage, ex.InnerException);
                    return null;
                }
            }
        }
        CopyString(&pstOperation->clErreur.m_clMessage, "The type " + tabType[0].FullName + " has no operator " + pszOperateur + ".");
        return null;
    }

    private unsafe static CDotNetInstance* pclNouvelleInstance(object pclObjet)
    {
        // The type block is built first because the instance stores its pointer; each instance
        // gets its own type block, even for a .NET type seen before.
        CDotNetInstance* pclInstance = ConstructInstance((CDotNetInstance*)@new(40ul), ConstructType((CDotNetType*)@new(64ul), pclObjet.GetType()));
        SetInstanceObject(pclInstance, pclObjet);
        return pclInstance;
    }
}
