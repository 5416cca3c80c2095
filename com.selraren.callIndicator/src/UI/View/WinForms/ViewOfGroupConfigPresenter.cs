/*
 * Fixes ViewForm to IGroupConfigPresenter and hands the parent view to its base.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    using Presenter;

    public class ViewOfGroupConfigPresenter : ViewForm<IGroupConfigPresenter>
    {
        public ViewOfGroupConfigPresenter(IViewBase parent) : base(parent)
        {
        }
    }
}
