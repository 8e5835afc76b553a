namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 运行环境检查
    /// </summary>
    public interface IEnvironmentCheckingManager
    {
    }
}
