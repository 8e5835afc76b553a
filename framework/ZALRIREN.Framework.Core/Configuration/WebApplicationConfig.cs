namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// Web 应用配置
    /// </summary>
    public class WebApplicationConfig
    {
        public string WebApplicationBaseUrl { get; set; }
    }
}
