/*
 * Builds .NET objects from values pushed on the stack and applies operators to the resulting
 * instances through Module1. Each check goes from value to stack, then to instance, then back to
 * object. Failed operations return null or 0 and write a message into the STOperationDotNet they
 * were given. The tests reuse that STOperationDotNet across calls.
 */
using System;
using System.Numerics;
using Xunit;

public unsafe class InstanceTests
{
    public class Paire
    {
        public readonly string Nature;
        public readonly object Premier;

        public Paire(int nPremier, int nSecond)
        {
            Nature = "entiers";
            Premier = nPremier + nSecond;
        }

        public Paire(DateTime dtPremier, int nSecond)
        {
            Nature = "date";
            Premier = dtPremier.AddDays(nSecond);
        }
    }

    private static CSLevel* Pile(params object[] tabValeur)
    {
        // The stack is cleared first so each helper call sees only its own values.
        Module1.ClearStack(VM.pclGetAccesVM());
        CSLevel* pclPile = null;
        foreach (object pValeur in tabValeur)
        {
            CSLevel* pclNiveau = VM.Empile(pValeur);
            // Only the first pushed level is kept, so the result points at the first argument;
            // with no values it stays null.
            pclPile = pclPile == null ? pclNiveau : pclPile;
        }
        return pclPile;
    }

    private static object Objet(IDotNetInstance* piInstance)
    {
        return Module1.GetObject(&((CDotNetInstance*)piInstance)->m_hObjet);
    }

    private static IDotNetInstance* Instance(object pValeur)
    {
        CDotNetExecution clExecution;
        IDotNetInstance* piInstance;
        STOperationDotNet stOperation = default(STOperationDotNet);
        // CreateInstanceFromStack returns 1 on success and writes the new instance through
        // piInstance.
        Assert.Equal(1, Module1.CreateInstanceFromStack(&clExecution, Pile(pValeur), &piInstance, &stOperation));
        return piInstance;
    }

    [Fact]
    public void BuildsInstancesFromTheValuesOnTheStack()
    {
        CDotNetType clType;
        Module1.ConstructType(&clType, typeof(Paire));
        STOperationDotNet stOperation = default(STOperationDotNet);
        // The argument types pick the overload: two ints reach the (int, int) constructor, so
        // Premier is 2 + 3 = 5.
        Paire pclPaire = (Paire)Module1.InvokeConstructor(&clType, Pile(2, 3), 2, &stOperation);
        Assert.Equal("entiers", pclPaire.Nature);
        Assert.Equal(5, pclPaire.Premier);
        // A DateTime and an int pick the other constructor, which moves the date forward by 3
        // days.
        pclPaire = (Paire)Module1.InvokeConstructor(&clType, Pile(new DateTime(2026, 1, 1), 3), 2, &stOperation);
        Assert.Equal(new DateTime(2026, 1, 4), pclPaire.Premier);
        // A string and an int match neither constructor, so the call returns null and sets the
        // message.
        Assert.Null(Module1.InvokeConstructor(&clType, Pile("deux", 3), 2, &stOperation));
        Assert.NotEqual("", new string(stOperation.clErreur.m_clMessage.m_pszChaine));

        Assert.Equal("deux", Objet(Instance("deux")));
        Assert.Equal(DayOfWeek.Tuesday, Objet((IDotNetInstance*)Module1.CreateEnumInstance(2, typeof(DayOfWeek), &stOperation)));
        Exception pclException = new TimeoutException();
        // Assert.Same shows that WrapException keeps the very exception object rather than a copy.
        Assert.Same(pclException, Objet(Module1.WrapException(pclException)));
    }

    [Fact]
    public void AppliesTheOperatorsOfTheInstancesTypes()
    {
        CDotNetExecution clExecution;
        STOperationDotNet stOperation = default(STOperationDotNet);
        IDotNetInstance* piUn = Instance(1.5m);
        IDotNetInstance* piDeux = Instance(1.75m);
        Assert.True(Module1.CompareInstances(&clExecution, piUn, piDeux) < 0);
        Assert.Equal(0, Module1.CompareInstances(&clExecution, piUn, Instance(1.5m)));
        // Two distinct plain objects, which do not implement IComparable, must still compare as
        // unequal.
        Assert.NotEqual(0, Module1.CompareInstances(&clExecution, Instance(new object()), Instance(new object())));
        Assert.NotEqual(0, Module1.CompareInstances(&clExecution, piUn, Instance(1)));
        // The same STOperationDotNet carries eOperation into every call, so it must be set before
        // each operation.
        stOperation.eOperation = STOperationDotNet.EOperation.Plus;
        Assert.Equal(3.25m, Objet(Module1.ApplyBinaryOperation(&clExecution, piUn, piDeux, &stOperation)));
        stOperation.eOperation = STOperationDotNet.EOperation.Mult;
        // The Ex variant is used here for BigInteger, whose multiplication gives 6 * 7 = 42.
        Assert.Equal(new BigInteger(42), Objet(Module1.ApplyBinaryOperationEx(&clExecution, Instance(new BigInteger(6)), Instance(new BigInteger(7)), &stOperation)));
        stOperation.eOperation = STOperationDotNet.EOperation.Inf;
        Assert.Equal(true, Objet(Module1.ApplyBinaryOperationCompat(&clExecution, piUn, piDeux, &stOperation)));
        stOperation.eOperation = STOperationDotNet.EOperation.MoinsUnaire;
        Assert.Equal(-1.5m, Objet(Module1.ApplyUnaryOperation(&clExecution, piUn, &stOperation)));
        int nValeur;
        Assert.Equal(1, Module1.GetIntegerValue(&clExecution, Instance(7m), &nValeur, &stOperation));
        Assert.Equal(7, nValeur);

        IDotNetInstance* piVersion = Instance(new Version(1, 0));
        stOperation.eOperation = STOperationDotNet.EOperation.Plus;
        // Version defines no op_Addition, so the call returns null and the message names that
        // operator.
        Assert.True(Module1.ApplyBinaryOperation(&clExecution, piVersion, piVersion, &stOperation) == null);
        Assert.Contains("op_Addition", new string(stOperation.clErreur.m_clMessage.m_pszChaine));
        stOperation.eOperation = STOperationDotNet.EOperation.Div;
        Assert.True(Module1.ApplyBinaryOperation(&clExecution, piUn, Instance(0m), &stOperation) == null);
        // The message must match .NET's own DivideByZeroException text, raised by dividing the
        // decimal 1.5 by 0m.
        Assert.Equal(new DivideByZeroException().Message, new string(stOperation.clErreur.m_clMessage.m_pszChaine));
        // The error is reset so the message checked next can only come from GetIntegerValue.
        Module1.ResetError(&stOperation.clErreur);
        Assert.Equal(0, Module1.GetIntegerValue(&clExecution, piVersion, &nValeur, &stOperation));
        Assert.NotEqual("", new string(stOperation.clErreur.m_clMessage.m_pszChaine));
    }
}
