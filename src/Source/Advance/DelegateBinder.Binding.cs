/*
 * Finds methods by reflection and wraps them as delegates of a caller-chosen type. Each Bind
 * method reads the parameter types of TDelegate's Invoke signature and uses them as the exact
 * parameter list for GetMethod, searching public and non-public members. BindStatic searches a
 * given type, BindInstance searches the runtime type of an object and binds to that object, and
 * BindFirstTypeArgument treats the first delegate parameter as the type that owns an instance
 * method. When no method matches, the result is null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

internal static partial class DelegateBinder
{
    public static TDelegate BindStatic<TDelegate>(Type type, string methodName)
        where TDelegate : Delegate
    {
        ArgumentGuard.IfNull(type, nameof(type));
        ArgumentGuard.IfNull(methodName);

        BindingFlags flags = BindingFlags.Static
                             | BindingFlags.Public
                             | BindingFlags.NonPublic;

        // 选择当前委托定义的参数构造查询Type
        var ts = GetParameterTypeCollection<TDelegate>();

        //找出静态方法
        MethodInfo m = type.GetMethod(methodName,
            flags,
            default,
            ts.ToArray(),
            default
        );

        // 找不到时返回默认委托
        if (m is null)
        {
            // TDelegate is a reference type, so default is null and callers must check for it.
            return default;
        }

        return CreateDelegate<TDelegate>(m);
    }

    public static TDelegate BindInstance<TDelegate>(object instance, string methodName)
        where TDelegate : Delegate
    {
        ArgumentGuard.IfNull(instance, nameof(instance));
        ArgumentGuard.IfNull(methodName);

        BindingFlags flags = 
            BindingFlags.Instance 
            | BindingFlags.Public
            | BindingFlags.NonPublic;

        IEnumerable<Type> ts = GetParameterTypeCollection<TDelegate>();

        // 找出实例方法
        var m = instance.GetType().GetMethod(methodName,
                flags,
                default,
                ts.ToArray(),
                default
        );
        if (m is null)
        {
            return default;
        }

        // The instance becomes the delegate target, so each call runs against that object.
        return CreateIDelegate<TDelegate>(instance, m);
    }

    /// <summary>
    /// 在第一个参数的类型上查找实例方法
    /// </summary>
    public static TDelegate BindFirstTypeArgument<TDelegate>(string methodName)
        where TDelegate : Delegate
    {
        ArgumentGuard.IfNull(methodName);

        IEnumerable<Type> ts;

        BindingFlags flags = BindingFlags.Instance
                             | BindingFlags.Public
                             | BindingFlags.NonPublic;

        ts = GetParameterTypeCollection<TDelegate>();
        // Example: Func<Foo,int,bool> gives [Foo, int], because the return type is never
        // collected. The first entry names the owning type, so an empty list leaves nothing to
        // search.
        if (!ts.Any())
        {
            string errorMsg = $"[Reflection]: The delegate {typeof(TDelegate)} needs at least one parameter,"
                              + " to determine the extened method body.";

            throw new ArgumentException(errorMsg);
        }

        // For [Foo, int], this searches Foo for an instance method that takes (int). Return types
        // are not compared.
        MethodInfo m = ts.First().GetMethod(methodName,
                                            flags,
                                            default,
                                            ts
                                              .Skip(1)
                                              .ToArray(),
                                            default);
        if (m is null)
        {
            return default;
        }

        return CreateDelegate<TDelegate>(m);
    }

    /// <summary>
    /// 无 .target，创建静态的委托对象即可
    /// </summary>
    internal static TDelegate CreateDelegate<TDelegate>(MethodInfo method)
        where TDelegate : Delegate
    {
        ArgumentGuard.IfNull(method);


        // No target is passed, so the receiver has to come from the delegate's own first argument.
        return CreateIDelegate<TDelegate>(target: default, method);
    }

    private static IEnumerable<Type> GetParameterTypeCollection<TDelegate>() where TDelegate : Delegate
    {
        // Every delegate type declares Invoke, and its parameters describe the delegate's
        // signature.
        var methodInfo = typeof(TDelegate).GetMethod(nameof(Action.Invoke));
        var parameters = 
            methodInfo
            .GetParameters();

         // The query is deferred, so Any, First and Skip each re-enumerate the parameter array.
         return from p in parameters
                select new
                {
                    para = p,
                    type = p.ParameterType
                } into temp
                select temp.type;
    }
}
