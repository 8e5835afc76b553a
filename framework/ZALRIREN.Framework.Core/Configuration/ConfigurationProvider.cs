/*
 * Reads ZALRIREN.settings.json once and maps one top-level section to each requested type.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 从 ZALRIREN.settings.json 读取配置
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        /// <summary>
        /// Read and parsed when the provider is constructed, so a missing or malformed file throws
        /// then, not on the first GetConfig.
        /// </summary>
        private readonly JObject _settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ZALRIREN.settings.json")));

        public T GetConfig<T>() where T : new()
        {
            // The section name is the type's simple name, for example GetConfig<ServerConfig>()
            // reads "ServerConfig". A missing section yields a new T with default values.
            var section = _settings[typeof(T).Name];
            return section == null ? new T() : section.ToObject<T>();
        }
    }
}
