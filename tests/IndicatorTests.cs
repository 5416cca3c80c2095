/*
 * Runs the whole program through TestEnvironment.Start against a separate recording-server process
 * on port 20000 and watches the LEDs of the first row change as the server reports probes, ports
 * and calls. The server is given lines to send before or after the start, and each test polls with
 * WaitFor because updates arrive asynchronously. Other tests read the config file the program
 * writes, to check the defaults and the saved width.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View.WinForms;
using Xunit;
using static callIndicator.Tests.Config;
using static callIndicator.Tests.TestEnvironment;

namespace callIndicator.Tests
{
    /// <summary>
    /// The call indicator as it runs: started as Program.Main starts it, with the stand-in
    /// recording server on port 20000.
    /// </summary>
    public class IndicatorTests
    {
        /// <summary>
        /// Fields are separated by spaces here; RecsServer.Send turns them into TABs.
        /// </summary>
        private const string probe = "probe P1 present";
        private const string port = "port P1 S0 Reception active B1,B2,D";
        /// <summary>
        /// call1 is on channel B1 with calling number 1234, and call2 on B2 with 999, so only call1
        /// matches a 12* filter.
        /// </summary>
        private const string call1 = "call P1 S0 B1 1 1 1 Incoming IDLE 1234 Alice 5678 Bob";
        private const string call2 = "call P1 S0 B2 2 1 1 Incoming IDLE 999 Carol 5678 Bob";

        /// <summary>
        /// Any exception, such as a missing or not yet readable file, yields null so WaitFor can
        /// keep polling.
        /// </summary>
        private static ConfigModel readConfigFile()
        {
            try
            {
                return Read(File.ReadAllText(ConfigFile));
            }
            catch
            {
                return null;
            }
        }

        [Fact]
        public void FirstStartWritesTheDefaults()
        {
            // Start(null) deletes the config file, so the program has to write its defaults.
            IMainPresenter main = Start(null);
            WaitFor(() => readConfigFile() != null);

            ConfigModel config = readConfigFile();
            Assert.Equal(new[] { "localhost" }, config.Hosts);
            Assert.Equal(GroupViewModeEnum.UsageBar, config.DisplayMode);
            Assert.Equal(10, config.NumberOfLeds);
            Assert.Equal(100, config.Width);
            Assert.Equal(100, ((Form)main.ViewBase).Width);
        }

        [Fact]
        public void WorkloadRowFollowsTheCalls()
        {
            using (RecsServer server = new RecsServer(probe, port))
            {
                IMainPresenter main = Start(Xml(Of(GroupViewModeEnum.UsageBar, 4, Group("Reception", 0, Port("localhost", "S0", 2)))));
                // Four LEDs over a port of two channels: two idle, then two unused.
                WaitFor(() => Leds(main, 0) == "IINN");

                server.Send(call1);
                WaitFor(() => Leds(main, 0) == "CINN");
            }
        }

        [Fact]
        public void ChannelListShowsEachChannel()
        {
            using (RecsServer server = new RecsServer(probe, port, call2))
            {
                IMainPresenter main = Start(Xml(Of(GroupViewModeEnum.ChannelList, 10, Group("Reception", 0, Port("localhost", "S0", 2)))));
                // The channel list shows one LED per channel: B1 idle and B2 carrying call2.
                WaitFor(() => Leds(main, 0) == "IC");
            }
        }

        [Fact]
        public void CallsFailingThePartyFiltersShowAsIdle()
        {
            using (RecsServer server = new RecsServer(probe, port, call1, call2))
            {
                IMainPresenter main = Start(Xml(Of(GroupViewModeEnum.ChannelList, 10, Group("Filtered", 0, Port("localhost", "S0", 2, "12*")))));
                // Only call1's 1234 matches 12*, so call2 on B2 is shown idle.
                WaitFor(() => Leds(main, 0) == "CI");
            }
        }

        [Fact]
        public void ChannelsGoMissingWhileTheServerIsStopped()
        {
            string config = Xml(Of(GroupViewModeEnum.ChannelList, 10, Group("Reception", 0, Port("localhost", "S0", 2))));
            IMainPresenter main;
            using (RecsServer server = new RecsServer(probe, port, call1))
            {
                main = Start(config);
                WaitFor(() => Leds(main, 0) == "CI");
            }
            // Disposing the server kills its process, and both channels turn disabled.
            WaitFor(() => Leds(main, 0) == "DD");

            using (RecsServer server = new RecsServer(probe, port, call1))
            {
                // A new server process with the same lines brings the row back without restarting
                // the program.
                WaitFor(() => Leds(main, 0) == "CI");
            }
        }

        [Fact]
        public void ConfigurationOkRebuildsTheDisplay()
        {
            using (RecsServer server = new RecsServer(probe, port, call1))
            {
                IMainPresenter main = Start(Xml(Of(GroupViewModeEnum.ChannelList, 10, Group("Reception", 0, Port("localhost", "S0", 2)))));
                WaitFor(() => Leds(main, 0) == "CI");

                // Presses OK in the configuration dialog once it is shown.
                Timer timer = new Timer() { Interval = 50 };
                // ConfigurationClicked blocks while the modal dialog is shown, so a timer, whose
                // ticks the dialog's message loop still runs, finds the dialog and presses OK.
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                    if (dialog != null)
                    {
                        // Stopping first keeps a later tick from handling the dialog a second
                        // time.
                        timer.Stop();
                        ((ConfigView)dialog).Presenter.OkClicked();
                        // Setting DialogResult closes the modal dialog so ConfigurationClicked
                        // returns.
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                main.ConfigurationClicked();

                WaitFor(() => Leds(main, 0) == "CI");
            }
        }

        [Fact]
        public void ResizedWidthIsKeptForTheNextStart()
        {
            Form form = (Form)Start(null).ViewBase;
            form.Show();
            form.Width = 250;
            // The new width reaches the config file some time after the resize, so the file is
            // polled.
            WaitFor(() => readConfigFile() != null && readConfigFile().Width == 250);
            form.Close();

            // The file's contents are passed back to Start, which writes them again before the
            // second start.
            Assert.Equal(250, ((Form)Start(File.ReadAllText(ConfigFile)).ViewBase).Width);
        }

        [Fact]
        public void ExitFromTheMenuClosesTheWindow()
        {
            Form form = (Form)Start(null).ViewBase;
            form.Show();
            // Item 1 of the window's context menu is the exit entry, and the form is disposed
            // before the click returns.
            form.ContextMenuStrip.Items[1].PerformClick();
            Assert.True(form.IsDisposed);
        }
    }
}
