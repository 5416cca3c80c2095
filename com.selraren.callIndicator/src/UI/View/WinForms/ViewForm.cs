/*
 * Adds a settable Presenter of type T to the WinForms view base and passes any parent view up to
 * it.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    using UI.Presenter;

    public abstract class ViewForm<T> : ViewBaseForm, IView<T> where T : IPresenter
    {
        protected ViewForm(IViewBase parentView) : base(parentView)
        {
        }

        protected ViewForm()
        {
            
        }
        public T Presenter { get; set; }
    }
}
