/*
 * Checks that LoggerContext.UpdateConfig throws on a null user. For a fresh, random user name, the
 * next logged error must land in exactly one file under Logs/<user> beside the test binaries.
 */
using System;
using System.IO;
using Xunit;
using ZALRIREN.Framework.Launcher.Implementations;

namespace ZALRIREN.Framework.Launcher.Tests
{
    public class LoggerContextTests
    {
        [Fact]
        public void UpdateConfigMovesTheUserLoggerUnderThatUser()
        {
            var loggerContext = new LoggerContext();
            Assert.Throws<ArgumentNullException>(() => loggerContext.UpdateConfig(null));

            var user = "user" + Guid.NewGuid().ToString("N");
            loggerContext.UpdateConfig(user);
            loggerContext.Logger.Error("登录成功");

            var userFolder = Path.Combine(System.AppContext.BaseDirectory, "Logs", user);
            Assert.Single(Directory.GetFiles(userFolder));
        }
    }
}
