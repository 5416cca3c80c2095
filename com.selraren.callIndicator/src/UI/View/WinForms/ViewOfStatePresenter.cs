/*
 * Fixes ViewForm to IStatePresenter and hands the parent view to its base.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    using Presenter;

    public class ViewOfStatePresenter : ViewForm<IStatePresenter>
    {
        public ViewOfStatePresenter(IViewBase parent) : base(parent)
        {
        }
    }
}
