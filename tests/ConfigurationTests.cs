/*
 * Tests two ways of binding configuration to classes. The first class calls the Configure
 * extension with a type known only at runtime, under the default name and under a given name. It
 * expects value types to be rejected and faults inside the reflected call to come back wrapped.
 * The second class runs AddConfiguration through the application builder. It checks which marked
 * types below get registered, what values they bind, and that a resolved configuration object
 * follows a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Moonlit.App;
using Xunit;

namespace Moonlit.Configuration;

public class OptionsConfigurationServiceCollectionUtilityTests
{
    /// <summary>
    /// The built root is passed as the section itself, so Host and Port sit at top level and bind
    /// directly.
    /// </summary>
    private static IConfiguration Section(string host) => new ConfigurationBuilder()
        .AddInMemoryCollection(new Dictionary<string, string?> { ["Host"] = host, ["Port"] = "2525" }).Build();

    [Fact]
    public void Configure_binds_a_type_chosen_at_runtime_by_default_or_by_name()
    {
        var services = new ServiceCollection();
        // BindNonPublicProperties lets the private Port setter take "2525". The named registration
        // below passes no binder options, so its Port stays 0.
        services.Configure(typeof(MailOptions), Section("default"), binder => binder.BindNonPublicProperties = true);
        services.Configure("named", typeof(MailOptions), Section("named"), null!);
        var options = services.BuildServiceProvider().GetRequiredService<IOptionsMonitor<MailOptions>>();

        Assert.Equal(("default", 2525), (options.CurrentValue.Host, options.CurrentValue.Port));
        Assert.Equal(("named", 0), (options.Get("named").Host, options.Get("named").Port));
    }

    [Fact]
    public void Configure_rejects_value_types_and_wraps_faults_of_the_invoked_method()
    {
        Assert.Throws<ArgumentException>(() => new ServiceCollection().Configure(typeof(int), Section("x"), null!));
        // A null configuration fails inside the method that Configure invokes by reflection, so
        // the test expects the wrapping exception rather than the inner one.
        Assert.Throws<TargetInvocationException>(() => new ServiceCollection().Configure(typeof(MailOptions), null!, null!));
    }
}

[ConfigurationSection("Mail")]
public class MailOptions
{
    public string Host { get; set; } = "localhost";
    /// <summary>
    /// The private setter is why Port binds only when non-public properties are allowed.
    /// </summary>
    public int Port { get; private set; }
}

/// <summary>
/// No "Missing" section exists, so this type keeps its defaults, with Host still "localhost".
/// </summary>
[ConfigurationSection("Missing")]
public class MissingOptions : MailOptions { }

/// <summary>
/// Each of these types is marked, but the first test below expects none of them to be bound.
/// </summary>
[ConfigurationSection("Mail")] public abstract class AbstractOptions { }
[ConfigurationSection("Mail")] public class GenericOptions<T> { }
[ConfigurationSection("Mail")] public struct StructOptions { }
[ConfigurationSection("Mail")] public enum EnumOptions { }
[ConfigurationSection("Mail")] public interface IInterfaceOptions { }

public class AddConfigurationTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own configuration and
    /// builder.
    /// </summary>
    private readonly IConfigurationRoot _configuration = new ConfigurationBuilder()
        .AddInMemoryCollection(new Dictionary<string, string?> { ["Mail:Host"] = "smtp.local" }).Build();
    private readonly MoonlitApplicationBuilder _builder =
        new(typeof(AddConfigurationTests).Assembly, typeof(IConfigurationObject<>).Assembly);

    [Fact]
    public void Installer_binds_only_concrete_non_generic_marked_classes()
    {
        _builder.AddConfiguration(_configuration);
        var provider = _builder.Build();

        // Each IConfigureOptions<> registration names, as its type argument, a type the installer
        // bound.
        var bound = _builder.Services.Select(service => service.ServiceType)
            .Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IConfigureOptions<>))
            .Select(type => type.GetGenericArguments()[0]);
        // Ordering by name makes the comparison independent of the order in which the types were
        // scanned.
        Assert.Equal(new[] { typeof(MailOptions), typeof(MissingOptions) }, bound.OrderBy(type => type.Name));
        Assert.Equal("smtp.local", provider.GetRequiredService<IOptions<MailOptions>>().Value.Host);
        Assert.Equal("localhost", provider.GetRequiredService<IOptions<MissingOptions>>().Value.Host);
    }

    [Fact]
    public void Configuration_object_gives_the_value_after_a_reload()
    {
        _builder.AddConfiguration(_configuration);
        var mail = _builder.Build().GetRequiredService<IConfigurationObject<MailOptions>>();
        Assert.Equal("smtp.local", mail.Value.Host);

        _configuration["Mail:Host"] = "smtp.other";
        // The host is changed in memory first. Reload then signals the change, which is what the
        // next read of Value is expected to pick up.
        _configuration.Reload();
        Assert.Equal("smtp.other", mail.Value.Host);
    }
}
