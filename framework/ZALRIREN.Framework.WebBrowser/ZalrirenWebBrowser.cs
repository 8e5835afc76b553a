/*
 * User control whose only content is one WebView2, exposed inside the assembly so the plugin and
 * the preloader can drive it.
 */
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 承载 WebView2 的浏览器控件。
    /// </summary>
    public class ZalrirenWebBrowser : UserControl, IWebBrowser
    {
        public ZalrirenWebBrowser()
        {
            WebView = new WebView2();
            Content = WebView;
        }

        internal WebView2 WebView { get; }
    }
}
