// Stand-in for the product's open-market panel: a title only.
using System.Windows.Controls;

namespace ZALRIREN.Framework.Components
{
    public class CompOpenMarket : UserControl
    {
        public CompOpenMarket()
        {
            Content = new TextBlock { Text = "公开市场" };
        }
    }
}
