// Stand-in for the Moonlit framework's application builder, which can't be had.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.DependencyInjection;

namespace Moonlit.App;

public class MoonlitApplicationBuilder : IMoonlitApplicationBuilder, IConfigureServicesContext
{
    private readonly Assembly[] _assemblies;
    private readonly List<IModuleInstaller> _installers = new();

    public MoonlitApplicationBuilder(params Assembly[] assemblies)
    {
        _assemblies = assemblies;
    }

    public IServiceCollection Services { get; } = new ServiceCollection();

    public void AddInstaller(IModuleInstaller installer) => _installers.Add(installer);

    public void EachType(Action<Type> action) => _assemblies.SelectMany(assembly => assembly.GetTypes()).ToList().ForEach(action);

    public IServiceProvider Build()
    {
        EachType(type =>
        {
            if (type.IsClass && !type.IsAbstract && type.IsAssignableTo(typeof(ITransientDependency)))
            {
                foreach (var service in type.GetInterfaces().Where(i => i != typeof(ITransientDependency)))
                {
                    Services.AddTransient(type.IsGenericTypeDefinition ? service.GetGenericTypeDefinition() : service, type);
                }
            }
        });
        _installers.ForEach(installer => installer.Install(this));
        return Services.BuildServiceProvider();
    }
}
