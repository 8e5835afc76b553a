/*
 * Body posted to /api/login.
 */
namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 登录请求
    /// </summary>
    public class UserLogin
    {
        public string user_code { get; set; }
        public string password { get; set; }
        public bool is_change_login { get; set; }
    }
}
