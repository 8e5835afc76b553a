/*
 * Switches themes and registers theme providers, resource dictionaries and hosts that apply themes
 * themselves.
 */
using System;

namespace ZALRIREN.Framework.ThemeManagement
{
    /// <summary>
    /// 主题管理
    /// </summary>
    public interface IThemeManager
    {
        void ChangeTheme(ThemeTypes themeType);

        void RegisterTheme(IZalrirenThemeProvider themeProvider);

        void AddResource(string name, Uri source);

        void RegisterSelfHostTheme(IThemeSelfHost selfHost);
    }
}
