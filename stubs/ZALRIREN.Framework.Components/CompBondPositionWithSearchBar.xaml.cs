// Stand-in for the product's bond position list: a search box and an empty grid.
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Components
{
    public partial class CompBondPositionWithSearchBar
    {
        public CompBondPositionWithSearchBar()
        {
            InitializeComponent();
        }

        public void InitDataContext(ILoggerContext loggerContext)
        {
        }
    }
}
