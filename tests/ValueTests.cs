/*
 * Round-trips values between .NET and the runtime's own representations through Module1. Each kind
 * of value goes into a CSLevel and back, and dates go through CDateTime. Strings are copied into
 * the runtime's string structs, including exception text and an assembly's location.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ValueTests
{
    [Fact]
    public void EachKindOfValueGoesToTheVMAndBack()
    {
        object[] tabValeur = { 42, 2.5, true, "chaîne", new DateTime(2026, 12, 10, 19, 49, 16, 123), 12.3456m, new Version(1, 2) };
        // Each entry is the type code expected from ConvertToVM for the value at the same index.
        ushort[] tabType = { 8, 12, 1, 21, 24, 13, 4168 };
        for (int i = 0; i < tabValeur.Length; i++)
        {
            CSLevel clNiveau;
            CXError clErreur = default(CXError);
            STOperationDotNet stOperation = default(STOperationDotNet);
            int bSpecial;
            // ReadStackValue below relies on m_eType, which is filled here from ConvertToVM's
            // return value.
            clNiveau.m_eType = Module1.ConvertToVM(tabValeur[i], null, &clErreur, &clNiveau, &bSpecial);
            Assert.Equal(tabType[i], clNiveau.m_eType);
            // bSpecial must be 1 only for the Version, the one value here that is not a number,
            // bool, string or date.
            Assert.Equal(tabValeur[i] is Version ? 1 : 0, bSpecial);
            object pValeur = null;
            // With a null target type, the value must come back equal to what went in.
            Assert.Equal(1, Module1.ReadStackValue(ref pValeur, &clNiveau, null, &stOperation));
            Assert.Equal(tabValeur[i], pValeur);
        }
    }

    [Fact]
    public void AValueThatCannotBeConvertedGivesAMessage()
    {
        CSLevel clNiveau;
        STOperationDotNet stOperation = default(STOperationDotNet);
        int bSpecial;
        clNiveau.m_eType = Module1.ConvertToVM("douze", null, null, &clNiveau, &bSpecial);
        object pValeur = null;
        // Asking for an int from the text "douze" must fail with 0 and a message.
        Assert.Equal(0, Module1.ReadStackValue(ref pValeur, &clNiveau, typeof(int), &stOperation));
        Assert.NotEqual("", new string(stOperation.clErreur.m_clMessage.m_pszChaine));
    }

    [Fact]
    public void DatesAndStringsKeepTheirValue()
    {
        DateTime dtValeur = new DateTime(2026, 2, 28, 23, 59, 58, 999);
        CDateTime clDate;
        Module1.ToWLDateTime(&clDate, ref dtValeur);
        // Milliseconds are included so the round trip shows that none are lost.
        Assert.Equal(dtValeur, Module1.ToNetDateTime(&clDate));

        CTString clTexte = default(CTString);
        SessionToken clAnsi = default(SessionToken);
        ContextToken clContexte = default(ContextToken);
        Module1.CopyString(&clTexte, "été");
        Module1.CopyString(&clAnsi, "ansi");
        Module1.CopyString(&clContexte, "contexte");
        Assert.Equal("été", new string(clTexte.m_pszChaine));
        Assert.Equal("ansi", Module1.ToManagedString(clAnsi.m_pszChaine));
        Assert.Equal("contexte", Module1.ToManagedString(clContexte.m_pszChaine));
        // DestroyNetString takes the ContextToken through a CNetString pointer and must null its
        // buffer.
        Module1.DestroyNetString((WLangage.Runtime.CNetString*)&clContexte);
        Assert.True(clContexte.m_pszChaine == null);

        Exception pclException = new InvalidOperationException("raison");
        Module1.GetExceptionMessage(&clTexte, pclException);
        Assert.Equal("raison", new string(clTexte.m_pszChaine));
        Module1.GetExceptionText(&clTexte, pclException);
        // GetExceptionText gives the full exception text with the type name first, while
        // GetExceptionMessage gives only Message.
        Assert.StartsWith("System.InvalidOperationException: raison", new string(clTexte.m_pszChaine));
        Module1.GetAssemblyLocation(typeof(Module1).Assembly, &clTexte);
        Assert.Equal(typeof(Module1).Assembly.Location, new string(clTexte.m_pszChaine));
        Module1.ReleaseString(&clTexte);
    }
}
