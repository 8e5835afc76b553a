/*
 * The main window hosts a preloaded web browser, a toast host, a Ctrl+F shortcut to the search box
 * and theme registration, which it forwards to AvalonDockPluginHost. AvalonDockPluginHost
 * implements IPluginHost by wrapping each plugin's view in a LayoutDocument inside DocPane and
 * storing that document in plugin.Parent. Every later host call casts Parent back to
 * LayoutContent, so LoadPlugin must run first for a plugin. Calls that change the layout are
 * marshalled onto the UI thread with a synchronous Dispatcher.Invoke, so callers on other threads
 * wait until the change is done.
 */
using DevExpress.Xpf.Core;
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Components.Controls.CustomComponents;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Launcher.Implementations;
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Models;
using ZALRIREN.Framework.Themes;
using ZALRIREN.Framework.WebBrowser;
using Alnonex.AvalonDock;
using Alnonex.AvalonDock.Layout;
using Alnonex.AvalonDock.Themes;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility.IOC;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZALRIREN.Framework.Launcher.Views
{
    public partial class ZalrirenMainWindow : ZalrirenWindow
    {
        private readonly IServiceContainer _container;
        private IWebBrowser _webBrowser;
        public ZalrirenMainWindow(IServiceContainer container)
        {
            _container = container;
            InitializeComponent();

            // Queued at Background priority, so fetching and attaching the browser runs after the
            // constructor and after higher-priority dispatcher work such as layout and rendering.
            Dispatcher.BeginInvoke(new Action(PrepareWebBrowser), DispatcherPriority.Background);
            Loaded += ZalrirenMainWindow_Loaded;
        }

        private void ZalrirenMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred again after Loaded, so the toast host is created only once the main window
            // has loaded.
            Dispatcher.BeginInvoke(new Action(PrepareToastHost), DispatcherPriority.Background);
        }

        private void PrepareToastHost()
        {
            var toastHost = new ToastFollowWindow(this);
            ZalrirenToast.SetToastHost(this, toastHost);
            toastHost.Show();
        }

        /// <summary>
        /// 从container获取预加载的浏览器并加入Root
        /// </summary>
        private void PrepareWebBrowser()
        {
            IWebBrowserPreloaderProvider webBrowserProvider = _container.Resolve<IWebBrowserPreloaderProvider>();
            _webBrowser = webBrowserProvider.ProvideWebBrowser();
            // The browser joins the visual tree only when it is a WPF Control; otherwise, or when
            // null, it is kept in _webBrowser but nothing is added to Root.
            if (_webBrowser is Control target)
            {
                _ = Root.Children.Add(target);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The modifier check uses equality, so Ctrl+Shift+F does not match; handling the
            // preview event catches the key before the focused child, and base is still called so
            // routing continues.
            if (e.Key == Key.F && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                SearchBox.FocusInput();
            }
            base.OnPreviewKeyDown(e);
        }

        public void RegisterThemeManagement(ThemeManagement.IThemeManager themeManager)
        {
            AvalonDockHost.RegisterThemeManagement(themeManager);
        }
    }

    public partial class AvalonDockPluginHost : UserControl, IPluginHost
    {
        public AvalonDockPluginHost()
        {
            InitializeComponent();
        }

        public void RegisterThemeManagement(ThemeManagement.IThemeManager themeManager)
        {
            // DockingManager is a named element created by InitializeComponent, so registering
            // before that point fails early with an exception.
            if (DockingManager is null)
            {
                throw new ArgumentNullException(nameof(DockingManager));
            }

            themeManager.RegisterSelfHostTheme(new AvalonThemeSelfHost(DockingManager));
        }

        void IPluginHost.LoadPlugin(Plugin plugin)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => LoadPluginCore(plugin));
                return;
            }
            LoadPluginCore(plugin);
        }

        private void LoadPluginCore(Plugin plugin)
        {
            var layoutDocument = new LayoutDocument()
            {
                Title = plugin.Item.Title,
                ContentId = plugin.Item.AllowMultiple ? Guid.NewGuid().ToString() : plugin.Item.BizId,
                CanClose = plugin.Item.CanClose,
                CanFloat = plugin.Item.CanFloat
            };
            // Parent must be set before any other host method runs, because they all read the
            // document back from it.
            plugin.View = plugin.ProvideView();
            plugin.Parent = layoutDocument;
            layoutDocument.Content = plugin.View;
            DocPane.Children.Add(layoutDocument);
        }

        void IPluginHost.Activate(Plugin plugin)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => DockingManager.ActiveContent = layoutDocument);
                return;
            }
            DockingManager.ActiveContent = layoutDocument;
        }

        void IPluginHost.Deactivate(Plugin plugin)
        {
            if (!Dispatcher.CheckAccess())
            {
                // The active content is cleared whichever plugin is passed in.
                Dispatcher.Invoke(() => DockingManager.ActiveContent = null);
                return;
            }
            DockingManager.ActiveContent = null;
        }

        void IPluginHost.Close(Plugin plugin)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => layoutDocument.Close());
                return;
            }
            layoutDocument.Close();
        }

        void IPluginHost.Dock(Plugin plugin)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => layoutDocument.Dock());
                return;
            }
            layoutDocument.Dock();
        }

        void IPluginHost.Float(Plugin plugin)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => layoutDocument.Float());
                return;
            }
            layoutDocument.Float();
        }

        void IPluginHost.RegisterFloatingCallback(Plugin plugin, EventHandler<CancelEventArgs> handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            // The handler receives a new CancelEventArgs on each FloatingPropertiesUpdated event,
            // not the document's own event arguments.
            layoutDocument.FloatingPropertiesUpdated += (sender, args) => handler(sender, new CancelEventArgs());
        }

        void IPluginHost.RegisterFloatedCallback(Plugin plugin, EventHandler handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            layoutDocument.FloatingPropertiesUpdated += (sender, args) => handler(sender, new CancelEventArgs());
        }

        void IPluginHost.RegisterClosingCallback(Plugin plugin, EventHandler<CancelEventArgs> handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            // Subscribed directly, so the handler gets the document's own Closing arguments.
            layoutDocument.Closing += handler;
        }

        void IPluginHost.RegisterClosedCallback(Plugin plugin, EventHandler handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            layoutDocument.Closed += handler;
        }

        void IPluginHost.RegisterActivatedCallback(Plugin plugin, EventHandler handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            // One subscription covers both directions: becoming active calls OnActivated and
            // resets the component container for the document's view, while losing activity calls
            // OnDeactivated.
            layoutDocument.IsActiveChanged += (sender, args) =>
            {
                LayoutContent layoutContent = (LayoutContent)sender;
                if (layoutContent.IsActive)
                {
                    plugin.OnActivated(sender, args);
                    CustomComponentContext.Instance.ResetComponentContainerAsync((Visual)layoutContent.Content);
                }
                else
                {
                    plugin.OnDeactivated(sender, args);
                }
            };
        }

        /// <summary>
        /// Deactivation is already reported through the IsActiveChanged subscription in
        /// RegisterActivatedCallback.
        /// </summary>
        void IPluginHost.RegisterDeactivatedCallback(Plugin plugin, EventHandler handler)
        {
        }

        void IPluginHost.RegisterSelectedCallback(Plugin plugin, EventHandler handler)
        {
            var layoutDocument = (LayoutContent)plugin.Parent;
            // Both selection and unselection are dispatched from this single IsSelectedChanged
            // subscription.
            layoutDocument.IsSelectedChanged += (sender, args) =>
            {
                var layoutContent = (LayoutContent)sender;
                if (layoutContent.IsSelected)
                {
                    plugin.OnSelected(sender, args);
                }
                else
                {
                    plugin.OnUnselected(sender, args);
                }
            };
        }

        /// <summary>
        /// Unselection is already reported through the subscription in RegisterSelectedCallback.
        /// </summary>
        void IPluginHost.RegisterUnselectedCallback(Plugin plugin, EventHandler handler)
        {
        }
    }
}
