/*
 * Drives the configuration, group and port dialogs through their presenters, with the WinForms
 * controls inside the views the factory builds. Each test changes controls or calls presenter
 * methods and then checks both what the lists show and what ends up in the models. The constructor
 * registers one host with probe P1 and ports S0 and S1 in a StateService of its own. Every
 * presenter here comes from TestEnvironment.Factory, which the constructor's Start sets.
 */
using System.Linq;
using System.Windows.Forms;
using com.selraren.callIndicator;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View;
using com.selraren.callIndicator.UI.View.WinForms;
using com.selraren.Data;
using Xunit;
using static callIndicator.Tests.Config;

namespace callIndicator.Tests
{
    /// <summary>
    /// The configuration dialogs through their presenters and the views ViewFactory makes, called
    /// the way the views call them. A host "rules.invalid" with probe P1 and ports S0 and S1 is
    /// available.
    /// </summary>
    public class DialogTests
    {
        private const string hostName = "rules.invalid";
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own StateService and
        /// host.
        /// </summary>
        private StateService stateService = new StateService();

        public DialogTests()
        {
            // Start(null) deletes any config file and sets TestEnvironment.Factory, which every
            // presenter below is made with.
            TestEnvironment.Start(null);
            HostStateService host = stateService.addHost(hostName).Object;
            Probe probe = new Probe(null, "P1");
            host.probeAdded(probe);
            // S0 gets two channels and S1 one, and both ports are activated so they appear among
            // the available ports.
            host.portActivated(probe, new Port(probe, "S0") { Activated = true, Channels = new[] { new Channel("B1"), new Channel("B2") } });
            host.portActivated(probe, new Port(probe, "S1") { Activated = true, Channels = new[] { new Channel("B1") } });
        }

        /// <summary>
        /// Finds a control of a view, shown as the user sees it.
        /// </summary>
        private static T find<T>(object view, string name) where T : Control
        {
            (view as Form)?.Show();
            // The search covers nested controls, and indexing [0] throws when no control has that
            // name.
            return (T)((Control)view).Controls.Find(name, true)[0];
        }

        private static string[] texts(ListView.ListViewItemCollection items)
        {
            return items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        private static ListViewItem item(EditableListView list, string text)
        {
            return list.Items.Cast<ListViewItem>().First(i => i.Text == text);
        }

        /// <summary>
        /// A group presenter is made under a configuration presenter over the same config, so both
        /// see the same hosts and groups.
        /// </summary>
        private IGroupConfigPresenter groupPresenter(ConfigModel config, IGroupConfigModel group)
        {
            IConfigPresenter configPresenter = TestEnvironment.Factory.CreateConfigPresenter(stateService, config);
            return TestEnvironment.Factory.CreateGroupConfigPresenter(configPresenter, stateService, config, group);
        }

        [Fact]
        public void ConfigurationDialogEditsACopyUntilOk()
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10, Group("A", 0, Port(hostName, "S0", 2)), Group("B", 0, Port(hostName, "S1", 1)));
            IConfigPresenter presenter = TestEnvironment.Factory.CreateConfigPresenter(stateService, config);
            ConfigView view = (ConfigView)presenter.ViewBase;
            ListView groups = find<ListView>(view, "listViewGroups");
            Assert.Equal(new[] { "A", "B" }, texts(groups.Items));
            // With nothing selected, all four list buttons start disabled.
            Assert.False(view.EditEnabled || view.RemoveEnabled || view.UpEnabled || view.DownEnabled);

            // Selecting the last of two groups enables Up but not Down, because it is already at
            // the end.
            groups.Items[1].Selected = true;
            Assert.True(view.EditEnabled && view.RemoveEnabled && view.UpEnabled);
            Assert.False(view.DownEnabled);
            presenter.UpClicked();
            Assert.Equal(new[] { "B", "A" }, texts(groups.Items));

            view.DisplayMode = GroupViewModeEnum.ChannelList;
            // The LED count only matters for the usage bar, so choosing the channel list disables
            // it.
            Assert.False(view.NumberOfLedsEnabled);
            view.ShowLabels = false;
            presenter.OkClicked();
            Assert.Equal(new[] { "B", "A" }, presenter.Model.Groups.Select(g => g.Label));
            Assert.Equal(GroupViewModeEnum.ChannelList, presenter.Model.DisplayMode);
            Assert.False(presenter.Model.ShowLabels);
            // OK yields a new model with the edits while the config passed in keeps its order, so
            // the dialog worked on a copy.
            Assert.Equal(new[] { "A", "B" }, config.Groups.Select(g => g.Label));

            IConfigPresenter cancelled = TestEnvironment.Factory.CreateConfigPresenter(stateService, config);
            find<ListView>(cancelled.ViewBase, "listViewGroups").Items[0].Selected = true;
            cancelled.RemoveClicked();
            cancelled.CancelClicked();
            // Cancel hands back the very config passed in, and the removal made before it is
            // dropped.
            Assert.Same(config, cancelled.Model);
            Assert.Equal(2, config.Groups.Count);
        }

        [Fact]
        public void GroupDialogBuildsTheGroupFromTheAvailablePorts()
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10);
            config.Hosts.Add(hostName);
            IGroupConfigPresenter presenter = groupPresenter(config, new GroupConfigModel());
            IGroupConfigView view = (IGroupConfigView)presenter.ViewBase;
            EditableListView available = find<EditableListView>(view, "listViewAvailablePorts");
            ListView selected = find<ListView>(view, "listViewSelectedPorts");
            // The available list flattens the tree as host, probe, then its ports.
            Assert.Equal(new[] { hostName, "P1", "S0", "S1" }, texts(available.Items));
            // OK stays disabled while the group has no label and no ports.
            Assert.False(view.OkEnabled);

            item(available, "P1").Selected = true;
            Assert.True(view.AddEnabled);
            // Adding the probe node adds each of its ports, shown as host/probe-port.
            presenter.AddClicked();
            Assert.Equal(new[] { hostName + "/P1-S0", hostName + "/P1-S1" }, texts(selected.Items));
            view.Label = "Reception";
            Assert.True(view.OkEnabled);

            // A host is added by pressing the list's add button, typing the name into the edit box
            // and ending the edit with true to commit it.
            available.ButtonAdd.PerformClick();
            find<TextBox>(view, "textBoxEditHost").Text = "other.invalid";
            find<ListViewEx>(available, "listView").EndEditing(true);
            Assert.Contains("other.invalid", texts(available.Items));
            // The new host goes into config.Hosts at once, before OK.
            Assert.Contains("other.invalid", config.Hosts);

            item(available, hostName).Selected = true;
            // Neither the host whose ports are in the group nor the probe node can be removed;
            // only the newly added host enables Remove.
            Assert.False(available.ButtonRemove.Enabled);
            item(available, "P1").Selected = true;
            Assert.False(available.ButtonRemove.Enabled);
            item(available, "other.invalid").Selected = true;
            Assert.True(available.ButtonRemove.Enabled);
            available.ButtonRemove.PerformClick();
            Assert.DoesNotContain("other.invalid", texts(available.Items));
            Assert.DoesNotContain("other.invalid", config.Hosts);
            // Removing a host also drops it from the state service, not just from the list and the
            // config.
            Assert.DoesNotContain("other.invalid", stateService.HostStateServices.Select(h => h.HostName));

            presenter.OkClicked();
            Assert.Equal("Reception", presenter.Model.Label);
            Assert.Equal(new[] { "S0", "S1" }, presenter.Model.Ports.Select(p => p.PortName));
        }

        [Fact]
        public void PortDialogStoresValidFilters()
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10);
            IGroupConfigPresenter group = groupPresenter(config, Group("G", 0, Port(hostName, "S0", 2)));
            IPortConfigPresenter presenter = TestEnvironment.Factory.CreatePortConfigPresenter(group, stateService, Port(hostName, "S0", 2));
            IPortConfigView view = (IPortConfigView)presenter.ViewBase;

            // Filters are typed as one comma-separated text; spaces after commas are allowed.
            view.LocalPartyFilter = "12*, 3?4";
            Assert.True(view.OkEnabled);
            view.RemotePartyFilter = "abc";
            // One invalid field is enough to disable OK, even while the other field is valid.
            Assert.False(view.OkEnabled);
            view.RemotePartyFilter = "9*";
            presenter.OkClicked();
            // After OK each filter is stored as its own entry with the spaces trimmed.
            Assert.Equal(new[] { "12*", "3?4" }, presenter.Model.LocalPartyFilter);
            Assert.Equal(new[] { "9*" }, presenter.Model.RemotePartyFilter);

            IGroupConfigPresenter shown = groupPresenter(config, Group("G", 0, presenter.Model));
            // Selected ports show their filters in parentheses: local filters joined by a comma, a
            // bar, then remote filters.
            Assert.Equal(new[] { hostName + "/P1-S0 (12*, 3?4 | 9*)" }, texts(find<ListView>(shown.ViewBase, "listViewSelectedPorts").Items));
        }

        /// <summary>
        /// Entries must be digit patterns with * or ? wildcards; spaces around commas are allowed,
        /// but letters, empty entries, other separators or spaces inside an entry are rejected.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("12*", true)]
        [InlineData(" 12* ,3?4 , 5", true)]
        [InlineData("abc", false)]
        [InlineData("1,,2", false)]
        [InlineData("1;2", false)]
        [InlineData("12 34", false)]
        public void FilterValidationAcceptsCommaSeparatedDigitPatterns(string filter, bool valid)
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10);
            IPortConfigPresenter presenter = TestEnvironment.Factory.CreatePortConfigPresenter(groupPresenter(config, new GroupConfigModel()), stateService, Port(hostName, "S0", 2));
            IPortConfigView view = (IPortConfigView)presenter.ViewBase;
            // Only the remote filter is set; the local filter stays empty from the Port helper.
            view.RemotePartyFilter = filter;
            Assert.Equal(valid, view.OkEnabled);
        }

        [Fact]
        public void GroupsMoveWithinTheListAndStopAtItsEnds()
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10, Group("A", 0), Group("B", 0), Group("C", 0));
            IConfigPresenter presenter = TestEnvironment.Factory.CreateConfigPresenter(stateService, config);
            ConfigView view = (ConfigView)presenter.ViewBase;
            ListView groups = find<ListView>(view, "listViewGroups");

            groups.Items[0].Selected = true;
            // Up on the first group changes nothing; Down then swaps A and B and the selection
            // follows A.
            presenter.UpClicked();
            Assert.Equal(new[] { "A", "B", "C" }, texts(groups.Items));
            presenter.DownClicked();
            Assert.Equal(new[] { "B", "A", "C" }, texts(groups.Items));
            Assert.Equal("A", view.SelectedGroup.Label);

            groups.Items[2].Selected = true;
            // Down on the last group is ignored, and removing it moves the selection to the group
            // now last.
            presenter.DownClicked();
            Assert.Equal(new[] { "B", "A", "C" }, texts(groups.Items));
            presenter.RemoveClicked();
            Assert.Equal(new[] { "B", "A" }, texts(groups.Items));
            Assert.Equal("A", view.SelectedGroup.Label);
        }

        /// <summary>
        /// Checks where a port lands when added while another is selected and how the selected-port
        /// list moves and removes entries. Only the last two letters of each entry, the port name,
        /// are compared.
        /// </summary>
        [Fact]
        public void PortsAreAddedBelowTheSelectionAndMoveWithinTheList()
        {
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10);
            IGroupConfigPresenter presenter = groupPresenter(config, Group("G", 0, Port(hostName, "S0", 2), Port(hostName, "S1", 1)));
            IGroupConfigView view = (IGroupConfigView)presenter.ViewBase;
            EditableListView available = find<EditableListView>(view, "listViewAvailablePorts");
            ListView selected = find<ListView>(view, "listViewSelectedPorts");

            selected.Items[0].Selected = true;
            item(available, "S1").Selected = true;
            // The added port goes right below the selected one at index 1 and becomes selected;
            // the same port may appear twice.
            presenter.AddClicked();
            Assert.Equal(new[] { "S0", "S1", "S1" }, texts(selected.Items).Select(t => t.Substring(t.Length - 2)));
            Assert.Equal(1, selected.SelectedIndices[0]);

            selected.Items[0].Selected = true;
            presenter.UpClicked();
            Assert.Equal(0, selected.SelectedIndices[0]);
            presenter.DownClicked();
            presenter.DownClicked();
            // Three Downs move S0 from index 0 to 2; the third one is ignored at the end, and Down
            // is then disabled.
            presenter.DownClicked();
            Assert.Equal(new[] { "S1", "S1", "S0" }, texts(selected.Items).Select(t => t.Substring(t.Length - 2)));
            Assert.False(view.DownEnabled);

            presenter.RemoveClicked();
            Assert.Equal(new[] { "S1", "S1" }, texts(selected.Items).Select(t => t.Substring(t.Length - 2)));
            // Removing the last entry selects the one that is now last, at index 1.
            Assert.Equal(1, selected.SelectedIndices[0]);
        }

        [Fact]
        public void HostIsRemovableOnlyWhileNoGroupUsesIt()
        {
            GroupConfigModel edited = Group("Edited", 0, Port("edited.invalid", "S0", 2));
            ConfigModel config = Of(GroupViewModeEnum.UsageBar, 10, Group("Other", 0, Port("other.invalid", "S0", 2)), edited);
            IGroupConfigPresenter presenter = groupPresenter(config, edited);
            foreach (string name in new[] { "other.invalid", "edited.invalid", "unused.invalid" })
            {
                // Registers all three hosts, so each can be looked up in a fresh tree.
                presenter.AddingHostNode(name);
            }
            // A new AvailablePortsModel over the same state service gives nodes to ask the
            // presenter about.
            IPortTreeRootNode tree = new AvailablePortsModel(stateService).Tree;
            System.Func<string, bool> removable = name => presenter.IsNodeRemovable(tree.Hosts.First(h => h.Name == name));

            // other.invalid is used by another group in the config and edited.invalid by the group
            // being edited; unused.invalid by neither.
            Assert.False(removable("other.invalid"));
            Assert.False(removable("edited.invalid"));
            Assert.True(removable("unused.invalid"));
            // SubNodes[0] of the host registered in the constructor is its probe, which is never
            // removable.
            Assert.False(presenter.IsNodeRemovable(tree.Hosts.First(h => h.Name == hostName).SubNodes[0]));

            find<ListView>(presenter.ViewBase, "listViewSelectedPorts").Items[0].Selected = true;
            presenter.RemoveClicked();
            // Taking the only port out of the dialog's list is enough, without pressing OK, to
            // make its host removable.
            Assert.True(removable("edited.invalid"));
        }
    }
}
