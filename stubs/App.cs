// Stand-in for the Moonlit framework, which can't be had.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Moonlit.App;

public interface IMoonlitApplicationBuilder
{
    void AddInstaller(IModuleInstaller installer);
}

public interface IModuleInstaller
{
    void Install(IConfigureServicesContext context);
}

public interface IConfigureServicesContext
{
    IServiceCollection Services { get; }

    void EachType(Action<Type> action);
}
