// Stand-in for the Moonlit framework, which can't be had.
namespace Moonlit.DependencyInjection;

public interface ITransientDependency
{
}
