namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 浏览器控件。
    /// </summary>
    public interface IWebBrowser
    {
    }
}
