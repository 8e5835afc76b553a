/*
 * Receives the old and new theme on a switch so it can apply the change itself.
 */
namespace ZALRIREN.Framework.ThemeManagement
{
    /// <summary>
    /// 自行应用主题的宿主
    /// </summary>
    public interface IThemeSelfHost
    {
        void OnThemeChanged(ThemeTypes oldThemeType, ThemeTypes newThemeType);
    }
}
