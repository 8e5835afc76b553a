/*
 * Message ids used on the message context.
 */
namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 消息编号
    /// </summary>
    public static class MessageIds
    {
        /// <summary>
        /// SystemConnector publishes this with the server's error_info when a request returns 401.
        /// </summary>
        public const string ON_SESSION_UNAUTHORIZED = "ON_SESSION_UNAUTHORIZED";
    }
}
