// Stand-in for the product's create-order form on the home page: plain inputs.
using Alnonex.Framework.Utility;
using ZALRIREN.Framework.DataCenter;

namespace ZALRIREN.Framework.Components
{
    public partial class CompCreateOrderForHomePage
    {
        public CompCreateOrderForHomePage()
        {
            InitializeComponent();
        }

        public void InitDataContext(IDataCenterContext dataCenterContext, ILoggerContext loggerContext)
        {
        }
    }
}
