/*
 * Registers options whose type is known only at run time by calling the generic Configure overload
 * of the options configuration library through reflection. The unnamed overload forwards to the
 * named one with the default options name.
 */
using System;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Moonlit.Configuration;

public static class OptionsConfigurationServiceCollectionUtility
{
    public static IServiceCollection Configure(
        this IServiceCollection services,
        Type optionsType,
        IConfiguration config,
        Action<BinderOptions> configureBinder)
    {
        // With the default name, these are the options that unnamed IOptions<T> resolves.
        return Configure(services, Options.DefaultName, optionsType, config, configureBinder);
    }

    public static IServiceCollection Configure(
        this IServiceCollection services,
        string name,
        Type optionsType,
        IConfiguration config,
        Action<BinderOptions> configureBinder)
    {
        var argsTypes = new[] { typeof(IServiceCollection), typeof(string), typeof(IConfiguration), typeof(Action<BinderOptions>) };
        // Exact parameter types choose the overload that takes a name and a binder callback from
        // among the methods named Configure.
        var method = typeof(OptionsConfigurationServiceCollectionExtensions).GetMethod("Configure", argsTypes);
        if (method == null)
        {
            throw new MoonlitFaultException("方法 OptionsConfigurationServiceCollectionExtensions::Configure 不存在");
        }
        // Closes the method over optionsType, which must satisfy its class constraint or this call
        // throws.
        var action = method.MakeGenericMethod(optionsType);
        // The method is static, so the target is null, and the arguments must follow the order in
        // argsTypes.
        return (IServiceCollection)action.Invoke(null, new object[] { services, name, config, configureBinder })!;
    }
}
