/*
 * Re-authenticates the signed-in user in a modal dialog: the user code is pre-filled from the
 * shared IContext and only the password is entered. On login the password is encrypted, sent with
 * is_change_login set, and the service call runs on a background task while the button stays
 * disabled. A successful reply is stored in AppContext.UserLoginInfo and closes the dialog with
 * DialogResult true, which is how the caller learns the outcome.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.Launcher.Implementations;
using ZALRIREN.Framework.Models;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using Alnonex.Framework.Utility.IOC;
using System;
using System.Threading.Tasks;
using System.Windows;
using AppContext = ZALRIREN.Framework.Launcher.Implementations.AppContext;

namespace ZALRIREN.Framework.Launcher.Views.Login
{
    public partial class ReLoginWindow : ZalrirenDialog
    {
        IServiceContainer _container = null;
        public ReLoginWindow(IServiceContainer container)
        {
            InitializeComponent();
            _container = container;
            // The user name comes from the current context rather than user input, so this dialog
            // can only log the same user back in.
            txtUserName.Text = _container.Resolve<IContext>().UserCode;
            tbxPassword.Focus();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (!Check())
            {
                return;
            }
            string userCode = txtUserName.Text;
            // The secure password is decoded to a plain string here and is encrypted with
            // Sm4Crypto.EncryptECB before it goes into the request.
            string password = ZalrirenPasswordBox.Decode(tbxPassword.GetSecurePassword());

            // Stays disabled until the continuation re-enables it, so a second request cannot
            // start while one is in flight.
            btnLogin.IsEnabled = false;
            var serviceContext = _container?.Resolve<IDataCenterContext>();

            UserLogin requestBody = new UserLogin()
            {
                user_code = userCode,
                password = Sm4Crypto.EncryptECB(password),
                is_change_login = true
            };
            Task.Run(() =>
            {
                // A null response also happens when serviceContext could not be resolved; the task
                // then returns false with no message shown.
                var responseBody = serviceContext?.CommonService.Login(requestBody);
                if (null == responseBody)
                {
                    return false;
                }

                if (responseBody.error_no != 0)
                {
                    ZalrirenMessageBox.Show(responseBody.error_info + "!", "登录失败", Buttons.Close, Images.Error);
                    return false;
                }

                // The reply has two error levels: an integer error_no on the response and a string
                // error_no on result, where only "0" counts as success; a null result passes this
                // check.
                if (null != responseBody.result && responseBody.result.error_no != "0")
                {
                    ZalrirenMessageBox.Show(responseBody.result.error_info + "!", "登录失败", Buttons.Close, Images.Error);
                    return false;
                }

                var context = _container.Resolve<IContext>() as AppContext;
                if (context is not null)
                {
                    context.UserLoginInfo = responseBody.result;
                }

                return true;
            }).ContinueWith((result) =>
            {
                // The continuation is not scheduled on the UI thread, so UI changes go through
                // Dispatcher; the button is re-enabled whatever the outcome.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    btnLogin.IsEnabled = true;
                }));

                // An exception thrown inside the task, for example by Login, arrives wrapped in an
                // AggregateException, so the inner exception's message is shown.
                if (result.Exception != null)
                {
                    ZalrirenMessageBox.Show(result.Exception.InnerException.Message, "登录失败", Buttons.Close, Images.Error);
                    return;
                }
                if (result.Result)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Setting DialogResult on the shown dialog closes it and makes ShowDialog
                        // return true to the caller.
                        DialogResult = true;
                    }));
                }
            });
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Only the password is validated, because the user name is always pre-filled.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(tbxPassword.Text))
            {
                ZalrirenMessageBox.Show("密码不能为空!", "提示", Buttons.Close, Images.Warning);
                tbxPassword.Focus();
                return false;
            }
            return true;
        }
    }
}
