/*
 * Tests UpdatingManager.CheckUpdate against one BackendFixture shared by all tests in the class. A
 * server URL built from the fixture should give no error and NotUpdate mode, while an unreachable
 * loopback address should give an error and no version.
 */
using TORREBEX.Tools;
using Xunit;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Launcher.Services;

namespace ZALRIREN.Framework.Launcher.Tests
{
    public class UpdatingManagerTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _backend;

        public UpdatingManagerTests(BackendFixture backend)
        {
            _backend = backend;
        }

        [Fact]
        public void PublishedVersionOfTheRunningLauncherNeedsNoUpdate()
        {
            // The fixture URL is joined to "update" with no separator added.
            var config = new AutoUpdateConfig { IsAutoUpdate = true, HttpServer = _backend.Url + "update", MainAppName = "ZALRIREN.Framework.Launcher.dll" };

            var result = new UpdatingManager().CheckUpdate(config);

            Assert.Null(result.ErrorInfo);
            Assert.Equal(FileUpdateMode.NotUpdate, result.Version.UpdateMode);
        }

        [Fact]
        public void UnreachableUpdateServerIsReported()
        {
            // Loopback port 9 is normally not listening, so the check should fail.
            var config = new AutoUpdateConfig { HttpServer = "http://127.0.0.1:9/update", MainAppName = "ZALRIREN.Framework.Launcher.dll" };

            var result = new UpdatingManager().CheckUpdate(config);

            Assert.NotNull(result.ErrorInfo);
            Assert.Null(result.Version);
        }
    }
}
