// Stands in for the WinDev VM, the host program that loads this module: its access (CAccesVM) and the
// calls that the module makes on it, its stack levels (CSLevel), its external interface (IVMExterne),
// its values (CAny) and the operations that it asks of .NET instances (STOperationDotNet).
// Its host side (VM) starts it, registers WLangage code under an object and a code, and puts values on its stack.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public struct CAny
{
}

internal struct IVMExterne
{
}

// A value in the layout that the module reads and writes, then its WLangage type.
internal unsafe struct CSLevel
{
    public fixed long m_anValeur[4];
    public ushort m_eType;
}

internal struct STOperationDotNet
{
    internal enum EOperation
    {
        Plus,
        Moins,
        Mult,
        Div,
        Mod,
        Egal,
        Diff,
        Inf,
        Sup,
        InfEgal,
        SupEgal,
        MoinsUnaire,
        Inc,
        Dec
    }

    public EOperation eOperation;
    public CXError clErreur;
}

internal unsafe struct CAccesVM
{
    public int m_bDemarree;
    public uint m_nErreur;
    public int m_nNbValeur;
    public CSLevel* m_pclPile;
    public IVMExterne m_clVM;
    public CXError m_clErreur;
}

internal unsafe static class VM
{
    internal const int TAILLE_PILE = 16;
    internal const uint ERREUR_VM_ARRETEE = 1001;
    internal const uint ERREUR_CODE_INCONNU = 1002;
    internal static CAccesVM* ms_pclAcces;
    internal static readonly Dictionary<KeyValuePair<ulong, uint>, Func<object[]>> ms_tabCode = new Dictionary<KeyValuePair<ulong, uint>, Func<object[]>>();

    // The access that the module takes when it starts.
    internal static CAccesVM* pclGetAccesVM()
    {
        if (ms_pclAcces == null)
        {
            ms_pclAcces = (CAccesVM*)Marshal.AllocHGlobal(sizeof(CAccesVM));
            *ms_pclAcces = default(CAccesVM);
            ms_pclAcces->m_pclPile = (CSLevel*)Marshal.AllocHGlobal(TAILLE_PILE * sizeof(CSLevel));
        }
        return ms_pclAcces;
    }

    internal static void Demarre()
    {
        pclGetAccesVM()->m_bDemarree = 1;
    }

    // pclCode stands in for the compiled WLangage code: it gives the values that the code leaves on the stack.
    internal static void Enregistre(ulong qwIdObjet, uint dwIdCode, Func<object[]> pclCode)
    {
        ms_tabCode[new KeyValuePair<ulong, uint>(qwIdObjet, dwIdCode)] = pclCode;
    }

    internal static CSLevel* Empile(object pValeur)
    {
        CAccesVM* pclAcces = pclGetAccesVM();
        if (pclAcces->m_nNbValeur == TAILLE_PILE)
        {
            throw new InvalidOperationException("The VM's stack is full.");
        }
        CSLevel* pclNiveau = pclAcces->m_pclPile + pclAcces->m_nNbValeur++;
        int bSpecial;
        pclNiveau->m_eType = Module1.ConvertToVM(pValeur, &pclAcces->m_clVM, &pclAcces->m_clErreur, pclNiveau, &bSpecial);
        return pclNiveau;
    }
}

internal partial class Module1
{
    internal unsafe static int CallStaticMethod(CAccesVM* t, ulong nIdentifiantContexte, ulong qwIdObjet, uint dwIdCode, int nOptions)
    {
        Func<object[]> pclCode;
        if (t->m_bDemarree == 0)
        {
            t->m_nErreur = VM.ERREUR_VM_ARRETEE;
            return 0;
        }
        if (!VM.ms_tabCode.TryGetValue(new KeyValuePair<ulong, uint>(qwIdObjet, dwIdCode), out pclCode))
        {
            t->m_nErreur = VM.ERREUR_CODE_INCONNU;
            return 0;
        }
        foreach (object pValeur in pclCode())
        {
            VM.Empile(pValeur);
        }
        return 1;
    }

    internal unsafe static uint GetErrorNumber(CAccesVM* t)
    {
        return t->m_nErreur;
    }

    internal unsafe static void TerminateVM(CAccesVM* t)
    {
        t->m_bDemarree = 0;
    }

    internal unsafe static void ClearStack(CAccesVM* t)
    {
        for (int i = 0; i < t->m_nNbValeur; i++)
        {
            if (GetNetType(t->m_pclPile[i].m_eType) == typeof(string))
            {
                ReleaseString((CTString*)(t->m_pclPile + i));
            }
        }
        t->m_nNbValeur = 0;
        t->m_nErreur = 0;
        ResetError(&t->m_clErreur);
    }

    internal unsafe static int IsStackEmpty(CAccesVM* t)
    {
        return t->m_nNbValeur == 0 ? 1 : 0;
    }

    internal unsafe static CSLevel* GetStackLevel(CAccesVM* t, int nIndice)
    {
        return t->m_pclPile + nIndice;
    }

    internal unsafe static IVMExterne* GetVMExterne(CAccesVM* t)
    {
        return &t->m_clVM;
    }

    internal unsafe static CXError* GetError(CAccesVM* t)
    {
        return &t->m_clErreur;
    }

    internal unsafe static void DestroyVMAccess(CAccesVM* t, uint nOptions)
    {
        ClearStack(t);
        Marshal.FreeHGlobal((IntPtr)t->m_pclPile);
        t->m_pclPile = null;
        if (VM.ms_pclAcces == t)
        {
            VM.ms_pclAcces = null;
        }
        if ((nOptions & 1u) != 0)
        {
            Marshal.FreeHGlobal((IntPtr)t);
        }
    }

    internal unsafe static ushort GetLevelType(CSLevel* t)
    {
        return t->m_eType;
    }

    internal unsafe static long DecimalToCurrency(decimal stDecimal, IVMExterne* piVM)
    {
        return decimal.ToOACurrency(stDecimal);
    }
}
