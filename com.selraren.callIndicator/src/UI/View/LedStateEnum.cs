namespace com.selraren.callIndicator.UI.View
{
    /// <summary>
    /// None, the default, is the unlit LED.
    /// </summary>
    public enum LedStateEnum
    {
        None,
        Disabled,
        Idle,
        Connecting,
        Connected,
        Overflow
    }
}
