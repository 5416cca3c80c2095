/*
 * The two ways a group can be drawn: channel list or usage bar.
 */
namespace com.selraren.callIndicator.UI.Model
{
    public enum GroupViewModeEnum
    {
        ChannelList,
        UsageBar
    }
}
