/*
 * A WinForms user control made of a title, a single-column list, "+" and "-" buttons and an item
 * label around a ListViewEx. By default the list's in-place editor is a hidden text box. It passes
 * the inner list's columns, items, selection, image lists and client size through, and raises the
 * list's SubItemEndEditing and ItemSelectionChanged events again as its own with itself as sender.
 * RemoveItem and ClearItems raise ItemRemoved only after the row has left the list, so handlers
 * see the list without it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// Carries the one row concerned; within this control only ItemRemoved raises it.
    /// </summary>
    public class EditableListViewItemsAddedOrRemovedArgs : EventArgs
    {
        public EditableListViewItemsAddedOrRemovedArgs(ListViewItem item)
        {
            Item = item;
        }

        public ListViewItem Item { get; private set; }
    }

    /// <summary>
    /// A titled list with "+" and "-" buttons under it. "+" adds an empty row and edits it in place
    /// with EditControl; "-" removes the selected row. Every row taken out raises ItemRemoved.
    /// </summary>
    public class EditableListView : UserControl
    {
        public event EventHandler<EditableListViewItemsAddedOrRemovedArgs> ItemRemoved;
        public event SubItemEndEditingEventHandler SubItemEndEditing;
        public event EventHandler<ListViewItemSelectionChangedEventArgs> ItemSelectionChanged;

        public EditableListView()
        {
            InitializeComponent();
        }

        public Label LabelTitle { get { return labelTitle; } }
        public Label LabelItem { get { return labelItem; } }
        public ThemedButton ButtonAdd { get { return buttonAdd; } }
        public ThemedButton ButtonRemove { get { return buttonRemove; } }

        /// <summary>
        /// Defaults to textBoxEdit, set in InitializeComponent; buttonAdd_Click passes whichever
        /// control is set here to StartEditing.
        /// </summary>
        public Control EditControl
        {
            get { return listView.EditControl; }
            set { listView.EditControl = value; }
        }

        public Size ListViewClientSize
        {
            get { return listView.ClientSize; }
            set { listView.ClientSize = value; }
        }

        /// <summary>
        /// Whether a row is selected again after the selected one is removed with "-".
        /// </summary>
        public bool ReselectAfterRemove { get; set; }

        public ImageList SmallImageList
        {
            get { return listView.SmallImageList; }
            set { listView.SmallImageList = value; }
        }

        public ImageList StateImageList
        {
            get { return listView.StateImageList; }
            set { listView.StateImageList = value; }
        }

        public ListView.ColumnHeaderCollection Columns { get { return listView.Columns; } }
        public ListView.ListViewItemCollection Items { get { return listView.Items; } }
        public ListView.SelectedListViewItemCollection SelectedItems { get { return listView.SelectedItems; } }

        public void AddItem(ListViewItem item)
        {
            listView.Items.Add(item);
        }

        public void RemoveItem(ListViewItem item)
        {
            listView.Items.Remove(item);
            OnItemRemoved(item);
        }

        public void ClearItems()
        {
            // The rows are copied out before Clear so that ItemRemoved can still be raised for
            // each of them once the list is empty.
            ListViewItem[] items = new ListViewItem[listView.Items.Count];
            listView.Items.CopyTo(items, 0);
            listView.Items.Clear();
            foreach (ListViewItem item in items)
            {
                OnItemRemoved(item);
            }
        }

        public void BeginUpdate()
        {
            listView.BeginUpdate();
        }

        public void EndUpdate()
        {
            listView.EndUpdate();
        }

        private void OnItemRemoved(ListViewItem item)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the check
            // and the call from making it null.
            EventHandler<EditableListViewItemsAddedOrRemovedArgs> handler = ItemRemoved;
            if (handler != null)
            {
                handler(this, new EditableListViewItemsAddedOrRemovedArgs(item));
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The new row starts empty and goes straight into in-place editing; the edited text
            // comes back through SubItemEndEditing.
            ListViewItem item = new ListViewItem("");
            AddItem(item);
            listView.StartEditing(EditControl, item);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count > 0)
            {
                ListViewItem item = listView.SelectedItems[0];
                // The index is read before removal, because afterwards the item no longer belongs
                // to the list.
                int index = item.Index;
                RemoveItem(item);
                if (ReselectAfterRemove && listView.Items.Count > 0)
                {
                    // Selects the row that moved into the removed row's place, or the new last row
                    // when the last one was removed. For example, removing index 2 of 3 rows
                    // leaves 2, so Math.Min(2, 1) selects index 1.
                    listView.Items[Math.Min(index, listView.Items.Count - 1)].Selected = true;
                }
            }
        }

        private void listView_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e)
        {
            SubItemEndEditingEventHandler handler = SubItemEndEditing;
            if (handler != null)
            {
                // Raised again with this control as sender, so handlers see the EditableListView
                // rather than the inner list.
                handler(this, e);
            }
        }

        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Turned off first, so EnabledChanged fires for every newly selected row.
            buttonRemove.Enabled = false;
            buttonRemove.Enabled = listView.SelectedItems.Count > 0;

            EventHandler<ListViewItemSelectionChangedEventArgs> handler = ItemSelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Designer-style layout: a one-column table holds the title, the list filling the
        /// remaining height, and a button row of "+", "-" and the item label. The list is a
        /// single-select, full-row, headerless details view with the hidden text box as editor and
        /// no double-click activation.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.listView = new com.selraren.callIndicator.UI.View.WinForms.ListViewEx();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonAdd = new com.selraren.ThemedButton();
            this.buttonRemove = new com.selraren.ThemedButton();
            this.labelItem = new System.Windows.Forms.Label();
            this.textBoxEdit = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.listView, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelButtons, 0, 2);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Text = "Available ports";
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listView.DoubleClickActivation = false;
            this.listView.EditControl = this.textBoxEdit;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.HideSelection = false;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            this.listView.SubItemEndEditing += new com.selraren.callIndicator.UI.View.WinForms.SubItemEndEditingEventHandler(this.listView_SubItemEndEditing);
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSize = true;
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.ColumnCount = 3;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonAdd, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonRemove, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.labelItem, 2, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.TabIndex = 2;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Text = "+";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Text = "-";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelItem
            // 
            this.labelItem.AutoSize = true;
            this.labelItem.Name = "labelItem";
            this.labelItem.Text = "Host Address";
            // 
            // textBoxEdit
            // 
            this.textBoxEdit.Name = "textBoxEdit";
            this.textBoxEdit.Visible = false;
            // 
            // EditableListView
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "EditableListView";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label labelTitle;
        private ListViewEx listView;
        private System.Windows.Forms.ColumnHeader columnHeader;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private ThemedButton buttonAdd;
        private ThemedButton buttonRemove;
        private System.Windows.Forms.Label labelItem;
        private System.Windows.Forms.TextBox textBoxEdit;
    }
}
