/*
 * Runs a menu given either its record or its code, and returns a list of menus.
 */
using System.Collections.Generic;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Services.MenuExecutionService
{
    public interface IMenuAgent
    {
        void ExecuteMenu(MenuItem menu);
        void ExecuteMenu(string menuCode);
        List<MenuItem> GetAllMenus();
    }
}
