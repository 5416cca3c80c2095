using System;

namespace com.selraren.callIndicator.UI.View
{
    /// <summary>
    /// The answers a message box or dialog can give; 0 is none.
    /// </summary>
    [Flags]
    public enum MessageBoxAnswer
    {
        Ok = 0x01,
        Cancel = 0x02,
        Abort = 0x04,
        Retry = 0x08,
        Ignore = 0x10,
        Yes = 0x20,
        No = 0x40
    }

    public enum MessageBoxIconType
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }
}
