/*
 * Drives the launcher's main window by holding the menu tree, user name, clock and title message
 * for binding, and by turning menu clicks into plugin loads. The constructor wires the commands,
 * registers a menu host object for web pages, starts a background clock thread and subscribes to
 * session-unauthorized messages. Afterwards, InitialMenus fills Menus, registers third-level menus
 * for quick search and gives them the menu agent. InitializePluginManager must run before any menu
 * command loads a plugin. An unauthorized session shows one re-login dialog at a time and closes
 * the window if the dialog is not confirmed.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Components;
using ZALRIREN.Framework.Components.Controls.CustomComponents;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using ZALRIREN.Framework.Configuration.UserData;
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Launcher.Services;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;
using ZALRIREN.Framework.Launcher.Services.QuickSearchService;
using ZALRIREN.Framework.Launcher.Views.Login;
using ZALRIREN.Framework.Models;
using ZALRIREN.Framework.Themes.Resources;
using ZALRIREN.Framework.WebBrowser;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility;
using Alnonex.Framework.Utility.IOC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ZALRIREN.Framework.Launcher.ViewModels
{
    public class ZalrirenMainViewModel : ViewModelBase
    {
        private readonly Window _attachedWindow;
        private readonly IServiceContainer _container;
        /// <summary>
        /// Set only by InitializePluginManager. Menu commands and the tool creator use it to load
        /// plugins.
        /// </summary>
        private IPluginManager _pluginManager;
        /// <summary>
        /// Loaded on first use by GetWebApplicationConfig and reused after that.
        /// </summary>
        private WebApplicationConfig _webApplicationConfig;
        private Thread _timeDisplayThread;
        /// <summary>
        /// Created once by EnsureMenuAgent and shared by the web host object and every third-level
        /// menu item.
        /// </summary>
        private IMenuAgent _menuAgent;

        private string _titleMessage;
        /// <summary>
        /// Lock given to WPF collection synchronization for Menus, so the binding engine can read
        /// the collection while other threads change it under this lock.
        /// </summary>
        private readonly object _mutexMenus = new object();

        private bool _isUserInfoOpen;

        private DateTime _dateTime;

        public string TitleMessage
        {
            get { return _titleMessage; }
            set
            {
                if (value == _titleMessage)
                {
                    return;
                }

                _titleMessage = value;
                // UpdateMessages sets this from a worker thread, so the notification can be raised
                // off the UI thread.
                OnPropertyChanged("TitleMessage");
            }
        }
        public ZalrirenMainViewModel(Window win, IServiceContainer container)
        {
            _attachedWindow = win ?? throw new ArgumentNullException(nameof(win));
            _container = container ?? throw new ArgumentNullException(nameof(container));

            Menus = new ObservableCollection<ZalrirenMenuItem>();

            // Each view model owns its own search service, and InitialMenus registers menus into
            // it.
            SearchService = new QuickSearchService();

            InitialCommands();
            // This goes through EnsureMenuAgent, so the menu agent exists from construction on.
            InitialWebBrowserService();
            BeginTimeDisplay();

            // Without a context there is no unauthorized-message subscription, and UserName is
            // just the two spaces, since null joined with "  " gives "  ".
            var context = _container.Resolve<IContext>();

            context?.MessageContext.Register<string>(this, MessageIds.ON_SESSION_UNAUTHORIZED, this.OnSessionUnauthorized);
            UserName = context?.UserName + "  " + context?.UserCode;
        }



        [Conditional("DEBUG")]
        private void DebugMode()
        {
        }
        /// <summary>
        /// Debug builds only: on a background thread, cycles the title through the sample messages
        /// every 5 seconds. The last entry is empty, so the title clears once per round. The
        /// Conditional attribute removes calls from release builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void UpdateMessages()
        {
            new Thread(() =>
            {
                var list = new List<string>
                {
                    "[b]市场点评[/b] 经济数据不佳难阻市场回暖之势！锂电重归强势，后市看点在哪？",
                    "[b]小道消息[/b] 这是一条隐蔽极深的小道消息！",
                    "[b]超长消息[/b] When you create a ControlTemplate for a MenuItem, your template might contain an ItemsPresenter within a ScrollViewer. (The ItemsPresenter displays each item in the MenuItem; the ScrollViewer enables scrolling within the control). If the ItemsPresenter is not the direct child of the ScrollViewer, you must give the ItemsPresenter the name, ItemsPresenter.",
                    ""
                };
                int i = 0;
                while (true)
                {
                    Thread.Sleep(5000);
                    this.TitleMessage = list[i];
                    // Wraps back to the start; with four messages the index runs 0, 1, 2, 3, 0.
                    i = (i + 1) % list.Count;
                }
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Debug builds only: gives every menu and all its descendants a random icon. The icons are
        /// the string values of Iconfont's public fields.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DebugModeForMenu(List<ZalrirenMenuItem> menuItems)
        {
            var type = typeof(Iconfont);
            // GetValue receives the Type object as its target, which reflection ignores for static
            // fields. Non-string fields yield null entries.
            var icons = type.GetFields().Select(f => f.GetValue(type) as string).ToList();
            var random = new Random((int)DateTime.Now.Ticks);
            menuItems.ForEach((menu) =>
            {
                SetIcon(icons, menu.Item, random);
            });
        }

        /// <summary>
        /// Recurses through children, drawing a separate random icon for each node.
        /// </summary>
        private static void SetIcon(List<string> icons, MenuItem menu, Random random)
        {
            menu.menu_icon = icons[random.Next(icons.Count)];
            if (menu.children != null && menu.children.Count > 0)
            {
                foreach (var child in menu.children)
                {
                    SetIcon(icons, child, random);
                }
            }
        }

        #region properties

        /// <summary>
        /// 当前系统时间显示
        /// </summary>
        /// <remarks>因需持续更新时间显示，因此持续更新时间值</remarks>
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                if (_dateTime == value)
                {
                    return;
                }

                _dateTime = value;
                // The clock thread sets this every 50 ms, so change notifications are raised on
                // that background thread.
                OnPropertyChanged("DateTime");
            }
        }

        /// <summary>
        /// 用户信息菜单是否打开
        /// </summary>
        public bool IsUserInfoOpen
        {
            get { return _isUserInfoOpen; }
            set
            {
                if (value == _isUserInfoOpen)
                {
                    return;
                }

                _isUserInfoOpen = value;
                OnPropertyChanged("IsUserInfoOpen");
            }
        }

        private ObservableCollection<ZalrirenMenuItem> _menus;

        public ObservableCollection<ZalrirenMenuItem> Menus
        {
            get { return _menus; }
            set
            {
                if (Equals(value, _menus))
                {
                    return;
                }

                _menus = value;
                OnPropertyChanged("Menus");
            }
        }

        private string _userName;

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value == _userName)
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// 初始化插件管理器，并传入插件宿主对象
        /// </summary>
        /// <param name="host">插件宿主</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void InitializePluginManager(IPluginHost host)
        {
            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }

            // The manager is resolved and initialized with the container and host. Calling this
            // again resolves and initializes again.
            _pluginManager = _container.Resolve<IPluginManager>();
            _pluginManager.Initialize(_container, host);
        }

        /// <summary>
        /// 菜单区域初始化
        /// </summary>
        /// <param name="menuList"></param>
        public void InitialMenus(List<ZalrirenMenuItem> menuList)
        {
            // Icons are resolved before the items reach Menus.
            ApplyDefaultIcon(menuList);

            // Synchronization is enabled before items are added. A second call appends to the
            // existing items and registers the search sources again.
            BindingOperations.EnableCollectionSynchronization(this.Menus, _mutexMenus);

            foreach (var menu in menuList)
            {
                Menus.Add(menu);
            }

            // The agent must exist before the loop below hands it to third-level items.
            EnsureMenuAgent();

            // 注册支持搜索菜单
            foreach (var parentMenu in menuList)
            {
                // Only third-level menus, the children of children, become search sources and get
                // the agent. Top and second levels get neither, and null children at either level
                // are skipped.
                var children = parentMenu?.Children;
                if (children == null)
                {
                    continue;
                }

                foreach (var childMenu in children)
                {
                    if (childMenu?.Children == null)
                    {
                        continue;
                    }

                    // OfType drops any grandchild that is not IQuickSearchable. The loop below
                    // still gives the agent to each ZalrirenMenuItem among them.
                    SearchService.RegisterSource(childMenu.Children.OfType<IQuickSearchable>());

                    foreach (var grandChildMenu in childMenu.Children)
                    {
                        (grandChildMenu as ZalrirenMenuItem)?.SetExecuteAgent(_menuAgent);
                    }
                }
            }
        }

        /// <summary>
        /// Turns icon names into Iconfont field values for top-level and second-level menus only;
        /// deeper levels are untouched. Spaces and hyphens become underscores, so "order-list"
        /// looks up the public field order_list, and the lookup is case-sensitive. A name with no
        /// matching field keeps its text. An empty name gets the default top-level or sub-menu
        /// icon.
        /// </summary>
        private static void ApplyDefaultIcon(List<ZalrirenMenuItem> menuList)
        {
            var iconfontType = typeof(Iconfont);
            var topMenuIcon = Iconfont.caidan_dingdanguanli;
            var subMenuIcon = Iconfont.caidanshouqi;
            foreach (var zalrirenMenuItem in menuList)
            {
                if (!string.IsNullOrEmpty(zalrirenMenuItem.MenuIcon))
                {
                    // For top-level items the name is read from MenuIcon, but the result is
                    // written to Item.menu_icon.
                    var name = zalrirenMenuItem.MenuIcon.Replace(' ', '_').Replace('-', '_');
                    var iconField = iconfontType.GetField(name);
                    if (iconField != null)
                    {
                        zalrirenMenuItem.Item.menu_icon = iconField.GetValue(iconfontType).ToString();
                    }
                }

                if (string.IsNullOrEmpty(zalrirenMenuItem.MenuIcon))
                {
                    zalrirenMenuItem.Item.menu_icon = topMenuIcon;
                }

                if (zalrirenMenuItem.Item.children != null)
                {
                    foreach (var menuItem in zalrirenMenuItem.Item.children)
                    {
                        if (!string.IsNullOrEmpty(menuItem.menu_icon))
                        {
                            var name = menuItem.menu_icon.Replace(' ', '_').Replace('-', '_');
                            var iconField = iconfontType.GetField(name);
                            if (iconField != null)
                            {
                                menuItem.menu_icon = iconField.GetValue(iconfontType).ToString();
                            }
                        }

                        if (string.IsNullOrEmpty(menuItem.menu_icon))
                        {
                            menuItem.menu_icon = subMenuIcon;
                        }
                    }
                }
            }
        }

        #endregion methods

        #region Time Display

        private void BeginTimeDisplay()
        {
            // The thread is a background thread, so the endless clock loop does not keep the
            // process alive once the foreground threads end.
            _timeDisplayThread = new Thread(DisplayTime) { IsBackground = true };
            _timeDisplayThread.Start();
        }

        private void DisplayTime()
        {
            while (true)
            {
                DateTime = DateTime.Now;
                Thread.Sleep(50);
            }
        }

        #endregion Time Display

        #region commands

        /// <summary>
        /// Gets or sets the command what is executed when clicked menu.
        /// </summary>
        public ICommand MenuCommand { get; set; }

        /// <summary>
        /// Gets or sets the command what is executed when clicked search button.
        /// </summary>
        public ICommand SearchCommand { get; set; }

        /// <summary>
        /// Gets or sets the command what is executed when clicked star.
        /// </summary>
        public ICommand StarCommand { get; set; }

        /// <summary>
        /// Gets or sets the command what is executed when clicked avatar.
        /// </summary>
        public ICommand UserInfoCommand { get; set; }

        private void InitialCommands()
        {
            MenuCommand = new RelayCommand<object>(ExecuteMenuCommand);
            SearchCommand = new RelayCommand<IQuickSearchable>(ExecuteSearchCommand);
            StarCommand = new RelayCommand<object>(ExecuteStarCommand);
            UserInfoCommand = new RelayCommand<bool>(ExecuteUserInfoCommand);
        }
        /// <summary>
        /// async void: every failure, an invalid parameter or an unknown menu code included, is
        /// caught here and shown in a message box.
        /// </summary>
        internal async void ExecuteMenuCommand(object param)
        {
            // 支持不同参数类型
            // 1. ZalrirenMenuItem
            // 2. MenuItem
            MenuItem menu;
            try
            {
                switch (param)
                {
                    case ZalrirenMenuItem zalriren:
                    {
                        menu = zalriren.Item;
                        if (menu is null)
                        {
                            throw new InvalidOperationException("Item of ZalrirenMenuItem can not be null to open menu");
                        }
                        break;
                    }
                    case MenuItem menuItem:
                        menu = menuItem;
                        break;
                    // A string is taken as a menu code. It is matched only against third-level
                    // menus, exactly and case-sensitively.
                    case string menuCode:
                        menu = GetMenuByCode(menuCode);
                        if (menu is null)
                        {
                            throw new InvalidOperationException($"Can not find the menu witch code is {menuCode}");
                        }

                        break;
                    default:
                    {
                        var invalidType = param?.GetType().ToString() ?? "null";
                        throw new InvalidOperationException($"Param is not valid type to execute menu command. The type is {invalidType}");
                    }
                }

                // A trailing slash is added to the base URL, so "base" plus menu_url "sub/#/x"
                // gives "base/sub/#/x". A base that already ends in '/' is left as is.
                var url = GetWebApplicationConfig().WebApplicationBaseUrl;
                if (!url.EndsWith("/"))
                {
                    url = url + "/";
                }

                // Empty or whitespace plugin assembly and class fall back to the built-in web view
                // plugin. Every menu opens as a closable, floatable plugin that allows multiple
                // instances.
                var item = new PluginItem
                {
                    BizId = menu.menu_code,
                    Name = menu.menu_name,
                    Title = menu.menu_name,
                    WebUrl = url + menu.menu_url,
                    AssemblyName = string.IsNullOrWhiteSpace(menu.menu_plugin_dll) ? @"Frame\ZALRIREN.Framework.WebBrowser.dll" : menu.menu_plugin_dll,
                    ClassName = string.IsNullOrWhiteSpace(menu.menu_plugin_name) ? @"ZALRIREN.Framework.WebBrowser.WebViewPlugin" : menu.menu_plugin_name,
                    CanFloat = true,
                    CanClose = true,
                    AllowMultiple = true,
                    MenuItem = menu
                };
                await _pluginManager.LoadPluginAsync(item);
            }
            catch (Exception exception)
            {
                ZalrirenMessageBox.Show(exception.Message, "无法打开菜单", Buttons.OK, Images.Error);
            }
        }

        /// <summary>
        /// Returns the first match in menu order, so with duplicate codes the earliest third-level
        /// menu opens. Returns null when nothing matches.
        /// </summary>
        private MenuItem GetMenuByCode(string menuCode)
        {
            var menus = GetAllMenus();
            return menus.FirstOrDefault(m => string.Equals(m.menu_code, menuCode));
        }

        private void ExecuteSearchCommand(IQuickSearchable item)
        {
            item?.Execute();
        }

        /// <summary>
        /// Rebuilds the starred list from scratch from the third-level menus marked IsStared,
        /// stores a null MenuId as an empty string, and saves the list under the current user code.
        /// Starred flags at other levels are not stored.
        /// </summary>
        private void ExecuteStarCommand(object param)
        {
            var provider = _container.Resolve<IUserDataProvider>();
            var context = _container.Resolve<IContext>();
            var data = provider.GetUserData(context.UserCode);

            data.StaredMenus = Menus.Where(m => m.Children != null)
                .SelectMany(m => m.Children)
                .Where(m => m.Children != null)
                .SelectMany(m => m.Children)
                .Where(m => m.IsStared)
                .Select(m => m.MenuId ?? "")
                .ToArray();
            provider.SaveUserData(context.UserCode, data);
        }

        private void ExecuteUserInfoCommand(bool isOpen)
        {
            // Stores the negation of the passed state, so passing the current IsUserInfoOpen value
            // as the parameter toggles it.
            IsUserInfoOpen = !isOpen;
        }
        private void OnReLoginWindowClosed(object s, EventArgs e)
        {
            // Clearing the field lets the next unauthorized message open a new dialog.
            this._reLogin = null;
        }

        private void InitialWebBrowserService()
        {
            // Web pages get the same menu agent that the menu items use.
            _container.Resolve<IWebInteropRegister>().Register(new MenuServiceHostObject(EnsureMenuAgent()));
        }

        /// <summary>
        /// Flattens third-level menus; top or second level entries with null children are skipped.
        /// </summary>
        public List<MenuItem> GetAllMenus()
        {
            var list = new List<MenuItem>();
            // Reads the raw Item.children lists. Before InitialMenus has run, Menus is empty and
            // the result is an empty list.
            foreach (var menu in Menus.Where(m => m.Item.children != null))
            {
                foreach (var menuItem in menu.Item.children.Where(m => m.children != null))
                {
                    list.AddRange(menuItem.children);
                }
            }
            return list;
        }
        #endregion commands

        public IQuickSearchService SearchService { get; set; }

        #region CUSTOM

        /// <summary>
        /// Each read of this property builds a new command. Each run opens a new tool-creator
        /// plugin with a fresh Guid as its BizId, so every run gets a distinct id.
        /// </summary>
        public ICommand NewComponentLayout => new RelayCommand(
            async void () => await _pluginManager.LoadPluginAsync(new PluginItem
            {
                AllowMultiple = true,
                AssemblyName = @"Plugins\ZALRIREN.Plugins.CustomToolCreater.dll",
                ClassName = "ZALRIREN.Plugins.CustomToolCreater.CreaterPlugin",
                Name = "NewComponentLayout",
                CanClose = true,
                CanFloat = true,
                BizId = Guid.NewGuid().ToString(),
                MenuItem = new MenuItem { menu_code = "-1" },
                Title = "新建工具"
            }));

        public ICommand OpenToolBox => new RelayCommand(() => CustomComponentContext.Instance.OpenTooBox());

        #endregion CUSTOM


        private WebApplicationConfig GetWebApplicationConfig()
        {
            // Resolved on the first call only; later calls return the cached instance.
            if (_webApplicationConfig == null)
            {
                _webApplicationConfig = _container.Resolve<IConfigurationProvider>().GetConfig<WebApplicationConfig>();
            }
            return _webApplicationConfig;
        }

        internal IMenuAgent EnsureMenuAgent()
        {
            // Not locked. The constructor calls this first through InitialWebBrowserService, so
            // later calls return that same instance.
            if (_menuAgent == null)
            {
                _menuAgent = new ZalrirenMenuItemExecuteAgent(this);
            }
            return _menuAgent;
        }

        private void OnSessionUnauthorized(string msg)
        {
            // Logs the message, then queues the dialog on the UI thread without waiting for it.
            // With no current application or dispatcher, nothing is shown.
            _container.Resolve<ILoggerContext>()?.Logger.Error($"[{nameof(OnSessionUnauthorized)}]:{msg}");

            _ = Application.Current?.Dispatcher?.InvokeAsync(() =>
              {
                  this.ShowReLoginWindow();
              });
        }

        private ReLoginWindow _reLogin;

        private void ShowReLoginWindow()
        {
            // Only one re-login dialog is shown at a time. Messages that arrive while it is open
            // are ignored.
            if (this._reLogin != null)
            {
                return;
            }

            this._reLogin = new ReLoginWindow(this._container)
            {
                Owner = _attachedWindow
            };
            _reLogin.Closed += OnReLoginWindowClosed;

            // Any result other than true, such as cancelling or closing the dialog, closes the
            // attached main window and skips the cookie refresh.
            if (!_reLogin.ShowDialog().GetValueOrDefault())
            {
                _attachedWindow.Close();
                return;
            }

            // 刷新已打开 WebPlugin 的 cookie
            _pluginManager?.GetPlugins()?.ForEach((x) => { if (x is WebViewPlugin it) { it.RefreshCookie(); } });
        }
    }
}
