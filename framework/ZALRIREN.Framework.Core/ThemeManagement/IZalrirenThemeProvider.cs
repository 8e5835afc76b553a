/*
 * Contract that maps a theme type to the resource dictionary applied for it.
 */
using System.Windows;

namespace ZALRIREN.Framework.ThemeManagement
{
    /// <summary>
    /// 提供主题资源字典
    /// </summary>
    public interface IZalrirenThemeProvider
    {
        ResourceDictionary GetThemeResource(ThemeTypes themeType);
    }
}
