/*
 * Builds the shared SystemConnector from the ServerConfig section.
 */
using Alnonex.Framework.Api;
using ZALRIREN.Framework.Configuration;

namespace ZALRIREN.Framework.Core
{
    /// <summary>
    /// 核心上下文：连接配置中的后台地址
    /// </summary>
    public class CoreContext : ICoreContext
    {
        public CoreContext(IContext context, IConfigurationProvider configuration)
        {
            // A null or malformed ServerUrl makes the Uri constructor inside SystemConnector
            // throw, so construction fails.
            SystemConnector = new SystemConnector(context, configuration.GetConfig<ServerConfig>().ServerUrl);
        }

        public SystemConnector SystemConnector { get; }
    }
}
