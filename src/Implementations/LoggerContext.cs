/*
 * Keeps a default logger and a user logger, and can point the user logger at a user name before
 * the existing loggers are reconfigured.
 */
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Launcher.Implementations
{
    public class LoggerContext : ILoggerContext
    {
        public ILogger DefaultLogger { get; } = new LogInstance("DefaultLogger");

        public ILogger Logger { get; } = new LogInstance("UserLogger");

        public void UpdateConfig(string userName = null)
        {
            // The parameter defaults to null, which always throws here, so callers must pass a
            // name.
            if (userName == null) throw new System.ArgumentNullException("userName");
            Logger.UpdateConfig(userName);
            LogInstance.ReconfigExistingLoggers();
        }
    }
}
