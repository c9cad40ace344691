/*
 * Lets an application builder bind configuration sections to option classes by adding an installer
 * that holds the given configuration.
 */
using Microsoft.Extensions.Configuration;
using Moonlit.App;

namespace Moonlit.Configuration;

public static class DependencyInjectionExtensions
{
    public static IMoonlitApplicationBuilder AddConfiguration(this IMoonlitApplicationBuilder applicationBuilder, IConfiguration configuration)
    {
        applicationBuilder.AddInstaller(new OptionsModuleInstaller(configuration));
        return applicationBuilder;
    }
}
