/*
 * Configuration interfaces at three levels. The top level holds host names, groups and display
 * options, each group holds a label, a channel limit and its ports, and each port names its host,
 * probe and port along with its channel count and the wildcard party filters that
 * FilterredPortState turns into regexes. Every level offers clone.
 */
using System.Collections.Generic;

namespace com.selraren.callIndicator.UI.Model
{
    public interface IConfigModel
    {
        IList<string> Hosts { get; }
        IList<IGroupConfigModel> Groups { get; }
        GroupViewModeEnum DisplayMode { get; set; }
        int NumberOfLeds { get; set; }
        bool ShowLabels { get; set; }
        int Width { get; set; }
        IConfigModel clone();
    }

    public interface IGroupConfigModel
    {
        string Label { get; set; }
        IList<IPortConfigModel> Ports { get; }
        int ChannelLimit { get; set; }
        IGroupConfigModel clone();
    }

    public interface IPortConfigModel
    {
        string HostName { get; }
        string ProbeName { get; }
        string PortName { get; }
        int MaxChannels { get; }
        ICollection<string> LocalPartyFilter { get; }
        ICollection<string> RemotePartyFilter { get; }
        IPortConfigModel clone();
    }
}
