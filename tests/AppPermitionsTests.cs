using log4net.Appender;
using log4net.Config;
using log4net.Core;
using time.track.logic;
using Xunit;

namespace time.track.tests
{
    public class AppPermitionsTests
    {
        [Fact]
        public void FlagsComeBackAsGiven()
        {
            var permitions = new AppPermitions("LIMITED", "True", "false", "True", 5, 10, "time.track");

            Assert.True(permitions.IsElroro);
            Assert.False(permitions.IsReportGO);
            Assert.True(permitions.HasAllRolesAccess);
        }

        [Fact]
        public void UnparsableFlagIsLoggedAndReadAsFalse()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);

            var permitions = new AppPermitions("LIMITED", "yes", "True", "True", 5, 10, "time.track");

            Assert.False(permitions.IsElroro);
            Assert.True(permitions.IsReportGO);
            Assert.Contains(appender.GetEvents(), e => e.Level == Level.Error && e.RenderedMessage.Contains("LoadElroroConfigurations"));
        }
    }
}
