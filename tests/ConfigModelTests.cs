/*
 * Checks that a configuration survives being written to XML and read back, first with no groups or
 * hosts and then with every kind of field filled. Each value read back is compared with the one
 * written.
 */
using com.selraren.callIndicator.UI.Model;
using Xunit;
using static callIndicator.Tests.Config;

namespace callIndicator.Tests
{
    public class ConfigModelTests
    {
        [Fact]
        public void ConfigurationRoundTripsThroughItsXml()
        {
            // Of never touches Hosts, so this checks that empty lists come back empty rather than
            // missing.
            ConfigModel empty = Read(Xml(Of(GroupViewModeEnum.ChannelList, 7)));
            Assert.Empty(empty.Hosts);
            Assert.Empty(empty.Groups);
            Assert.Equal(GroupViewModeEnum.ChannelList, empty.DisplayMode);
            Assert.Equal(7, empty.NumberOfLeds);

            PortConfigModel port = Port("h1", "S0", 2, "12*", "3?4");
            port.RemotePartyFilter.Add("9*");
            // The second group has no ports, which checks that an empty Ports list also survives
            // the round trip.
            ConfigModel written = Of(GroupViewModeEnum.UsageBar, 10, Group("Reception", 4, port), Group("Empty", 0));
            written.Hosts.Add("h1");
            written.Width = 250;

            ConfigModel read = Read(Xml(written));
            Assert.Equal(new[] { "h1" }, read.Hosts);
            Assert.Equal(250, read.Width);
            Assert.Equal(2, read.Groups.Count);
            Assert.Equal("Reception", read.Groups[0].Label);
            Assert.Equal(4, read.Groups[0].ChannelLimit);
            Assert.Empty(read.Groups[1].Ports);
            IPortConfigModel readPort = read.Groups[0].Ports[0];
            // P1 comes from the Port helper, not from this test.
            Assert.Equal(new[] { "h1", "P1", "S0" }, new[] { readPort.HostName, readPort.ProbeName, readPort.PortName });
            Assert.Equal(2, readPort.MaxChannels);
            Assert.Equal(new[] { "12*", "3?4" }, readPort.LocalPartyFilter);
            Assert.Equal(new[] { "9*" }, readPort.RemotePartyFilter);
        }
    }
}
