/*
 * Implements the menu agent by forwarding each call unchanged to the main view model passed in at
 * construction.
 */
using System.Collections.Generic;
using ZALRIREN.Framework.Launcher.ViewModels;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Services.MenuExecutionService
{
    public class ZalrirenMenuItemExecuteAgent : IMenuAgent
    {
        /// <summary>
        /// The view model is stored without a check, so a null argument fails only when a method is
        /// first called.
        /// </summary>
        private readonly ZalrirenMainViewModel _mainViewModel;
        public ZalrirenMenuItemExecuteAgent(ZalrirenMainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        public void ExecuteMenu(MenuItem menu)
        {
            _mainViewModel.ExecuteMenuCommand(menu);
        }

        public void ExecuteMenu(string menuCode)
        {
            _mainViewModel.ExecuteMenuCommand(menuCode);
        }

        public List<MenuItem> GetAllMenus()
        {
            return _mainViewModel.GetAllMenus();
        }
    }
}
