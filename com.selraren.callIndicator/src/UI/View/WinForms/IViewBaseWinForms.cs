using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// A view that is a WinForms form; child views are placed into its Controls.
    /// </summary>
    public interface IViewBaseWinForms : IViewBase
    {
        Form WinForm { get; }
        Control.ControlCollection Controls { get; }
    }
}
