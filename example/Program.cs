/*
 * Turns the command-line arguments into configuration and has a builder scan this assembly and the
 * configuration library's assembly for marked settings. It then resolves those settings and prints
 * them. Keys missing from the arguments keep the property defaults, so running with no arguments
 * prints Host=localhost Port=25.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.App;
using Moonlit.Configuration;

var configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
var builder = new MoonlitApplicationBuilder(typeof(MailSettings).Assembly, typeof(IConfigurationObject<>).Assembly);
builder.AddConfiguration(configuration);
var mail = builder.Build().GetRequiredService<IConfigurationObject<MailSettings>>().Value;
Console.WriteLine($"Host={mail.Host} Port={mail.Port}");

[ConfigurationSection("Mail")]
public class MailSettings
{
    public string Host { get; set; } = "localhost";
    public int Port { get; set; } = 25;
}
