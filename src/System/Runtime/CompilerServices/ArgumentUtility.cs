/*
 * Throws ArgumentNullException when an argument is null, naming the calling member. The same file
 * declares CallerMemberNameAttribute so the compiler fills calledBy automatically.
 */
using System;
using System.Runtime.CompilerServices;

public static class ArgumentUtility
{
    public static void NullCheck(object o, [CallerMemberName] string calledBy = "")
    {
        if (o == null) throw new ArgumentNullException(calledBy);
    }
}

namespace System.Runtime.CompilerServices
{
    [System.AttributeUsageAttribute(System.AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerMemberNameAttribute : Attribute
    {
        public CallerMemberNameAttribute() { }
    }
}
