/*
 * Implements a Windows Forms dialog where the user manages a list of groups and sets display
 * options: display mode, number of LEDs and whether labels are shown. The form holds no settings
 * of its own. Its public properties read and write control state for the presenter, and each user
 * action is forwarded as a call on Presenter. The presenter pushes the group list in through
 * UpdateGroupList and switches buttons on or off through the *Enabled properties.
 * LocalizeComponent re-translates every caption and rebuilds the display-mode combo box, keeping
 * the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.selraren.Data;
using L = com.selraren.L;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.Presenter;

namespace com.selraren.callIndicator.UI.View.WinForms {
    /// <summary>
    /// View to configure the group settings.
    /// </summary>
    public class ConfigView : ViewOfConfigPresenter, IConfigView, ILocalizableComponent {

        /// <summary>
        /// Takes the parent view and passes it to the base view class.
        /// </summary>
        public ConfigView (IViewBase parent)
            : base(parent){
            // Runs first so that every control exists before the localization updater is built;
            // LocalizeComponent touches nearly all of them.
            InitializeComponent();
            // Hands this form to the localization helper. It is kept in a field so the helper
            // lives as long as the form does.
            this.localizationUpdater = new L.AutoUpdater(this);
        }

        /// <summary>
        /// Re-applies translated captions to all controls and rebuilds the display-mode choices in
        /// the current language. It can run before a presenter is assigned, so the presenter call
        /// is guarded.
        /// </summary>
        public void LocalizeComponent () {
            if (this.Presenter != null) {
                // The presenter is told first, before any caption changes, so it can refresh
                // whatever text it owns.
                this.Presenter.LocalizationChanged();
            }
            
            // Each caption is looked up by its English text; the designer defaults in
            // InitializeComponent are only used until this runs.
            this.Text = L.sOf("Configuration");
            this.buttonAdd.Text = L.sOf("Add");
            this.buttonEdit.Text = L.sOf("Edit");
            this.buttonRemove.Text = L.sOf("Remove");
            this.buttonUp.Text = L.sOf("Up");
            this.buttonDown.Text = L.sOf("Down");
            this.buttonOk.Text = L.sOf("OK");
            this.buttonCancel.Text = L.sOf("Cancel");
            this.labelDisplayMode.Text = L.sOf("Display mode");
            this.labelNumLeds.Text = L.sOf("Number of LEDs");
            this.checkBoxShowLabels.Text = L.sOf("Show labels");

            //Modify list of items in combobox for display mode
            Object prevSelection = this.comboBoxDisplayMode.SelectedValue;
            // prevSelection holds a GroupViewModeEnum value, not an item, so it still matches
            // after the items are recreated. Detaching the data source before clearing keeps the
            // combo box from binding to a list that is being emptied. While detached, the combo
            // box has no selection, which is why the DisplayMode getter needs a fallback.
            this.comboBoxDisplayMode.DataSource = null;
            this.displayModeItems.Clear();
            // The combo box order is fixed here: index 0 is ChannelList and index 1 is UsageBar.
            // Only the visible text is translated; the enum value stays the same.
            this.displayModeItems.Add(new DisplayModeItem( L.sOf("Channel allocation"), GroupViewModeEnum.ChannelList));
            this.displayModeItems.Add(new DisplayModeItem( L.sOf("Workload"), GroupViewModeEnum.UsageBar));
            // These strings must match the property names of DisplayModeItem. Renaming Display or
            // Mode without changing them breaks the binding. They are set before DataSource so the
            // first binding already uses them.
            this.comboBoxDisplayMode.DisplayMember = "Display";
            this.comboBoxDisplayMode.ValueMember = "Mode"; 
            this.comboBoxDisplayMode.DataSource = this.displayModeItems;
            // Selection is restored by value. For example, if UsageBar was selected before a
            // language change, the new "Workload" item in the new language becomes selected again.
            // If nothing was selected, the combo box keeps whatever binding chose.
            if (prevSelection != null) this.comboBoxDisplayMode.SelectedValue = prevSelection;
        }
        
        /// <summary>
        /// Synchronizes the list view with the given collection of groups.
        /// </summary>
        public void UpdateGroupList (ICollection<IGroupConfigModel> groups) {
            //Memorize the selected item
            int selIdx = -1;
            // MultiSelect is off, so at most one index is selected and index 0 of SelectedIndices
            // is the whole selection.
            if (this.listViewGroups.SelectedIndices.Count > 0)
                selIdx = this.listViewGroups.SelectedIndices[0];
            
            // All items are rebuilt from the collection on each call; no old ListViewItem is
            // reused.
            this.listViewGroups.Items.Clear();
            int i = 0;            
            // Selection is restored by position, not by group. If index 2 was selected and the new
            // list still has three or more groups, whatever group is now third gets selected. That
            // keeps the highlight on the same row after a move or rename. If the list shrank below
            // that index, nothing is selected.
            foreach (IGroupConfigModel group in groups) {
                ListViewItem item = new ListViewItem(group.Label);
                // The group object itself is stored in Tag, so SelectedGroup can hand it back
                // without a lookup.
                item.Tag = group;
                this.listViewGroups.Items.Add(item);
                // Selecting the item can raise ItemSelectionChanged, which reaches the presenter
                // through listViewGroups_ItemSelectionChanged.
                if (selIdx == i) item.Selected = true;
                ++i;
            }
            // A width of -2 tells the ListView to size the column automatically; as the only
            // column it fills the remaining width, so labels are not cut off.
            this.listViewGroups.Columns[0].Width = -2;
        }

        /// <summary>
        /// Return the currently selected group within the listview
        /// </summary>
        public IGroupConfigModel SelectedGroup {
            // Returns the group stored in the selected item's Tag, or null when no row is selected
            // or the Tag is not an IGroupConfigModel.
            get {
                if (this.listViewGroups.SelectedItems.Count > 0) {
                    return this.listViewGroups.SelectedItems[0].Tag as IGroupConfigModel;
                } else {
                    return null;
                }
            }
            set {
                // Matches by reference, since == on an interface type compares references, so only
                // the same object instance is found. Because MultiSelect is off, selecting the
                // match clears any earlier selection. If no item matches, the current selection is
                // left as it is.
                foreach (ListViewItem item in this.listViewGroups.Items) {
                    if ((item.Tag as IGroupConfigModel) == value) {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The display mode. More specifically: The usage mode of each group
        /// </summary>
        public GroupViewModeEnum DisplayMode {
            // While the combo box has no selection, for instance between detaching and
            // re-attaching its data source in LocalizeComponent, UsageBar is reported.
            get {
                if (this.comboBoxDisplayMode.SelectedValue == null) {
                    return GroupViewModeEnum.UsageBar;
                } else {
                    // SelectedValue holds the Mode property of the chosen DisplayModeItem (see
                    // ValueMember), so the cast unboxes the enum directly.
                    return (GroupViewModeEnum)this.comboBoxDisplayMode.SelectedValue;
                }
            }
            set {
                // Selects the item whose Mode equals the value; this can raise
                // SelectedIndexChanged and so DisplayModeChanged on the presenter.
                this.comboBoxDisplayMode.SelectedValue = value;
            }
        }

        /// <summary>
        /// The number of LEDs used for the workload visualization
        /// </summary>
        public int NumberOfLeds {
            get {
                // NumericUpDown stores a decimal. Its DecimalPlaces and Increment are left at
                // their defaults, so the value is a whole number and the cast loses nothing.
                return (int)this.numericUpDownLeds.Value;
            }
            set {
                // Must lie between Minimum, the default 0, and Maximum, 32 as set in
                // InitializeComponent. NumericUpDown throws ArgumentOutOfRangeException outside
                // that range, so 33 fails. A valid change raises ValueChanged and so
                // NumLedsChanged.
                this.numericUpDownLeds.Value = value;
            }
        }

        /// <summary>
        /// Indicates if the numUpDown should be enabled
        /// </summary>
        public bool NumberOfLedsEnabled {
            get {
                // Reports only the spin box; the label is kept in step by the setter.
                return this.numericUpDownLeds.Enabled;
            }
            set {
                // The label is switched along with the spin box so the caption looks greyed out
                // whenever the value cannot be edited.
                this.numericUpDownLeds.Enabled = value;
                this.labelNumLeds.Enabled = value;
            }
        }

        /// <summary>
        /// Show the group names as labels
        /// </summary>
        public bool ShowLabels {
            get {
                // Plain pass-through to the check box. Its changes raise no presenter call, so the
                // presenter has to read this value when it needs it.
                return this.checkBoxShowLabels.Checked;
            }
            set {
                this.checkBoxShowLabels.Checked = value;
            }
        }

        /// <summary>
        /// The add button
        /// </summary>
        public bool AddEnabled {
            get {
                return this.buttonAdd.Enabled;
            }
            set {
                // The presenter decides when adding is allowed; the view only mirrors the flag
                // onto the button.
                this.buttonAdd.Enabled = value;
            }
        }

        /// <summary>
        /// The edit button
        /// </summary>
        public bool EditEnabled {
            get {
                return this.buttonEdit.Enabled;
            }
            set {
                // Switching this off greys out the Edit button, but double-clicking the list still
                // calls EditClicked.
                this.buttonEdit.Enabled = value;
            }
        }

        /// <summary>
        /// The remove button
        /// </summary>
        public bool RemoveEnabled {
            get {
                return this.buttonRemove.Enabled;
            }
            set {
                // Kept apart from EditEnabled so the presenter can allow one action and not the
                // other.
                this.buttonRemove.Enabled = value;
            }
        }

        /// <summary>
        /// The up button
        /// </summary>
        public bool UpEnabled {
            get {
                return this.buttonUp.Enabled;
            }
            set {
                // Up and Down are set separately so the presenter can, for example, disable Up on
                // the first group and Down on the last.
                this.buttonUp.Enabled = value;
            }
        }

        /// <summary>
        /// The down button
        /// </summary>
        public bool DownEnabled {
            get {
                return this.buttonDown.Enabled;
            }
            set {
                this.buttonDown.Enabled = value;
            }
        }

        /// <summary>
        /// The OK button
        /// </summary>
        public bool OkEnabled {
            get {
                return this.buttonOk.Enabled;
            }
            set {
                // The OK button also carries DialogResult.OK, so disabling it blocks both the
                // presenter call and the closing of the dialog.
                this.buttonOk.Enabled = value;
            }
        }

        /// <summary>
        /// The user clicked the add button
        /// </summary>
        private void buttonAdd_Click (object sender, EventArgs e) {
            // This and the other button handlers below are wired up in InitializeComponent and
            // only run after the form is shown, so they call the presenter without a null check.
            this.Presenter.AddClicked();
        }

        /// <summary>
        /// The user clicked the edit button
        /// </summary>
        private void buttonEdit_Click (object sender, EventArgs e) {
            this.Presenter.EditClicked();
        }

        /// <summary>
        /// The user clicked the remove button
        /// </summary>
        private void buttonRemove_Click (object sender, EventArgs e) {
            this.Presenter.RemoveClicked();
        }

        /// <summary>
        /// The user clicked the up button
        /// </summary>
        private void buttonUp_Click (object sender, EventArgs e) {
            this.Presenter.UpClicked();
        }

        /// <summary>
        /// The user clicked the down button
        /// </summary>
        private void buttonDown_Click (object sender, EventArgs e) {
            this.Presenter.DownClicked();
        }

        /// <summary>
        /// The user clicked the ok button
        /// </summary>
        private void buttonOk_Click (object sender, EventArgs e) {
            // Because the button's DialogResult is OK, clicking it also sets the form's
            // DialogResult, which closes the form when it is shown modally.
            this.Presenter.OkClicked();
        }

        /// <summary>
        /// The user clicked the Cancel button
        /// </summary>
        private void buttonCancel_Click (object sender, EventArgs e) {
            // Escape triggers this too, since the form's CancelButton is buttonCancel.
            this.Presenter.CancelClicked();
        }

        /// <summary>
        /// The selection within the list of groups changed (another group was selected)
        /// </summary>
        private void listViewGroups_ItemSelectionChanged (object sender, ListViewItemSelectionChangedEventArgs e) {
            // Selection changes can also come from code, such as UpdateGroupList or the
            // SelectedGroup setter, so the presenter may be absent; hence the guard.
            if (this.Presenter != null) {
                this.Presenter.SelectedGroupChanged();
            }
        }

        /// <summary>
        /// The user double clicked on a group in the list
        /// </summary>
        private void listViewGroups_MouseDoubleClick (object sender, MouseEventArgs e) {
            // Makes double-clicking a row the same call as the Edit button.
            this.Presenter.EditClicked();
        }

        /// <summary>
        /// The display mode changed
        /// </summary>
        private void comboBoxDisplayMode_SelectedIndexChanged (object sender, EventArgs e) {
            // Guarded because binding or clearing the data source in LocalizeComponent changes the
            // selected index, and that can happen before a presenter is attached.
            if (this.Presenter != null) {
                this.Presenter.DisplayModeChanged();
            }
        }

        /// <summary>
        /// The number of LEDS changed
        /// </summary>
        private void numericUpDownLeds_ValueChanged (object sender, EventArgs e) {
            // Guarded because the value can also change from code, through the NumberOfLeds
            // setter, possibly before a presenter is attached.
            if (this.Presenter != null) {
                this.Presenter.NumLedsChanged();
            }
        }

        #region Private Data Members

        /// <summary>
        /// Updates the localization when the user changes the language
        /// </summary>
        private L.AutoUpdater localizationUpdater;

        //Used to store items currently displayed within the display modes combobox
        private BindingList<DisplayModeItem> displayModeItems = new BindingList<DisplayModeItem>();

        #endregion

        #region Windows Forms Designer

        /// <summary>
        /// One combo box entry: Display is the translated text shown to the user and Mode is the
        /// value that SelectedValue returns. Instances are rebuilt by LocalizeComponent whenever
        /// the language changes.
        /// </summary>
        public class DisplayModeItem {
            public DisplayModeItem (String display, GroupViewModeEnum mode) {
                this.Display = display;
                this.Mode = mode;
            }

            public String Display { get; set; }
            public GroupViewModeEnum Mode { get; set; }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing) {
            // Only managed components are released, and only when called from Dispose() rather
            // than a finalizer; the base class always gets its call.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent () {
            // Controls are created before any layout work. Layout stays suspended until every
            // property is set, so the tables arrange themselves once at the end instead of after
            // each change.
            this.tableLayoutPanelDialogue = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelOkCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOk = new ThemedButton();
            this.buttonCancel = new ThemedButton();
            this.tableLayoutPanelControls = new System.Windows.Forms.TableLayoutPanel();
            this.buttonRemove = new ThemedButton();
            this.buttonEdit = new ThemedButton();
            this.buttonAdd = new ThemedButton();
            this.listViewGroups = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.buttonDown = new ThemedButton();
            this.buttonUp = new ThemedButton();
            this.groupBoxOptions = new ThemedGroupBox();
            this.tableLayoutPanelOptions = new System.Windows.Forms.TableLayoutPanel();
            this.labelNumLeds = new System.Windows.Forms.Label();
            this.labelDisplayMode = new System.Windows.Forms.Label();
            this.comboBoxDisplayMode = new ThemedComboBox();
            this.numericUpDownLeds = new System.Windows.Forms.NumericUpDown();
            this.checkBoxShowLabels = new ThemedCheckBox();
            this.tableLayoutPanelDialogue.SuspendLayout();
            this.tableLayoutPanelOkCancel.SuspendLayout();
            this.tableLayoutPanelControls.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.tableLayoutPanelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeds)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelDialogue
            // 
            this.tableLayoutPanelDialogue.ColumnCount = 1;
            // The outer table is a single column with three rows. Row 0 (100%) takes the group
            // list and its buttons, so extra height goes there. Row 1 (auto) holds the options box
            // and row 2 (auto) the OK/Cancel row.
            this.tableLayoutPanelDialogue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialogue.Controls.Add(this.tableLayoutPanelOkCancel, 0, 2);
            this.tableLayoutPanelDialogue.Controls.Add(this.tableLayoutPanelControls, 0, 0);
            this.tableLayoutPanelDialogue.Controls.Add(this.groupBoxOptions, 0, 1);
            this.tableLayoutPanelDialogue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDialogue.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDialogue.Name = "tableLayoutPanelDialogue";
            this.tableLayoutPanelDialogue.Padding = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanelDialogue.RowCount = 3;
            this.tableLayoutPanelDialogue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialogue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelDialogue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelDialogue.Size = new System.Drawing.Size(444, 351);
            this.tableLayoutPanelDialogue.TabIndex = 0;
            // 
            // tableLayoutPanelOkCancel
            // 
            this.tableLayoutPanelOkCancel.AutoSize = true;
            this.tableLayoutPanelOkCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOkCancel.ColumnCount = 3;
            // Column 0 is a stretching spacer, which pushes OK and Cancel in columns 1 and 2 to
            // the right edge.
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonOk, 1, 0);
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelOkCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelOkCancel.Location = new System.Drawing.Point(12, 291);
            this.tableLayoutPanelOkCancel.Name = "tableLayoutPanelOkCancel";
            // The 15-pixel top padding separates the OK/Cancel row from the options box.
            this.tableLayoutPanelOkCancel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.tableLayoutPanelOkCancel.RowCount = 1;
            this.tableLayoutPanelOkCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOkCancel.Size = new System.Drawing.Size(420, 48);
            this.tableLayoutPanelOkCancel.TabIndex = 0;
            // 
            // buttonOk
            // 
            this.buttonOk.AutoSize = true;
            this.buttonOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(231, 18);
            this.buttonOk.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(90, 27);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(327, 18);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tableLayoutPanelControls
            // 
            this.tableLayoutPanelControls.AutoSize = true;
            this.tableLayoutPanelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelControls.ColumnCount = 2;
            // Column 0 (100%) holds the list and column 1 (auto) the buttons. Row 3 is the only
            // stretching row, so Add, Edit and Remove sit at the top and Up and Down at the
            // bottom, whatever the height.
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.Controls.Add(this.buttonRemove, 1, 2);
            this.tableLayoutPanelControls.Controls.Add(this.buttonEdit, 1, 1);
            this.tableLayoutPanelControls.Controls.Add(this.buttonAdd, 1, 0);
            this.tableLayoutPanelControls.Controls.Add(this.listViewGroups, 0, 0);
            this.tableLayoutPanelControls.Controls.Add(this.buttonDown, 1, 5);
            this.tableLayoutPanelControls.Controls.Add(this.buttonUp, 1, 4);
            this.tableLayoutPanelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelControls.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelControls.Name = "tableLayoutPanelControls";
            this.tableLayoutPanelControls.RowCount = 6;
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.Size = new System.Drawing.Size(420, 195);
            this.tableLayoutPanelControls.TabIndex = 1;
            // 
            // buttonRemove
            // 
            this.buttonRemove.AutoSize = true;
            this.buttonRemove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRemove.Location = new System.Drawing.Point(327, 69);
            this.buttonRemove.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(90, 27);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.AutoSize = true;
            this.buttonEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonEdit.Location = new System.Drawing.Point(327, 36);
            this.buttonEdit.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(90, 27);
            this.buttonEdit.TabIndex = 3;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.AutoSize = true;
            this.buttonAdd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAdd.Location = new System.Drawing.Point(327, 3);
            this.buttonAdd.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(90, 27);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listViewGroups
            // 
            this.listViewGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listViewGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewGroups.FullRowSelect = true;
            // Details view with a hidden header and a single column makes the ListView act as a
            // plain one-column list that can show selection across the full row.
            this.listViewGroups.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            // HideSelection off keeps the selected row highlighted while the focus is on one of
            // the buttons.
            this.listViewGroups.HideSelection = false;
            this.listViewGroups.Location = new System.Drawing.Point(3, 3);
            this.listViewGroups.MultiSelect = false;
            this.listViewGroups.Name = "listViewGroups";
            // The list spans all six rows of column 0, running alongside every button.
            this.tableLayoutPanelControls.SetRowSpan(this.listViewGroups, 6);
            this.listViewGroups.Size = new System.Drawing.Size(318, 189);
            this.listViewGroups.TabIndex = 0;
            this.listViewGroups.UseCompatibleStateImageBehavior = false;
            this.listViewGroups.View = System.Windows.Forms.View.Details;
            this.listViewGroups.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewGroups_ItemSelectionChanged);
            this.listViewGroups.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewGroups_MouseDoubleClick);
            // 
            // buttonDown
            // 
            this.buttonDown.AutoSize = true;
            this.buttonDown.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDown.Location = new System.Drawing.Point(327, 165);
            this.buttonDown.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(90, 27);
            this.buttonDown.TabIndex = 6;
            this.buttonDown.Text = "Down";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.AutoSize = true;
            this.buttonUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonUp.Location = new System.Drawing.Point(327, 132);
            this.buttonUp.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(90, 27);
            this.buttonUp.TabIndex = 5;
            this.buttonUp.Text = "Up";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.AutoSize = true;
            this.groupBoxOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxOptions.Controls.Add(this.tableLayoutPanelOptions);
            this.groupBoxOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxOptions.Location = new System.Drawing.Point(12, 213);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(420, 72);
            this.groupBoxOptions.TabIndex = 2;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // 
            // tableLayoutPanelOptions
            // 
            this.tableLayoutPanelOptions.AutoSize = true;
            this.tableLayoutPanelOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // Five columns: the display-mode label and combo box, a fixed 20-pixel gap, then the
            // LED label and spin box. The two 50% columns share any spare width equally between
            // the two input controls.
            this.tableLayoutPanelOptions.ColumnCount = 5;
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelOptions.Controls.Add(this.labelNumLeds, 3, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.labelDisplayMode, 0, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.comboBoxDisplayMode, 1, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.numericUpDownLeds, 4, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.checkBoxShowLabels, 0, 1);
            this.tableLayoutPanelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelOptions.Location = new System.Drawing.Point(3, 18);
            this.tableLayoutPanelOptions.Name = "tableLayoutPanelOptions";
            this.tableLayoutPanelOptions.RowCount = 2;
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOptions.Size = new System.Drawing.Size(414, 51);
            this.tableLayoutPanelOptions.TabIndex = 0;
            // 
            // labelNumLeds
            // 
            this.labelNumLeds.AutoSize = true;
            this.labelNumLeds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNumLeds.Location = new System.Drawing.Point(219, 0);
            this.labelNumLeds.Name = "labelNumLeds";
            this.labelNumLeds.Size = new System.Drawing.Size(89, 28);
            this.labelNumLeds.TabIndex = 2;
            this.labelNumLeds.Text = "Number of LEDs";
            this.labelNumLeds.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDisplayMode
            // 
            this.labelDisplayMode.AutoSize = true;
            this.labelDisplayMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDisplayMode.Location = new System.Drawing.Point(3, 0);
            this.labelDisplayMode.Name = "labelDisplayMode";
            this.labelDisplayMode.Size = new System.Drawing.Size(88, 28);
            this.labelDisplayMode.TabIndex = 0;
            this.labelDisplayMode.Text = "Display mode";
            this.labelDisplayMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxDisplayMode
            // 
            this.comboBoxDisplayMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            // DropDownList allows no typed text, so SelectedValue is always one of the bound Mode
            // values or null.
            this.comboBoxDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDisplayMode.FormattingEnabled = true;
            this.comboBoxDisplayMode.Location = new System.Drawing.Point(97, 3);
            this.comboBoxDisplayMode.Name = "comboBoxDisplayMode";
            this.comboBoxDisplayMode.Size = new System.Drawing.Size(96, 21);
            this.comboBoxDisplayMode.TabIndex = 3;
            this.comboBoxDisplayMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxDisplayMode_SelectedIndexChanged);
            // 
            // numericUpDownLeds
            // 
            this.numericUpDownLeds.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDownLeds.Location = new System.Drawing.Point(314, 3);
            // Sets a decimal built from its 32-bit parts; the low part is 32 and the rest are
            // zero, so the maximum is 32 LEDs.
            this.numericUpDownLeds.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numericUpDownLeds.Name = "numericUpDownLeds";
            this.numericUpDownLeds.Size = new System.Drawing.Size(97, 22);
            this.numericUpDownLeds.TabIndex = 4;
            this.numericUpDownLeds.ValueChanged += new System.EventHandler(this.numericUpDownLeds_ValueChanged);
            // 
            // checkBoxShowLabels
            // 
            this.checkBoxShowLabels.AutoSize = true;
            this.checkBoxShowLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxShowLabels.Location = new System.Drawing.Point(3, 31);
            this.checkBoxShowLabels.Name = "checkBoxShowLabels";
            this.checkBoxShowLabels.Size = new System.Drawing.Size(88, 17);
            this.checkBoxShowLabels.TabIndex = 5;
            this.checkBoxShowLabels.Text = "Show labels";
            this.checkBoxShowLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxShowLabels.UseVisualStyleBackColor = true;
            // 
            // ConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Maps the Escape key to the Cancel button.
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(444, 351);
            this.Controls.Add(this.tableLayoutPanelDialogue);
            this.Name = "ConfigView";
            this.Text = "Configure Groups";
            // Layout is resumed from the innermost table outward without an immediate pass, then
            // PerformLayout arranges each container once.
            this.tableLayoutPanelDialogue.ResumeLayout(false);
            this.tableLayoutPanelDialogue.PerformLayout();
            this.tableLayoutPanelOkCancel.ResumeLayout(false);
            this.tableLayoutPanelOkCancel.PerformLayout();
            this.tableLayoutPanelControls.ResumeLayout(false);
            this.tableLayoutPanelControls.PerformLayout();
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.tableLayoutPanelOptions.ResumeLayout(false);
            this.tableLayoutPanelOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeds)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The fields below are created in InitializeComponent. The public properties and
        /// LocalizeComponent use them to read and write the dialog's state.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelDialogue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOkCancel;
        private ThemedButton buttonOk;
        private ThemedButton buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelControls;
        private ThemedButton buttonRemove;
        private ThemedButton buttonEdit;
        private ThemedButton buttonAdd;
        private System.Windows.Forms.ListView listViewGroups;
        private ThemedButton buttonDown;
        private ThemedButton buttonUp;
        private System.Windows.Forms.ColumnHeader columnHeader;
        private ThemedGroupBox groupBoxOptions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOptions;
        private System.Windows.Forms.Label labelNumLeds;
        private System.Windows.Forms.Label labelDisplayMode;
        private ThemedComboBox comboBoxDisplayMode;
        private System.Windows.Forms.NumericUpDown numericUpDownLeds;
        private ThemedCheckBox checkBoxShowLabels;

        #endregion
    }
}
