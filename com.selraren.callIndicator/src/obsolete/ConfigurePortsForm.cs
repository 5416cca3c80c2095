/*
 * Lets the user choose which ports of which hosts are shown and how they are grouped, using two
 * trees: available ports (host, probe, port, with checkboxes) and displayed ports (groups of
 * ports). Load builds the displayed tree from Groups first, then the available tree from clones of
 * Hosts. Each host connects on a thread-pool worker, and its probe nodes are built and attached
 * back on the UI thread. Checking a port adds it to the displayed tree and unchecking removes it;
 * the two trees are linked by shared PortDescription objects and by the "host:probe-port" name. On
 * OK the trees are turned back into Hosts and Groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace com.selraren.callIndicator.obsolete
{
	/// <summary>
	/// Dialog that edits Hosts and Groups; both must be set before it loads, and they hold the
	/// edited result only after OK.
	/// </summary>
	public class ConfigurePortsForm : BaseForm, ILocalizableComponent
	{
		/// <summary>
		/// Builds the controls, hooks the localization updater to this form, and sets the icon only
		/// outside the designer.
		/// </summary>
		public ConfigurePortsForm()
		{
			InitializeComponent();

			// Initialize the localization AutoUpdater
			localizationUpdater				= new L.AutoUpdater(this);

			if(!DesignMode)
				this.Icon = DefaultResources.app_configuration;
		}

		/// <summary>
		/// Overrides the designer texts; buttonRemove gets the plain "Remove" label because it
		/// removes both groups and ports.
		/// </summary>
		public void LocalizeComponent()
		{
			Text							= L.sOf("Configure ports");
			labelServer.Text				= L.sOf("Server");
			buttonAddGroup.Text				= L.sOf("Add group");
			buttonRemove.Text				= L.sOf("Remove");
			buttonOk.Text					= L.sOf("OK");
			buttonCancel.Text				= L.sOf("Cancel");
			groupBoxAvailablePorts.Text		= L.sOf("Available ports");
			groupBoxDisplayedPorts.Text		= L.sOf("Displayed ports");

		}

		/// <summary>
		/// Get or set the list of hosts to search ports on.
		/// </summary>
		public com.selraren.Data.Host[] Hosts
		{
			get { return hosts; }
			set { hosts = value; }
		}
		/// <summary>
		/// Read by Load; on OK it is replaced by the hosts of the tree, which for hosts passed in
		/// are the clones made in Load rather than the given objects.
		/// </summary>
		com.selraren.Data.Host[] hosts;

		/// <summary>
		/// Get or set groups to display.
		/// </summary>
		public GroupDescription[] Groups
		{
			get { return groups; }
			set { groups = value; }
		}
		/// <summary>
		/// Read by Load; on OK it is replaced by a new array built from the displayed tree.
		/// </summary>
		GroupDescription[] groups;

		/// <summary>
		/// The displayed tree is built first because CreateAvailablePortNodes looks displayed ports
		/// up by name to check and retag them.
		/// </summary>
		private void ConfigurePortsForm_Load(object sender, EventArgs e)
		{
			// Add groups
			foreach(GroupDescription group in groups)
			{
				// Every group node carries the same dashed text; groups are told apart from ports
				// only by having no parent.
				TreeNode groupNode	= new TreeNode(groupText, CreateDisplayedPortNodes(group));
				treeViewDisplayedPorts.Nodes.Add(groupNode);
				groupNode.ExpandAll();
			}
			// At least one group must exist, as AddDisplayedNode falls back to Nodes[0] and
			// CanRemove never removes the last group.
			if(treeViewDisplayedPorts.Nodes.Count == 0)
				treeViewDisplayedPorts.Nodes.Add(groupText);

			// Add available ports
			foreach(com.selraren.Data.Host host in hosts)
			{
				// Host clone to avoid displaying disconnection in the form
				com.selraren.Data.Host clonedHost = new com.selraren.Data.Host(host.Name, host.Port);
				// The node starts with whatever probes the unconnected clone reports; TestHost
				// appends the probes found after connecting.
				TreeNode hostNode				= new TreeNode(clonedHost.Name, CreateAvailableProbeNodes(clonedHost));
				hostNode.Tag					= clonedHost;
				// Connecting runs off the UI thread, so the dialog opens without waiting on each
				// host.
				ThreadPool.QueueUserWorkItem(TestHost, hostNode);
				treeViewAvailablePorts.Nodes.Add(hostNode);
			}

			// Sets the initial enabled states; the designer leaves each of these buttons disabled,
			// including Add group, which UpdateGroupButtons turns on.
			UpdateHostButtons();
			UpdateUpDownButtons();
			UpdateGroupButtons();
		}

		// Create the probe nodes of a host
		private TreeNode[] CreateAvailableProbeNodes(com.selraren.Data.Host host)
		{
			// Each probe node is tagged with its Probe and holds that probe's port nodes;
			// GetAvailableHostNode relies on only host nodes being tagged with a Host.
			List<TreeNode> probeNodes			= new List<TreeNode>();
			com.selraren.Data.Probe[] probes	= host.Probes;
			// Sorted by name so probes are listed alphabetically.
			Array.Sort(probes, (com.selraren.Data.Probe p1, com.selraren.Data.Probe p2) => p1.Name.CompareTo(p2.Name));

			foreach(com.selraren.Data.Probe probe in probes)
			{
				TreeNode probeNode				= new TreeNode(probe.Name, CreateAvailablePortNodes(probe));
				probeNode.Tag					= probe;
				probeNodes.Add(probeNode);
			}
			return probeNodes.ToArray();
		}

		// Create the port nodes of a probe
		private TreeNode[] CreateAvailablePortNodes(com.selraren.Data.Probe probe)
		{
			// Port nodes show the short port name but are tagged with a new PortDescription whose
			// Name is the full name from GetPortName and whose ChannelCount is the number of B
			// channels.
			List<TreeNode> portNodes		= new List<TreeNode>();
			com.selraren.Data.Port[] ports	= probe.Ports;
			Array.Sort(ports, (com.selraren.Data.Port p1, com.selraren.Data.Port p2) => p1.Name.CompareTo(p2.Name));

			foreach(com.selraren.Data.Port port in ports)
			{
				TreeNode portNode			= new TreeNode(port.Name);
				PortDescription portDescription = new PortDescription();
				portDescription.Name		= GetPortName(port);
				portDescription.ChannelCount = CountAvailableBChannels(port);
				portNode.Tag				= portDescription;
				portNodes.Add(portNode);

				// Check if this node correspond to an displayed port
				TreeNode displayedPortNode	= FindDisplayedPortNode(GetPortName(port));
				// Retagging the displayed node with this same object lets RemoveDisplayedNode,
				// which compares tags by reference, find it when this port is later unchecked.
				if(displayedPortNode != null)
				{
					// Port selected
					portNode.Checked		= true;	
					// Keep only the one to display
					displayedPortNode.Tag	= portDescription;
				}
			}
			return portNodes.ToArray();
		}

		// Find a displayed port node in the groups
		private TreeNode FindDisplayedPortNode(string portName)
		{
			// Searches group nodes and their direct children only, by node text, and returns the
			// first match or null.
			foreach(TreeNode groupNode in treeViewDisplayedPorts.Nodes)
			{
				foreach(TreeNode portNode in groupNode.Nodes)
				{
					if(portNode.Text == portName)
						return portNode;
				}
			}
			return null;
		}

		// Create the port nodes of a displayed group
		private TreeNode[] CreateDisplayedPortNodes(GroupDescription group)
		{
			// Each displayed port node shows PortDescription.Name and is tagged with that same
			// object, which CreateAvailablePortNodes may later replace with its own.
			List<TreeNode> portNodes = new List<TreeNode>();

			foreach(PortDescription port in group.Ports)
			{
				TreeNode portNode			= new TreeNode(port.Name);
				portNode.Tag				= port;
				portNodes.Add(portNode);
			}
			return portNodes.ToArray();
		}

		// Test a host and create its probe nodes
		private void TestHost(object state)
		{
			// Runs on a thread-pool thread; state is the host node queued by Load or
			// buttonHostAdd_Click, tagged with its Host.
			TreeNode hostNode = state as TreeNode;
			if(hostNode != null)
			{
				com.selraren.Data.Host host = hostNode.Tag as com.selraren.Data.Host;
				if(host != null)
				{
					try
					{
						// If connect returns false, or connect or probe creation throws, the
						// exception is swallowed and the host node keeps only the probes it
						// already had.
						if(host.connect())
						{
							// The nodes are made on the UI thread, as they are matched against and
							// retag the displayed tree.
							TreeNode[] probeNodes	= (TreeNode[])this.Invoke(new Func<com.selraren.Data.Host, TreeNode[]>(CreateAvailableProbeNodes), host);
							try
							{
								// BeginInvoke lets the worker end without waiting for the UI; any
								// failure to post is ignored.
								this.BeginInvoke(new HostTestFinishedDelegate(HostTestFinished), new object[] { hostNode, probeNodes });
							}
							catch
							{
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		// Update a host node when its probes are found
		private void HostTestFinished(TreeNode hostNode, TreeNode[] probeNodes)
		{
			// Runs on the UI thread through BeginInvoke, appending and expanding the probe nodes.
			hostNode.Nodes.AddRange(probeNodes);
			hostNode.ExpandAll();
		}

		// Return true if the host of the specified name is already amongst the host nodes.
		private bool HostAlreadyExist(string name)
		{
			// Compares exact node text, which is the host name, so "pbx1" and "PBX1" count as
			// different hosts.
			foreach(TreeNode hostNode in treeViewAvailablePorts.Nodes)
			{
				if(hostNode.Text == name)
					return true;
			}
			return false;
		}

		// Add a new host to the available ports list
		private void buttonHostAdd_Click(object sender, EventArgs e)
		{
			// Extract Host and Port from text
			string[] split			= textBoxHost.Text.Split(new char[] { ':' });
			// Examples: "pbx1" gives port 20000, "pbx1:5000" gives 5000, "pbx1:abc" falls back to
			// 20000; the name is the text before the first colon.
			int port				= defaultPort;

			// Port is optional
			if(split.Length >= 2)
			{
				if(!int.TryParse(split[1], out port))
					port			= defaultPort;
			}

			// Check if the host doesn't already exist
			if(!HostAlreadyExist(split[0]))
			{
				// Create the host
				com.selraren.Data.Host host				= new com.selraren.Data.Host(split[0], port);
				// New hosts are not cloned, unlike those from Load, but the same TestHost path
				// fills in their probes.
				TreeNode hostNode						= new TreeNode(host.Name, CreateAvailableProbeNodes(host));
				hostNode.Tag							= host;
				ThreadPool.QueueUserWorkItem(TestHost, hostNode);
				treeViewAvailablePorts.Nodes.Add(hostNode);
			}

			UpdateHostButtons();
		}

		// Get the host tree node with the specified node
		private TreeNode GetAvailableHostNode(TreeNode node)
		{
			// Walks up from node through its parents to the first one tagged with a Host; returns
			// null for null input or when no host is above.
			TreeNode hostNode = null;

			if(node != null)
			{
				com.selraren.Data.Host host = node.Tag as com.selraren.Data.Host;
				if(host != null)
					hostNode						= node;
				else
					hostNode						= GetAvailableHostNode(node.Parent);
			}
			return hostNode;
		}

		// Remove the selected host of the available host list
		private void buttonHostRemove_Click(object sender, EventArgs e)
		{
			// Find the host selected
			TreeNode hostNode = GetAvailableHostNode(treeViewAvailablePorts.SelectedNode);
			// Setting Checked raises treeViewAvailablePorts_AfterCheck, whose unchecked-host
			// branch unchecks the probes and removes every displayed port of this host before the
			// node leaves the tree.
			if(hostNode != null)
			{
				// Remove it
				hostNode.Checked = false;
				treeViewAvailablePorts.Nodes.Remove(hostNode);
				UpdateHostButtons();
			}
		}

		private void AddDisplayedNode(PortDescription portDescription)
		{
			// Placement: with no selection the port is appended to the first group; with a group
			// selected it is appended to that group; with a port selected it is inserted at that
			// port's index, pushing it down.
			int atIndex;
			TreeNode node					= treeViewDisplayedPorts.SelectedNode;
			TreeNode groupNode;

			// If no node selected, add the port in first group
			if(node == null)
			{
				// Relies on at least one group existing, which Load and CanRemove keep true.
				groupNode					= treeViewDisplayedPorts.Nodes[0];
				atIndex						= groupNode.Nodes.Count;
			}
			else if(node.Parent == null)
			{
				groupNode					= node;
				atIndex						= groupNode.Nodes.Count;
			}
			else
			{
				groupNode					= node.Parent;
				atIndex						= groupNode.Nodes.IndexOf(node);
			}
			TreeNode portNode				= new TreeNode(portDescription.Name);
			portNode.Tag					= portDescription;
			groupNode.Nodes.Insert(atIndex, portNode);
			groupNode.ExpandAll();
		}

		// Form the name of the port with host, probe and port
		private static string GetPortName(com.selraren.Data.Port port)
		{
			// Example: host "pbx1", probe "P1", port "3" give "pbx1:P1-3";
			// RemoveAllDisplayedNodesOfHost reads the host back as the text before the first
			// colon.
			return port.Probe.Host.Name + ":" + port.Probe.Name + "-" + port.Name;
		}

		private void UncheckAvailableNode(PortDescription portDescription)
		{
			// Check if this is a port
			if(portDescription != null)
			{
				// Matches by Name rather than by reference, walks the host, probe and port levels,
				// and unchecks only the first match.
				foreach(TreeNode hostNode in treeViewAvailablePorts.Nodes)
				{
					foreach(TreeNode probeNode in hostNode.Nodes)
					{
						foreach(TreeNode portNode in probeNode.Nodes)
						{
							// Can be a group with checkboxes, but tag is null
							PortDescription available = portNode.Tag as PortDescription;
							if(available != null && portDescription.Name.Equals(available.Name))
							{
								portNode.Checked	= false;
								return;
							}
						}
					}
				}
			}
		}

		// Remove the displayed node identified by PortDescription
		private bool RemoveDisplayedNode(TreeNodeCollection nodes, PortDescription portDescription)
		{
			// Depth-first over nodes and their children, comparing tags by reference; it removes
			// the first match and returns at once, so the enumeration is never continued after a
			// removal.
			foreach(TreeNode node in nodes)
			{
				PortDescription port = node.Tag as PortDescription;
				if(port == portDescription)
				{
					nodes.Remove(node);
					return true;
				}
				// All Nodes are group
				if(RemoveDisplayedNode(node.Nodes, portDescription) == true)
					return true;
			}
			return false;
		}

		// Remove all displayed nodes assoctiated with the specified host
		private void RemoveAllDisplayedNodesOfHost(com.selraren.Data.Host host)
		{
			// Each pass removes at most one port whose host part equals host.Name, then restarts
			// the scan instead of continuing the enumeration; the loop ends on a pass that removes
			// nothing. Example: "pbx1:P1-3" and "pbx2:P1-1" with host pbx1 takes two passes.
			foreach(TreeNode groupNode in treeViewDisplayedPorts.Nodes)
			{
				bool removed;
				do
				{
					removed					= false;
					foreach(TreeNode portNode in groupNode.Nodes)
					{
						PortDescription port = portNode.Tag as PortDescription;
						string[] split		= port.Name.Split(new char[] { ':' });
						if(host.Name == split[0])
						{
							groupNode.Nodes.Remove(portNode);
							removed			= true;
							break;
						}
					}
				}while(removed);
			}
		}

		// A port or a host is checked
		private void treeViewAvailablePorts_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Tags decide the level: port nodes hold a PortDescription, probe nodes a Probe, host
			// nodes a Host.
			TreeNode node					= e.Node;
			PortDescription port			= node.Tag as PortDescription;

			// Not a port
			if(port == null)
			{
				// When a host is toggled, toggle its subnodes
				foreach(TreeNode probe in node.Nodes)
				{
					// Setting each child raises this handler again, so checking a host cascades
					// through its probes to its ports, and each port adds or removes its displayed
					// node.
					probe.Checked			= node.Checked;
				}
				// If the host is uncheck, remove all displayed ports
				com.selraren.Data.Host host = node.Tag as com.selraren.Data.Host;
				// Only an unchecked host clears displayed ports by host name; an unchecked probe
				// relies on the cascade to its ports.
				if(host != null && node.Checked == false)
					RemoveAllDisplayedNodesOfHost(host);

				// For a port, the old displayed node is removed first, matched by tag reference,
				// so checking it again never leaves a duplicate; a checked port is then re-added
				// at the selection.
				return;
			}
			// Remove the displayed port with the same name: this is a replace or a toggle
			RemoveDisplayedNode(treeViewDisplayedPorts.Nodes, port);
			// The other is checked: add the node
			if(node.Checked == true)
				AddDisplayedNode(port);

		}

		// Return true if the displayed node can be move if possible
		private bool CanDisplayedNodeMoveUp(TreeNode node)
		{
			// A group can move up unless it is first; a port can move up unless it is the first
			// port of the first group.
			bool result = false;
			// We need a selection
			if(node != null)
			{
				TreeNode parent				= node.Parent;
				// Top nodes
				if(parent == null)
				{
					// Need to be not the first node
					if(treeViewDisplayedPorts.Nodes.IndexOf(node) > 0)
						result				= true;
				}
				// Port node
				else if(parent.Nodes.IndexOf(node) > 0)
				{
					// Not the first port of the group, ok
					result					= true;
				}
				// Not at first index in the group
				else if(treeViewDisplayedPorts.Nodes.IndexOf(parent) > 0)
				{
					// The group node has more nodes above
					result					= true;
				}
			}
			return result;
		}

		// Return true if the displayed node can be move if possible
		private bool CanDisplayedNodeMoveDown(TreeNode node)
		{
			// A group can move down unless it is last; a port can move down unless it is the last
			// port of the last group.
			bool result = false;
			// We need a selection
			if(node != null)
			{
				TreeNode parent				= node.Parent;
				// Top nodes
				if(parent == null)
				{
					// Need to be not the last node
					if(treeViewDisplayedPorts.Nodes.IndexOf(node) < treeViewDisplayedPorts.Nodes.Count - 1)
						result				= true;
				}
				// Port node
				else if(parent.Nodes.IndexOf(node) < parent.Nodes.Count - 1)
				{
					// Not the last port of the group, ok
					result					= true;
				}
				// Not at last index in the group
				else if(treeViewDisplayedPorts.Nodes.IndexOf(parent) < treeViewDisplayedPorts.Nodes.Count - 1)
				{
					// The group node has more nodes below
					result					= true;
				}
			}
			return result;
		}

		// Move up the displayed node if possible.
		private void buttonUp_Click(object sender, EventArgs e)
		{
			// A group swaps with the one above; a port moves up one place, or from the top of its
			// group to the end of the previous group.
			TreeNode selectedNode			= treeViewDisplayedPorts.SelectedNode;

			if(CanDisplayedNodeMoveUp(selectedNode))
			{
				TreeNode parentNode			= selectedNode.Parent;

				// Top nodes
				if(parentNode == null)
				{
					int selectedIndex		= treeViewDisplayedPorts.Nodes.IndexOf(selectedNode);

					// We remove the selected node and insert it at the index above
					treeViewDisplayedPorts.Nodes.Remove(selectedNode);
					treeViewDisplayedPorts.Nodes.Insert(selectedIndex - 1, selectedNode);
				}
				// Port node
				else
				{
					// Then if not at the first position in the group
					int selectedIndex		= parentNode.Nodes.IndexOf(selectedNode);

					// The index is taken before removal, so selectedIndex - 1 is still the slot
					// above.
					parentNode.Nodes.Remove(selectedNode);
					// we remove the selected node and insert it at the index above
					if(selectedIndex > 0)
					{
						parentNode.Nodes.Insert(selectedIndex - 1, selectedNode);
					}
					// we need to pass to the group above
					else
					{
						// remove from the group
						selectedIndex			= treeViewDisplayedPorts.Nodes.IndexOf(parentNode);
						// selectedIndex - 1 is valid because CanDisplayedNodeMoveUp requires the
						// group not to be first when the port is.
						treeViewDisplayedPorts.Nodes[selectedIndex - 1].Nodes.Add(selectedNode);
					}
				}
				// Refresh selection state and buttons
				treeViewDisplayedPorts.SelectedNode = selectedNode;
				UpdateUpDownButtons();
			}
		}

		// Move down the displayed node if possible.
		private void buttonDown_Click(object sender, EventArgs e)
		{
			// A group swaps with the one below; a port moves down one place, or from the end of
			// its group to the start of the next group.
			TreeNode selectedNode			= treeViewDisplayedPorts.SelectedNode;

			if(CanDisplayedNodeMoveDown(selectedNode))
			{
				TreeNode parentNode			= selectedNode.Parent;

				// Top nodes
				if(parentNode == null)
				{
					int selectedIndex		= treeViewDisplayedPorts.Nodes.IndexOf(selectedNode);

					// We remove the selected node and insert it at the index above
					treeViewDisplayedPorts.Nodes.Remove(selectedNode);
					treeViewDisplayedPorts.Nodes.Insert(selectedIndex + 1, selectedNode);
				}
				// Port node
				else
				{
					// Then if not at the last position in the group
					int selectedIndex		= parentNode.Nodes.IndexOf(selectedNode);

					// After removal Count has dropped by one, so selectedIndex < Count means a
					// port followed it. With 3 ports, index 1 leaves Count 2 and is reinserted at
					// 2; index 2 fails the test and moves to index 0 of the next group.
					parentNode.Nodes.Remove(selectedNode);
					// we remove the selected node and insert it at the index below
					if(selectedIndex < parentNode.Nodes.Count)
					{
						parentNode.Nodes.Insert(selectedIndex + 1, selectedNode);
					}
					// we need to pass to the group below
					else
					{
						// remove from the group
						selectedIndex			= treeViewDisplayedPorts.Nodes.IndexOf(parentNode);
						// The next group exists because CanDisplayedNodeMoveDown requires it when
						// the port was last.
						treeViewDisplayedPorts.Nodes[selectedIndex + 1].Nodes.Insert(0, selectedNode);
					}
				}
				// Refresh selection state and buttons
				treeViewDisplayedPorts.SelectedNode = selectedNode;
				UpdateUpDownButtons();
			}
		}

		private void buttonAddGroup_Click(object sender, EventArgs e)
		{
			int index;
			// With no selection the new group is appended at the end; with a group selected it is
			// inserted before that group; with a port selected it goes before the port's group.
			TreeNode node					= treeViewDisplayedPorts.SelectedNode;

			// If no node selected, add the port in first group
			if(node == null)
				index						= treeViewDisplayedPorts.Nodes.Count;
			// Add at the first position
			else if(node.Parent == null)
				index						= treeViewDisplayedPorts.Nodes.IndexOf(node);
			// If port is selected, iw will be the index of its group
			else
				index						= treeViewDisplayedPorts.Nodes.IndexOf(node.Parent);
			treeViewDisplayedPorts.Nodes.Insert(index, groupText);
			// Update button states depending on selection and node states
			UpdateUpDownButtons();
			UpdateGroupButtons();
		}

		/// <summary>
		/// Ports can always be removed; groups only while more than one exists, keeping the group
		/// that AddDisplayedNode falls back on.
		/// </summary>
		private bool CanRemove(TreeNode node)
		{
			// Cannot remove groups, except the last
			bool remove						= false;

			if(node != null)
			{
				// No parent, a group
				if(node.Parent == null)
				{
					// Last group?
					if(treeViewDisplayedPorts.Nodes.Count > 1)
						remove				= true;
				}
				else
					remove					= true;
			}
			return remove;
		}

		// Remove displayed node or group
		private void buttonRemove_Click(object sender, EventArgs e)
		{
			// A removed group hands its ports to the group above, appended, or if it was first, to
			// the group below, prepended in their order; these ports stay checked and displayed.
			TreeNode selectedNode			= treeViewDisplayedPorts.SelectedNode;

			if(CanRemove(selectedNode))
			{
				// Groups
				if(selectedNode.Parent == null)
				{
					// Group array
					int index				= treeViewDisplayedPorts.Nodes.IndexOf(selectedNode);
					// Children are copied out and cleared first, so they no longer belong to the
					// removed group when added to the other one.
					List<TreeNode> nodesToMove	= new List<TreeNode>();
					foreach(TreeNode node in selectedNode.Nodes)
					{
						nodesToMove.Add(node);
					}
					selectedNode.Nodes.Clear();
					if(index > 0)
					{
						// Append ports to the group above
						treeViewDisplayedPorts.Nodes[index - 1].Nodes.AddRange(nodesToMove.ToArray());
						treeViewDisplayedPorts.Nodes[index - 1].ExpandAll();
					}
					else
					{
						// Insert ports to the group just below
						int i				= 0;
						foreach(TreeNode node in nodesToMove)
						{
							// index + 1 exists because CanRemove demands at least two groups.
							treeViewDisplayedPorts.Nodes[index + 1].Nodes.Insert(i, node);
							i++;
						}
						treeViewDisplayedPorts.Nodes[index + 1].ExpandAll();
					}
					selectedNode.Remove();
				}
				// Port
				else
				{
					selectedNode.Remove();
					// The node is already out of the tree, so the check handler raised by
					// unchecking finds nothing to remove and, being unchecked, adds nothing.
					UncheckAvailableNode(selectedNode.Tag as PortDescription);
				}
				// Update button states depending on selection and node states
				UpdateUpDownButtons();
				UpdateGroupButtons();
			}
		}

		// Text of host changed
		private void textBoxHost_TextChanged(object sender, EventArgs e)
		{
			UpdateHostButtons();
		}

		// Host nodes selected
		private void treeViewAvailablePorts_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateHostButtons();
		}

		// Port nodes selected
		private void treeViewDisplayedPorts_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateUpDownButtons();
			UpdateGroupButtons();
		}

		// Update host wedges button
		private void UpdateHostButtons()
		{
			// Check if the Add can be done: a new and valid Host and Port
			bool addHostEnabled				= false;
			// Add needs non-empty text whose host part is not yet listed; Remove needs any
			// selected node, which GetAvailableHostNode resolves to its host.
			if(string.IsNullOrEmpty(textBoxHost.Text) == false)
			{
				// Only the host part is compared, as buttonHostAdd_Click does: "pbx1:5000" is "pbx1".
				if(HostAlreadyExist(textBoxHost.Text.Split(new char[] { ':' })[0]) == false)
				{
					addHostEnabled			= true;
				}
			}
			buttonHostAdd.Enabled			= addHostEnabled;
			// Check if remove can be applied: a selection is made
			buttonHostRemove.Enabled		= treeViewAvailablePorts.SelectedNode == null ? false : true;
		}

		// Update Movable wedges buttons
		private void UpdateGroupButtons()
		{
			// Add group is disabled in the designer, becomes enabled on the first update and then
			// stays enabled.
			buttonAddGroup.Enabled			= true;
			buttonRemove.Enabled			= CanRemove(treeViewDisplayedPorts.SelectedNode);
		}

		// Update Up/Down wedges button
		private void UpdateUpDownButtons()
		{
			buttonUp.Enabled				= CanDisplayedNodeMoveUp(treeViewDisplayedPorts.SelectedNode);
			buttonDown.Enabled				= CanDisplayedNodeMoveDown(treeViewDisplayedPorts.SelectedNode);
		}

		/// <summary>
		/// Example: channels named B1, B2 and D give 2; the result becomes
		/// PortDescription.ChannelCount.
		/// </summary>
		private int CountAvailableBChannels(com.selraren.Data.Port port)
		{
			// Consider channels starting with B
			int result						= 0;
			foreach(com.selraren.Data.Channel channel in port.Channels)
			{
				if(channel.Name.StartsWith("B"))
					result					+= 1;
			}
			return result;
		}

		// Convert the tree in Host list and Group list
		private void buttonOk_Click(object sender, EventArgs e)
		{
			// Hosts are given back
			List<com.selraren.Data.Host> hosts = new List<com.selraren.Data.Host>();
			// Host nodes are read from their tags, so hosts passed in come back as the clones made
			// in Load, and removed hosts are dropped.
			foreach(TreeNode hostNode in treeViewAvailablePorts.Nodes)
			{
				com.selraren.Data.Host host		= hostNode.Tag as com.selraren.Data.Host;
				if(host != null)
					hosts.Add(host);
			}
			Hosts								= hosts.ToArray();

			// Convert the TreeView into a list of GroupDescription
			List<GroupDescription> groups		= new List<GroupDescription>();
			// Builds one GroupDescription per group node with its ports in tree order; the dash
			// text of group nodes is not kept. The OK button's DialogResult closes the dialog
			// after this handler.
			foreach(TreeNode groupNode in treeViewDisplayedPorts.Nodes)
			{
				GroupDescription group			= new GroupDescription();
				List<PortDescription> ports		= new List<PortDescription>();
				foreach(TreeNode portnode in groupNode.Nodes)
				{
					PortDescription port		= portnode.Tag as PortDescription;
					ports.Add(port);
				}
				group.Ports						= ports.ToArray();
				groups.Add(group);
			}
			Groups								= groups.ToArray();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components only when called from Dispose(), then lets the base
			// class finish.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurePortsForm));
			this.tableLayoutPanelDialog = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelOkCancel = new System.Windows.Forms.TableLayoutPanel();
			this.buttonOk = new ThemedButton();
			this.buttonCancel = new ThemedButton();
			this.tableLayoutPanelInputControls = new System.Windows.Forms.TableLayoutPanel();
			this.groupBoxAvailablePorts = new ThemedGroupBox();
			this.tableLayoutPanelAvailablePorts = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelHost = new System.Windows.Forms.TableLayoutPanel();
			this.buttonHostAdd = new ThemedButton();
			this.buttonHostRemove = new ThemedButton();
			this.textBoxHost = new System.Windows.Forms.TextBox();
			this.treeViewAvailablePorts = new System.Windows.Forms.TreeView();
			this.groupBoxDisplayedPorts = new ThemedGroupBox();
			this.tableLayoutPanelDisplayedPorts = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelGroups = new System.Windows.Forms.TableLayoutPanel();
			this.buttonAddGroup = new ThemedButton();
			this.buttonRemove = new ThemedButton();
			this.treeViewDisplayedPorts = new System.Windows.Forms.TreeView();
			this.tableLayoutPanelButtonsUpDown = new System.Windows.Forms.TableLayoutPanel();
			this.buttonDown = new ThemedButton();
			this.buttonUp = new ThemedButton();
			this.labelServer = new System.Windows.Forms.Label();
			this.tableLayoutPanelDialog.SuspendLayout();
			this.tableLayoutPanelOkCancel.SuspendLayout();
			this.tableLayoutPanelInputControls.SuspendLayout();
			this.groupBoxAvailablePorts.SuspendLayout();
			this.tableLayoutPanelAvailablePorts.SuspendLayout();
			this.tableLayoutPanelHost.SuspendLayout();
			this.groupBoxDisplayedPorts.SuspendLayout();
			this.tableLayoutPanelDisplayedPorts.SuspendLayout();
			this.tableLayoutPanelGroups.SuspendLayout();
			this.tableLayoutPanelButtonsUpDown.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelDialog
			// 
			this.tableLayoutPanelDialog.AutoSize = true;
			this.tableLayoutPanelDialog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelDialog.ColumnCount = 1;
			this.tableLayoutPanelDialog.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelDialog.Controls.Add(this.tableLayoutPanelOkCancel, 0, 1);
			this.tableLayoutPanelDialog.Controls.Add(this.tableLayoutPanelInputControls, 0, 0);
			this.tableLayoutPanelDialog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelDialog.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelDialog.Name = "tableLayoutPanelDialog";
			this.tableLayoutPanelDialog.Padding = new System.Windows.Forms.Padding(9);
			this.tableLayoutPanelDialog.RowCount = 2;
			this.tableLayoutPanelDialog.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelDialog.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelDialog.Size = new System.Drawing.Size(551, 347);
			this.tableLayoutPanelDialog.TabIndex = 0;
			// 
			// tableLayoutPanelOkCancel
			// 
			this.tableLayoutPanelOkCancel.AutoSize = true;
			this.tableLayoutPanelOkCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelOkCancel.ColumnCount = 3;
			this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelOkCancel.Controls.Add(this.buttonOk, 1, 0);
			this.tableLayoutPanelOkCancel.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelOkCancel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelOkCancel.Location = new System.Drawing.Point(9, 305);
			this.tableLayoutPanelOkCancel.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanelOkCancel.Name = "tableLayoutPanelOkCancel";
			this.tableLayoutPanelOkCancel.RowCount = 1;
			this.tableLayoutPanelOkCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelOkCancel.Size = new System.Drawing.Size(533, 33);
			this.tableLayoutPanelOkCancel.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.AutoSize = true;
			this.buttonOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(344, 3);
			this.buttonOk.MinimumSize = new System.Drawing.Size(90, 27);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(90, 27);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(440, 3);
			this.buttonCancel.MinimumSize = new System.Drawing.Size(90, 27);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(90, 27);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanelInputControls
			// 
			this.tableLayoutPanelInputControls.AutoSize = true;
			this.tableLayoutPanelInputControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelInputControls.ColumnCount = 3;
			this.tableLayoutPanelInputControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInputControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelInputControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInputControls.Controls.Add(this.groupBoxAvailablePorts, 0, 0);
			this.tableLayoutPanelInputControls.Controls.Add(this.groupBoxDisplayedPorts, 2, 0);
			this.tableLayoutPanelInputControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelInputControls.Location = new System.Drawing.Point(12, 12);
			this.tableLayoutPanelInputControls.Name = "tableLayoutPanelInputControls";
			this.tableLayoutPanelInputControls.RowCount = 1;
			this.tableLayoutPanelInputControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelInputControls.Size = new System.Drawing.Size(527, 275);
			this.tableLayoutPanelInputControls.TabIndex = 1;
			// 
			// groupBoxAvailablePorts
			// 
			this.groupBoxAvailablePorts.AutoSize = true;
			this.groupBoxAvailablePorts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBoxAvailablePorts.Controls.Add(this.tableLayoutPanelAvailablePorts);
			this.groupBoxAvailablePorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxAvailablePorts.Location = new System.Drawing.Point(3, 3);
			this.groupBoxAvailablePorts.Name = "groupBoxAvailablePorts";
			this.groupBoxAvailablePorts.Size = new System.Drawing.Size(247, 269);
			this.groupBoxAvailablePorts.TabIndex = 0;
			this.groupBoxAvailablePorts.TabStop = false;
			this.groupBoxAvailablePorts.Text = "Available ports";
			// 
			// tableLayoutPanelAvailablePorts
			// 
			this.tableLayoutPanelAvailablePorts.AutoSize = true;
			this.tableLayoutPanelAvailablePorts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelAvailablePorts.ColumnCount = 1;
			this.tableLayoutPanelAvailablePorts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelAvailablePorts.Controls.Add(this.tableLayoutPanelHost, 0, 1);
			this.tableLayoutPanelAvailablePorts.Controls.Add(this.treeViewAvailablePorts, 0, 0);
			this.tableLayoutPanelAvailablePorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelAvailablePorts.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanelAvailablePorts.Name = "tableLayoutPanelAvailablePorts";
			this.tableLayoutPanelAvailablePorts.RowCount = 2;
			this.tableLayoutPanelAvailablePorts.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelAvailablePorts.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAvailablePorts.Size = new System.Drawing.Size(241, 250);
			this.tableLayoutPanelAvailablePorts.TabIndex = 0;
			// 
			// tableLayoutPanelHost
			// 
			this.tableLayoutPanelHost.AutoSize = true;
			this.tableLayoutPanelHost.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelHost.ColumnCount = 4;
			this.tableLayoutPanelHost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelHost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelHost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelHost.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelHost.Controls.Add(this.buttonHostAdd, 0, 0);
			this.tableLayoutPanelHost.Controls.Add(this.buttonHostRemove, 0, 0);
			this.tableLayoutPanelHost.Controls.Add(this.textBoxHost, 3, 0);
			this.tableLayoutPanelHost.Controls.Add(this.labelServer, 2, 0);
			this.tableLayoutPanelHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelHost.Location = new System.Drawing.Point(3, 214);
			this.tableLayoutPanelHost.Name = "tableLayoutPanelHost";
			this.tableLayoutPanelHost.RowCount = 1;
			this.tableLayoutPanelHost.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelHost.Size = new System.Drawing.Size(235, 33);
			this.tableLayoutPanelHost.TabIndex = 0;
			// 
			// buttonHostAdd
			// 
			this.buttonHostAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonHostAdd.AutoSize = true;
			this.buttonHostAdd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonHostAdd.Enabled = false;
			this.buttonHostAdd.Location = new System.Drawing.Point(27, 3);
			this.buttonHostAdd.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.buttonHostAdd.MinimumSize = new System.Drawing.Size(27, 27);
			this.buttonHostAdd.Name = "buttonHostAdd";
			this.buttonHostAdd.Size = new System.Drawing.Size(27, 27);
			this.buttonHostAdd.TabIndex = 2;
			this.buttonHostAdd.Text = "+";
			this.buttonHostAdd.UseVisualStyleBackColor = true;
			this.buttonHostAdd.Click += new System.EventHandler(this.buttonHostAdd_Click);
			// 
			// buttonHostRemove
			// 
			this.buttonHostRemove.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonHostRemove.AutoSize = true;
			this.buttonHostRemove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonHostRemove.Enabled = false;
			this.buttonHostRemove.Location = new System.Drawing.Point(0, 3);
			this.buttonHostRemove.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.buttonHostRemove.MinimumSize = new System.Drawing.Size(27, 27);
			this.buttonHostRemove.Name = "buttonHostRemove";
			this.buttonHostRemove.Size = new System.Drawing.Size(27, 27);
			this.buttonHostRemove.TabIndex = 1;
			this.buttonHostRemove.Text = "-";
			this.buttonHostRemove.UseVisualStyleBackColor = true;
			this.buttonHostRemove.Click += new System.EventHandler(this.buttonHostRemove_Click);
			// 
			// textBoxHost
			// 
			this.textBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxHost.Location = new System.Drawing.Point(107, 6);
			this.textBoxHost.Name = "textBoxHost";
			this.textBoxHost.Size = new System.Drawing.Size(125, 20);
			this.textBoxHost.TabIndex = 3;
			this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxHost_TextChanged);
			// 
			// treeViewAvailablePorts
			// 
			this.treeViewAvailablePorts.CheckBoxes = true;
			this.treeViewAvailablePorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewAvailablePorts.FullRowSelect = true;
			this.treeViewAvailablePorts.Location = new System.Drawing.Point(3, 3);
			this.treeViewAvailablePorts.Name = "treeViewAvailablePorts";
			this.treeViewAvailablePorts.Size = new System.Drawing.Size(235, 205);
			this.treeViewAvailablePorts.TabIndex = 1;
			this.treeViewAvailablePorts.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAvailablePorts_AfterCheck);
			this.treeViewAvailablePorts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAvailablePorts_AfterSelect);
			// 
			// groupBoxDisplayedPorts
			// 
			this.groupBoxDisplayedPorts.AutoSize = true;
			this.groupBoxDisplayedPorts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBoxDisplayedPorts.Controls.Add(this.tableLayoutPanelDisplayedPorts);
			this.groupBoxDisplayedPorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxDisplayedPorts.Location = new System.Drawing.Point(276, 3);
			this.groupBoxDisplayedPorts.Name = "groupBoxDisplayedPorts";
			this.groupBoxDisplayedPorts.Size = new System.Drawing.Size(248, 269);
			this.groupBoxDisplayedPorts.TabIndex = 1;
			this.groupBoxDisplayedPorts.TabStop = false;
			this.groupBoxDisplayedPorts.Text = "Displayed ports";
			// 
			// tableLayoutPanelDisplayedPorts
			// 
			this.tableLayoutPanelDisplayedPorts.AutoSize = true;
			this.tableLayoutPanelDisplayedPorts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelDisplayedPorts.ColumnCount = 2;
			this.tableLayoutPanelDisplayedPorts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelDisplayedPorts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelDisplayedPorts.Controls.Add(this.tableLayoutPanelGroups, 0, 1);
			this.tableLayoutPanelDisplayedPorts.Controls.Add(this.treeViewDisplayedPorts, 0, 0);
			this.tableLayoutPanelDisplayedPorts.Controls.Add(this.tableLayoutPanelButtonsUpDown, 1, 0);
			this.tableLayoutPanelDisplayedPorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelDisplayedPorts.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanelDisplayedPorts.Name = "tableLayoutPanelDisplayedPorts";
			this.tableLayoutPanelDisplayedPorts.RowCount = 2;
			this.tableLayoutPanelDisplayedPorts.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelDisplayedPorts.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelDisplayedPorts.Size = new System.Drawing.Size(242, 250);
			this.tableLayoutPanelDisplayedPorts.TabIndex = 0;
			// 
			// tableLayoutPanelGroups
			// 
			this.tableLayoutPanelGroups.AutoSize = true;
			this.tableLayoutPanelGroups.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelGroups.ColumnCount = 3;
			this.tableLayoutPanelGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelGroups.Controls.Add(this.buttonAddGroup, 0, 0);
			this.tableLayoutPanelGroups.Controls.Add(this.buttonRemove, 0, 0);
			this.tableLayoutPanelGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelGroups.Location = new System.Drawing.Point(3, 214);
			this.tableLayoutPanelGroups.Name = "tableLayoutPanelGroups";
			this.tableLayoutPanelGroups.RowCount = 1;
			this.tableLayoutPanelGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelGroups.Size = new System.Drawing.Size(186, 33);
			this.tableLayoutPanelGroups.TabIndex = 0;
			// 
			// buttonAddGroup
			// 
			this.buttonAddGroup.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonAddGroup.AutoSize = true;
			this.buttonAddGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonAddGroup.Enabled = false;
			this.buttonAddGroup.Location = new System.Drawing.Point(90, 3);
			this.buttonAddGroup.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.buttonAddGroup.MinimumSize = new System.Drawing.Size(90, 27);
			this.buttonAddGroup.Name = "buttonAddGroup";
			this.buttonAddGroup.Size = new System.Drawing.Size(90, 27);
			this.buttonAddGroup.TabIndex = 3;
			this.buttonAddGroup.Text = "Add group";
			this.buttonAddGroup.UseVisualStyleBackColor = true;
			this.buttonAddGroup.Click += new System.EventHandler(this.buttonAddGroup_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonRemove.AutoSize = true;
			this.buttonRemove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(0, 3);
			this.buttonRemove.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.buttonRemove.MinimumSize = new System.Drawing.Size(90, 27);
			this.buttonRemove.Name = "buttonRemoveGroup";
			this.buttonRemove.Size = new System.Drawing.Size(90, 27);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "Remove group";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// treeViewDisplayedPorts
			// 
			this.treeViewDisplayedPorts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewDisplayedPorts.HideSelection = false;
			this.treeViewDisplayedPorts.Location = new System.Drawing.Point(3, 3);
			this.treeViewDisplayedPorts.Name = "treeViewDisplayedPorts";
			this.treeViewDisplayedPorts.Size = new System.Drawing.Size(186, 205);
			this.treeViewDisplayedPorts.TabIndex = 1;
			this.treeViewDisplayedPorts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewDisplayedPorts_AfterSelect);
			// 
			// tableLayoutPanelButtonsUpDown
			// 
			this.tableLayoutPanelButtonsUpDown.AutoSize = true;
			this.tableLayoutPanelButtonsUpDown.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelButtonsUpDown.ColumnCount = 1;
			this.tableLayoutPanelButtonsUpDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtonsUpDown.Controls.Add(this.buttonDown, 0, 1);
			this.tableLayoutPanelButtonsUpDown.Controls.Add(this.buttonUp, 0, 0);
			this.tableLayoutPanelButtonsUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelButtonsUpDown.Location = new System.Drawing.Point(195, 3);
			this.tableLayoutPanelButtonsUpDown.Name = "tableLayoutPanelButtonsUpDown";
			this.tableLayoutPanelButtonsUpDown.RowCount = 2;
			this.tableLayoutPanelButtonsUpDown.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelButtonsUpDown.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelButtonsUpDown.Size = new System.Drawing.Size(44, 205);
			this.tableLayoutPanelButtonsUpDown.TabIndex = 3;
			// 
			// buttonDown
			// 
			this.buttonDown.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.buttonDown.AutoSize = true;
			this.buttonDown.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonDown.Enabled = false;
			this.buttonDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonDown.Image")));
			this.buttonDown.Location = new System.Drawing.Point(3, 105);
			this.buttonDown.MinimumSize = new System.Drawing.Size(27, 27);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(38, 38);
			this.buttonDown.TabIndex = 2;
			this.buttonDown.UseVisualStyleBackColor = true;
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonUp.AutoSize = true;
			this.buttonUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonUp.Enabled = false;
			this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
			this.buttonUp.Location = new System.Drawing.Point(3, 61);
			this.buttonUp.MinimumSize = new System.Drawing.Size(27, 27);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(38, 38);
			this.buttonUp.TabIndex = 1;
			this.buttonUp.UseVisualStyleBackColor = true;
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// labelServer
			// 
			this.labelServer.AutoSize = true;
			this.labelServer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelServer.Location = new System.Drawing.Point(60, 0);
			this.labelServer.Name = "labelServer";
			this.labelServer.Size = new System.Drawing.Size(41, 33);
			this.labelServer.TabIndex = 4;
			this.labelServer.Text = "Server:";
			this.labelServer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ConfigurePortsForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(551, 347);
			this.Controls.Add(this.tableLayoutPanelDialog);
			this.Name = "ConfigurePortsForm";
			this.Text = "ConfigurePortsForm";
			this.Load += new System.EventHandler(this.ConfigurePortsForm_Load);
			this.tableLayoutPanelDialog.ResumeLayout(false);
			this.tableLayoutPanelDialog.PerformLayout();
			this.tableLayoutPanelOkCancel.ResumeLayout(false);
			this.tableLayoutPanelOkCancel.PerformLayout();
			this.tableLayoutPanelInputControls.ResumeLayout(false);
			this.tableLayoutPanelInputControls.PerformLayout();
			this.groupBoxAvailablePorts.ResumeLayout(false);
			this.groupBoxAvailablePorts.PerformLayout();
			this.tableLayoutPanelAvailablePorts.ResumeLayout(false);
			this.tableLayoutPanelAvailablePorts.PerformLayout();
			this.tableLayoutPanelHost.ResumeLayout(false);
			this.tableLayoutPanelHost.PerformLayout();
			this.groupBoxDisplayedPorts.ResumeLayout(false);
			this.groupBoxDisplayedPorts.PerformLayout();
			this.tableLayoutPanelDisplayedPorts.ResumeLayout(false);
			this.tableLayoutPanelDisplayedPorts.PerformLayout();
			this.tableLayoutPanelGroups.ResumeLayout(false);
			this.tableLayoutPanelGroups.PerformLayout();
			this.tableLayoutPanelButtonsUpDown.ResumeLayout(false);
			this.tableLayoutPanelButtonsUpDown.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components				= null;
		private ThemedButton buttonOk;
		private ThemedButton buttonCancel;
		private TableLayoutPanel tableLayoutPanelDialog;
		private TableLayoutPanel tableLayoutPanelOkCancel;
		private TableLayoutPanel tableLayoutPanelInputControls;
		private ThemedGroupBox groupBoxAvailablePorts;
		private TreeView treeViewAvailablePorts;
		private TableLayoutPanel tableLayoutPanelHost;
		private ThemedButton buttonHostAdd;
		private ThemedButton buttonHostRemove;
		private TextBox textBoxHost;
		private ThemedGroupBox groupBoxDisplayedPorts;
		private TreeView treeViewDisplayedPorts;
		private TableLayoutPanel tableLayoutPanelGroups;
		private ThemedButton buttonAddGroup;
		private ThemedButton buttonRemove;
		private TableLayoutPanel tableLayoutPanelButtonsUpDown;
		private ThemedButton buttonUp;
		private ThemedButton buttonDown;
		private TableLayoutPanel tableLayoutPanelAvailablePorts;
		private TableLayoutPanel tableLayoutPanelDisplayedPorts;
		/// <summary>
		/// Created in the constructor with this form.
		/// </summary>
		private L.AutoUpdater localizationUpdater;
		/// <summary>
		/// Port used when the host text has no port part, or one that does not parse as an int.
		/// </summary>
		private const int defaultPort				= 20000;
		private Label labelServer;
		/// <summary>
		/// Text of every group node, set in Load and buttonAddGroup_Click.
		/// </summary>
		private string groupText					= "-----------------------------------";
		/// <summary>
		/// Signature used to post HostTestFinished from the worker thread to the UI thread.
		/// </summary>
		private delegate void HostTestFinishedDelegate(TreeNode hostNode, TreeNode[] probeNodes);
		#endregion
	}
}
