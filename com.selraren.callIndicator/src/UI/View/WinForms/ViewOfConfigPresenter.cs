/*
 * Binds the WinForms view to IConfigPresenter. The public constructor takes a parent view, while
 * the protected parameterless one leaves ParentView null.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    using System.Windows.Forms;

    using Presenter;

    public class ViewOfConfigPresenter : ViewForm<IConfigPresenter>
    {
        public ViewOfConfigPresenter(IViewBase parent) : base(parent)
        {
        }

        protected ViewOfConfigPresenter()
        {
            
        }
    }
}
