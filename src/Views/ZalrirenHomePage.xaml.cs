/*
 * Home page workspace with its own docking manager. The constructor wires the child order,
 * position and shortcut components to the services it is given and then attaches a view model. The
 * first Loaded event registers a theme self-host, so the page's docking layout follows later theme
 * changes. CanFloat and CanClose are never set and stay false, and Title supplies the tab caption
 * when a host places the page in a docked document.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Components;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.FCClientInfrastructure;
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Launcher.ViewModels;
using ZALRIREN.Framework.ThemeManagement;
using Alnonex.AvalonDock;
using Alnonex.AvalonDock.Layout;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;

namespace ZALRIREN.Framework.Launcher.Views
{
    public partial class ZalrirenHomePage : FCLayoutPluginBase, IHomePage
    {
        private readonly IThemeManager _themeManager;
        private readonly IContext _context;

        public bool CanFloat { get; }
        public bool CanClose { get; }
        public IMenuAgent? MenuAgent { get; set; }
        public string Title { get; } = "工作台";

        public ZalrirenHomePage(IContext context, IThemeManager themeManager, ILoggerContext loggerContext,
            IDataCenterContext dataCenterContext, IPluginManager pluginManager)
        {
            _context = context;
            _themeManager = themeManager;
            InitializeComponent();
            Init("FcHonePage", _context.UserCode, dockingManager);
            CompBondOrderListWithSeachBar.InitDataContext(loggerContext);
            CompBondPositionWithSearchBar.InitDataContext(loggerContext);
            CompShortCutMenu.InitDataContext(dataCenterContext, loggerContext, pluginManager);
            // DataContext is set last, after the child components have their services. The view
            // model receives this page so that its commands can reach MenuAgent.
            DataContext = new ZalrirenHomePageViewModel(this, dataCenterContext, loggerContext);
        }

        private void FCLayoutPluginBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the page is re-hosted; the self-host
            // stays registered, so it is registered on the first load only.
            Loaded -= FCLayoutPluginBase_Loaded;
            _themeManager.RegisterSelfHostTheme(new AvalonThemeSelfHost(dockingManager));
        }

        private void FCLayoutPluginBase_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
