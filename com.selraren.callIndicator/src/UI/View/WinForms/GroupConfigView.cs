/*
 * A WinForms dialog that shows a group's label, an optional channel limit and two port lists, and
 * passes every user action to Presenter, which in turn pushes state back through the public
 * properties and the Update methods. Available ports are shown as an indented list built
 * depth-first from a host tree; selected ports are a flat list. Both lists are rebuilt from
 * scratch on every update, so the selected item's Id is saved before clearing and reapplied
 * afterwards. The handle flags mute the event handlers while the view itself clears, removes or
 * reselects items, so those changes are not reported to Presenter as user actions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.Data;
using L = com.selraren.L;



namespace com.selraren.callIndicator.UI.View.WinForms
{
	public partial class GroupConfigView : ViewOfGroupConfigPresenter, IGroupConfigView, ILocalizableComponent
	{
		private L.AutoUpdater localizationUpdater;

		/// <summary>
		/// Id of the node the user last selected in each list, kept across rebuilds; null when no
		/// single item was selected.
		/// </summary>
		private string selectedAvailablePortItemId;
		private string selectedPortItemId;
		/// <summary>
		/// While false, the matching handler ignores its event. The view sets these around its own
		/// list changes.
		/// </summary>
		private bool handleListViewAvailablePortItemRemoved = true;
		private bool handleSelectedAvailablePortIndexChanged = true;
		private bool handleSelectedPortIndexChanged = true;



		public GroupConfigView(IViewBase parent)
			: base(parent)
		{
			// Must run first, because every following line uses controls that it creates.
			InitializeComponent();

			localizationUpdater = new L.AutoUpdater(this);

			listViewAvailablePorts.EditControl = textBoxEditHost;
			// The order of these images gives indexes 0, 1 and 2, which getImageIndexFromNodeType
			// relies on.
			imageListTreeIcons.Images.Add(DefaultResources.computer_16x16);
			imageListTreeIcons.Images.Add(DefaultResources.recording_device_24x24_neutral);
			imageListTreeIcons.Images.Add(DefaultResources.port_16x16);
		}

		public void LocalizeComponent()
		{
			// Skipped when no presenter is attached yet.
			if(Presenter != null) { Presenter.LocalizationChanged(); }

			Text = L.sOf("Group configuration");
			labelLabel.Text = L.sOf("Label");
			labelSelectedPorts.Text = L.sOf("Selected ports");
			checkBoxChannelLimit.Text = L.sOf("Number of LEDs");
			groupBoxPortSelection.Text = L.sOf("Port selection");
			buttonEdit.Text = L.sOf("Edit");
			buttonCancel.Text = L.sOf("Cancel");
			buttonOk.Text = L.sOf("OK");
			listViewAvailablePorts.LabelTitle.Text = L.sOf("Available ports");
			listViewAvailablePorts.LabelItem.Text = L.sOf("Host Address");
		}

		/// <summary>
		/// Adds the node, then its children sorted by Name, each one level deeper. For example,
		/// host "b" with children "y" and "x" gives b at indent 0, then x and y at indent 1.
		/// </summary>
		private void AddNodeToAvailablePortsTree(ISubTreeNode node, int indentCount)
		{
			var listViewItem = new ListViewItem(node.Name);
			listViewItem.UseItemStyleForSubItems = false;
			listViewItem.IndentCount = indentCount;
			// The Tag lets selection and removal events map a row back to its tree node.
			listViewItem.Tag = node;
			listViewItem.ImageIndex = getImageIndexFromNodeType(node);

			listViewAvailablePorts.AddItem(listViewItem);

			var childNodes = node.SubNodes.ToArray();
			Array.Sort(childNodes, delegate(ISubTreeNode n1, ISubTreeNode n2)
			{
				return n1.Name.CompareTo(n2.Name);
			});

			foreach(var childNode in childNodes)
			{
				AddNodeToAvailablePortsTree(childNode, indentCount + 1);
			}
		}

		/// <summary>
		/// Host is tested first, so a node that is both a host and a device gets the host icon.
		/// </summary>
		private static int getImageIndexFromNodeType(ISubTreeNode node)
		{
			if(node is IHostTreeNode)
			{
				return 0;
			}
			else if(node is IDeviceTreeNode)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}

		#region Service

		public string Label {
			get {
				return textBoxLabel.Text;
			}
			set {
				textBoxLabel.Text = value;
			}
		}

		public int ChannelLimit {
			get {
				return (int) numericUpDownChannelLimit.Value;
			}
			set {
				// Zero or negative values are ignored and the old value stays. NumericUpDown
				// throws for values above Maximum, so MaxChannelLimit must be set first.
				if(value > 0) {
					numericUpDownChannelLimit.Value = value;
				}
			}
		}

		public int MaxChannelLimit {
			get {
				return (int) numericUpDownChannelLimit.Maximum;
			}
			set {
				numericUpDownChannelLimit.Maximum = value;
			}
		}

		public bool ChannelLimitEnabled {
			get {
				return checkBoxChannelLimit.Checked;
			}
			set {
				// The number box is enabled only while the box is checked. Changing Checked also
				// raises CheckedChanged, which notifies Presenter.
				checkBoxChannelLimit.Checked = value;
				numericUpDownChannelLimit.Enabled = value;
			}
		}

		public void UpdateAvailablePortsTree(IPortTreeRootNode tree)
		{
			listViewAvailablePorts.BeginUpdate();
			listViewAvailablePorts.SuspendLayout();

			// Stops ClearItems' removal events from reaching Presenter as host deletions.
			handleListViewAvailablePortItemRemoved = false;
			var savedSelectedItemId = selectedAvailablePortItemId;
			listViewAvailablePorts.ClearItems();
			// Writes the saved Id back in case events raised by the clear changed it, so
			// RestoreSelectedAvailablePortItem can reselect the same node.
			selectedAvailablePortItemId = savedSelectedItemId;
			handleListViewAvailablePortItemRemoved = true;

			var hosts = tree.Hosts.ToArray();
			Array.Sort(hosts, delegate(ISubTreeNode i1, ISubTreeNode i2)
			{
				return i1.Name.CompareTo(i2.Name);
			});

			foreach(var host in hosts)
			{
				AddNodeToAvailablePortsTree(host, 0);
			}

			RestoreSelectedAvailablePortItem();

			// -2 makes the ListView size the column to fit its header and contents.
			listViewAvailablePorts.Columns[0].Width = -2;

			listViewAvailablePorts.ResumeLayout();
			listViewAvailablePorts.EndUpdate();
		}

		public ISubTreeNode SelectedAvailablePortTreeItem {
			get {
				if(listViewAvailablePorts.SelectedItems.Count > 0) {
					return listViewAvailablePorts.SelectedItems[0].Tag as ISubTreeNode;
				}
				return null;
			}
			// Selects the row whose Tag is this exact node. Other rows stay selected, and nothing
			// happens if the node is not listed.
			set {
				var listViewItem = FindAvailablePortsListViewItem(value);
				if(listViewItem != null) {
					listViewItem.Selected = true;
				}
			}
		}

		/// <summary>
		/// Rebuilds the list in the given order, restores the selection by Id, then asks Presenter
		/// to revalidate, since OK may depend on the port list.
		/// </summary>
		public void UpdateSelectedPortsList(System.Collections.Generic.ICollection<PortItem> portList)
		{
			listViewSelectedPorts.BeginUpdate();
			listViewSelectedPorts.SuspendLayout();

			var savedSelectedItemId = selectedPortItemId;
			listViewSelectedPorts.Items.Clear();
			selectedPortItemId = savedSelectedItemId;

			foreach(var portItem in portList) {
				var listViewItem = new ListViewItem(portItem.Text);
				listViewItem.Tag = portItem;
				listViewSelectedPorts.Items.Add(listViewItem);
			}

			RestoreSelectedPortItem();

			listViewSelectedPorts.Columns[0].Width = -2;

			listViewSelectedPorts.ResumeLayout();
			listViewSelectedPorts.EndUpdate();

			if(Presenter != null)
			{
				Presenter.Validate();
			}
		}

		public PortItem SelectedPortItem {
			get {
				if(listViewSelectedPorts.SelectedItems.Count > 0) {
					return listViewSelectedPorts.SelectedItems[0].Tag as PortItem;
				}
				return null;
			}
			set {
				// Clears every row first, so at most this one stays selected. Each deselection
				// raises the selection handler.
				foreach(ListViewItem listViewItem in listViewSelectedPorts.Items) {
					listViewItem.Selected = false;
				}

				var selectedListViewItem = FindSelectedPortsListViewItem(value);
				if(selectedListViewItem != null) {
					selectedListViewItem.Selected = true;
				}
			}
		}

		public bool AddEnabled {
			get {
				return buttonAdd.Enabled;
			}
			set {
				buttonAdd.Enabled = value;
			}
		}
		public bool RemoveEnabled {
			get {
				return buttonRemove.Enabled;
			}
			set {
				buttonRemove.Enabled = value;
			}
		}
		public bool UpEnabled {
			get {
				return buttonUp.Enabled;
			}
			set {
				buttonUp.Enabled = value;
			}
		}
		public bool DownEnabled {
			get {
				return buttonDown.Enabled;
			}
			set {
				buttonDown.Enabled = value;
			}
		}
		public bool EditEnabled {
			get {
				return buttonEdit.Enabled;
			}
			set {
				buttonEdit.Enabled = value;
			}
		}
		public bool OkEnabled {
			get {
				return buttonOk.Enabled;
			}
			set {
				buttonOk.Enabled = value;
			}
		}

		private void SaveSelectedAvailablePortItemId()
		{
			selectedAvailablePortItemId = null;
			// An Id is kept only when exactly one row is selected; otherwise the field stays null.
			if(listViewAvailablePorts.SelectedItems.Count == 1) {
				var node = listViewAvailablePorts.SelectedItems[0].Tag as ISubTreeNode;
				if(node != null) {
					selectedAvailablePortItemId = node.Id;
				}
			}
		}

		private void RestoreSelectedAvailablePortItem()
		{
			var saveHandleSelectedIndexChanged = handleSelectedAvailablePortIndexChanged;
			// Mutes the selection handler while rows are set programmatically, then puts back the
			// previous flag value rather than true.
			handleSelectedAvailablePortIndexChanged = false;

			foreach(ListViewItem listViewItem in listViewAvailablePorts.Items) {
				var itemSelected = false;
				var node = listViewItem.Tag as ISubTreeNode;
				if(node != null && node.Id == selectedAvailablePortItemId) {
					itemSelected = true;
				}

				// Rows are touched only when their state differs, which avoids needless selection
				// events.
				if(itemSelected != listViewItem.Selected) {
					listViewItem.Selected = itemSelected;
				}
			}

			handleSelectedAvailablePortIndexChanged = saveHandleSelectedIndexChanged;
		}

		private ListViewItem FindAvailablePortsListViewItem(ISubTreeNode node)
		{
			foreach(ListViewItem listViewItem in listViewAvailablePorts.Items) {
				// Matches by reference, not by Id.
				if(listViewItem.Tag == node) {
					return listViewItem;
				}
			}

			return null;
		}

		#endregion

		/// <summary>
		/// After the user types a host address, a non-cancelled entry goes to Presenter, which adds
		/// the real node. The temporary row is removed either way, with the flag off, so that
		/// removal is not reported as a host deletion.
		/// </summary>
		private void listViewAvailablePorts_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
		{
			if(!e.Cancel)
			{
				Presenter.AddingHostNode(e.DisplayText);
			}

			// The Presenter handles the adding of the newly added node to the tree.
			// Remove the NewLstViewItem from ListView.
			handleListViewAvailablePortItemRemoved = false;
			listViewAvailablePorts.RemoveItem(e.Item);
			handleListViewAvailablePortItemRemoved = true;
		}

		private void listViewAvailablePorts_ItemRemoved(object sender, EditableListViewItemsAddedOrRemovedArgs e)
		{
			// Only host rows removed by the user reach Presenter. The flag is cleared during the
			// call so removals it causes are not reported again.
			if(handleListViewAvailablePortItemRemoved) {
				var node = e.Item.Tag as IHostTreeNode;
				if(node != null) {
					handleListViewAvailablePortItemRemoved = false;
					Presenter.RemovingHostNode(node);
					handleListViewAvailablePortItemRemoved = true;
				}
			}
		}

		/// <summary>
		/// Runs whenever the list's own remove button is enabled or disabled, and narrows that with
		/// Presenter's rule. If this turns the button off, the event fires again, but false AND
		/// anything stays false, so it goes no further.
		/// </summary>
		private void ButtonRemove_EnabledChanged(object sender, EventArgs e)
		{
			if(listViewAvailablePorts.SelectedItems.Count == 1)
			{
				var node = listViewAvailablePorts.SelectedItems[0].Tag as ISubTreeNode;
				listViewAvailablePorts.ButtonRemove.Enabled &= Presenter.IsNodeRemovable(node);
			}
		}

		private void listViewAvailablePorts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if(handleSelectedAvailablePortIndexChanged && Presenter != null) {
				var node = e.Item.Tag as ISubTreeNode;
				if(node != null) {
					// The Id is saved only on selection. Deselection still notifies Presenter.
					if(e.IsSelected) {
						SaveSelectedAvailablePortItemId();
					}

					Presenter.SelectedPortTreeNodeChanged();
				}
			}
		}

		#region Selected ports

		private void listViewSelectedPorts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if(handleSelectedPortIndexChanged && Presenter != null) {
				// e is null when RestoreSelectedPortItem calls this directly; Presenter is then
				// notified without saving an Id.
				if(e != null) {
					var portItem = e.Item.Tag as PortItem;
					if(portItem != null && e.IsSelected) {
						SaveSelectedPortItemId();
					}
				}

				Presenter.SelectedPortItemChanged();
			}
		}

		#endregion

		#region Service buttons

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			Presenter.AddClicked();
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			Presenter.RemoveClicked();
		}

		private void buttonUp_Click(object sender, EventArgs e)
		{
			Presenter.UpClicked();
		}

		private void buttonDown_Click(object sender, EventArgs e)
		{
			Presenter.DownClicked();
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			Presenter.EditClicked();
		}

		#endregion

		#region Ok/Cancel

		private void buttonOk_Click(object sender, EventArgs e)
		{
			Presenter.OkClicked();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Presenter.CancelClicked();
		}

		#endregion

		private void SaveSelectedPortItemId()
		{
			// Same rule as for available ports: an Id is stored only for a single selected item
			// whose Tag yields an ISubTreeNode.
			selectedPortItemId = null;
			if(listViewSelectedPorts.SelectedItems.Count == 1) {
				var node = listViewSelectedPorts.SelectedItems[0].Tag as ISubTreeNode;
				if(node != null) {
					selectedPortItemId = node.Id;
				}
			}
		}

		private void RestoreSelectedPortItem()
		{
			var saveHandleSelectedIndexChanged = handleSelectedPortIndexChanged;
			handleSelectedPortIndexChanged = false;
			bool somethingSelected = false;

			foreach(ListViewItem listViewItem in listViewSelectedPorts.Items) {
				var itemSelected = false;
				var node = listViewItem.Tag as ISubTreeNode;
				if(node != null && node.Id == selectedPortItemId) {
					itemSelected = true;
					somethingSelected = true;
				}

				if(itemSelected != listViewItem.Selected) {
					listViewItem.Selected = itemSelected;
				}
			}

			handleSelectedPortIndexChanged = saveHandleSelectedIndexChanged;

			// If no row matched, the handler is called after the flag is restored, so Presenter
			// still learns the selection is now empty.
			if(!somethingSelected)
			{
				listViewSelectedPorts_ItemSelectionChanged(listViewSelectedPorts, null);
			}
		}

		private ListViewItem FindSelectedPortsListViewItem(PortItem portItem)
		{
			foreach(ListViewItem listViewItem in listViewSelectedPorts.Items) {
				// Compares by reference, like FindAvailablePortsListViewItem.
				if(listViewItem.Tag == portItem) {
					return listViewItem;
				}
			}
			return null;
		}

		private void textBoxLabel_TextChanged(object sender, EventArgs e)
		{
			if(Presenter != null) {
				Presenter.Validate();
			}
		}

		private void comboBoxDisplayMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(Presenter != null) {
				Presenter.Validate();
			}
		}

		private void numericUpDownMaxLeds_ValueChanged(object sender, EventArgs e)
		{
			if(Presenter != null)
			{
				Presenter.Validate();
			}
		}

		private void listViewSelectedPorts_DoubleClick(object sender, EventArgs e)
		{
			Presenter.EditClicked();
		}

		private void textBoxEditHost_Enter(object sender, EventArgs e)
		{
			AcceptButton = null;	// This is because otherwise the Enter would accept dialogue as well
		}

		private void textBoxEditHost_Leave(object sender, EventArgs e)
		{
			// Restores OK as the Enter key target once the host edit box loses focus.
			AcceptButton = buttonOk;
		}

		private void checkBoxChannelLimit_CheckedChanged(object sender, EventArgs e)
		{
			// Also fires when the ChannelLimitEnabled setter changes the box, not only on user
			// clicks.
			Presenter.ChannelLimitCheckChanged(checkBoxChannelLimit.Checked);
		}

	}
}
