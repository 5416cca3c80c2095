/*
 * Runs the dialog that edits one group: its label, an optional channel limit and an ordered list
 * of ports. All edits go to a clone of the group passed in. OkClicked makes that clone the
 * committed model, which Model then returns, and CancelClicked throws the clone away. init must
 * run first, because it creates the available-ports tree model, subscribes to its changes and
 * fills the view. Each change to the port list rebuilds every PortItem from the clone's Ports and
 * then reselects one by model reference, since the old entries are discarded.
 */
using System.Collections.Generic;
using System.Linq;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.View;

namespace com.selraren.callIndicator.UI.Presenter
{
    public class GroupConfigPresenter : ModalPresenter, IGroupConfigPresenter
    {
        /// <summary>
        /// The committed group. Only OkClicked replaces it with the edited copy, and
        /// IsNodeRemovable compares it by reference to skip this group among configModel.Groups.
        /// </summary>
        private IGroupConfigModel groupConfigModel;
        /// <summary>
        /// Working copy that every button edits. It is re-cloned from groupConfigModel after OK and
        /// on Cancel, so later edits never touch the committed group.
        /// </summary>
        private IGroupConfigModel newGroupConfigModel;
        private IConfigModel configModel;
        private IGroupConfigView view;
        private StateService stateService;
        private AvailablePortsModel availablePortsModel;
        /// <summary>
        /// Mirrors newGroupConfigModel.Ports one to one and in the same order; each PortItem's Tag
        /// is the port model itself.
        /// </summary>
        private List<PortItem> selectedPortItems;

        public GroupConfigPresenter(IPresenterFactory presenterFactory, IGroupConfigView view, IConfigModel configModel,
            IGroupConfigModel groupConfigModel, StateService stateService)
            : base(presenterFactory, view)
        {
            this.configModel = configModel;
            this.groupConfigModel = groupConfigModel;
            this.newGroupConfigModel = groupConfigModel.clone();
            this.view = view;
            this.stateService = stateService;
        }

        /// <summary>
        /// availablePortsModel is created only in init, so init must have run before Dispose
        /// detaches the tree handler.
        /// </summary>
        public override void Dispose()
        {
            availablePortsModel.TreeChanged -= availablePortsModel_TreeChanged;
            base.Dispose();
        }

        public override void init()
        {
            availablePortsModel = new AvailablePortsModel(stateService);
            availablePortsModel.TreeChanged += availablePortsModel_TreeChanged;

            view.Label = newGroupConfigModel.Label;
            view.MaxChannelLimit = configModel.NumberOfLeds;
            // A stored limit of 0 means no limit, which is also what OkClicked writes when the box
            // is unchecked.
            view.ChannelLimitEnabled = newGroupConfigModel.ChannelLimit > 0;
            // Clamps to the maximum set just above: with NumberOfLeds 10 and a stored limit of 16,
            // the view shows 10.
            view.ChannelLimit = System.Math.Min(view.MaxChannelLimit, newGroupConfigModel.ChannelLimit);
            view.UpdateAvailablePortsTree(availablePortsModel.Tree);
            updateSelectedPortsList(newGroupConfigModel.Ports);
            Validate();
        }

        public IGroupConfigModel Model
        {
            get { return groupConfigModel; }
        }

        public void AddClicked()
        {
            // A host adds every port of each of its devices, and a device adds each of its ports,
            // both in name order. Other node types add nothing, and the tree is redrawn either
            // way.
            ISubTreeNode selectedPortTreeNode = view.SelectedAvailablePortTreeItem;
            if (selectedPortTreeNode is IPortTreeNode)
            {
                addSelectedPortNode(selectedPortTreeNode as IPortTreeNode);
            }
            else if (selectedPortTreeNode is IDeviceTreeNode)
            {
                addSelectedDeviceNode(selectedPortTreeNode as IDeviceTreeNode);
            }
            else if (selectedPortTreeNode is IHostTreeNode)
            {
                addSelectedHostNode(selectedPortTreeNode as IHostTreeNode);
            }
            view.UpdateAvailablePortsTree(availablePortsModel.Tree);
        }

        /// <summary>
        /// A new port goes right after the selected port and becomes the selection, so ports added
        /// in a device loop stay in name order after it. With ports [A, B, C] and B selected, the
        /// index becomes 2 and the list becomes [A, B, X, C]. With C selected, index 3 equals
        /// Count, so X is appended, as it is when nothing is selected.
        /// </summary>
        private void addSelectedPortNode(IPortTreeNode selectedPortTreeNode)
        {
            IPortConfigModel currentPortConfigModel = SelectedPortConfigModel;
            PortConfigModel newPortConfigModel = new PortConfigModel();
            newPortConfigModel.PortName = selectedPortTreeNode.Name;
            // The tree nests host, then device, then port, so the parent gives the probe name and
            // the grandparent gives the host name.
            newPortConfigModel.ProbeName = (selectedPortTreeNode.Parent as ISubTreeNode).Name;
            newPortConfigModel.HostName = ((selectedPortTreeNode.Parent as ISubTreeNode).Parent as ISubTreeNode).Name;
            newPortConfigModel.MaxChannels = selectedPortTreeNode.NumberOfBChannels;

            int index = -1;
            if (currentPortConfigModel != null)
            {
                index = newGroupConfigModel.Ports.IndexOf(currentPortConfigModel);
                if (index >= 0)
                {
                    index++;
                }
            }
            if (index >= 0 && index < newGroupConfigModel.Ports.Count)
            {
                newGroupConfigModel.Ports.Insert(index, newPortConfigModel);
            }
            else
            {
                newGroupConfigModel.Ports.Add(newPortConfigModel);
            }
            updateSelectedPortsList(newGroupConfigModel.Ports);
            // Reselects by reference among the freshly rebuilt items; the next add in a device or
            // host loop reads this selection back as its insertion point.
            SelectedPortConfigModel = newPortConfigModel;
        }

        private void addSelectedDeviceNode(IDeviceTreeNode selectedDeviceTreeNode)
        {
            foreach (IPortTreeNode portTreeNode in selectedDeviceTreeNode.Ports.OrderBy(n => n.Name))
            {
                addSelectedPortNode(portTreeNode);
            }
        }

        private void addSelectedHostNode(IHostTreeNode selectedHostTreeNode)
        {
            foreach (IDeviceTreeNode deviceTreeNode in selectedHostTreeNode.Devices.OrderBy(n => n.Name))
            {
                addSelectedDeviceNode(deviceTreeNode);
            }
        }

        /// <summary>
        /// Text is host/probe-port followed by the non-empty filter lists in brackets. For host h,
        /// probe p and port 1, local filters 100 and 101 with no remote filter give "h/p-1 (100,
        /// 101)". When both lists are set, they are joined as "(local | remote)".
        /// </summary>
        private PortItem createPortItem(IPortConfigModel portConfigModel)
        {
            PortItem pi = new PortItem();
            pi.Text = portConfigModel.HostName + "/" + portConfigModel.ProbeName + "-" + portConfigModel.PortName;
            var localParties = string.Join(", ", portConfigModel.LocalPartyFilter.ToArray());
            var remoteParties = string.Join(", ", portConfigModel.RemotePartyFilter.ToArray());
            var partyConfigs = new List<string>();
            if (!string.IsNullOrEmpty(localParties))
            {
                partyConfigs.Add(localParties);
            }
            if (!string.IsNullOrEmpty(remoteParties))
            {
                partyConfigs.Add(remoteParties);
            }
            if (partyConfigs.Count > 0)
            {
                pi.Text = pi.Text + " (" + string.Join(" | ", partyConfigs.ToArray()) + ")";
            }
            // The Tag links the list entry back to its model for the selection and index lookups.
            pi.Tag = portConfigModel;
            return pi;
        }

        /// <summary>
        /// Reads and writes the view's selection as port models. The setter compares Tags by
        /// reference with the models in selectedPortItems, so it must follow the rebuild of the
        /// current list. A null or unknown model clears the selection.
        /// </summary>
        private IPortConfigModel SelectedPortConfigModel
        {
            get
            {
                PortItem pi = view.SelectedPortItem;
                if (pi == null)
                {
                    return null;
                }
                else
                {
                    return pi.Tag as IPortConfigModel;
                }
            }
            set
            {
                foreach (PortItem pi in selectedPortItems)
                {
                    if ((pi.Tag as IPortConfigModel) == value)
                    {
                        view.SelectedPortItem = pi;
                        return;
                    }
                }
                view.SelectedPortItem = null;
            }
        }

        /// <summary>
        /// Replaces every PortItem with a new one, so the view's earlier selection no longer
        /// belongs to the list, and callers reselect afterwards.
        /// </summary>
        private void updateSelectedPortsList(ICollection<IPortConfigModel> portConfigList)
        {
            selectedPortItems = new List<PortItem>();
            foreach (IPortConfigModel portConfigModel in portConfigList)
            {
                selectedPortItems.Add(createPortItem(portConfigModel));
            }
            view.UpdateSelectedPortsList(selectedPortItems);
        }

        /// <summary>
        /// After removal, the entry that moved into the freed index is selected, or the new last
        /// entry if the last one went. Removing C from [A, B, C] leaves index 2 with Count 2, so B
        /// is selected. An emptied list selects nothing.
        /// </summary>
        public void RemoveClicked()
        {
            IPortConfigModel currentPortConfigModel = SelectedPortConfigModel;
            if (currentPortConfigModel != null)
            {
                int index = newGroupConfigModel.Ports.IndexOf(currentPortConfigModel);
                if (index >= 0)
                {
                    newGroupConfigModel.Ports.RemoveAt(index);
                    updateSelectedPortsList(newGroupConfigModel.Ports);
                    if (index >= newGroupConfigModel.Ports.Count)
                    {
                        index = newGroupConfigModel.Ports.Count - 1;
                    }
                    if (index >= 0 && index < newGroupConfigModel.Ports.Count)
                    {
                        SelectedPortConfigModel = newGroupConfigModel.Ports[index];
                    }
                }
            }

            view.UpdateAvailablePortsTree(availablePortsModel.Tree);
        }

        /// <summary>
        /// Swaps the selection with its predecessor. With C in [A, B, C], index becomes 1, C is
        /// removed from 2 and inserted at 1, giving [A, C, B]. The first entry, or a model not in
        /// the list (IndexOf gives -1), leaves the index below 0, and nothing moves.
        /// </summary>
        public void UpClicked()
        {
            IPortConfigModel currentPortConfigModel = SelectedPortConfigModel;
            if (currentPortConfigModel != null)
            {
                int index = newGroupConfigModel.Ports.IndexOf(currentPortConfigModel);
                index--;
                if (index >= 0)
                {
                    newGroupConfigModel.Ports.RemoveAt(index + 1);
                    newGroupConfigModel.Ports.Insert(index, currentPortConfigModel);

                    updateSelectedPortsList(newGroupConfigModel.Ports);
                    SelectedPortConfigModel = currentPortConfigModel;
                }
            }
        }

        /// <summary>
        /// Swaps the selection with its successor. For A in [A, B, C], index is 1; removing A gives
        /// [B, C], and inserting at 1 gives [B, A, C]. For B, index is 2 and the removal leaves two
        /// items, so B is appended, giving [A, C, B]. The last entry fails index &lt; Count and
        /// stays put.
        /// </summary>
        public void DownClicked()
        {
            IPortConfigModel currentPortConfigModel = SelectedPortConfigModel;
            if (currentPortConfigModel != null)
            {
                int index = newGroupConfigModel.Ports.IndexOf(currentPortConfigModel);
                if (index >= 0)
                {
                    index++;
                    if (index < newGroupConfigModel.Ports.Count)
                    {
                        newGroupConfigModel.Ports.RemoveAt(index - 1);
                        if (index < newGroupConfigModel.Ports.Count)
                        {
                            newGroupConfigModel.Ports.Insert(index, currentPortConfigModel);
                        }
                        else
                        {
                            newGroupConfigModel.Ports.Add(currentPortConfigModel);
                        }
                        updateSelectedPortsList(newGroupConfigModel.Ports);
                        SelectedPortConfigModel = currentPortConfigModel;
                    }
                }
            }
        }

        public void EditClicked()
        {
            IPortConfigModel currentPortConfigModel = SelectedPortConfigModel;
            if (currentPortConfigModel != null)
            {
                int index = newGroupConfigModel.Ports.IndexOf(currentPortConfigModel);
                if (index >= 0)
                {
                    // The port dialog is shown modally, and the using block disposes it after its
                    // Model has been read.
                    using (IPortConfigPresenter portConfigPresenter = Factory.CreatePortConfigPresenter(this, stateService, currentPortConfigModel))
                    {
                        if (portConfigPresenter.Show() == MessageBoxAnswer.Ok)
                        {
                            // On OK, the entry at the same position is replaced by the dialog's
                            // Model. That may be a different object from the one passed in, which
                            // is why the reselect uses that Model.
                            newGroupConfigModel.Ports.RemoveAt(index);
                            if (index < newGroupConfigModel.Ports.Count)
                            {
                                newGroupConfigModel.Ports.Insert(index, portConfigPresenter.Model);
                            }
                            else
                            {
                                newGroupConfigModel.Ports.Add(portConfigPresenter.Model);
                            }
                            updateSelectedPortsList(newGroupConfigModel.Ports);
                            SelectedPortConfigModel = portConfigPresenter.Model;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The prefill checks the stored limit, not the view's, so it applies only while the group
        /// has no committed limit; the value it fills in is the LED count.
        /// </summary>
        public void ChannelLimitCheckChanged(bool enabled)
        {
            if (enabled && newGroupConfigModel.ChannelLimit == 0)
            {
                view.ChannelLimit = configModel.NumberOfLeds;
            }
            view.ChannelLimitEnabled = enabled;
        }

        public void OkClicked()
        {
            newGroupConfigModel.Label = view.Label;
            // A disabled limit is stored as 0, the same no-limit value that init reads.
            newGroupConfigModel.ChannelLimit = view.ChannelLimitEnabled ? view.ChannelLimit : 0;

            groupConfigModel = newGroupConfigModel;
            // A fresh clone keeps further edits in this dialog from reaching the model just
            // committed.
            newGroupConfigModel = groupConfigModel.clone();
        }

        public void CancelClicked()
        {
            newGroupConfigModel = groupConfigModel.clone();
        }

        /// <summary>
        /// Registers the host with the state service and adds it to the configured host list unless
        /// it is already there.
        /// </summary>
        public void AddingHostNode(string hostName)
        {
            stateService.addHost(hostName);
            if (!configModel.Hosts.Contains(hostName))
            {
                configModel.Hosts.Add(hostName);
            }
        }

        /// <summary>
        /// Only host nodes are handled: the node leaves the state service, the tree and the
        /// configured hosts, and then the tree is redrawn.
        /// </summary>
        public void RemovingHostNode(ISubTreeNode node)
        {
            IHostTreeNode hostNode = node as IHostTreeNode;
            if (hostNode != null)
            {
                stateService.removeHost(hostNode.Name);
                foreach (ISubTreeNode h in availablePortsModel.Tree.Hosts)
                {
                    if (node == h)
                    {
                        // The loop breaks right after the removal, so the Hosts collection is not
                        // enumerated again once it has changed. A node that is not a top-level
                        // host in the tree is not removed from it.
                        availablePortsModel.Tree.Hosts.RecursiveRemove(node);
                        break;
                    }
                }
                configModel.Hosts.Remove(hostNode.Name);
                view.UpdateAvailablePortsTree(availablePortsModel.Tree);
            }
        }

        /// <summary>
        /// A host may be removed only when no port uses it, neither in the other groups of
        /// configModel nor in this group's working copy. The committed version of this group is
        /// skipped because its pending state lives in newGroupConfigModel. So removing the last
        /// port of host h here makes h removable, even though the stored group still lists it.
        /// Non-host nodes are never removable.
        /// </summary>
        public bool IsNodeRemovable(ISubTreeNode node)
        {
            bool removable = false;
            if (node is IHostTreeNode)
            {
                removable = true;
                IHostTreeNode hostNode = node as IHostTreeNode;
                foreach (IGroupConfigModel g in configModel.Groups)
                {
                    if (g != groupConfigModel)
                    {
                        foreach (IPortConfigModel p in g.Ports)
                        {
                            if (p.HostName == hostNode.Name)
                            {
                                removable = false;
                                break;
                            }
                        }
                    }
                    if (!removable)
                    {
                        break;
                    }
                }
                if (removable)
                {
                    foreach (IPortConfigModel p in newGroupConfigModel.Ports)
                    {
                        if (p.HostName == hostNode.Name)
                        {
                            removable = false;
                            break;
                        }
                    }
                }
            }
            return removable;
        }

        public void SelectedPortTreeNodeChanged()
        {
            view.AddEnabled = (view.SelectedAvailablePortTreeItem != null);
        }

        public void SelectedPortItemChanged()
        {
            // Up and Down follow the position: in a list of 3, index 0 enables only Down, index 2
            // enables only Up, and index 1 enables both.
            PortItem pi = view.SelectedPortItem;
            view.EditEnabled = view.RemoveEnabled = (pi != null);
            if (pi == null)
            {
                view.DownEnabled = view.UpEnabled = false;
            }
            else
            {
                int index = newGroupConfigModel.Ports.IndexOf(pi.Tag as IPortConfigModel);
                view.DownEnabled = index < newGroupConfigModel.Ports.Count - 1;
                view.UpEnabled = index > 0;
            }
        }

        public void Validate()
        {
            // OK needs a non-empty label in the view and at least one port in the working copy.
            this.view.OkEnabled = !string.IsNullOrEmpty(view.Label) && newGroupConfigModel.Ports.Count > 0;
        }

        /// <summary>
        /// Keeps the view's tree in step whenever the available-ports model reports a new tree.
        /// </summary>
        private void availablePortsModel_TreeChanged(IPortTreeRootNode tree)
        {
            view.UpdateAvailablePortsTree(tree);
        }
    }
}
