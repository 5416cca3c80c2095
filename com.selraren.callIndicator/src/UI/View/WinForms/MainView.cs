/*
 * Hosts the state view in a top-most tool window, keeps the window's client height equal to the
 * preferred height of its child controls, and passes menu choices and width changes to the
 * presenter. The constructor builds the designer controls first and then the L.AutoUpdater that
 * drives LocalizeComponent. Each added child gets the form's context menu, so a right-click on the
 * state view opens Configuration and Exit as well.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using L = com.selraren.L;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// The main window: holds the state view, fits its height to the rows, and opens the
    /// configuration and exit menu on a right-click anywhere on it.
    /// </summary>
    public class MainView : ViewOfMainPresenter, IMainView, ILocalizableComponent
    {
        private L.AutoUpdater localizationUpdater;

        public MainView()
        {
            InitializeComponent();
            // LocalizeComponent writes to the menu items, so they must exist before the updater is
            // created.
            localizationUpdater = new L.AutoUpdater(this);
        }

        public void LocalizeComponent()
        {
            Text = L.sOf("Call Indicator");
            menuItemConfiguration.Text = L.sOf("Configuration...");
            menuItemExit.Text = L.sOf("Exit");
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The state view covers the window, so it opens the same menu.
            e.Control.ContextMenuStrip = contextMenuStrip;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            foreach (Control control in Controls)
            {
                // Each child is asked for its height at the full client width. With several
                // children the last one's height is kept, since each one overwrites ClientSize.
                int height = control.GetPreferredSize(new Size(ClientSize.Width, 0)).Height;
                if (height != ClientSize.Height)
                {
                    // Setting ClientSize lays the form out again; that second pass finds the
                    // heights equal and stops.
                    ClientSize = new Size(ClientSize.Width, height);
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only a shown window is resized by the user; the presenter ignores an unchanged width.
            if (Visible && Presenter != null)
            {
                // Width is the outer width of the form, borders included, not the client width.
                Presenter.WidthChanged(Width);
            }
        }

        private void menuItemConfiguration_Click(object sender, EventArgs e)
        {
            Presenter.ConfigurationClicked();
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Presenter.ExitClicked();
            // The presenter hears of the exit before the window closes.
            Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemConfiguration,
            this.menuItemExit});
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // menuItemConfiguration
            // 
            this.menuItemConfiguration.Name = "menuItemConfiguration";
            this.menuItemConfiguration.Text = "Configuration...";
            this.menuItemConfiguration.Click += new System.EventHandler(this.menuItemConfiguration_Click);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Name = "menuItemExit";
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(100, 20);
            this.ContextMenuStrip = this.contextMenuStrip;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainView";
            this.Text = "Call Indicator";
            this.TopMost = true;
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemConfiguration;
        private System.Windows.Forms.ToolStripMenuItem menuItemExit;

        #endregion
    }
}
