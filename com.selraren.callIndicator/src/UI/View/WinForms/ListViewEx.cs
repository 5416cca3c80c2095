using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

    /// <summary>
    /// The end of an in-place edit: Cancel is set when the edit was abandoned with Escape.
    /// </summary>
    public class SubItemEndEditingEventArgs : EventArgs
    {
        public SubItemEndEditingEventArgs(ListViewItem item, string displayText, bool cancel)
        {
            Item = item;
            DisplayText = displayText;
            Cancel = cancel;
        }

        public ListViewItem Item { get; private set; }
        public string DisplayText { get; private set; }
        public bool Cancel { get; private set; }
    }

    /// <summary>
    /// A ListView whose items are edited in place with an editor control. Enter or the editor
    /// losing focus accepts the edit, Escape cancels it; either way SubItemEndEditing is raised.
    /// </summary>
    public class ListViewEx : ListView
    {
        private Control editor;
        private ListViewItem editItem;

        public ListViewEx()
        {
            DoubleClickActivation = true;
        }

        /// <summary>
        /// Whether a double-click on an item starts editing it with EditControl.
        /// </summary>
        public bool DoubleClickActivation { get; set; }

        public Control EditControl { get; set; }

        public event SubItemEndEditingEventHandler SubItemEndEditing;

        public void StartEditing(Control editor, ListViewItem item)
        {
            EndEditing(true);
            this.editor = editor;
            editItem = item;
            item.EnsureVisible();

            Rectangle bounds = item.Bounds;
            if (editor.Parent == null)
            {
                Controls.Add(editor);
            }
            editor.Bounds = editor.Parent.RectangleToClient(RectangleToScreen(new Rectangle(bounds.X, bounds.Y, ClientSize.Width - bounds.X, bounds.Height)));
            editor.Text = item.Text;
            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();

            editor.PreviewKeyDown += editor_PreviewKeyDown;
            editor.KeyDown += editor_KeyDown;
            editor.Leave += editor_Leave;
        }

        public void EndEditing(bool accept)
        {
            if (editItem == null)
            {
                return;
            }
            ListViewItem item = editItem;
            editItem = null;
            editor.PreviewKeyDown -= editor_PreviewKeyDown;
            editor.KeyDown -= editor_KeyDown;
            editor.Leave -= editor_Leave;
            editor.Visible = false;

            SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs(item, editor.Text, !accept);
            if (accept)
            {
                item.Text = editor.Text;
            }
            SubItemEndEditingEventHandler handler = SubItemEndEditing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (DoubleClickActivation && EditControl != null && SelectedItems.Count > 0)
            {
                StartEditing(EditControl, SelectedItems[0]);
            }
            else
            {
                base.OnDoubleClick(e);
            }
        }

        private void editor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter and Escape belong to the editor, not to the dialog's accept and cancel buttons.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.IsInputKey = true;
            }
        }

        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = e.SuppressKeyPress = true;
                EndEditing(e.KeyCode == Keys.Enter);
            }
        }

        private void editor_Leave(object sender, EventArgs e)
        {
            EndEditing(true);
        }
    }
}
