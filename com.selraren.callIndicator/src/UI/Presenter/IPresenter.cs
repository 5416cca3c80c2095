/*
 * Presenter contracts for the view layer. Every presenter has init, a view, LocalizationChanged
 * and Dispose. State presenters show a display, while modal presenters return a MessageBoxAnswer
 * from Show. The main, config, group config and port config presenters take the button, selection
 * and field events their views pass on, and the factory builds each presenter together with the
 * configuration, state service and model it works on.
 */
using System;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.View;

namespace com.selraren.callIndicator.UI.Presenter
{
    public interface IPresenter : IDisposable
    {
        void init();
        IViewBase ViewBase { get; }
        void LocalizationChanged();
    }

    public interface IStatePresenter : IPresenter
    {
        void Show();
    }

    public interface IModalPresenter : IPresenter
    {
        /// <summary>
        /// The answer comes back as a MessageBoxAnswer, a flags enum whose values can be combined.
        /// </summary>
        MessageBoxAnswer Show();
    }

    public interface INonModalPresenter : IPresenter
    {
    }

    public interface IMainPresenter : IPresenter
    {
        void ConfigurationClicked();
        void ExitClicked();
        void WidthChanged(int width);
        IConfigModel ConfigModel { get; }
    }

    public interface IConfigPresenter : IModalPresenter
    {
        IConfigModel Model { get; }
        void AddClicked();
        void EditClicked();
        void RemoveClicked();
        void UpClicked();
        void DownClicked();
        void OkClicked();
        void CancelClicked();
        void SelectedGroupChanged();
        void DisplayModeChanged();
        void NumLedsChanged();
    }

    public interface IGroupConfigPresenter : IModalPresenter
    {
        IGroupConfigModel Model { get; }
        void AddClicked();
        void RemoveClicked();
        void UpClicked();
        void DownClicked();
        void EditClicked();
        void OkClicked();
        void CancelClicked();
        void ChannelLimitCheckChanged(bool enabled);
        void AddingHostNode(string hostName);
        void RemovingHostNode(ISubTreeNode node);
        bool IsNodeRemovable(ISubTreeNode node);
        void SelectedPortTreeNodeChanged();
        void SelectedPortItemChanged();
        void Validate();
    }

    public interface IPortConfigPresenter : IModalPresenter
    {
        IPortConfigModel Model { get; }
        void OkClicked();
        void CancelClicked();
        void Validate();
    }

    public interface IPresenterFactory
    {
        IMainPresenter CreateMainPresenter();
        IStatePresenter CreateUsageBarStatePresenter(IMainPresenter mainPresenter, IConfigModel configModel, StateService stateService);
        IStatePresenter CreateChannelStatePresenter(IMainPresenter mainPresenter, IConfigModel configModel, StateService stateService);
        IConfigPresenter CreateConfigPresenter(StateService stateService, IConfigModel model = null);
        IGroupConfigPresenter CreateGroupConfigPresenter(IConfigPresenter configPresenter, StateService stateService, IConfigModel configModel, IGroupConfigModel groupConfigModel = null);
        /// <summary>
        /// Each nested dialog's presenter receives the presenter one level up: a port config
        /// presenter is made with a group config presenter, and a group config presenter with a
        /// config presenter. The model argument is optional at each level.
        /// </summary>
        IPortConfigPresenter CreatePortConfigPresenter(IGroupConfigPresenter groupConfigPresenter, StateService stateService, IPortConfigModel model = null);
    }
}
