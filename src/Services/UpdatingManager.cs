/*
 * Runs an HTTP update check from the auto-update configuration. The config is copied into updater
 * start info, two updater events are subscribed, and the check starts with a timeout value of
 * 10000. The callback shows a failure message when the result has an error or no version. When the
 * new version needs a restart, it tells the user and closes the main window. The update-check
 * result is returned to the caller.
 */
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Configuration;
using TORREBEX.Tools;
using System.Windows;

namespace ZALRIREN.Framework.Launcher.Services
{
    public class UpdatingManager : IUpdatingManager
    {
        public UpdateCheckResult CheckUpdate(AutoUpdateConfig config)
        {
            var startInfo = new UpdaterStartInfo
            {
                HttpServer = config.HttpServer,
                UpdateMode = (UpdateMode)config.UpdateMode,
                MainAppName = config.MainAppName,
                UpdaterAppName = config.UpdaterAppName,
                LogDir = config.LogDir,
                IsQuickComparison = config.IsQuickComparison,
                WorkingPath = config.WorkingPath,
                DownLoadPath = config.DownLoadPath,
                ThemeName = config.ThemeName,
                IsModuleUpdate = config.IsModuleUpdate
            };
            // Handlers are attached on each call to CheckUpdate.
            AutoUpdater.UpdateExceptionOccur += AutoUpdater_UpdateExceptionOccur;
            AutoUpdater.SilentUpdateCheck += AutoUpdater_SilentUpdateCheck;
            return AutoUpdater.StartHttpUpdate(startInfo, HttpUpdateCallback, 10000);
        }

        private void HttpUpdateCallback(UpdateCheckResult result)
        {
            if (result == null)
            {
                return;
            }

            // A result without version information is reported the same way as one with error
            // info. A null result shows nothing.
            if (result.ErrorInfo != null || result.Version == null)
            {
                // Message boxes and closing the window are marshalled to the UI thread through the
                // dispatcher.
                Application.Current.Dispatcher.Invoke(() => { ZalrirenMessageBox.Show("自动更新服务连接失败。", "自动更新", Buttons.OK, Images.Exclamation); });
            }
            else if (result.Version.UpdateMode == FileUpdateMode.RestartMainApp)
            {
                // The main window is closed only after the user dismisses the message box.
                Application.Current.Dispatcher.Invoke(() => { ZalrirenMessageBox.Show("发现最新的版本需要更新，程序即将关闭。", "自动更新", Buttons.OK, Images.Information); Application.Current.MainWindow.Close(); });
            }
        }

        private void AutoUpdater_SilentUpdateCheck(object sender, SilentUpdateCheckEventArgs e)
        {
            // When an update exists, the silent check is cancelled. Otherwise the event args are
            // left unchanged.
            if (e.ExistUpdate)
            {
                e.IsCanceled = true;
            }
        }

        private void AutoUpdater_UpdateExceptionOccur(object sender, UpdateExceptionEventArgs e)
        {
        }
    }
}
