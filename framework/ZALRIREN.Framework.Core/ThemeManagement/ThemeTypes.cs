/*
 * Theme choices. Default, being zero, is ThemeManager's starting theme.
 */
namespace ZALRIREN.Framework.ThemeManagement
{
    /// <summary>
    /// 主题类型
    /// </summary>
    public enum ThemeTypes
    {
        Default,
        Dark,
        Blue
    }
}
