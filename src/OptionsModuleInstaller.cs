/*
 * Scans the application's types and binds each concrete, non-generic class marked with
 * ConfigurationSectionAttribute to the configuration section the attribute names, under the
 * default options name.
 */
using System;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Moonlit.App;

namespace Moonlit.Configuration;

internal class OptionsModuleInstaller : IModuleInstaller
{
    private readonly IConfiguration _configuration;

    public OptionsModuleInstaller(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Any generic, abstract, interface, enum or non-class type, or one without the attribute, is
    /// skipped.
    /// </summary>
    static bool IsNotOptionType(Type type)
    {
        if (type.IsGenericType
            || type.IsAbstract
            || type.IsInterface
            || type.IsEnum
            || !type.IsClass
            || type.GetCustomAttribute<ConfigurationSectionAttribute>() == null)
        {
            return true;
        }

        return false;
    }

    public void Install(IConfigureServicesContext context)
    {
        // Registers the options services before any per-type binding.
        context.Services.AddOptions();
        context.EachType(type =>
        {
            if (IsNotOptionType(type))
            {
                return;
            }

            var sectionName = type.GetCustomAttribute<ConfigurationSectionAttribute>()!.SectionName;
            // GetSection returns an empty section for a missing key, so such types bind to their
            // defaults.
            context.Services.Configure(Options.DefaultName, type, _configuration.GetSection(sectionName), null);
        });
    }
}
