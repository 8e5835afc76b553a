using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZALRIREN.Framework.BaseControls
{
    /// <summary>
    /// 文本框。
    /// </summary>
    public class ZalrirenTextBox : TextBox
    {
    }

    /// <summary>
    /// 按钮。
    /// </summary>
    public class ZalrirenButton : Button
    {
    }

    /// <summary>
    /// 间距面板。
    /// </summary>
    public class ZalrirenSpaceStackPanel : StackPanel
    {
    }

    /// <summary>
    /// 图标字体的字形，字体取资源 IconFont。
    /// </summary>
    public class ZalrirenIconfont : TextBlock
    {
        public ZalrirenIconfont()
        {
            // A resource reference rather than a one-time lookup, so the glyph font changes
            // whenever the "IconFont" resource is replaced, for example on a theme switch.
            SetResourceReference(FontFamilyProperty, "IconFont");
        }
    }

    /// <summary>
    /// 密码框。
    /// </summary>
    public class ZalrirenPasswordBox : UserControl
    {
        /// <summary>
        /// The inner PasswordBox is the whole content of this control; Text, GetSecurePassword and
        /// Focus all go through it.
        /// </summary>
        private readonly PasswordBox _box = new PasswordBox();

        public ZalrirenPasswordBox()
        {
            Content = _box;
        }

        /// <summary>
        /// Returns the password as a plain managed string, read straight from the inner box.
        /// </summary>
        public string Text => _box.Password;

        public SecureString GetSecurePassword() => _box.SecurePassword;

        /// <summary>
        /// `new` hides UIElement.Focus, so focus reaches the inner box only when the call is made
        /// through a ZalrirenPasswordBox reference; a call through a UIElement reference uses the
        /// base method instead.
        /// </summary>
        public new bool Focus() => _box.Focus();

        /// <summary>
        /// Null input returns null. Otherwise the secret is copied into an unmanaged Unicode buffer
        /// and read back as a managed string, and the buffer is zeroed and freed in finally even if
        /// the read throws.
        /// </summary>
        public static string Decode(SecureString secureString)
        {
            if (secureString == null)
            {
                return null;
            }
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }

    /// <summary>
    /// 对话框按钮组合。
    /// </summary>
    public enum Buttons
    {
        OK,
        OKCancel,
        /// <summary>
        /// ZalrirenMessageBox shows Close as a single OK button; ZalrirenDialog shows it as one
        /// close button that sets DialogResult to false.
        /// </summary>
        Close
    }

    /// <summary>
    /// 消息框图标。
    /// </summary>
    public enum Images
    {
        Error,
        Exclamation,
        Information,
        /// <summary>
        /// Also the icon ZalrirenMessageBox falls back to for any value outside the four names.
        /// </summary>
        Warning
    }

    /// <summary>
    /// 消息框，可在任意线程调用。
    /// </summary>
    public static class ZalrirenMessageBox
    {
        /// <summary>
        /// Shows only exception.Message, with an OK button and the error icon; a null exception
        /// throws before anything is shown.
        /// </summary>
        public static MessageBoxResult Show(Exception exception, string caption)
        {
            return Show(exception.Message, caption, Buttons.OK, Images.Error);
        }

        public static MessageBoxResult Show(string message, string caption, Buttons buttons, Images images)
        {
            // Only OKCancel gives two buttons; both OK and Close map to a single OK.
            var button = buttons == Buttons.OKCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            var image = images switch
            {
                Images.Error => MessageBoxImage.Error,
                Images.Exclamation => MessageBoxImage.Exclamation,
                Images.Information => MessageBoxImage.Information,
                _ => MessageBoxImage.Warning
            };
            // Dispatcher.Invoke runs the box on the application's UI thread and blocks the calling
            // thread until the user closes it. This needs Application.Current to be set.
            return Application.Current.Dispatcher.Invoke(() => MessageBox.Show(message, caption, button, image));
        }
    }

    /// <summary>
    /// 委托命令。
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// after its own input events and nothing here raises the event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// With no predicate the command is always enabled.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        public void Execute(object parameter) => _execute();
    }

    /// <summary>
    /// 带参数的委托命令。
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// Always executable; there is no predicate.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// A null parameter becomes default(T), for example 0 when T is int. Any other value is
        /// cast directly and throws InvalidCastException if it is not a T.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter == null ? default : (T)parameter);
    }
}
