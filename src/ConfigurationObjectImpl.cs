/*
 * Exposes a typed settings object through an options monitor and returns the monitor's current
 * value on every read instead of caching it.
 */
using Microsoft.Extensions.Options;
using Moonlit.DependencyInjection;

namespace Moonlit.Configuration
{
    public class ConfigurationObjectImpl<TConfig> : IConfigurationObject<TConfig>, ITransientDependency
    {
        private readonly IOptionsMonitor<TConfig> _options;

        public ConfigurationObjectImpl(IOptionsMonitor<TConfig> options)
        {
            _options = options;
        }

        /// <summary>
        /// Two reads can return different instances if the configuration reloads between them.
        /// </summary>
        public TConfig Value => _options.CurrentValue;
    }
}
