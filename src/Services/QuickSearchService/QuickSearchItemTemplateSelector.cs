/*
 * Chooses the WPF data template for a quick-search entry. An item that implements IQuickSearchable
 * supplies its own template. Any other item, or one whose template is null, falls back to the
 * default selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALRIREN.Framework.Launcher.Services.QuickSearchService
{
    /// <summary>
    /// 实现将搜索单元转换到对应的数据模板
    /// </summary>
    public class QuickSearchItemTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// 重写方法返回参数数据模板
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is IQuickSearchable searchItem))
            {
                return base.SelectTemplate(item, container);
            }
            return searchItem.GetDataTemplate() ?? base.SelectTemplate(item, container);
        }
    }
}
