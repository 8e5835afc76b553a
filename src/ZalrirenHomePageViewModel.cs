/*
 * Supplies the home page's commands. One opens a modal create-order dialog whose content receives
 * the data center and logger services; the other forwards a menu code to the page's menu agent.
 * Both commands are created on first access and reused after that.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Components;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.Launcher.Views;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZALRIREN.Framework.Launcher
{
    /// <summary>
    /// ZalrirenHomePage ViewModel
    /// </summary>
    public class ZalrirenHomePageViewModel
    {
        private readonly ZalrirenHomePage _view;
        private readonly IDataCenterContext _dataCenterContext;
        private readonly ILoggerContext _loggerContext;

        public ZalrirenHomePageViewModel(ZalrirenHomePage zalrirenHomePage,
            IDataCenterContext dataCenterContext, ILoggerContext loggerContext)
        {
            _dataCenterContext = dataCenterContext;
            _loggerContext = loggerContext;
            _view = zalrirenHomePage;
        }

        #region Commands
        private ICommand _creatOrderCommand;

        /// <summary>
        /// The ??= operator builds the RelayCommand on the first read and returns that same
        /// instance afterwards.
        /// </summary>
        public ICommand CreatOrderCommand => _creatOrderCommand ??= new RelayCommand(OnCreatOrderCommand);

        private void OnCreatOrderCommand()
        {
            var dialog = new ZalrirenDialog { Title="创建订单",
                Buttons=Buttons.OKCancel,
                MaxWidth = 800, MaxHeight = 800,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                ShowMask = true };
            var creatOrder = new CompCreateOrderForHomePage();
            creatOrder.InitDataContext(_dataCenterContext, _loggerContext);
            dialog.Content = creatOrder;
            // ShowDialog blocks until the dialog closes, and its result is not read here.
            dialog.ShowDialog();
        }

        private ICommand _openMenuCommand;
        public ICommand OpenMenuCommand => _openMenuCommand ??= new RelayCommand<string>(HandleOpenMenu);

        private void HandleOpenMenu(string menuCode)
        {
            // MenuAgent is set by whoever hosts the page, as ShowMainWindowAsync does for the home
            // page. While the view or its MenuAgent is null, the call does nothing.
            _view?.MenuAgent?.ExecuteMenu(menuCode);
        }

        #endregion

    }
}
