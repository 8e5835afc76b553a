/*
 * Application startup. After the base WPF startup it creates one service container, maps each
 * framework interface to its implementation, and passes the container with the startup arguments
 * to Launcher.Start. Every mapping is in place before Start runs.
 */
using System.Windows;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using ZALRIREN.Framework.Configuration.UserData;
using ZALRIREN.Framework.Core;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.DataCenter.Main;
using ZALRIREN.Framework.Components;
using ZALRIREN.Framework.Launcher.Implementations;
using ZALRIREN.Framework.Launcher.Services;
using ZALRIREN.Framework.Launcher.Views;
using ZALRIREN.Framework.ThemeManagement;
using ZALRIREN.Framework.Themes;
using ZALRIREN.Framework.WebBrowser;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility;
using Alnonex.Framework.Utility.IOC;
using AppContext = ZALRIREN.Framework.Launcher.Implementations.AppContext;

namespace ZALRIREN.Framework.Launcher
{
    /// <summary>
    /// 程序入口：注册服务后启动 Launcher
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new ServiceContainer();
            // Through the using alias above, AppContext here means the Launcher.Implementations
            // type, not System.AppContext.
            container.Register<IContext, AppContext>();
            container.Register<ILoggerContext, LoggerContext>();
            container.Register<IUpdatingManager, UpdatingManager>();
            container.Register<IEnvironmentCheckingManager, EnvironmentCheckingManager>();
            container.Register<IHomePage, ZalrirenHomePage>();
            container.Register<IConfigurationProvider, ConfigurationProvider>();
            container.Register<IUserConfigProvider, UserConfigProvider>();
            container.Register<IUserDataProvider, UserDataProvider>();
            container.Register<ICoreContext, CoreContext>();
            container.Register<IDataCenterContext, DataCenterContext>();
            // The manager and the theme provider are registered separately. The manager applies no
            // theme until something passes a provider to its RegisterTheme.
            container.Register<IThemeManager, ThemeManager>();
            container.Register<IZalrirenThemeProvider, ZalrirenThemeProvider>();
            container.Register<IWebInteropRegister, WebInteropRegister>();
            // These serve web plugins; WebViewPlugin resolves the interop register from its
            // container when its browser starts.
            container.Register<IWebBrowserPreloaderProvider, WebBrowserPreloaderProvider>();
            container.Register<IComponentsContext, ComponentsContext>();
            container.Register<IPluginManager, PluginManager>();
            new Launcher().Start(e, container);
        }
    }
}
