/*
 * Plugin whose view is a WebView2 browser. ProvideView creates the control and starts
 * initialization without waiting for it. Once the engine is ready, the host objects registered at
 * that moment are exposed to page script, the token cookie is set and Item.WebUrl is opened.
 */
using System;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 网页插件：在浏览器中打开 Item.WebUrl，注册宿主对象，并以 cookie 带上用户令牌。
    /// </summary>
    public class WebViewPlugin : Plugin
    {
        private ZalrirenWebBrowser _browser;

        public override object ProvideView()
        {
            _browser = new ZalrirenWebBrowser();
            InitializeAsync();
            return _browser;
        }

        public void RefreshCookie()
        {
            _browser.Dispatcher.InvokeAsync(() =>
            {
                // 未显示过的页面尚未初始化，初始化时会设置当时的令牌
                if (_browser.WebView.CoreWebView2 != null)
                {
                    SetCookie();
                }
            });
        }

        private async void InitializeAsync()
        {
            await _browser.WebView.EnsureCoreWebView2Async();
            foreach (var interop in Container.Resolve<IWebInteropRegister>().GetInterops())
            {
                _browser.WebView.CoreWebView2.AddHostObjectToScript(interop.Name, interop);
            }
            SetCookie();
            // Navigating after SetCookie means the first request already carries the token.
            _browser.WebView.CoreWebView2.Navigate(Item.WebUrl);
        }

        private void SetCookie()
        {
            var cookieManager = _browser.WebView.CoreWebView2.CookieManager;
            // The cookie domain is the host part of Item.WebUrl with path "/", so every page on
            // that host receives it.
            var cookie = cookieManager.CreateCookie("user_token", Container.Resolve<IContext>().UserToken, new Uri(Item.WebUrl).Host, "/");
            cookieManager.AddOrUpdateCookie(cookie);
        }
    }
}
