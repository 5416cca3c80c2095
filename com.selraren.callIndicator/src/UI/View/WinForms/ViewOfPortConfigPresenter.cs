/*
 * Fixes ViewForm to IPortConfigPresenter and hands the parent view to its base.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    using Presenter;

    public class ViewOfPortConfigPresenter : ViewForm<IPortConfigPresenter>
    {
        public ViewOfPortConfigPresenter(IViewBase parent) : base(parent)
        {
        }
    }
}
