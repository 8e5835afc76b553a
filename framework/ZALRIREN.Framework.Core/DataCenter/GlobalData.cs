/*
 * Holds the menu list for the session once it has been loaded.
 */
using System.Collections.Generic;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.DataCenter
{
    /// <summary>
    /// 全局数据
    /// </summary>
    public class GlobalData
    {
        public List<MenuItem> Menus { get; private set; }

        /// <summary>
        /// Stores the given list reference without copying it.
        /// </summary>
        public void InitMenus(List<MenuItem> menus)
        {
            Menus = menus;
        }
    }
}
