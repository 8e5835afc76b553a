// Stand-in for the updater library (TORREBEX.Tools): HTTP version check, no download.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace TORREBEX.Tools
{
    /// <summary>
    /// 更新模式
    /// </summary>
    public enum UpdateMode
    {
        Normal,
        Silent
    }

    /// <summary>
    /// 文件更新方式
    /// </summary>
    public enum FileUpdateMode
    {
        NotUpdate,
        RestartMainApp
    }

    /// <summary>
    /// 更新启动参数
    /// </summary>
    public class UpdaterStartInfo
    {
        public string HttpServer { get; set; }
        public UpdateMode UpdateMode { get; set; }
        public string MainAppName { get; set; }
        public string UpdaterAppName { get; set; }
        public string LogDir { get; set; }
        public bool IsQuickComparison { get; set; }
        public string WorkingPath { get; set; }
        public string DownLoadPath { get; set; }
        public string ThemeName { get; set; }
        public bool IsModuleUpdate { get; set; }
    }

    /// <summary>
    /// 更新检查结果
    /// </summary>
    public class UpdateCheckResult
    {
        public string ErrorInfo { get; set; }
        public UpdateVersion Version { get; set; }
    }

    /// <summary>
    /// 发布版本
    /// </summary>
    public class UpdateVersion
    {
        public FileUpdateMode UpdateMode { get; set; }
    }

    /// <summary>
    /// 静默更新检查参数
    /// </summary>
    public class SilentUpdateCheckEventArgs : EventArgs
    {
        public bool ExistUpdate { get; set; }
        public bool IsCanceled { get; set; }
    }

    /// <summary>
    /// 更新异常参数
    /// </summary>
    public class UpdateExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// 比较服务端发布版本与本地主程序版本
    /// </summary>
    public static class AutoUpdater
    {
        public static event EventHandler<UpdateExceptionEventArgs> UpdateExceptionOccur;

        public static event EventHandler<SilentUpdateCheckEventArgs> SilentUpdateCheck;

        public static UpdateCheckResult StartHttpUpdate(UpdaterStartInfo info, Action<UpdateCheckResult> callback, int timeout)
        {
            UpdateCheckResult result;
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) })
                {
                    var text = client.GetStringAsync(info.HttpServer.TrimEnd('/') + "/version").GetAwaiter().GetResult();
                    var published = Version.Parse(text.Trim());
                    var folder = string.IsNullOrEmpty(info.WorkingPath) ? AppContext.BaseDirectory : info.WorkingPath;
                    var running = AssemblyName.GetAssemblyName(Path.Combine(folder, info.MainAppName)).Version;
                    var mode = published > running ? FileUpdateMode.RestartMainApp : FileUpdateMode.NotUpdate;
                    if (mode == FileUpdateMode.RestartMainApp && info.UpdateMode == UpdateMode.Silent)
                    {
                        var args = new SilentUpdateCheckEventArgs { ExistUpdate = true };
                        SilentUpdateCheck?.Invoke(null, args);
                        if (args.IsCanceled)
                        {
                            mode = FileUpdateMode.NotUpdate;
                        }
                    }
                    result = new UpdateCheckResult { Version = new UpdateVersion { UpdateMode = mode } };
                }
            }
            catch (Exception exception)
            {
                UpdateExceptionOccur?.Invoke(null, new UpdateExceptionEventArgs { Exception = exception });
                result = new UpdateCheckResult { ErrorInfo = exception.Message };
            }
            Task.Run(() => callback?.Invoke(result));
            return result;
        }
    }
}
