using System.Windows;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    /// <summary>
    /// 进入首页快速搜索控件需要实现此接口
    /// </summary>
    public interface IQuickSearchable
    {
        /// <summary>
        /// 获取需要在下拉框中展示的文本，一般为 title
        /// </summary>
        /// <returns></returns>
        string GetDisplayText();


        /// <summary>
        /// 判断是否符合搜索字符串
        /// </summary>
        /// <returns></returns>
        bool Match(string pattern);

        /// <summary>
        /// 是否与目标对象相同
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        bool EqualsTo(IQuickSearchable other);

        /// <summary>
        /// 用户选择后执行的命令
        /// </summary>
        void Execute();

        /// <summary>
        /// 用于展示菜单项的 Template
        /// </summary>
        /// <returns></returns>
        DataTemplate GetDataTemplate();
    }
}
