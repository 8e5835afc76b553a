// Stand-in for the DevExpress WPF suite (DevExpress.Xpf): themes and grid.
using System.Collections.Generic;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// 主题
    /// </summary>
    public class Theme
    {
        private static readonly List<Theme> _themes = new List<Theme>();

        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
            lock (_themes)
            {
                _themes.Add(theme);
            }
        }
    }

    /// <summary>
    /// 应用主题
    /// </summary>
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// 表格控件
    /// </summary>
    public class GridControl : Control
    {
    }
}
