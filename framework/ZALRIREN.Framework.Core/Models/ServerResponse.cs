/*
 * Common envelope for backend replies; SystemConnector's heartbeat treats error_no 0 as success.
 */
namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 后台应答
    /// </summary>
    public class ServerResponse
    {
        public int error_no { get; set; }
        public string error_code { get; set; }
        public string error_info { get; set; }
    }

    /// <summary>
    /// 带结果的后台应答
    /// </summary>
    public class ServerResponse<T> : ServerResponse
    {
        /// <summary>
        /// The payload; DataCenterContext keeps only this part.
        /// </summary>
        public T result { get; set; }
    }
}
