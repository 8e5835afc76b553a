// Stand-in for the product's layout-plugin infrastructure: layout plug-in base.
using System.Windows.Controls;
using Alnonex.AvalonDock;

namespace ZALRIREN.Framework.FCClientInfrastructure
{
    /// <summary>Base of a view that hosts a named docking layout for a user.</summary>
    public class FCLayoutPluginBase : UserControl
    {
        public string LayoutName { get; private set; }

        public string UserCode { get; private set; }

        public DockingManager DockingManager { get; private set; }

        public void Init(string layoutName, string userCode, DockingManager dockingManager)
        {
            LayoutName = layoutName;
            UserCode = userCode;
            DockingManager = dockingManager;
        }
    }
}
