/*
 * Builds configuration models in one nested call for the tests, writes and reads them as XML
 * through one shared serializer, and turns the LED states of a display row into a string of
 * letters so a whole row can be compared in one assertion. Tests nest Port inside Group inside Of,
 * then either hand the model to a presenter or pass its Xml to a program start.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View;
using com.selraren.callIndicator.UI.View.WinForms;

namespace callIndicator.Tests
{
    /// <summary>
    /// Builds configurations and reads back what the display shows.
    /// </summary>
    public static class Config
    {
        public static ConfigModel Of(GroupViewModeEnum mode, int numberOfLeds, params IGroupConfigModel[] groups)
        {
            // ShowLabels, ShowTitleBar and Width are fixed here, so a test that needs other values
            // sets them on the returned model, as the round-trip test does with Width 250.
            ConfigModel config = new ConfigModel() { DisplayMode = mode, NumberOfLeds = numberOfLeds, ShowLabels = true, ShowTitleBar = true, Width = 100 };
            // Groups are appended in argument order, so row 0 of a display is the first group
            // passed.
            foreach (IGroupConfigModel group in groups)
            {
                config.Groups.Add(group);
            }
            return config;
        }

        public static GroupConfigModel Group(string label, int channelLimit, params IPortConfigModel[] ports)
        {
            GroupConfigModel group = new GroupConfigModel() { Label = label, ChannelLimit = channelLimit };
            foreach (IPortConfigModel port in ports)
            {
                group.Ports.Add(port);
            }
            return group;
        }

        public static PortConfigModel Port(string hostName, string portName, int maxChannels, params string[] localPartyFilter)
        {
            // ProbeName is always P1, the probe name the hosts in the dialog and rule tests and
            // the server lines use.
            PortConfigModel port = new PortConfigModel() { HostName = hostName, ProbeName = "P1", PortName = portName, MaxChannels = maxChannels };
            foreach (string filter in localPartyFilter)
            {
                port.LocalPartyFilter.Add(filter);
            }
            return port;
        }

        /// <summary>
        /// One serializer with the root element named Configuration serves both Xml and Read, and
        /// readConfigFile parses the program's own config file with it too.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(ConfigModel), new XmlRootAttribute("Configuration"));

        public static string Xml(ConfigModel config)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, config);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static ConfigModel Read(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (ConfigModel)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// The LEDs of a row as letters: None N, Disabled D, Idle I, Connecting c, Connected C,
        /// Overflow O.
        /// </summary>
        public static string Leds(StateView view, int row)
        {
            // Each LED state's numeric value indexes the six letters, so the letter order must
            // follow the order of the state values.
            return new string(view.Groups[row].LedStates.Select(led => "NDIcCO"[(int)led]).ToArray());
        }

        public static string Leds(IMainPresenter main, int row)
        {
            // Only the form's direct controls are searched, and the last StateView among them is
            // taken; Last throws if the form holds none yet.
            return Leds(((Form)main.ViewBase).Controls.OfType<StateView>().Last(), row);
        }
    }
}
