// Stand-in for the product's shortcut-menu panel: the third-level menus as buttons that open them.
using System.Linq;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Components
{
    public partial class CompShortCutMenu
    {
        public CompShortCutMenu()
        {
            InitializeComponent();
        }

        public void InitDataContext(IDataCenterContext dataCenterContext, ILoggerContext loggerContext, IPluginManager pluginManager)
        {
            MenuList.ItemsSource = dataCenterContext.GlobalData.Menus
                .SelectMany(m => m?.children ?? Enumerable.Empty<MenuItem>())
                .SelectMany(m => m?.children ?? Enumerable.Empty<MenuItem>())
                .Where(m => m != null)
                .ToList();
        }
    }
}
