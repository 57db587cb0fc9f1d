/*
 * Lists a delegate type's parameter types by reflection, using the method whose name comes from
 * LiteralTable.md.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

internal static class DelegateInfo
{
    private static IEnumerable<Type> GetParameterTypes<TDelegate>()
        where TDelegate : Delegate
    {
        MethodInfo invokeMethod = typeof(TDelegate).GetMethod(LiteralTable.md(-1359457332));
        ParameterInfo[] parameters = invokeMethod.GetParameters();
        // The parameters are read right away, but the projection to types runs only when
        // enumerated.
        return from p in parameters
               let type = p.ParameterType
               select type;
    }
}
