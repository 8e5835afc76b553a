/*
 * Builds a new resource dictionary for each call, holding a background brush under
 * ZalrirenColors.WindowBack and a foreground brush under the key below. ThemeManager puts this
 * dictionary into the application's merged resources.
 */
using System.Windows;
using System.Windows.Media;
using ZALRIREN.Framework.BaseControls.Windows;
using ZALRIREN.Framework.ThemeManagement;

namespace ZALRIREN.Framework.Themes
{
    /// <summary>
    /// 按主题提供窗口背景与前景画刷。
    /// </summary>
    public class ZalrirenThemeProvider : IZalrirenThemeProvider
    {
        private const string Foreground = "ZalrirenColors.Foreground";

        public ResourceDictionary GetThemeResource(ThemeTypes themeType)
        {
            // Default, and any value outside the two named cases, falls to the last arm.
            var (back, fore) = themeType switch
            {
                ThemeTypes.Dark => (Color.FromRgb(0x2D, 0x2D, 0x30), Colors.WhiteSmoke),
                ThemeTypes.Blue => (Color.FromRgb(0x1B, 0x2A, 0x47), Colors.WhiteSmoke),
                _ => (Colors.White, Color.FromRgb(0x33, 0x33, 0x33))
            };
            return new ResourceDictionary
            {
                [ZalrirenColors.WindowBack] = new SolidColorBrush(back),
                [Foreground] = new SolidColorBrush(fore)
            };
        }
    }
}
