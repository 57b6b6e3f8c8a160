/*
 * Checks the Module1 assembly loader against an assembly saved to disk and against mscorlib. Loads
 * return IDotNetAssembly pointers, which Assemblage maps back to Assembly objects. A failed load
 * returns null and leaves a non-empty message in the CXError it was given, and a successful one
 * leaves that message empty.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

public unsafe class AssemblyTests
{
    private static string Message(CXError* pclErreur)
    {
        // An empty result means the last call given this CXError reported no error.
        return new string(pclErreur->m_clMessage.m_pszChaine);
    }

    private static Assembly Assemblage(IDotNetAssembly* piAssemblage)
    {
        // The interface pointer is cast to CDotNetAssembly to reach its m_hAssemblage handle,
        // which GetAssembly resolves to the loaded Assembly.
        return Module1.GetAssembly(&((CDotNetAssembly*)piAssemblage)->m_hAssemblage);
    }

    [Fact]
    public void LoadsByNameThroughTheSearchFolderFromAPathAndAsAFile()
    {
        // A GUID in the name keeps the assembly name and its temp folder unique to each run.
        string pszNom = "Cherche" + Guid.NewGuid().ToString("N");
        string pszDossier = Path.Combine(Path.GetTempPath(), pszNom);
        AssemblyBuilder pclBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(pszNom), AssemblyBuilderAccess.Save, pszDossier);
        pclBuilder.DefineDynamicModule(pszNom, pszNom + ".dll").DefineType("Cherche.Vide", TypeAttributes.Public).CreateType();
        Directory.CreateDirectory(pszDossier);
        pclBuilder.Save(pszNom + ".dll");
        string pszChemin = Path.Combine(pszDossier, pszNom + ".dll");
        CDotNetLoader clChargeur;
        CDotNetFinder clChercheur = default(CDotNetFinder);
        CXError clErreur = default(CXError);
        fixed (char* pszAssemblage = pszNom, pszRepertoire = pszDossier, pszFichier = pszChemin, pszAbsent = pszChemin + ".absent")
        {
            // Loading by name alone must fail here, since the new folder is not yet on the search
            // list.
            Assert.True(Module1.LoadAssembly(&clChargeur, pszAssemblage, &clErreur) == null);
            Assert.NotEqual("", Message(&clErreur));
            // The folder is added through clChercheur, yet the next load goes through clChargeur
            // and is still expected to find the file there.
            Module1.AddSearchDirectory(&clChercheur, pszRepertoire);
            IDotNetAssembly* piAssemblage = Module1.LoadAssembly(&clChargeur, pszAssemblage, &clErreur);
            Assert.Equal("", Message(&clErreur));
            Assert.Equal(pszChemin, Assemblage(piAssemblage).Location);
            Module1.DeleteAssembly((CDotNetAssembly*)piAssemblage);
            Assert.Equal(pszNom, Assemblage(Module1.LoadAssemblyFrom(&clChargeur, pszFichier, &clErreur)).GetName().Name);
            Assert.Equal(pszChemin, Assemblage(Module1.LoadAssemblyFile(&clChargeur, pszFichier, &clErreur)).Location);
            // The .absent suffix names a file that was never written, so this load must fail and
            // set a message.
            Assert.True(Module1.LoadAssemblyFile(&clChargeur, pszAbsent, &clErreur) == null);
            Assert.NotEqual("", Message(&clErreur));
        }
    }

    [Fact]
    public void FindsATypeByItsFullName()
    {
        CDotNetLoader clChargeur;
        CXError clErreur = default(CXError);
        fixed (char* pszAssemblage = "mscorlib", pszType = "System.Version", pszInconnu = "System.Inconnu")
        {
            CDotNetAssembly* pclAssemblage = (CDotNetAssembly*)Module1.LoadAssembly(&clChargeur, pszAssemblage, &clErreur);
            CDotNetType* pclType = Module1.FindType(pclAssemblage, pszType);
            Assert.Equal(typeof(Version), Module1.GetHandleType(&pclType->m_hType));
            // HasType answers with the int 1 or 0 rather than a bool.
            Assert.Equal(1, Module1.HasType(pclAssemblage, pszType));
            Assert.True(Module1.FindType(pclAssemblage, pszInconnu) == null);
            Assert.Equal(0, Module1.HasType(pclAssemblage, pszInconnu));
        }
    }
}
