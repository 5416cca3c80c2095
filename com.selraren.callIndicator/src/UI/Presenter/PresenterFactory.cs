/*
 * Builds each presenter together with its view. The view comes from the view factory under a
 * parent view, the presenter is created and set on the view, and then init runs before the
 * presenter is returned. CreateMainPresenter keeps the main presenter, whose ViewBase parents the
 * state and configuration views, so it must be called before those. A null model argument gets a
 * new empty model.
 */
using com.selraren.callIndicator.UI.View;
using com.selraren.callIndicator.UI.Model;

namespace com.selraren.callIndicator.UI.Presenter
{
    public class PresenterFactory : IPresenterFactory
    {
        IViewFactory viewFactory;

        public PresenterFactory(IViewFactory viewFactory)
        {
            this.viewFactory = viewFactory;
        }


        private IMainPresenter mainPresenter;
        public IMainPresenter CreateMainPresenter()
        {
            IMainView view = viewFactory.CreateMainView();
            mainPresenter = new MainPresenter(this, view);
            // The presenter is set on the view before init, which already writes to the view.
            view.Presenter = mainPresenter;
            mainPresenter.init();
            return mainPresenter;
        }

        public IStatePresenter CreateUsageBarStatePresenter(IMainPresenter mainPresenter, IConfigModel configModel, StateService stateService)
        {
            // The parent view is taken from the stored main presenter, not from the mainPresenter
            // argument.
            IStateView view = viewFactory.CreateStateView(this.mainPresenter.ViewBase);
            IStatePresenter presenter = new WorkloadStatePresenter(this, view, new StateModel(), configModel, stateService);
            view.Presenter = presenter;
            presenter.init();
            return presenter;
        }

        public IStatePresenter CreateChannelStatePresenter(IMainPresenter mainPresenter, IConfigModel configModel,
        StateService stateService)
        {
            IStateView view = viewFactory.CreateStateView(this.mainPresenter.ViewBase);
            IStatePresenter presenter = new ChannelStatePresenter(this, view, new StateModel(), configModel, stateService);
            view.Presenter = presenter;
            presenter.init();
            return presenter;
        }

        public IConfigPresenter CreateConfigPresenter(StateService stateService, IConfigModel model = null)
        {
            IConfigView view = viewFactory.CreateConfigView(mainPresenter.ViewBase);
            IConfigPresenter presenter = new ConfigPresenter(this, view, model == null ? new ConfigModel() : model, stateService);
            view.Presenter = presenter;
            presenter.init();
            return presenter;
        }

        public IGroupConfigPresenter CreateGroupConfigPresenter(
            IConfigPresenter configPresenter, StateService stateService, IConfigModel configModel, IGroupConfigModel groupConfigModel = null)
        {
            // Group dialogs are parented to the configuration dialog's view, and port dialogs to
            // the group dialog's view.
            IGroupConfigView view = viewFactory.CreateGroupConfigView(configPresenter.ViewBase);
            IGroupConfigPresenter presenter =
                new GroupConfigPresenter(this, view, configModel, groupConfigModel == null ? new GroupConfigModel() : groupConfigModel, stateService);
            view.Presenter = presenter;
            presenter.init();
            return presenter;
        }

        public IPortConfigPresenter CreatePortConfigPresenter(
            IGroupConfigPresenter groupConfigPresenter, StateService stateService,
            IPortConfigModel model = null)
        {
            IPortConfigView view = viewFactory.CreatePortConfigView(groupConfigPresenter.ViewBase);
            IPortConfigPresenter presenter = new PortConfigPresenter(this, view, model == null ? new PortConfigModel() : model, stateService);
            view.Presenter = presenter;
            presenter.init();
            return presenter;
        }
    }
}
