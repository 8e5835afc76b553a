/*
 * Drives a WPF login window. The constructor builds LoginCommand and hooks the window's Loaded
 * event once, so the overridable PreLoading runs on a worker thread before the user logs in.
 * Running the command calls LoginAsync, which lets one attempt run at a time, reads the password
 * from the window, and runs the subclass's Login and then Loading off the UI thread. A successful
 * run signals an AutoResetEvent, and Pending awaits that signal, so a caller can wait for a
 * finished login. IsLoading and ProgressText are bindable state that these steps update as they
 * go.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Models;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using Alnonex.Framework.Utility.IOC;
using Alnonex.Framework.Utility.Wpf;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZALRIREN.Framework.Launcher.ViewModels
{
    /// <summary>
    /// 登录窗口逻辑
    /// </summary>
    public abstract class LoginViewModel : ViewModelBase
    {
        #region 初始化
        /// <summary>
        /// Kept for subclasses to resolve their services; the logger context is resolved from it
        /// once, in the constructor.
        /// </summary>
        protected readonly IServiceContainer Container;
        protected readonly ILoggerContext LoggerContext;
        /// <summary>
        /// Starts unsignaled and is set only after a fully successful login; as an AutoResetEvent
        /// it releases one waiter and then resets.
        /// </summary>
        private readonly AutoResetEvent _loginEvent;
        /// <summary>
        /// One slot, named after the concrete type's full name, so this is a system-wide named
        /// semaphore that any process opening the same name shares.
        /// </summary>
        private readonly Semaphore _loginSemaphore;
        public ICommand LoginCommand { get; private set; }
        private readonly Window _loginWindow;


        private string _userCode;

        public string UserCode
        {
            get => _userCode;
            set
            {
                if (value == _userCode) return;
                _userCode = value;
                OnPropertyChanged();
            }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (value == _isLoading) return;
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        private string _progressText;

        public string ProgressText
        {
            get => _progressText;
            set
            {
                if (value == _progressText) return;
                _progressText = value;
                OnPropertyChanged();
            }
        }

        protected LoginViewModel(Window window, IServiceContainer container)
        {
            _loginWindow = window;
            Container = container;
            LoggerContext = container.Resolve<ILoggerContext>();
            _loginEvent = new AutoResetEvent(false);
            _loginSemaphore = new Semaphore(1,1, GetType().FullName);
            InitializeCommands();
            // The handler removes itself, so preloading runs only on the first Loaded event.
            _loginWindow.Loaded += WindowOnLoaded;
        }

        private void InitializeCommands()
        {
            LoginCommand = new RelayCommand(OnLoginCommand, CanExecuteLoginCommand);
        }

        private void OnLoginCommand()
        {
            // If another attempt holds the semaphore, LoginAsync returns at once and the running
            // attempt's finally clears IsLoading.
            IsLoading = true;
            LoginAsync();
        }

        /// <summary>
        /// Evaluated by the command on each requery; GetPassword searches the window's visual tree
        /// every time.
        /// </summary>
        private bool CanExecuteLoginCommand() =>
            !UserCode.IsNull() &&
            !GetPassword().IsNull();

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            _loginWindow.Loaded -= WindowOnLoaded;
            PreLoadingAsync();
        }

        /// <summary>
        /// async void, so every exception is caught here and shown in a message box; IsLoading is
        /// cleared whatever the outcome.
        /// </summary>
        private async void PreLoadingAsync()
        {
            try
            {
                IsLoading = true;
                await Task.Run(PreLoading);
            }
            catch (Exception exception)
            {
               ZalrirenMessageBox.Show(exception.Message, "程序加载异常", Buttons.OK, Images.Error);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 预加载
        /// </summary>
        protected virtual void PreLoading()
        {
        }

        private async void LoginAsync()
        {
            // A zero timeout makes this a non-blocking probe: a second request while one is
            // running is dropped, not queued.
            if (!_loginSemaphore.WaitOne(0))
            {
                return;
            }
            try
            {
                ProgressText = "正在登录...";
                // Read on the calling thread before Task.Run, because GetPassword walks the
                // window's visual tree.
                var password = GetPassword();
                var loginCompleted = await Task.Run(() =>
                {
                    // Loading runs only after Login returns true, and its result decides whether
                    // the login counts as complete.
                    if (!Login(UserCode, password))
                    {
                        ProgressText = "登录失败";
                        return false;
                    }
                    ProgressText = null;
                    return Loading(UserCode);
                });
                if (loginCompleted)
                {
                    ProgressText = null;
                    // This is the only place that signals _loginEvent and so lets Pending finish.
                    _loginEvent.Set();
                    return;
                }
                ProgressText = "登录失败";
            }
            catch (Exception exception)
            {
                LoggerContext.DefaultLogger.Error(exception);
                ZalrirenMessageBox.Show(exception, "登录失败");
                ProgressText = "登录失败";
            }
            finally
            {
                IsLoading = false;
                // Reached only after a successful WaitOne, because the early return sits outside
                // the try block.
                _loginSemaphore.Release(1);
            }
        }

        /// <summary>
        /// Blocks a pool thread with no timeout until a login succeeds and then always returns
        /// true; if no login ever succeeds, the task never completes.
        /// </summary>
        internal async Task<bool> Pending()
        {
            return await Task.Run(() =>
            {
                _loginEvent.WaitOne(Timeout.Infinite);
                return true;
            });
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        protected abstract bool Login(string user, string password);

        /// <summary>
        /// 加载过程
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        protected abstract bool Loading(string user);

        /// <summary>
        /// 获取密码
        /// </summary>
        /// <returns></returns>
        protected virtual string GetPassword()
        {
            if (_loginWindow == null)
            {
                throw new ArgumentNullException(nameof(_loginWindow));
            }
            // If no password box is found, null is passed to Decode.
            var passwordControl = _loginWindow.FindVisualChildOnFlatSearching<ZalrirenPasswordBox>();
            return ZalrirenPasswordBox.Decode(passwordControl?.GetSecurePassword());
        }
        #endregion
    }
}
