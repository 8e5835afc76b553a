// Stand-in for the AvalonDock docking library: themes.
namespace Alnonex.AvalonDock.Themes
{
    /// <summary>Base of the docking themes.</summary>
    public abstract class Theme
    {
    }

    /// <summary>Default theme.</summary>
    public class GenericTheme : Theme
    {
    }

    /// <summary>Dark theme.</summary>
    public class FcDarkTheme : Theme
    {
    }

    /// <summary>Blue theme.</summary>
    public class FcBlueTheme : Theme
    {
    }
}
