/*
 * Typed access to configuration sections named after their types.
 */
namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 读取启动器配置文件中与类型同名的配置节
    /// </summary>
    public interface IConfigurationProvider
    {
        T GetConfig<T>() where T : new();
    }
}
