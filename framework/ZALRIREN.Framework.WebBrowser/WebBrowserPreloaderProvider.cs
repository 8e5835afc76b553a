/*
 * Returns a zero-size browser whose engine start has already been requested. The start task is
 * discarded, so this method returns without waiting for the engine.
 */
namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 提供一个不占空间的浏览器，放入窗口后即启动浏览器引擎。
    /// </summary>
    public class WebBrowserPreloaderProvider : IWebBrowserPreloaderProvider
    {
        public IWebBrowser ProvideWebBrowser()
        {
            // 折叠的 WebView2 会推迟初始化直到可见，所以用零尺寸代替折叠
            var browser = new ZalrirenWebBrowser { Width = 0, Height = 0 };
            _ = browser.WebView.EnsureCoreWebView2Async();
            return browser;
        }
    }
}
