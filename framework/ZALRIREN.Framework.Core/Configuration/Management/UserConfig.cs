/*
 * Holds the user name remembered between sessions.
 */
namespace ZALRIREN.Framework.Configuration.Management
{
    /// <summary>
    /// 用户配置
    /// </summary>
    public class UserConfig
    {
        public string UserName { get; set; }
    }
}
