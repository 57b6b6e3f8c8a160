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
    internal unsafe static void InitString(CTString* t)
    {
        t->m_pszChaine = null;
    }

    internal unsafe static void SetString(CTString* t, char* pszSource)
    {
        char* pszCopie = (char*)Marshal.StringToHGlobalUni(new string(pszSource));
        ReleaseString(t);
        t->m_pszChaine = pszCopie;
    }

    internal unsafe static void ReleaseString(CTString* t)
    {
        Marshal.FreeHGlobal((IntPtr)t->m_pszChaine);
        t->m_pszChaine = null;
    }

    internal unsafe static void SetSessionToken(SessionToken* t, sbyte* pszSource)
    {
        sbyte* pszCopie = (sbyte*)Marshal.StringToHGlobalAnsi(new string(pszSource));
        Marshal.FreeHGlobal((IntPtr)t->m_pszChaine);
        t->m_pszChaine = pszCopie;
    }

    internal unsafe static void SetContextToken(ContextToken* t, char* pszSource)
    {
        SetString((CTString*)t, pszSource);
    }

    internal unsafe static void ReleaseContextToken(ContextToken* t)
    {
        ReleaseString((CTString*)t);
    }

    internal unsafe static void ResetError(CXError* t)
    {
        ReleaseString(&t->m_clMessage);
    }

    internal unsafe static void ResetDateTime(CDateTimeBase* t)
    {
        *t = default(CDateTimeBase);
    }

    internal unsafe static void SetYear(CDateTimeBase* t, int nAnnee)
    {
        t->m_nAnnee = nAnnee;
    }

    internal unsafe static void SetMonth(CDateTimeBase* t, int nMois)
    {
        t->m_nMois = nMois;
    }

    internal unsafe static void SetDay(CDateTimeBase* t, int nJour)
    {
        t->m_nJour = nJour;
    }

    internal unsafe static void SetHour(CDateTimeBase* t, int nHeure)
    {
        t->m_nHeure = nHeure;
    }

    internal unsafe static void SetMinute(CDateTimeBase* t, int nMinute)
    {
        t->m_nMinute = nMinute;
    }

    internal unsafe static void SetSecond(CDateTimeBase* t, int nSeconde)
    {
        t->m_nSeconde = nSeconde;
    }

    internal unsafe static void SetMillisecond(CDateTimeBase* t, int nMilliseconde)
    {
        t->m_nMilliseconde = nMilliseconde;
    }

    internal unsafe static int GetYear(CDateTimeBase* t)
    {
        return t->m_nAnnee;
    }

    internal unsafe static int GetMonth(CDateTimeBase* t)
    {
        return t->m_nMois;
    }

    internal unsafe static int GetDay(CDateTimeBase* t)
    {
        return t->m_nJour;
    }

    internal unsafe static int GetHour(CDateTimeBase* t)
    {
        return t->m_nHeure;
    }

    internal unsafe static int GetMinute(CDateTimeBase* t)
    {
        return t->m_nMinute;
    }

    internal unsafe static int GetSecond(CDateTimeBase* t)
    {
        return t->m_nSeconde;
    }

    internal unsafe static int GetMillisecond(CDateTimeBase* t)
    {
        return t->m_nMilliseconde;
    }
}
