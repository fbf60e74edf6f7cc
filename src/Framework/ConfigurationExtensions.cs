using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Binds the section named key to T, or returns null when the configuration has no such
        /// section.
        /// </summary>
        public static T GetSetting<T>(this IConfiguration configuration, string key) where T : class
        {
            var section = configuration.GetSection(key);
            return section.Exists() ? section.Get<T>() : null;
        }
    }
}
