// The WinDev VM's part, from start to result, with the VM stand-in from stubs/: it loads a .NET assembly,
// builds an instance from two values on its stack, applies an operator to it, and takes the result back;
// then, as .NET code generated from WLangage would, it calls a WLangage procedure registered in the VM.
// Usage: example [real] [imaginary]
using System;
using System.Globalization;
using WLangage.Runtime;

internal static unsafe class Program
{
    private static void Main(string[] args)
    {
        // Arguments are parsed with the invariant culture so "3.5" reads the same under every
        // locale; with no arguments the pair is 3 and 4.
        double rReel = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 3;
        double rImaginaire = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 4;
        VM.Demarre();
        CDotNetLoader clChargeur;
        CXError clErreur = default(CXError);
        STOperationDotNet stOperation = default(STOperationDotNet);
        CDotNetAssembly* pclAssemblage;
        CDotNetType* pclType;
        // Both strings stay pinned only inside this block, so the loader and FindType must not
        // keep the pointers after it ends.
        fixed (char* pszAssemblage = "System.Numerics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", pszType = "System.Numerics.Complex")
        {
            pclAssemblage = (CDotNetAssembly*)Module1.LoadAssembly(&clChargeur, pszAssemblage, &clErreur);
            Console.WriteLine("LoadAssembly: " + Module1.GetAssembly(&pclAssemblage->m_hAssemblage).GetName().Name);
            pclType = Module1.FindType(pclAssemblage, pszType);
            Console.WriteLine("FindType: " + Module1.GetHandleType(&pclType->m_hType).FullName);
        }
        // The level returned by the first push is where InvokeConstructor starts reading, and the
        // count 2 passed to it must match the number of values pushed here.
        CSLevel* pclPile = VM.Empile(rReel);
        VM.Empile(rImaginaire);
        object pclComplexe = Module1.InvokeConstructor(pclType, pclPile, 2, &stOperation);
        Console.WriteLine("InvokeConstructor: " + pclComplexe);

        CSLevel clValeur;
        int bSpecial;
        Module1.ConvertToVM(pclComplexe, null, &clErreur, &clValeur, &bSpecial);
        // The converted VM value begins with the instance pointer, so it is read back through a
        // pointer cast, not through a typed field.
        IDotNetInstance* piComplexe = *(IDotNetInstance**)&clValeur;
        CDotNetExecution clExecution;
        stOperation.eOperation = STOperationDotNet.EOperation.Mult;
        CDotNetInstance* pclCarre = (CDotNetInstance*)Module1.ApplyBinaryOperation(&clExecution, piComplexe, piComplexe, &stOperation);
        ushort eType = Module1.ConvertToVM(Module1.GetObject(&pclCarre->m_hObjet), null, &clErreur, &clValeur, &bSpecial);
        Console.WriteLine("ApplyBinaryOperation (Mult), then ConvertToVM: WLangage type " + eType + ", " + Module1.GetObject(&(*(CDotNetInstance**)&clValeur)->m_hObjet));

        // The registered procedure returns the squared modulus; with the defaults 3 and 4 it
        // yields 9 + 16 = 25.
        VM.Enregistre(1, 1, () => new object[] { rReel * rReel + rImaginaire * rImaginaire });
        // The stack is cleared before the call and again after reading the result, so pGetParam(0)
        // sees only what this call left.
        LiaisonInstance.PrepareAppel();
        LiaisonInstance.AppelMethodeStatique(0, 1, 1, 0);
        Console.WriteLine("AppelMethodeStatique, then pGetParam(0): " + LiaisonInstance.pGetParam(0));
        LiaisonInstance.TermineAppel();
    }
}
