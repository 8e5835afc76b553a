namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 供网页脚本调用的宿主对象，以 Name 注册到每个浏览器。
    /// </summary>
    public interface IWebInterop
    {
        string Name { get; }
    }
}
