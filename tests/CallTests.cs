/*
 * Drives static calls through LiaisonInstance against code registered with VM.Enregistre. It
 * checks the returned values and the error codes that appear in failure messages. It also checks
 * how WDObjet sends equality and text to a subclass's overrides.
 */
using System;
using WLangage.Runtime;
using Xunit;

public class CallTests
{
    public class Texte : WDObjet
    {
        private readonly string m_sTexte;

        public Texte(string sTexte)
        {
            m_sTexte = sTexte;
        }

        public override bool opEgal(WDObjet t)
        {
            // The cast is unchecked, so comparing a Texte with any other WDObjet type throws
            // InvalidCastException.
            return ((Texte)t).m_sTexte == m_sTexte;
        }

        public override string getString()
        {
            return m_sTexte;
        }
    }

    [Fact]
    public void ACallGivesBackTheValuesThatTheCodeLeft()
    {
        int nFacteur = 6;
        VM.Demarre();
        // The lambda runs at call time, so nFacteur * 7 gives 6 * 7 = 42 as the first returned
        // value.
        VM.Enregistre(5, 9, () => new object[] { nFacteur * 7, "réponse", new DateTime(2026, 12, 10) });
        LiaisonInstance.PrepareAppel();
        LiaisonInstance.AppelMethodeStatique(1, 5, 9, 0);
        Assert.Equal(42, LiaisonInstance.pGetParam(0));
        Assert.Equal("réponse", LiaisonInstance.pGetParam(1));
        Assert.Equal(new DateTime(2026, 12, 10), LiaisonInstance.pGetParam(2));
        LiaisonInstance.TermineAppel();
        // After TermineAppel the returned values are gone, so slot 0 reads null.
        Assert.Null(LiaisonInstance.pGetParam(0));
    }

    [Fact]
    public void ACallThatFailsThrowsTheVMsError()
    {
        VM.Demarre();
        VM.Enregistre(5, 10, () => new object[0]);
        LiaisonInstance.PrepareAppel();
        // Method number 404 was not registered by this test, so the call must throw a message
        // holding ERREUR_CODE_INCONNU.
        Exception pclErreur = Assert.ThrowsAny<Exception>(() => LiaisonInstance.AppelMethodeStatique(1, 5, 404, 0));
        Assert.Contains(VM.ERREUR_CODE_INCONNU.ToString(), pclErreur.Message);
        LiaisonInstance.AppelMethodeStatique(1, 5, 10, 0);
        LiaisonInstance.TermVM();
        // After TermVM even the method number that worked just before fails, now with
        // ERREUR_VM_ARRETEE.
        pclErreur = Assert.ThrowsAny<Exception>(() => LiaisonInstance.AppelMethodeStatique(1, 5, 10, 0));
        Assert.Contains(VM.ERREUR_VM_ARRETEE.ToString(), pclErreur.Message);
        // VM.Demarre is called again so tests that follow do not begin after TermVM.
        VM.Demarre();
    }

    [Fact]
    public void WDObjetGoesThroughTheOperationsThatAClassOverrides()
    {
        Assert.Equal(new Texte("a"), new Texte("a"));
        Assert.NotEqual(new Texte("a"), new Texte("b"));
        Assert.Equal("a", new Texte("a").ToString());
        // Texte does not override opPlus, so the base version throws with a message holding this
        // code.
        Assert.Contains("200019", Assert.ThrowsAny<Exception>(() => new Texte("a").opPlus(1)).Message);
        Assert.Equal(37, new WDClasse().eGetTypeWL());
        Assert.Null(new WDClasse().pclGetClone());
    }
}
