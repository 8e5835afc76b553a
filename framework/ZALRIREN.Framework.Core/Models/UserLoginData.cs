/*
 * Login result. The user_token here is the value a caller would give the context for
 * SystemConnector to send.
 */
namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 登录结果
    /// </summary>
    public class UserLoginData
    {
        public string user_code { get; set; }
        public string operator_no { get; set; }
        public string operator_name { get; set; }
        public string user_token { get; set; }
        public string session_timeout { get; set; }
        /// <summary>
        /// A string here, while ServerResponse.error_no is an int.
        /// </summary>
        public string error_no { get; set; }
        public string error_info { get; set; }
    }
}
