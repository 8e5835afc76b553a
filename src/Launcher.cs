/*
 * Boots the desktop client. Start sets up themes and shared style dictionaries, registers web
 * interop objects built from container services, installs global exception handlers, shows a login
 * window and, once login succeeds, builds and shows the main window with its home page tab. Every
 * service comes from the container passed to Start, which is kept in a field for
 * ShowMainWindowAsync. The logger context is resolved partway through, so a failure before that
 * point is shown and ends the process without being logged. An exception that escapes startup
 * exits the process with code -1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows; 
using System.Windows.Media;
using System.Windows.Threading; 
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using ZALRIREN.Framework.BaseControls; 
using ZALRIREN.Framework.Components; 
using ZALRIREN.Framework.Components.Controls.CustomComponents;
using ZALRIREN.Framework.Configuration; 
using ZALRIREN.Framework.DataCenter; 
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService; 
using ZALRIREN.Framework.Launcher.ViewModels;
using ZALRIREN.Framework.Launcher.Views; 
using ZALRIREN.Framework.ThemeManagement; 
using ZALRIREN.Framework.Themes; 
using ZALRIREN.Framework.WebBrowser; 
using Alnonex.AvalonDock.Layout; 
using Alnonex.Framework.Api; 
using Alnonex.Framework.PluginBase; 
using Alnonex.Framework.Utility; 
using Alnonex.Framework.Utility.IOC; 

namespace ZALRIREN.Framework.Launcher
{
    public class Launcher
    {
        /// <summary>
        /// Assigned at the start of Start and read by ShowMainWindowAsync, so Start must run first.
        /// </summary>
        private IServiceContainer container = null!;
        /// <summary>
        /// Stays null until Start resolves it, and the exception handlers can run before that,
        /// hence the null-conditional calls on it.
        /// </summary>
        private ILoggerContext? loggerContext;

        /// <summary>
        /// Because the method is async void, anything thrown after an await is caught only by the
        /// try block here, never by the caller.
        /// </summary>
        public async void Start(StartupEventArgs e, IServiceContainer container)
        {
            try
            {
                this.container = container;
                var themeManager = this.container.Resolve<IThemeManager>();
                var themeProvider = this.container.Resolve<IZalrirenThemeProvider>();
                themeManager.ChangeTheme(ThemeTypes.Dark);
                themeManager.RegisterTheme(themeProvider);
                SetDevTheme();

                // Each pack URI points into another assembly, which must ship with the launcher
                // for that dictionary to load.
                themeManager.AddResource("Application Fonts Resource",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Themes;component/Resources/Font.xaml", UriKind.RelativeOrAbsolute));
                themeManager.AddResource("Application Share Resource",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Launcher;component/Assets/ShareStyles.xaml", UriKind.RelativeOrAbsolute));
                themeManager.AddResource("Components QuoteStrategyGrid Resource",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Components;component/Themes/Styles/QuoteStrategyGrid.xaml", UriKind.RelativeOrAbsolute));
                themeManager.AddResource("DefaultControlsStyles",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Themes;component/Styles.xaml", UriKind.RelativeOrAbsolute));
                themeManager.AddResource("Application Fonts Resource",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Components;component/Controls/CommonComponents/MultiFileUploader/MultiFileDragger.xaml", UriKind.RelativeOrAbsolute));
                themeManager.AddResource("Components Resource",
                    new Uri("pack://application:,,,/ZALRIREN.Framework.Components;component/Assets/Styles.xaml", UriKind.RelativeOrAbsolute));

                loggerContext = container.Resolve<ILoggerContext>();

                // Five web interop objects are registered before the login window opens, each
                // built from services resolved from the container at this point.
                this.container.Resolve<IWebInteropRegister>().Register(new SupplementOrderWeb(
                    this.container.Resolve<IDataCenterContext>(),
                    this.container.Resolve<ILoggerContext>(),
                    this.container.Resolve<IContext>()));
                this.container.Resolve<IWebInteropRegister>().Register(new MultiFileUploaderWeb(
                    this.container.Resolve<IDataCenterContext>(),
                    this.container.Resolve<ILoggerContext>()));
                this.container.Resolve<IWebInteropRegister>().Register(new IndexLayoutSettingWeb(
                    this.container.Resolve<ILoggerContext>()));
                this.container.Resolve<IWebInteropRegister>().Register(new CompQuoteSendByFakWeb(
                    this.container.Resolve<IDataCenterContext>(),
                    this.container.Resolve<ILoggerContext>(),
                    this.container.Resolve<IContext>()));
                this.container.Resolve<IWebInteropRegister>().Register(new CreateBondTradeWeb(
                    this.container.Resolve<IDataCenterContext>(),
                    this.container.Resolve<ILoggerContext>(),
                    this.container.Resolve<IContext>()));

                // The handlers are installed only after theme and interop setup, so exceptions
                // thrown earlier reach just the catch block of Start.
                SetUnhandledExceptionHandle();
                // In this mode the application ends when the window held in Application.MainWindow
                // closes. WPF assigns the first window created on the UI thread to MainWindow, so
                // the login window holds that role until ShowMainWindowAsync replaces it.
                Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                SetEnvironmentDir();

                // The components context is published to the shared factory before any window is
                // built, so controls created by the login or main window can read it.
                var componentsContext = container.Resolve<IComponentsContext>();
                ComponentsContextFactory.Inst.SetContext(componentsContext);

                var loginWindow = new LoginWindow();
                var loginViewModel = new ZalrirenLoginViewModel(loginWindow, this.container);
                loginWindow.DataContext = loginViewModel;
                loginWindow.Show();

                // Pending completes when the login flow finishes. A false result ends Start here,
                // without opening the main window and without closing the login window.
                if (!await loginViewModel.Pending())
                {
                    return;
                }

                // Menus gathered during login are passed on to fill the main window.
                await ShowMainWindowAsync(loginViewModel.Menus, themeManager);
                // The login window is closed only after the main window has become MainWindow and
                // is shown, so closing it no longer ends the application.
                loginWindow.Dispatcher.Invoke(() => loginWindow.Close());
            }
            catch (Exception ex)
            {
                // The {0} placeholder formats the whole exception, stack trace included, through
                // ToString.
                var message = string.Format("应用启动时发生异常：{0}", ex);
                // If the failure came before the logger context was resolved, nothing is logged
                // and only the message box is shown.
                loggerContext?.DefaultLogger.Error(message);
                ZalrirenMessageBox.Show(ex, "启动时发生异常");
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Registers and applies the dark grid theme, then warms up the grid control on a separate
        /// STA thread.
        /// </summary>
        private static void SetDevTheme()
        {
            var themeName = "2017Dark";
            // The DevExpress theme assembly of the theme applied below must be loadable.
            Theme.RegisterTheme(new Theme(themeName) { AssemblyName = "DevExpress.Xpf.Themes.2017Dark.v21.2" });
            ApplicationThemeHelper.ApplicationThemeName = themeName;

            // Preload the grid control so the first real grid opens quickly
            ThreadHelper.StartTaskOnSTAThread(() =>
            {
                var grid = new GridControl();
                // The window is minimized so it stays out of sight; showing and closing it at once
                // makes the grid load its templates a single time.
                var preloadWindow = new Window { WindowState = WindowState.Minimized, Content = grid };
                preloadWindow.Show();
                preloadWindow.Close();
            }, "DevPreLoad");
        }

        /// <summary>
        /// Builds the main window and its view model, makes the window the application's MainWindow
        /// and adds the home page as the first docked document. Plugin and menu setup then runs on
        /// a thread-pool thread, and the window is shown only after that setup completes.
        /// </summary>
        private async Task ShowMainWindowAsync(List<ZalrirenMenuItem> menus, IThemeManager themeManager)
        {
            var window = new ZalrirenMainWindow(container);
            var viewModel = new ZalrirenMainViewModel(window, container);
            Application.Current.MainWindow = window;

            IHomePage? homePage;
            // If the container has no IHomePage registration, homePage stays null and the built-in
            // HomePage is used.
            container.TryResolve<IHomePage>(out homePage);
            if (homePage == null)
            {
                homePage = new HomePage();
            }

            // The home page gets its menu agent from the main view model, and this is how home
            // page commands open menus.
            homePage.MenuAgent = viewModel.EnsureMenuAgent();

            // CanFloat, CanClose and Title come from the page. ZalrirenHomePage leaves both flags
            // false, so its tab can neither float nor close.
            var layoutContent = new LayoutDocument
            {
                CanFloat = homePage.CanFloat,
                CanClose = homePage.CanClose,
                Title = homePage.Title,
                Content = homePage,
                ContentId = "Home Page"
            };
            // IsActiveChanged fires on activation and on deactivation. The check runs the reset
            // only when the tab becomes active, which points the shared component context back at
            // the home page.
            layoutContent.IsActiveChanged += (s, args) =>
            {
                if (layoutContent.IsActive)
                {
                    // The cast requires the home page to be a Visual; a non-visual IHomePage would
                    // throw InvalidCastException here.
                    CustomComponentContext.Instance.ResetComponentContainerAsync((Visual)homePage);
                }
            };
            window.AvalonDockHost.DocPane.Children.Add(layoutContent);

            // The awaited work runs off the UI thread. Setting DataContext and calling Show wait
            // until the plugins and menus are initialized.
            await Task.Run(() =>
            {
                window.RegisterThemeManagement(themeManager);
                viewModel.InitializePluginManager(window.AvalonDockHost);
                viewModel.InitialMenus(menus);
            });

            window.DataContext = viewModel;
            window.Show();
        }

        private static void SetEnvironmentDir()
        {
            // The application base directory becomes the current directory, so relative paths
            // resolve against the install folder rather than the folder the app was launched from.
            var baseDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            AppDomain.CurrentDomain.SetData("APPBASE", baseDirectory);
            Environment.CurrentDirectory = baseDirectory;
        }

        private void SetUnhandledExceptionHandle()
        {
            // Unsubscribing before subscribing keeps exactly one subscription per handler, even if
            // this method runs again.
            Application.Current.DispatcherUnhandledException -= AppOnDispatcherUnhandledExceptionHandler;
            Application.Current.DispatcherUnhandledException += AppOnDispatcherUnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainUnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledExceptionHandler;
        }

        private void AppOnDispatcherUnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Every dispatcher exception is logged first, including those swallowed below.
            loggerContext?.DefaultLogger?.Error(e.Exception);

            // CLIPBRD_E_CANT_OPEN: the clipboard is held by another process
            if (e.Exception is COMException comException && comException.ErrorCode == -2147221040)
            {
                e.Handled = true;
                return;
            }

            // An InvalidOperationException whose message contains "Visual" is marked handled
            // without any message, after it has been logged.
            if (e.Exception is InvalidOperationException invalidOperation && invalidOperation.Message.Contains("Visual"))
            {
                e.Handled = true;
                return;
            }

            // Any other exception is shown and marked handled. The process then exits with -1 only
            // when no main window exists or the main window is not visible.
            try
            {
                ZalrirenMessageBox.Show(e.Exception, "未处理异常");
                e.Handled = true;
                if (Application.Current.MainWindow == null || !Application.Current.MainWindow.IsVisible)
                {
                    Environment.Exit(-1);
                }
            }
            catch (Exception ex)
            {
                // If showing the message itself fails, the second error is logged, two more
                // messages are shown and the process exits with -1.
                loggerContext.DefaultLogger.Error(ex);
                ZalrirenMessageBox.Show(ex, "未处理异常引发的再次异常");
                ZalrirenMessageBox.Show("应用程序发生不可恢复的异常，将要退出！", "异常", Buttons.OK, Images.Error);
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Runs for exceptions on any thread that no other code caught. ExceptionObject need not be
        /// an Exception, and an object of another type is neither logged nor shown.
        /// </summary>
        private void CurrentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                if (e.ExceptionObject is Exception exception)
                {
                    loggerContext.DefaultLogger.Error(exception);
                    ZalrirenMessageBox.Show(exception, "未处理异常");
                }

                // Exit is forced here only when no main window has been set.
                if (Application.Current.MainWindow == null)
                {
                    Environment.Exit(-1);
                }
            }
            catch (Exception ex)
            {
                loggerContext.DefaultLogger.Error(ex);
                ZalrirenMessageBox.Show(ex, "未处理异常引发的再次异常");
                ZalrirenMessageBox.Show("应用程序发生不可恢复的异常，将要退出！", "异常", Buttons.OK, Images.Error);
                Environment.Exit(-1);
            }
        }
    }
}
