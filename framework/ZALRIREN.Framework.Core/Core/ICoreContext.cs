/*
 * Exposes the shared backend connector.
 */
namespace ZALRIREN.Framework.Core
{
    /// <summary>
    /// 核心上下文
    /// </summary>
    public interface ICoreContext
    {
        SystemConnector SystemConnector { get; }
    }
}
