/*
 * Holds the backend base address read by CoreContext.
 */
namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 后台服务配置
    /// </summary>
    public class ServerConfig
    {
        public string ServerUrl { get; set; }
    }
}
