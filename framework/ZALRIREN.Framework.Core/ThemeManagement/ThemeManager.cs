/*
 * Keeps one theme dictionary inside the application's merged resources and swaps it whenever the
 * theme changes, then tells each self-hosting object the old and new theme. ApplyTheme does
 * nothing until RegisterTheme supplies a provider. A ChangeTheme made before that only records the
 * theme, and RegisterTheme then applies it. The merged dictionaries are only edited inside
 * Application.Current.Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZALRIREN.Framework.ThemeManagement
{
    /// <summary>
    /// 主题管理：替换应用资源中的主题字典，并通知各自行应用主题的宿主
    /// </summary>
    public class ThemeManager : IThemeManager
    {
        private readonly List<IThemeSelfHost> _selfHosts = new List<IThemeSelfHost>();
        private IZalrirenThemeProvider _themeProvider;
        private ResourceDictionary _themeResource;
        private ThemeTypes _currentTheme;

        public void ChangeTheme(ThemeTypes themeType)
        {
            var oldTheme = _currentTheme;
            _currentTheme = themeType;
            ApplyTheme();
            foreach (var selfHost in _selfHosts)
            {
                selfHost.OnThemeChanged(oldTheme, themeType);
            }
        }

        public void RegisterTheme(IZalrirenThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            ApplyTheme();
        }

        public void AddResource(string name, Uri source)
        {
            Application.Current.Dispatcher.Invoke(() => Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = source }));
        }

        public void RegisterSelfHostTheme(IThemeSelfHost selfHost)
        {
            _selfHosts.Add(selfHost);
            // Passing the current theme as both old and new lets a host registered late apply the
            // theme already in force.
            selfHost.OnThemeChanged(_currentTheme, _currentTheme);
        }

        private void ApplyTheme()
        {
            if (_themeProvider == null)
            {
                return;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dictionaries = Application.Current.Resources.MergedDictionaries;
                // On the first apply _themeResource is still null, so IndexOf gives -1 and the new
                // dictionary is appended. Later applies overwrite that same slot, so the theme
                // keeps its place among the merged dictionaries.
                var index = dictionaries.IndexOf(_themeResource);
                _themeResource = _themeProvider.GetThemeResource(_currentTheme);
                if (index < 0)
                {
                    dictionaries.Add(_themeResource);
                }
                else
                {
                    dictionaries[index] = _themeResource;
                }
            });
        }
    }
}
