/*
 * Contract for obtaining a browser control that is prepared ahead of use.
 */
namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 提供预加载的浏览器，使之后的网页打开更快。
    /// </summary>
    public interface IWebBrowserPreloaderProvider
    {
        IWebBrowser ProvideWebBrowser();
    }
}
