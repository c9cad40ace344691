/*
 * Gives the bound value of a configuration class; the tests check that a held instance follows
 * reloads.
 */
namespace Moonlit.Configuration;

public interface IConfigurationObject<TConfig>
{
    TConfig Value { get; }
}
