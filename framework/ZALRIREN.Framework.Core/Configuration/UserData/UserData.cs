/*
 * Data stored per user.
 */
using System;

namespace ZALRIREN.Framework.Configuration.UserData
{
    /// <summary>
    /// 用户数据
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// Starts as an empty array, so a new instance never has a null list.
        /// </summary>
        public string[] StaredMenus { get; set; } = Array.Empty<string>();
    }
}
