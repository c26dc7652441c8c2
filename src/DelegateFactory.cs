using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;

/// <summary>
/// Makes a C# delegate of the given type whose call runs the Lua function with the delegate's
/// arguments.
/// </summary>
public static class DelegateFactory
{
    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        if (func == null)
        {
            return null;
        }
        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
        Expression call = Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call"), args);
        return Expression.Lambda(t, Expression.Block(typeof(void), call), ps).Compile();
    }
}
