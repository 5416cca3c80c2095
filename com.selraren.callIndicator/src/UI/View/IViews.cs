/*
 * View interfaces that the presenters drive. The main view exposes its width, the state view
 * manages group rows, and the three config dialogs expose their fields, list contents, selections
 * and the Enabled flags of their buttons as settable properties.
 */
using System.Collections.Generic;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;

namespace com.selraren.callIndicator.UI.View
{
    public interface IMainView : IView<IMainPresenter>
    {
        int Width { get; set; }
    }

    /// <summary>
    /// The LED display: one row per group, in the order added. AddGroup returns the handle that
    /// UpdateGroup and RemoveGroup take.
    /// </summary>
    public interface IStateView : IView<IStatePresenter>
    {
        void ShowView();
        int AddGroup(GroupInfo groupInfo);
        void UpdateGroup(int handle, GroupInfo groupInfo);
        void RemoveGroup(int handle);
    }

    public interface IConfigView : IView<IConfigPresenter>, IModalView
    {
        /// <summary>
        /// The group list is handed over as a whole collection, and the selection is then read or
        /// set through SelectedGroup.
        /// </summary>
        void UpdateGroupList(ICollection<IGroupConfigModel> groups);
        IGroupConfigModel SelectedGroup { get; set; }
        GroupViewModeEnum DisplayMode { get; set; }
        int NumberOfLeds { get; set; }
        bool NumberOfLedsEnabled { get; set; }
        bool ShowLabels { get; set; }
        bool EditEnabled { get; set; }
        bool RemoveEnabled { get; set; }
        bool UpEnabled { get; set; }
        bool DownEnabled { get; set; }
    }

    public interface IGroupConfigView : IView<IGroupConfigPresenter>, IModalView
    {
        string Label { get; set; }
        int ChannelLimit { get; set; }
        int MaxChannelLimit { get; set; }
        bool ChannelLimitEnabled { get; set; }
        /// <summary>
        /// The tree and the selected-ports list are both replaced as a whole, with selection
        /// handled through the two Selected properties.
        /// </summary>
        void UpdateAvailablePortsTree(IPortTreeRootNode tree);
        ISubTreeNode SelectedAvailablePortTreeItem { get; set; }
        void UpdateSelectedPortsList(ICollection<PortItem> portList);
        PortItem SelectedPortItem { get; set; }
        bool AddEnabled { get; set; }
        bool RemoveEnabled { get; set; }
        bool UpEnabled { get; set; }
        bool DownEnabled { get; set; }
        bool EditEnabled { get; set; }
        bool OkEnabled { get; set; }
    }

    public interface IPortConfigView : IView<IPortConfigPresenter>, IModalView
    {
        /// <summary>
        /// The filters are edited here as single strings, while IPortConfigModel holds them as
        /// string collections.
        /// </summary>
        string LocalPartyFilter { get; set; }
        string RemotePartyFilter { get; set; }
        bool OkEnabled { get; set; }
    }
}
