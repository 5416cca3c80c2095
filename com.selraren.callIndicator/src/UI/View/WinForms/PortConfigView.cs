/*
 * A dialog that edits a port's local and remote party filters in two text boxes and hands every
 * action to its presenter. The presenter reads and writes the filters through LocalPartyFilter and
 * RemotePartyFilter, and can switch the OK button through OkEnabled. Each edit in either box calls
 * Presenter.Validate, and OK and Cancel call OkClicked and CancelClicked. Both buttons also carry
 * a DialogResult, so a dialog shown modally closes after either click. The localization updater
 * sets the captions and first tells the presenter that the language changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using L = com.selraren.L;

namespace com.selraren.callIndicator.UI.View.WinForms {
    /// <summary>
    /// View to edit the party filters of a port.
    /// </summary>
    public class PortConfigView : ViewOfPortConfigPresenter, IPortConfigView, ILocalizableComponent {

        /// <summary>
        /// The parent goes to the base view; this form keeps no reference to it.
        /// </summary>
        public PortConfigView (IViewBase parent)
            : base(parent) {
            InitializeComponent();
            // Created after InitializeComponent because LocalizeComponent writes to the labels and
            // buttons built there.
            this.localizationUpdater = new L.AutoUpdater(this);
        }

        public void LocalizeComponent () {
            // The presenter may not be attached yet, so the notice is skipped when it is null.
            if (this.Presenter != null) {
                this.Presenter.LocalizationChanged();
            }

            // These captions replace the fixed English texts set in InitializeComponent.
            this.Text = L.sOf("Port configuration");
            this.labelLocalParty.Text = L.sOf("Local party filter");
            this.labelRemoteParty.Text = L.sOf("Remote party filter");
            this.buttonOk.Text = L.sOf("OK");
            this.buttonCancel.Text = L.sOf("Cancel");
        }

        /// <summary>
        /// Patterns of the local number, separated by commas
        /// </summary>
        public string LocalPartyFilter {
            get {
                return this.textBoxLocalParty.Text;
            }
            set {
                // Setting the text raises TextChanged, which calls Presenter.Validate once a
                // presenter is attached.
                this.textBoxLocalParty.Text = value;
            }
        }

        /// <summary>
        /// Patterns of the remote number, separated by commas
        /// </summary>
        public string RemotePartyFilter {
            get {
                return this.textBoxRemoteParty.Text;
            }
            set {
                this.textBoxRemoteParty.Text = value;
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
                // A disabled OK button is not clicked by Enter through AcceptButton either, so the
                // dialog cannot be accepted while it is off.
                this.buttonOk.Enabled = value;
            }
        }

        /// <summary>
        /// Shared by both text boxes, so a change in either filter checks the whole dialog.
        /// </summary>
        private void textBoxFilter_TextChanged (object sender, EventArgs e) {
            // Text can change before a presenter is attached, and then there is nothing to
            // validate.
            if (this.Presenter != null) {
                this.Presenter.Validate();
            }
        }

        private void buttonOk_Click (object sender, EventArgs e) {
            // The button's DialogResult is OK, so a modal dialog closes after this handler
            // returns.
            this.Presenter.OkClicked();
        }

        private void buttonCancel_Click (object sender, EventArgs e) {
            // Also reached by Escape, because this button is the form's CancelButton.
            this.Presenter.CancelClicked();
        }

        #region Private Data Members

        /// <summary>
        /// Updates the localization when the user changes the language
        /// </summary>
        private L.AutoUpdater localizationUpdater;

        #endregion

        #region Windows Forms Designer

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing) {
            // Disposes the container of designer components; the controls themselves are disposed
            // by the base form.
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
            // The form holds one outer table with two rows: the label and text-box table on top,
            // the button row below.
            this.tableLayoutPanelDialogue = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelOkCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOk = new ThemedButton();
            this.buttonCancel = new ThemedButton();
            this.tableLayoutPanelControls = new System.Windows.Forms.TableLayoutPanel();
            this.labelLocalParty = new System.Windows.Forms.Label();
            this.textBoxLocalParty = new System.Windows.Forms.TextBox();
            this.labelRemoteParty = new System.Windows.Forms.Label();
            this.textBoxRemoteParty = new System.Windows.Forms.TextBox();
            // Layout stays suspended while the tables are filled and resumes at the end of this
            // method.
            this.tableLayoutPanelDialogue.SuspendLayout();
            this.tableLayoutPanelOkCancel.SuspendLayout();
            this.tableLayoutPanelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelDialogue
            // 
            this.tableLayoutPanelDialogue.ColumnCount = 1;
            // The outer table has one column that takes the full width.
            this.tableLayoutPanelDialogue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialogue.Controls.Add(this.tableLayoutPanelControls, 0, 0);
            this.tableLayoutPanelDialogue.Controls.Add(this.tableLayoutPanelOkCancel, 0, 1);
            this.tableLayoutPanelDialogue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDialogue.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDialogue.Name = "tableLayoutPanelDialogue";
            // A padding of 9 on each side sets the inner tables in from the form edge.
            this.tableLayoutPanelDialogue.Padding = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanelDialogue.RowCount = 2;
            // The first row takes the height left over and the button row keeps its own height, so
            // a taller form stretches only the upper area.
            this.tableLayoutPanelDialogue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialogue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            // The same 384 by 141 as the form's ClientSize, since the table is docked to fill it.
            this.tableLayoutPanelDialogue.Size = new System.Drawing.Size(384, 141);
            this.tableLayoutPanelDialogue.TabIndex = 0;
            // 
            // tableLayoutPanelControls
            // 
            this.tableLayoutPanelControls.AutoSize = true;
            // GrowAndShrink lets the table follow its content, getting smaller as well as larger.
            this.tableLayoutPanelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelControls.ColumnCount = 2;
            // The label column is as wide as its widest label, and the text-box column takes the
            // rest of the width.
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // Controls.Add takes the column first, then the row: labels go in column 0 and text
            // boxes in column 1.
            this.tableLayoutPanelControls.Controls.Add(this.labelLocalParty, 0, 0);
            this.tableLayoutPanelControls.Controls.Add(this.textBoxLocalParty, 1, 0);
            this.tableLayoutPanelControls.Controls.Add(this.labelRemoteParty, 0, 1);
            this.tableLayoutPanelControls.Controls.Add(this.textBoxRemoteParty, 1, 1);
            this.tableLayoutPanelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            // 12 is the outer padding of 9 plus this table's default margin of 3.
            this.tableLayoutPanelControls.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelControls.Name = "tableLayoutPanelControls";
            this.tableLayoutPanelControls.RowCount = 2;
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            // 360 is the width 384 less twice the padding of 9 and twice the margin of 3.
            this.tableLayoutPanelControls.Size = new System.Drawing.Size(360, 69);
            this.tableLayoutPanelControls.TabIndex = 0;
            // 
            // labelLocalParty
            // 
            this.labelLocalParty.AutoSize = true;
            // The label fills its cell and its text is aligned middle right, so each caption sits
            // next to its text box at the box's height.
            this.labelLocalParty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLocalParty.Location = new System.Drawing.Point(3, 0);
            this.labelLocalParty.Name = "labelLocalParty";
            // A height of 28 is the text box's 22 plus its top and bottom margins of 3.
            this.labelLocalParty.Size = new System.Drawing.Size(104, 28);
            this.labelLocalParty.TabIndex = 0;
            this.labelLocalParty.Text = "Local party filter";
            this.labelLocalParty.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxLocalParty
            // 
            this.textBoxLocalParty.Dock = System.Windows.Forms.DockStyle.Fill;
            // 113 is the label's left 3, its width 104 and its right margin 3, plus the text box's
            // own left margin of 3.
            this.textBoxLocalParty.Location = new System.Drawing.Point(113, 3);
            this.textBoxLocalParty.Name = "textBoxLocalParty";
            // 244 is the column width 360 less the offset 113 and the right margin 3.
            this.textBoxLocalParty.Size = new System.Drawing.Size(244, 22);
            this.textBoxLocalParty.TabIndex = 1;
            // Both text boxes share this handler, so either edit calls Presenter.Validate.
            this.textBoxLocalParty.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
            // 
            // labelRemoteParty
            // 
            this.labelRemoteParty.AutoSize = true;
            this.labelRemoteParty.Dock = System.Windows.Forms.DockStyle.Fill;
            // The second row starts at 28, right below the first row's height.
            this.labelRemoteParty.Location = new System.Drawing.Point(3, 28);
            this.labelRemoteParty.Name = "labelRemoteParty";
            this.labelRemoteParty.Size = new System.Drawing.Size(104, 28);
            this.labelRemoteParty.TabIndex = 2;
            this.labelRemoteParty.Text = "Remote party filter";
            this.labelRemoteParty.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRemoteParty
            // 
            this.textBoxRemoteParty.Dock = System.Windows.Forms.DockStyle.Fill;
            // 31 is the row start 28 plus the top margin 3.
            this.textBoxRemoteParty.Location = new System.Drawing.Point(113, 31);
            this.textBoxRemoteParty.Name = "textBoxRemoteParty";
            this.textBoxRemoteParty.Size = new System.Drawing.Size(244, 22);
            this.textBoxRemoteParty.TabIndex = 3;
            this.textBoxRemoteParty.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
            // 
            // tableLayoutPanelOkCancel
            // 
            this.tableLayoutPanelOkCancel.AutoSize = true;
            this.tableLayoutPanelOkCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // Three columns: the first, set to 100 percent, takes the spare width and pushes the
            // two buttons to the right edge.
            this.tableLayoutPanelOkCancel.ColumnCount = 3;
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            // Column 0 stays empty; OK goes in column 1 and Cancel in column 2.
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonOk, 1, 0);
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelOkCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 81 is the controls table's top 12 plus its height 69.
            this.tableLayoutPanelOkCancel.Location = new System.Drawing.Point(12, 81);
            this.tableLayoutPanelOkCancel.Name = "tableLayoutPanelOkCancel";
            // A top padding of 15 puts space between the text boxes and the buttons.
            this.tableLayoutPanelOkCancel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.tableLayoutPanelOkCancel.RowCount = 1;
            this.tableLayoutPanelOkCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            // 48 is the padding 15 plus a button height of 27 and two margins of 3.
            this.tableLayoutPanelOkCancel.Size = new System.Drawing.Size(360, 48);
            this.tableLayoutPanelOkCancel.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.AutoSize = true;
            // With AutoSize and GrowAndShrink the button fits its caption, so a longer translated
            // text widens it.
            this.buttonOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // Clicking sets the form's DialogResult to OK, which closes a modal dialog.
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            // 171 is 360 less two buttons of 90 with 6 of margin each (168), plus the left margin
            // 3; the 18 is the padding 15 plus the margin 3.
            this.buttonOk.Location = new System.Drawing.Point(171, 18);
            // The minimum size keeps both buttons at 90 by 27 even when a caption is short.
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
            // Clicking sets the form's DialogResult to Cancel, which closes a modal dialog.
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 267 is the OK button's left 171 plus its width 90 and two margins of 3.
            this.buttonCancel.Location = new System.Drawing.Point(267, 18);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PortConfigView
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Escape anywhere in the dialog clicks Cancel.
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 141);
            // The outer table is the only control added directly to the form.
            this.Controls.Add(this.tableLayoutPanelDialogue);
            this.Name = "PortConfigView";
            this.Text = "Port configuration";
            // Each panel resumes and is laid out right away, while the form resumes with
            // ResumeLayout(false), which does not lay itself out.
            this.tableLayoutPanelDialogue.ResumeLayout(false);
            this.tableLayoutPanelDialogue.PerformLayout();
            this.tableLayoutPanelOkCancel.ResumeLayout(false);
            this.tableLayoutPanelOkCancel.PerformLayout();
            this.tableLayoutPanelControls.ResumeLayout(false);
            this.tableLayoutPanelControls.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The controls built in InitializeComponent; the properties above read and write them.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelDialogue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOkCancel;
        private ThemedButton buttonOk;
        private ThemedButton buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelControls;
        private System.Windows.Forms.Label labelLocalParty;
        private System.Windows.Forms.TextBox textBoxLocalParty;
        private System.Windows.Forms.Label labelRemoteParty;
        private System.Windows.Forms.TextBox textBoxRemoteParty;

        #endregion
    }
}
