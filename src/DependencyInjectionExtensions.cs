using Microsoft.Extensions.Configuration;
using Moonlit.App;

namespace Moonlit.Configuration;

public static class DependencyInjectionExtensions
{
    /// <summary>
    /// Only adds the installer; the binding happens when its Install runs.
    /// </summary>
    public static IMoonlitApplicationBuilder AddConfiguration(this IMoonlitApplicationBuilder applicationBuilder, IConfiguration configure)
    {
        applicationBuilder.AddInstaller(new OptionsModuleInstaller(configure));
        return applicationBuilder;
    }
}
