/*
 * Maintains a three-level tree of hosts, devices and ports that is kept in step with a
 * StateService. The constructor subscribes to the service's host, probe and port change events and
 * then walks the hosts, probes and ports the service already has. Both paths go through the same
 * get-or-add helpers, which look a child up by Name and create it only when none matches. Each
 * node that is actually added raises TreeChanged once, passing the root. Every level keeps its
 * children in a SubTreeNodeCollection, which is observable.
 */
using com.selraren.recsClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace com.selraren.callIndicator.UI.Model
{
    public class AvailablePortsModel: IAvailablePortsModel
    {
        /// <summary>
        /// Handlers receive the root of the tree, not the node that was added.
        /// </summary>
        public delegate void TreeChangedDelegate(IPortTreeRootNode tree);
        public event TreeChangedDelegate TreeChanged;

        PortTreeRootNode treeRoot = new PortTreeRootNode();

        StateService stateService;

        public AvailablePortsModel(StateService stateService)
        {
            this.stateService = stateService;
            // The lambdas read SynchronizationContext.Current when the event is raised, so the
            // value comes from the raising thread, not from the thread that built the model.
            this.stateService.HostStateChanged += (sender, oldValue, newValue) =>
                stateService_HostStateChanged(sender, oldValue, newValue, SynchronizationContext.Current);
            this.stateService.ProbeStateChanged += (sender, oldValue, newValue) => 
                stateService_ProbeStateChanged(sender, oldValue, newValue, SynchronizationContext.Current);
            this.stateService.PortStateChanged += (sender, oldValue, newValue) => 
                stateService_PortStateChanged(sender, oldValue, newValue, SynchronizationContext.Current);
            // The tree is filled after subscribing, so a change raised during the walk is still
            // handled. The name lookup in the get-or-add helpers finds a node already added by
            // either path.
            populateTree();
        }

        public IPortTreeRootNode Tree { get { return treeRoot; } }

        /// <summary>
        /// Base of every node. It holds the Id and the child collection, and the collection is
        /// created with this node as its parent.
        /// </summary>
        class TreeNode: ITreeNode
        {
            public TreeNode(string id)
            {
                Id = id;
                subNodes = new SubTreeNodeCollection(this);
            }

            public string Id { get; private set; }

            /// <summary>
            /// This is the single child list at every level. The root exposes it as Hosts, a host
            /// as Devices and a device as Ports.
            /// </summary>
            protected SubTreeNodeCollection subNodes;

            public ISubTreeNodeCollection SubNodes { get { return subNodes; } }
        }

        class SubTreeNode: TreeNode, ISubTreeNode
        {
            public SubTreeNode(ITreeNode parent, string id, string name): base(id)
            {
                Name = name;
                Parent = parent;
            }

            public string Name { get; private set; }

            public ITreeNode Parent { get; set; }
        }

        /// <summary>
        /// Root of the tree, with the fixed Id "root". Host Ids do not include it.
        /// </summary>
        class PortTreeRootNode : TreeNode, IPortTreeRootNode
        {
            public PortTreeRootNode():base("root")
            {
            }

            public ISubTreeNodeCollection Hosts { get { return subNodes; } }
        }

        class HostTreeNode: SubTreeNode, IHostTreeNode
        {
            public HostTreeNode(IPortTreeRootNode parent, string id, string name): base(parent, id, name)
            {
            }

            public ISubTreeNodeCollection Devices { get { return subNodes; } }
        }

        class DeviceTreeNode: SubTreeNode, IDeviceTreeNode
        {
            public DeviceTreeNode(IHostTreeNode parent, string id, string name): base(parent, id, name)
            {
 	        }

            public ISubTreeNodeCollection Ports { get { return subNodes; } }
        }

        /// <summary>
        /// Leaf level. Its child collection exists, but no code here adds to it.
        /// </summary>
        class PortTreeNode: SubTreeNode, IPortTreeNode
        {
            public PortTreeNode(IDeviceTreeNode parent, string id, string name, int numberOfBchannels): base(parent, id, name)
            {
                NumberOfBChannels = numberOfBchannels;
            }

            public int NumberOfBChannels { get; private set; }
        }

        /// <summary>
        /// Child nodes are kept in an ObservableCollection, so bound views are notified of each
        /// addition and removal.
        /// </summary>
        class SubTreeNodeCollection: ObservableCollection<ISubTreeNode>, ISubTreeNodeCollection
        {
            public SubTreeNodeCollection(ITreeNode parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Removes a node together with all its descendants. It searches this collection and,
            /// failing that, each child's collection in turn, depth first. It returns true once the
            /// node has been found and removed anywhere below this collection, and false otherwise.
            /// </summary>
            public bool RecursiveRemove(ISubTreeNode node)
            {
                bool success = false;

                // The children are copied first because each recursive call removes from
                // node.SubNodes, and changing a collection while enumerating it throws
                // InvalidOperationException.
                List<ISubTreeNode> copyOfNodes = new List<ISubTreeNode>(node.SubNodes);
                foreach (ISubTreeNode childNode in copyOfNodes)
                {
                    node.SubNodes.RecursiveRemove(childNode);
                }

                success = Remove(node);

                // The node was not a direct child here, so each child's subtree is searched. The
                // loop stops at the first subtree that held it.
                if (!success)
                {
                    foreach (ISubTreeNode childNode in Items)
                    {
                        if (childNode.SubNodes.RecursiveRemove(node))
                        {
                            success = true;
                            break;
                        }
                    }
                }

                return success;
            }

            /// <summary>
            /// Returns a snapshot, so later changes to the collection do not alter the array.
            /// </summary>
            public ISubTreeNode[] ToArray()
            {
                ISubTreeNode[] array = new ISubTreeNode[Items.Count];

                Items.CopyTo(array, 0);

                return array;
            }

            ITreeNode parent;
        }

        // These notification events can occur on any thread
        void stateService_HostStateChanged(HostStateService sender, HostStateService.StateEnum oldValue, HostStateService.StateEnum newValue, SynchronizationContext synchronizationContext = null)
        {
            // Ensures that a node exists for the host. The tree records only presence, so the
            // state values do not change it.
            getOrAddHostNode(sender.HostName);
        }
        void stateService_ProbeStateChanged(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue, SynchronizationContext synchronizationContext = null)
        {
            // The host node is ensured first so that the device can be attached under it.
            IHostTreeNode hostTreeNode = getOrAddHostNode(sender.HostName);

            getOrAddDeviceNode(hostTreeNode, sender.Name);
        }
        void stateService_PortStateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue, SynchronizationContext synchronizationContext = null)
        {
            IHostTreeNode hostTreeNode = getOrAddHostNode(sender.HostName);
            // The device node for a port is looked up and named by sender.Serial.
            IDeviceTreeNode deviceTreeNode = getOrAddDeviceNode(hostTreeNode, sender.Serial);

            getOrAddPortNode(deviceTreeNode, sender.Name, sender.NumberOfBChannels);
        }

        /// <summary>
        /// Linear search of the direct children by Name that returns the first match or null. Ids
        /// are not compared.
        /// </summary>
        static ISubTreeNode findNode(ITreeNode parent, string name)
        {
            ISubTreeNode node = null;
            foreach (ISubTreeNode subNode in parent.SubNodes)
            {
                if (subNode.Name == name)
                {
                    node = subNode;
                    break;
                }
            }

            return node;
        }

        private IHostTreeNode getOrAddHostNode(string hostName)
        {
            IHostTreeNode hostTreeNode = findNode(treeRoot, hostName) as IHostTreeNode;
            if (hostTreeNode == null)
            {
                // A host's Id and Name are both the host name.
                hostTreeNode = new HostTreeNode(treeRoot, hostName, hostName);

                treeRoot.Hosts.Add(hostTreeNode);

                OnTreeChanged();
            }

            return hostTreeNode;
        }

        private IDeviceTreeNode getOrAddDeviceNode(IHostTreeNode hostTreeNode, string name)
        {
            IDeviceTreeNode deviceTreeNode = findNode(hostTreeNode, name) as IDeviceTreeNode;
            if (deviceTreeNode == null)
            {
                // Device Ids are built from the host Id. For example, host "h1" and device "p2"
                // give "h1/p2".
                deviceTreeNode = new DeviceTreeNode(hostTreeNode, hostTreeNode.Id + "/" + name, name);

                hostTreeNode.Devices.Add(deviceTreeNode);

                OnTreeChanged();
            }

            return deviceTreeNode;
        }

        private IPortTreeNode getOrAddPortNode(IDeviceTreeNode deviceTreeNode, string name, int numberOfBChannels)
        {
            IPortTreeNode portTreeNode = findNode(deviceTreeNode, name) as IPortTreeNode;
            if (portTreeNode == null)
            {
                // Port Ids extend the device Id with a dash, so port "3" under "h1/p2" gets
                // "h1/p2-3". A port found by name keeps the channel count it was created with, and
                // a later count passed here is not applied.
                portTreeNode = new PortTreeNode(deviceTreeNode, deviceTreeNode.Id + "-" + name, name, numberOfBChannels);

                deviceTreeNode.Ports.Add(portTreeNode);

                OnTreeChanged();
            }

            return portTreeNode;
        }

        /// <summary>
        /// Builds the tree from the service's current contents. One TreeChanged fires for each node
        /// added, so one host with one probe and two ports raises it four times.
        /// </summary>
        private void populateTree()
        {
            foreach (HostStateService hostStateService in stateService.HostStateServices)
            {
                IHostTreeNode hostTreeNode = getOrAddHostNode(hostStateService.HostName);

                foreach (ProbeStateService probeStateService in hostStateService.ProbeStateServices)
                {
                    IDeviceTreeNode deviceTreeNode = getOrAddDeviceNode(hostTreeNode, probeStateService.Name);

                    foreach (PortStateService portStateService in probeStateService.PortStateServices)
                    {
                        getOrAddPortNode(deviceTreeNode, portStateService.Name, portStateService.NumberOfBChannels);
                    }
                }
            }
        }

        private void OnTreeChanged()
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // check and the call cannot leave a null to invoke.
            TreeChangedDelegate temp = TreeChanged;
            if (temp != null)
                temp(Tree);
       }
    }
}
