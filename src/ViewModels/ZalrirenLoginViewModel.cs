/*
 * Completes the login flow against a data-center service. The constructor pre-fills the saved user
 * name and starts background collection of CPU, disk, OS and IP details into IContext. PreLoading
 * checks for updates. Login waits for that hardware data, sends the encrypted credentials, checks
 * two levels of error codes, stores the result in AppContext and starts a heartbeat once per view
 * model. Loading then fetches and reshapes the user's menus, runs the data center's initialization
 * steps in a fixed order, and saves the user name. The resulting Menus list is what the caller
 * displays.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.BaseControls.Media;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using ZALRIREN.Framework.Configuration.UserData;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.DataCenter.Main;
using ZALRIREN.Framework.Launcher.Implementations;
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Launcher.Services;
using ZALRIREN.Framework.Launcher.Views;
using ZALRIREN.Framework.Models;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using Alnonex.Framework.Utility.IOC;
using Alnonex.Framework.Utility.Shell;
using Alnonex.Framework.Utility.Wpf;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ZALRIREN.Framework.Core;
using AppContext = ZALRIREN.Framework.Launcher.Implementations.AppContext;

namespace ZALRIREN.Framework.Launcher.ViewModels
{
    public class ZalrirenLoginViewModel : LoginViewModel
    {
        private ILoggerContext _logger;

        /// <summary>
        /// Assigned inside a background task, so it can still be null when Login reads it; in that
        /// case Login skips the wait.
        /// </summary>
        private Task _hardInfoTask;

        /// <summary>
        /// Ensures the heartbeat is started at most once across repeated logins with this view
        /// model.
        /// </summary>
        private bool _isHeartStarted;
        private readonly bool _testIsLoginSiteChanged;



        private IServiceContainer _container;

        public List<ZalrirenMenuItem> Menus { get; private set;}

        public ZalrirenLoginViewModel(Window window, IServiceContainer container) : base(window, container)
        {
            _container = container;
            _logger = container.Resolve<ILoggerContext>();

            // Null-conditional calls mean that a missing provider or config simply leaves the user
            // name empty.
            var userName = container.Resolve<IUserConfigProvider>()?.Get()?.UserName;
            if (!string.IsNullOrWhiteSpace(userName))
            {
                UserCode = userName;
                // Queued on the window's dispatcher, so it runs after the constructor has
                // returned.
                window.Dispatcher.InvokeAsync(()=>Win32Helper.SimulateTab(window));
            }
            InitHardwareInfo();
        }

        private void InitHardwareInfo()
        {
            // The four reads run in parallel, and each one writes a single IContext property.
            Task.Run(() =>
            {
                var osHelper = new OSInfoHelper(_logger?.Logger);
                var context = _container.Resolve<IContext>();
                var cpuNoTask = Task.Run(()=> context.CpuSerialNo = osHelper.GetCPUNumber());
                var hardDiskTask = Task.Run(() => context.HardDiskNumber = osHelper.GetSystemDiskNo());
                var systemInfoTask = Task.Run(() => context.WindowsVersion=osHelper.GetSystemInfo()?.ToString());
                var ipTask = Task.Run(() =>
                {
                    osHelper.ShowNetworkInterfaceMessage(out var networkInterfaces);
                    // Takes the first interface's value and keeps the part before the first comma;
                    // for example, "a,b" gives "a".
                    context.IPAddress = networkInterfaces?.Values?.FirstOrDefault()?.Split(',')?.FirstOrDefault();
                });
                // Completes once all four reads have finished; a failure in any one of them faults
                // the combined task.
                _hardInfoTask = Task.WhenAll(cpuNoTask, hardDiskTask, systemInfoTask, ipTask);
            });
        }

        protected override bool Login(string operatorCode, string password)
        {
            CheckUpdate(true);
            // Waits unless the task already ran to completion; if the task is faulted, WaitAll
            // throws an AggregateException, which LoginAsync catches and reports.
            if (_hardInfoTask!=null && (!_hardInfoTask.IsCompleted || _hardInfoTask.Status  != TaskStatus.RanToCompletion))
            {
                ProgressText = "正在读取硬件信息...";
                Task.WaitAll(_hardInfoTask);
                ProgressText = "正在登录...";
            }
            var dataCenter = Container.Resolve<IDataCenterContext>();
            // Only the SM4-ECB ciphertext from Sm4Crypto goes into the request, never the plain
            // password.
            var loginInfo = new UserLogin
            {
                user_code = operatorCode,
                password = Sm4Crypto.EncryptECB(password),
                is_change_login = true
            };
            var loginResponse = dataCenter.CommonService.Login(loginInfo);
            // There are two error levels: an integer error_no on the response and a string
            // error_no on its result. A null result passes the second check.
            if (loginResponse.error_no != 0)
            {
                ZalrirenMessageBox.Show($"{loginResponse.error_info}!", "登录失败", Buttons.OK, Images.Error);
                _logger?.DefaultLogger.Error($"[登录失败] error_no:{loginResponse.error_no},error_info:{loginResponse.error_info}");
                return false;
            }
            if (loginResponse.result!=null && loginResponse.result.error_no != "0")
            {
                ZalrirenMessageBox.Show($"{loginResponse.result.error_info}!", "登录失败", Buttons.OK, Images.Error);
                _logger?.DefaultLogger.Error($"[登录失败] error_no:{loginResponse.result.error_no},error_info:{loginResponse.result.error_info}");
                return false;
            }
            // The context must be the concrete AppContext, because UserLoginInfo is set on that
            // type.
            if (!(Container.Resolve<IContext>() is AppContext context))
            {
                throw new Exception($"Can not resolve AppContext from Ioc container");
            }
            context.UserLoginInfo = loginResponse.result;
            var coreContext = Container.Resolve<ICoreContext>() as CoreContext;
            if (coreContext == null)
            {
                throw new Exception("Can not resolve CoreContext from Ioc container");
            }
            //保持心跳连接
            if (!_isHeartStarted && (loginResponse.error_code=="0"))
            {
                if (loginResponse.result?.error_no == "0")//用户登录已经成功
                {
                    // The 120 is overwritten by TryParse. The interval is session_timeout minus
                    // 120 seconds when that is positive, otherwise session_timeout itself: "600"
                    // gives 480000 ms and "100" gives 100000 ms. If parsing fails, the heartbeat
                    // is not started and the next login tries again.
                    int timeout = 120;
                    if (int.TryParse(loginResponse.result.session_timeout, out timeout))
                    {
                        timeout = timeout - 120 > 0 ? timeout - 120 : timeout;
                        coreContext.SystemConnector.HeartInit(timeout * 1000, HeartSuccessCallBack, HeartFailedCallBack);
                        _isHeartStarted = true;
                    }
                }
            }
            return true;
        }

        protected override bool Loading(string user)
        {
            _logger?.UpdateConfig(user);
           
            // The steps run in order, each announced through ProgressText. Every data-center call
            // is null-conditional, so a missing service skips its step. LoadMainMenus throws on a
            // server error, which aborts loading.
            ProgressText = "[1/12] 正在加载菜单...";
            Menus = LoadMainMenus();
            ProgressText = "[2/12] 正在加载数据缓存...";
            Container.Resolve<IDataCenterContext>()?.InitCacheTables();//加载参数表、缓存表

            ProgressText = "[3/12] 正在初始化字典库...";
            Container.Resolve<IDataCenterContext>()?.InitDictionaryData();//初始化常用字典使用（示例）

            ProgressText = "[4/12] 正在初始化全局变量...";
            Container.Resolve<IDataCenterContext>()?.InitGlobalData();//初始化全局数据生成。如菜单，成交汇总等 （极大的减少了以往的对后台的临时请求）
            ProgressText = "[5/12] 正在加载用户数据...";
            Container.Resolve<IDataCenterContext>()?.InitLocalDataTables();//初始化本地的DataTable  

            ProgressText = "[6/12] 正在初始化消息中心...";
            Container.Resolve<IDataCenterContext>()?.InitTopics();//初始化消息中心

            ProgressText = "[11/12] 正在预加载资源...";
            ProgressText = "[12/12] 加载完成...";
            // The user name is saved only after every loading step has passed, so the next start
            // pre-fills it.
            var userConfig = _container.Resolve<IUserConfigProvider>()?.Get();
            if (userConfig != null)
            {
                userConfig.UserName = this.UserCode;
                _container.Resolve<IUserConfigProvider>()?.Save();
            }

            return true;
        }

        protected override void PreLoading()
        {
            // Runs on a worker thread when the window loads, with whileLogin false, so the check
            // runs whenever auto update is enabled.
            CheckUpdate();
        }

        #region 方法


        /// <summary>
        /// Keeps only entries whose display_flag is "1"; null input gives null.
        /// </summary>
        private static List<MenuItem> FilterChildrenByDisplayFlag(IEnumerable<MenuItem> menu)
        {
            return menu?.Where(m => m.display_flag == "1").ToList();
        }
        /// <summary>
        /// 显示主导航菜单
        /// </summary>
        private List<ZalrirenMenuItem> LoadMainMenus()
        {
            var serverResponse = Container.Resolve<IDataCenterContext>().CommonService.GetUserAuthMenus();
            // Either a non-"0" error_code or a null result aborts menu loading with an exception.
            if (serverResponse.error_code != "0" || serverResponse.result == null)
            {
                throw new Exception($"获取菜单异常：{ serverResponse.error_no}：{serverResponse.error_info}");
            }
            var menus = FilterChildrenByDisplayFlag(serverResponse.result);
            // Filters three levels: top-level menus, their children and their grandchildren.
            foreach (var menu in menus)
            {
                menu.children = FilterChildrenByDisplayFlag(menu.children);
                if (menu.children != null)
                {
                    foreach (var child in menu.children)
                    {
                        child.children = FilterChildrenByDisplayFlag(child.children);
                    }
                }
            }
            // Each second-level item that has no children, or no child with menu_type "2", gets a
            // copy of itself, carrying its own child list, added to its children.
            foreach (var menu in menus)
            {
                if (menu.children != null)
                {
                    var addChildList = menu.children.Where(child => child.children == null || child.children.Count == 0 || child.children.All(subChild => subChild.menu_type != "2"));
                    foreach (var item in addChildList)
                    {
                        var newItem = new MenuItem();
                        newItem.CopyFrom(item);//复制item
                        newItem.children = item.children?.ToList();
                        if (item.children == null)
                            item.children = new List<MenuItem>() { newItem };
                        else
                            item.children.Add(newItem);
                    }
                }
            }
            // The top-level list passed here is unfiltered, but the items it shares with menus
            // already have filtered and extended children.
            Container.Resolve<IDataCenterContext>()?.GlobalData?.InitMenus(serverResponse.result);
            //增加收藏判断
            var userDataProvider = Container.Resolve<IUserDataProvider>();
            var context = Container.Resolve<IContext>();
            var userData = userDataProvider.GetUserData(context.UserCode);

            // Only third-level items are checked against the user's starred menu ids.
            return menus.Select(menu =>
            {
                var zalrirenMenu = new ZalrirenMenuItem(menu);
                if (zalrirenMenu.Children != null)
                {
                    foreach (var child in zalrirenMenu.Children)
                    {
                        if (child.Children != null)
                        {
                            foreach (var item in child.Children)
                            {
                                if (userData.StaredMenus.Contains(item.MenuId))
                                {
                                    item.IsStared = true;
                                }
                            }
                        }
                    }

                }
                return zalrirenMenu;
            }).ToList();
        }

        /// <summary>
        /// Appends a fixed plugin entry under the second-level menu named level2MenuName, inside
        /// the first-level menu named level1MenuName; nothing happens if either name is not found.
        /// </summary>
        private void LocalDebugMenuSimulate(List<MenuItem> menuItems, string level1MenuName, string level2MenuName)
        {
            var level1Menu = menuItems.FirstOrDefault(x => x.menu_name == level1MenuName);
            if (level1Menu != null && level1Menu.children !=null)
            {
                var level2Menu = level1Menu.children.FirstOrDefault(x => x.menu_name == level2MenuName);
                if (level2Menu != null )
                {
                    var menu = new MenuItem
                    {
                        menu_id = 99993,
                        menu_code = "070112",
                        menu_name = "组合交易",
                        menu_url = "",
                        menu_plugin_dll = "Plugins\\\\ZALRIREN.Plugins.PortfolioTrade.dll",
                        menu_plugin_name = "ZALRIREN.Plugins.PortfolioTrade.PortfolioTradePlugin",
                        parent_id = 25023,
                    };

                    level2Menu.children.Add(menu);
                    
                }
            }
        }

        #endregion
        /// <summary>
        /// 维持心跳连接，暂时不做登录中断的事件处理
        /// </summary>
        /// <param name="serverResponse"></param>
        private void HeartSuccessCallBack(ServerResponse serverResponse)
        {
        }

        private void HeartFailedCallBack(ServerResponse serverResponse)
        {
        }

        /// <summary>
        /// 检查自动更新
        /// </summary>
        /// <param name="whileLogin"></param>
        private void CheckUpdate( bool whileLogin=false)
        {
            // This text stays in place whenever the check is skipped; the check runs only when
            // auto update is on and either whileLogin is false or _testIsLoginSiteChanged is true.
            ProgressText = "自动更新已关闭";
            var autoUpdateConfig = Container.Resolve<IConfigurationProvider>().GetConfig<AutoUpdateConfig>();
            if (autoUpdateConfig.IsAutoUpdate && ((whileLogin && _testIsLoginSiteChanged) ||!whileLogin))
            {
                ProgressText = "正在检查更新...";
                var result = Container.Resolve<IUpdatingManager>().CheckUpdate(autoUpdateConfig);
                // A missing version or any error info counts as a connection failure; any other
                // update mode leaves the "checking" text in place.
                if (result.Version == null || result.ErrorInfo != null)
                {
                    ProgressText = "自动更新服务连接失败";
                }
                else if(result.Version.UpdateMode == TORREBEX.Tools.FileUpdateMode.NotUpdate)
                {
                    ProgressText = "已为最新版本，无需更新";
                }            
            }
        }
    }
}
