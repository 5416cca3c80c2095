namespace com.selraren.callIndicator.UI.View.WinForms
{
    using Presenter;

    public class ViewOfMainPresenter : ViewForm<IMainPresenter>
    {
        /// <summary>
        /// The main view has no parent view.
        /// </summary>
        protected ViewOfMainPresenter()
        {
            
        }
    }
}
