// Stand-in for the product's new-bond list panel: a title only.
using System.Windows.Controls;

namespace ZALRIREN.Framework.Components
{
    public class CompNewBondDataList : UserControl
    {
        public CompNewBondDataList()
        {
            Content = new TextBlock { Text = "新券列表" };
        }
    }
}
