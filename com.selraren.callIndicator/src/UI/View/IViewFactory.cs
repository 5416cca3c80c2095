namespace com.selraren.callIndicator.UI.View
{
    /// <summary>
    /// Makes the views; each but the main view is made with the view that owns it.
    /// </summary>
    public interface IViewFactory
    {
        IMainView CreateMainView();
        IStateView CreateStateView(IViewBase owner);
        IConfigView CreateConfigView(IViewBase owner);
        IGroupConfigView CreateGroupConfigView(IViewBase owner);
        IPortConfigView CreatePortConfigView(IViewBase owner);
    }
}
