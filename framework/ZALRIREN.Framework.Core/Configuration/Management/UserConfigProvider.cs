/*
 * Keeps one UserConfig per provider instance, loaded lazily from UserData/UserConfig.json under
 * the application directory and written back as JSON.
 */
using System;
using System.IO;
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Configuration.Management
{
    /// <summary>
    /// 用户配置存于 UserData/UserConfig.json
    /// </summary>
    public class UserConfigProvider : IUserConfigProvider
    {
        private readonly string _file = Path.Combine(AppContext.BaseDirectory, "UserData", "UserConfig.json");
        private UserConfig _config;

        public UserConfig Get()
        {
            // Cached after the first call, so later changes to the file are not re-read. A missing
            // file gives an empty UserConfig.
            return _config ??= File.Exists(_file) ? JsonUtil.DeserializeByNsj<UserConfig>(File.ReadAllText(_file)) : new UserConfig();
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            // Writes the cached instance, so callers change the object returned by Get and then
            // call Save.
            File.WriteAllText(_file, JsonUtil.SerializeByNsj(Get()));
        }
    }
}
