/*
 * Checks how the display turns host, probe, port and call events into LED letters, by calling the
 * host's state handlers directly rather than through a server. show builds one port with numbered
 * channels and one presenter for the chosen mode, and call reports a call on a channel. Cases
 * cover party filters, disabled ancestors, removal of listeners on dispose and the order of the
 * workload LEDs.
 */
using com.selraren.callIndicator;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View.WinForms;
using com.selraren.Data;
using com.selraren.recsClient;
using System.Reflection;
using Xunit;
using static callIndicator.Tests.Config;

namespace callIndicator.Tests
{
    /// <summary>
    /// The rules the display rests on: party filters, accumulated states and the workload LEDs,
    /// driven through a host's state as the host service's events drive it.
    /// </summary>
    public class StateRulesTests
    {
        private const string hostName = "rules.invalid";

        /// <summary>
        /// Host, port and presenter are set by show, so each test calls show before call.
        /// </summary>
        private HostStateService host;
        private Probe probe = new Probe(null, "P1");
        private Port port;
        private IStatePresenter presenter;

        /// <summary>
        /// Each call starts a fresh environment and state service, so nothing carries over between
        /// theory cases.
        /// </summary>
        private StateView show(GroupViewModeEnum mode, int numberOfLeds, IGroupConfigModel group, int numberOfChannels)
        {
            TestEnvironment.Start(null);
            StateService stateService = new StateService();
            host = stateService.addHost(hostName).Object;
            // The port gets exactly numberOfChannels channels named B1 upward, whatever
            // MaxChannels the configured port claims.
            port = new Port(probe, "S0") { Activated = true, Channels = new Channel[numberOfChannels] };
            for (int i = 0; i < numberOfChannels; ++i)
            {
                port.Channels[i] = new Channel("B" + (i + 1));
            }
            host.probeAdded(probe);
            host.portActivated(probe, port);

            ConfigModel config = Of(mode, numberOfLeds, group);
            // The first argument to both create methods is passed as null.
            presenter = mode == GroupViewModeEnum.UsageBar
                ? TestEnvironment.Factory.CreateUsageBarStatePresenter(null, config, stateService)
                : TestEnvironment.Factory.CreateChannelStatePresenter(null, config, stateService);
            return (StateView)presenter.ViewBase;
        }

        private void call(int channel, bool connected, QueueLineState.Origination origination, string calling, string called)
        {
            // Channel is 1-based, and the call's Uid is the channel number, so each channel has
            // its own call.
            Call c = new Call() { Uid = (ulong)channel, Active = true, Connected = connected, Origination = origination, Channel = port.Channels[channel - 1] };
            c.CallingPartyNumber = calling;
            c.CalledPartyNumber = called;
            // Connected calls are reported with the IDLE state and the rest with
            // MESSAGE_RECORDING.
            host.callChanged(probe, port, c, connected ? QueueLineState.CallState.IDLE : QueueLineState.CallState.MESSAGE_RECORDING);
        }

        /// <summary>
        /// An incoming call is matched on its calling number and an outgoing one on its called
        /// number; ? stands for one digit and * for any rest, a call passes if any filter matches,
        /// and a call with no origination stays idle even without filters.
        /// </summary>
        [Theory]
        [InlineData("", QueueLineState.Origination.Incoming, "555", "777", "C")]
        [InlineData("12*", QueueLineState.Origination.Incoming, "1234", "777", "C")]
        [InlineData("12*", QueueLineState.Origination.Incoming, "3124", "777", "I")]
        [InlineData("3?4", QueueLineState.Origination.Incoming, "314", "777", "C")]
        [InlineData("3?4", QueueLineState.Origination.Incoming, "3114", "777", "I")]
        [InlineData("12*,3?4", QueueLineState.Origination.Incoming, "304", "777", "C")]
        [InlineData("12*", QueueLineState.Origination.Outgoing, "777", "1299", "C")]
        [InlineData("12*", QueueLineState.Origination.Outgoing, "1299", "777", "I")]
        [InlineData("", QueueLineState.Origination.None, "1", "2", "I")]
        public void PartyFiltersDecideWhetherACallLightsItsLed(string localPartyFilter, QueueLineState.Origination origination, string calling, string called, string leds)
        {
            // Splitting with RemoveEmptyEntries turns an empty filter text into no filters at all.
            StateView view = show(GroupViewModeEnum.ChannelList, 10, Group("G", 0, Port(hostName, "S0", 1, localPartyFilter.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))), 1);
            call(1, true, origination, calling, called);
            Assert.Equal(leds, Leds(view, 0));
        }

        [Theory]
        [InlineData("host")]
        [InlineData("probe")]
        [InlineData("port")]
        public void AMissingOrDeactivatedAncestorDisablesTheChannels(string ancestor)
        {
            StateView view = show(GroupViewModeEnum.ChannelList, 10, Group("G", 0, Port(hostName, "S0", 2)), 2);
            call(1, true, QueueLineState.Origination.Incoming, "1", "2");
            Assert.Equal("CI", Leds(view, 0));

            // Each ancestor in turn is taken away and restored; after the restore the call on B1
            // shows as connected again.
            switch (ancestor)
            {
                case "host":
                    host.State = HostStateService.StateEnum.Missing;
                    Assert.Equal("DD", Leds(view, 0));
                    host.State = HostStateService.StateEnum.Present;
                    break;
                case "probe":
                    host.probeRemoved(probe);
                    Assert.Equal("DD", Leds(view, 0));
                    host.probeAdded(probe);
                    break;
                case "port":
                    host.portDeactivated(probe, port);
                    Assert.Equal("DD", Leds(view, 0));
                    host.portActivated(probe, port);
                    break;
            }
            Assert.Equal("CI", Leds(view, 0));
        }

        [Fact]
        public void ADisposedDisplayNoLongerListensToTheHost()
        {
            show(GroupViewModeEnum.ChannelList, 10, Group("G", 0, Port(hostName, "S0", 1)), 1);
            presenter.Dispose();

            foreach (string hostEvent in new[] { "ProbeStateChanged", "PortStateChanged", "ChannelStateChanged" })
            {
                // The private fields behind the three host events are read by reflection and must
                // be null, meaning no handler is left attached.
                Assert.Null(typeof(HostStateService).GetField(hostEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host));
            }
        }

        /// <summary>
        /// LEDs fill as connected, connecting, idle, then D for configured channels the port lacks,
        /// then N; calls past the limit or past the LEDs show O. With limit 0, 8 LEDs, 7 configured
        /// and 6 real channels: C, c, four idle, one D, one N. With limit 3 and 4 connected: CCC,
        /// then O, then NN.
        /// </summary>
        [Theory]
        [InlineData(0, 8, 1, 1, "CcIIIIDN")]
        [InlineData(3, 5, 1, 1, "CcINN")]
        [InlineData(3, 5, 4, 0, "CCONN")]
        [InlineData(0, 5, 6, 0, "CCCCO")]
        public void WorkloadLightsConnectedConnectingIdleUnavailableThenUnused(int channelLimit, int numberOfLeds, int connected, int connecting, string leds)
        {
            StateView view = show(GroupViewModeEnum.UsageBar, numberOfLeds, Group("G", channelLimit, Port(hostName, "S0", 7)), 6);
            for (int c = 1; c <= connected + connecting; ++c)
            {
                // The first connected channels get connected calls and the next connecting ones
                // get calls that are not connected.
                call(c, c <= connected, QueueLineState.Origination.Incoming, "1", "2");
            }
            Assert.Equal(leds, Leds(view, 0));
        }
    }
}
