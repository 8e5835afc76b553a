/*
 * Declares one update check that takes an AutoUpdateConfig and returns an UpdateCheckResult.
 */
using ZALRIREN.Framework.Configuration;
using TORREBEX.Tools;

namespace ZALRIREN.Framework.Launcher.Services
{
    public interface IUpdatingManager
    {
        UpdateCheckResult CheckUpdate(AutoUpdateConfig config);
    }
}
