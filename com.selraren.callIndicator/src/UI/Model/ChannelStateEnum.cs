/*
 * States a channel can show; FilterredOut marks calls rejected by port filters.
 */
namespace com.selraren.callIndicator.UI.Model
{
    public enum ChannelStateEnum
    {
        Unknown,
        Missing,
        Deactivated,
        Idle,
        Connecting,
        Connected,
        FilterredOut
    }
}
