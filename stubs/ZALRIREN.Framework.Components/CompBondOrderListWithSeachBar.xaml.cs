// Stand-in for the product's bond order list: a search box, an empty grid and the create-order button.
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Components
{
    public partial class CompBondOrderListWithSeachBar
    {
        public CompBondOrderListWithSeachBar()
        {
            InitializeComponent();
        }

        public void InitDataContext(ILoggerContext loggerContext)
        {
        }
    }
}
