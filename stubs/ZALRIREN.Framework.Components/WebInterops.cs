// Stand-in for the product's components' web host objects: registered by name, no script methods.
using System.Runtime.InteropServices;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using ZALRIREN.Framework.DataCenter;
using ZALRIREN.Framework.WebBrowser;

namespace ZALRIREN.Framework.Components
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SupplementOrderWeb : IWebInterop
    {
        public SupplementOrderWeb(IDataCenterContext dataCenterContext, ILoggerContext loggerContext, IContext context)
        {
        }

        public string Name => nameof(SupplementOrderWeb);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MultiFileUploaderWeb : IWebInterop
    {
        public MultiFileUploaderWeb(IDataCenterContext dataCenterContext, ILoggerContext loggerContext)
        {
        }

        public string Name => nameof(MultiFileUploaderWeb);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class IndexLayoutSettingWeb : IWebInterop
    {
        public IndexLayoutSettingWeb(ILoggerContext loggerContext)
        {
        }

        public string Name => nameof(IndexLayoutSettingWeb);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CompQuoteSendByFakWeb : IWebInterop
    {
        public CompQuoteSendByFakWeb(IDataCenterContext dataCenterContext, ILoggerContext loggerContext, IContext context)
        {
        }

        public string Name => nameof(CompQuoteSendByFakWeb);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CreateBondTradeWeb : IWebInterop
    {
        public CreateBondTradeWeb(IDataCenterContext dataCenterContext, ILoggerContext loggerContext, IContext context)
        {
        }

        public string Name => nameof(CreateBondTradeWeb);
    }
}
