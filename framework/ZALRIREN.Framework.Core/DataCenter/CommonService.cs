/*
 * Thin calls for login and the user's menu tree, made through the shared connector.
 */
using System.Collections.Generic;
using ZALRIREN.Framework.Core;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.DataCenter
{
    /// <summary>
    /// 公共服务：登录与用户菜单
    /// </summary>
    public class CommonService
    {
        private readonly SystemConnector _connector;

        public CommonService(SystemConnector connector)
        {
            _connector = connector;
        }

        public ServerResponse<UserLoginData> Login(UserLogin userLogin)
        {
            // Posts the UserLogin fields as JSON; the token comes back in
            // UserLoginData.user_token.
            return _connector.Post<UserLoginData>("/api/login", userLogin);
        }

        public ServerResponse<List<MenuItem>> GetUserAuthMenus()
        {
            return _connector.Get<List<MenuItem>>("/api/menus");
        }
    }
}
