/*
 * Per-user persistence of data such as starred menus.
 */
namespace ZALRIREN.Framework.Configuration.UserData
{
    /// <summary>
    /// 用户数据（收藏菜单）
    /// </summary>
    public interface IUserDataProvider
    {
        UserData GetUserData(string userCode);

        void SaveUserData(string userCode, UserData data);
    }
}
