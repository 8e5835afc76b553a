using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;

namespace ZALRIREN.Framework.Launcher.Views
{
    /// <summary>
    /// 首页面板
    /// </summary>
    public interface IHomePage
    {
        /// <summary>
        /// 标题
        /// </summary>
        string Title { get; }

        /// <summary>
        /// 可否拖动
        /// </summary>
        bool CanFloat { get; }

        /// <summary>
        /// 可否关闭
        /// </summary>
        bool CanClose { get; }

        /// <summary>
        /// 菜单操作代理
        /// </summary>
        IMenuAgent MenuAgent { get; set; }
    }
}
