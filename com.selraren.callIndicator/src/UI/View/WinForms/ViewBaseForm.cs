/*
 * Wraps a WinForms form as a view. It keeps an optional parent view, shows message boxes, and
 * shows itself modally. It turns the WinForms dialog result into a MessageBoxAnswer. ShowView uses
 * ParentView, which only the constructor taking a parent sets, to pick the owner window when that
 * parent is also a WinForms view. The component container created in InitializeComponent is
 * released in Dispose.
 */
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    using System.ComponentModel;

    public class ViewBaseForm : BaseForm, IViewBaseWinForms
    {
        private IContainer components;

        #region Constructor
        protected ViewBaseForm(IViewBase parentView)
        {
            // Set before InitializeComponent. The parameterless constructor leaves it null, so
            // ShowView then opens with no owner window.
            ParentView = parentView;

            InitializeComponent();
        }
        
        protected ViewBaseForm()
        {
            InitializeComponent();
        }
        #endregion

        #region IViewBaseWinForms
        public MessageBoxAnswer ShowMessageBox(string title, string message, MessageBoxIconType icon, MessageBoxAnswer possibleAnswers, MessageBoxAnswer defaultAnswer)
        {
            return MessageBox.Show(this, message, title, icon, possibleAnswers, defaultAnswer);
        }

        public IViewBase ParentView { get; private set; }

        public Form WinForm
        {
            get { return this; }
        }
        #endregion

        #region IModalView
        public MessageBoxAnswer ShowView()
        {
            var parentWinForms = ParentView as IViewBaseWinForms;
            // The owner is the parent's form only when the parent is a WinForms view. Otherwise
            // null is passed.
            switch (ShowDialog(parentWinForms != null ? parentWinForms.WinForm : null))
            {
                case DialogResult.Abort:
                    return MessageBoxAnswer.Abort;
                case DialogResult.Cancel:
                    return MessageBoxAnswer.Cancel;
                case DialogResult.Ignore:
                    return MessageBoxAnswer.Ignore;
                case DialogResult.No:
                    return MessageBoxAnswer.No;
                case DialogResult.OK:
                    return MessageBoxAnswer.Ok;
                case DialogResult.Retry:
                    return MessageBoxAnswer.Retry;
                case DialogResult.Yes:
                    return MessageBoxAnswer.Yes;
            }

            // DialogResult.None and any result not listed above end here as the zero value of
            // MessageBoxAnswer.
            return 0;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "ViewBaseForm";
        }

        /// <summary>
        /// Explicit implementation so the interface exposes this form's own control collection.
        /// </summary>
        System.Windows.Forms.Control.ControlCollection IViewBaseWinForms.Controls
        {
            get { return base.Controls; }
        }
    }
}
