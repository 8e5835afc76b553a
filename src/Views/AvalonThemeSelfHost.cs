/*
 * Keeps a docking manager's look in step with the application's theme type: each theme change
 * swaps in the matching docking theme on the docking manager's own dispatcher.
 */
using System;
using ZALRIREN.Framework.ThemeManagement; 
using Alnonex.AvalonDock; 
using Alnonex.AvalonDock.Themes; 

namespace ZALRIREN.Framework.Launcher.Views
{
    public class AvalonThemeSelfHost : IThemeSelfHost
    {
        private readonly DockingManager dockingManager;

        public AvalonThemeSelfHost(DockingManager dockingManager)
        {
            this.dockingManager = dockingManager ?? throw new ArgumentNullException(nameof(dockingManager));
        }

        public void OnThemeChanged(ThemeTypes oldThemeType, ThemeTypes newThemeType)
        {
            // Invoke is synchronous, so a theme change raised from another thread waits until the
            // docking theme is set.
            dockingManager.Dispatcher.Invoke(() =>
            {
                switch (newThemeType)
                {
                    case ThemeTypes.Default:
                        dockingManager.Theme = new GenericTheme();
                        return;
                    case ThemeTypes.Dark:
                        dockingManager.Theme = new FcDarkTheme();
                        return;
                    case ThemeTypes.Blue:
                        dockingManager.Theme = new FcBlueTheme();
                        return;
                    default:
                        // A theme type without a mapping throws, and Invoke passes the exception
                        // back to the caller of OnThemeChanged.
                        throw new ArgumentOutOfRangeException(nameof(newThemeType), newThemeType, null);
                }
            });
        }
    }
}
