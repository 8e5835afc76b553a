// Stand-in for the product's custom tool creator plug-in: a blank layout to drop components into.
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.PluginBase;

namespace ZALRIREN.Plugins.CustomToolCreater
{
    public class CreaterPlugin : Plugin
    {
        public override object ProvideView()
        {
            var hint = new TextBlock { Text = "拖入组件以新建布局", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            return new Grid { Children = { hint } };
        }
    }
}
