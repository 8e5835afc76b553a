/*
 * Settings for automatic updates. ConfigurationProvider.GetConfig fills them from the
 * "AutoUpdateConfig" section of the settings file, because sections are looked up by type name;
 * any property missing from that section keeps its default.
 */
namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 自动更新配置
    /// </summary>
    public class AutoUpdateConfig
    {
        public bool IsAutoUpdate { get; set; }
        public string HttpServer { get; set; }
        public int UpdateMode { get; set; }
        public string MainAppName { get; set; }
        public string UpdaterAppName { get; set; }
        public string LogDir { get; set; }
        public bool IsQuickComparison { get; set; }
        public string WorkingPath { get; set; }
        public string DownLoadPath { get; set; }
        public string ThemeName { get; set; }
        public bool IsModuleUpdate { get; set; }
    }
}
