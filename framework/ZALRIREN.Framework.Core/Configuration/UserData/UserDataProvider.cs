/*
 * Stores each user's data as a JSON file named after the user code in the UserData folder under
 * the application directory, creating the folder on save.
 */
using System;
using System.IO;
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Configuration.UserData
{
    /// <summary>
    /// 每个用户一个文件：UserData/&lt;userCode&gt;.json
    /// </summary>
    public class UserDataProvider : IUserDataProvider
    {
        public UserData GetUserData(string userCode)
        {
            var file = GetFile(userCode);
            // A missing file or a null deserialization result gives a fresh UserData.
            var data = (File.Exists(file) ? JsonUtil.DeserializeByNsj<UserData>(File.ReadAllText(file)) : null) ?? new UserData();
            // A stored JSON null for StaredMenus is turned into an empty array, so callers can
            // enumerate it without a null check.
            data.StaredMenus ??= Array.Empty<string>();
            return data;
        }

        public void SaveUserData(string userCode, UserData data)
        {
            var file = GetFile(userCode);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonUtil.SerializeByNsj(data));
        }

        private static string GetFile(string userCode)
        {
            // userCode is used directly as the file name; a null code gives the name ".json".
            return Path.Combine(AppContext.BaseDirectory, "UserData", userCode + ".json");
        }
    }
}
