/*
 * Loads and persists the single local user configuration.
 */
namespace ZALRIREN.Framework.Configuration.Management
{
    /// <summary>
    /// 用户配置（上次登录的用户）
    /// </summary>
    public interface IUserConfigProvider
    {
        UserConfig Get();

        void Save();
    }
}
