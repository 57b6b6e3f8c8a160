// Stands in for the WinDev framework's classes that the module uses: its strings (CTString, wide;
// SessionToken, ANSI; ContextToken, wide), its error (CXError) and its date-time (CDateTimeBase, CDateTime).
using System;
using System.Runtime.InteropServices;

internal unsafe struct CTString
{
    public char* m_pszChaine;
}

internal unsafe struct SessionToken
{
    public sbyte* m_pszChaine;
}

internal unsafe struct ContextToken
{
    public char* m_pszChaine;
}

internal struct CXError
{
    public CTString m_clMessage;
}

internal struct CDateTimeBase
{
    public int m_nAnnee;
    public int m_nMois;
    public int m_nJour;
    public int m_nHeure;
    public int m_nMinute;
    public int m_nSeconde;
    public int m_nMilliseconde;
}

internal struct CDateTime
{
    public CDateTimeBase m_clDateHeure;
}

internal partial class Module1
{
    internal unsafe static void dfm(CTString* t)
    {
        t->m_pszChaine = null;
    }

    internal unsafe static void dfq(CTString* t, char* pszSource)
    {
        char* pszCopie = (char*)Marshal.StringToHGlobalUni(new string(pszSource));
        dfn(t);
        t->m_pszChaine = pszCopie;
    }

    internal unsafe static void dfn(CTString* t)
    {
        Marshal.FreeHGlobal((IntPtr)t->m_pszChaine);
        t->m_pszChaine = null;
    }

    internal unsafe static void czm(SessionToken* t, sbyte* pszSource)
    {
        sbyte* pszCopie = (sbyte*)Marshal.StringToHGlobalAnsi(new string(pszSource));
        Marshal.FreeHGlobal((IntPtr)t->m_pszChaine);
        t->m_pszChaine = pszCopie;
    }

    internal unsafe static void dat(ContextToken* t, char* pszSource)
    {
        dfq((CTString*)t, pszSource);
    }

    internal unsafe static void dwg(ContextToken* t)
    {
        dfn((CTString*)t);
    }

    internal unsafe static void dng(CXError* t)
    {
        dfn(&t->m_clMessage);
    }

    internal unsafe static void das(CDateTimeBase* t)
    {
        *t = default(CDateTimeBase);
    }

    internal unsafe static void dap(CDateTimeBase* t, int nAnnee)
    {
        t->m_nAnnee = nAnnee;
    }

    internal unsafe static void daq(CDateTimeBase* t, int nMois)
    {
        t->m_nMois = nMois;
    }

    internal unsafe static void dar(CDateTimeBase* t, int nJour)
    {
        t->m_nJour = nJour;
    }

    internal unsafe static void dal(CDateTimeBase* t, int nHeure)
    {
        t->m_nHeure = nHeure;
    }

    internal unsafe static void dam(CDateTimeBase* t, int nMinute)
    {
        t->m_nMinute = nMinute;
    }

    internal unsafe static void dan(CDateTimeBase* t, int nSeconde)
    {
        t->m_nSeconde = nSeconde;
    }

    internal unsafe static void dao(CDateTimeBase* t, int nMilliseconde)
    {
        t->m_nMilliseconde = nMilliseconde;
    }

    internal unsafe static int dba(CDateTimeBase* t)
    {
        return t->m_nAnnee;
    }

    internal unsafe static int dau(CDateTimeBase* t)
    {
        return t->m_nMois;
    }

    internal unsafe static int dav(CDateTimeBase* t)
    {
        return t->m_nJour;
    }

    internal unsafe static int daw(CDateTimeBase* t)
    {
        return t->m_nHeure;
    }

    internal unsafe static int dax(CDateTimeBase* t)
    {
        return t->m_nMinute;
    }

    internal unsafe static int day(CDateTimeBase* t)
    {
        return t->m_nSeconde;
    }

    internal unsafe static int daz(CDateTimeBase* t)
    {
        return t->m_nMilliseconde;
    }
}
