/*
 * Builds the WinForms implementations of the view interfaces, one new instance per call: the main
 * view is made without an owner, and every other view gets the owner it is passed.
 */
namespace com.selraren.callIndicator.UI.View.WinForms
{
    public class ViewFactory : IViewFactory
    {
        public IMainView CreateMainView()
        {
            return new MainView();
        }

        public IStateView CreateStateView(IViewBase owner)
        {
            return new StateView(owner);
        }

        public IConfigView CreateConfigView(IViewBase owner)
        {
            return new ConfigView(owner);
        }

        public IGroupConfigView CreateGroupConfigView(IViewBase owner)
        {
            return new GroupConfigView(owner);
        }

        public IPortConfigView CreatePortConfigView(IViewBase owner)
        {
            return new PortConfigView(owner);
        }
    }
}
