using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// Shows a message box through System.Windows.Forms.MessageBox, in the terms of the views.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxAnswer Show(IWin32Window owner, string message, MessageBoxIconType icon, MessageBoxAnswer possibleAnswers, MessageBoxAnswer defaultAnswer)
        {
            MessageBoxAnswer[] answers;
            MessageBoxButtons buttons;
            if (possibleAnswers == (MessageBoxAnswer.Ok | MessageBoxAnswer.Cancel))
            {
                buttons = MessageBoxButtons.OKCancel;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Ok, MessageBoxAnswer.Cancel };
            }
            else if (possibleAnswers == (MessageBoxAnswer.Abort | MessageBoxAnswer.Retry | MessageBoxAnswer.Ignore))
            {
                buttons = MessageBoxButtons.AbortRetryIgnore;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Abort, MessageBoxAnswer.Retry, MessageBoxAnswer.Ignore };
            }
            else if (possibleAnswers == (MessageBoxAnswer.Yes | MessageBoxAnswer.No | MessageBoxAnswer.Cancel))
            {
                buttons = MessageBoxButtons.YesNoCancel;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Yes, MessageBoxAnswer.No, MessageBoxAnswer.Cancel };
            }
            else if (possibleAnswers == (MessageBoxAnswer.Yes | MessageBoxAnswer.No))
            {
                buttons = MessageBoxButtons.YesNo;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Yes, MessageBoxAnswer.No };
            }
            else if (possibleAnswers == (MessageBoxAnswer.Retry | MessageBoxAnswer.Cancel))
            {
                buttons = MessageBoxButtons.RetryCancel;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Retry, MessageBoxAnswer.Cancel };
            }
            else
            {
                buttons = MessageBoxButtons.OK;
                answers = new MessageBoxAnswer[] { MessageBoxAnswer.Ok };
            }

            MessageBoxIcon boxIcon;
            switch (icon)
            {
                case MessageBoxIconType.Information:
                    boxIcon = MessageBoxIcon.Information;
                    break;
                case MessageBoxIconType.Question:
                    boxIcon = MessageBoxIcon.Question;
                    break;
                case MessageBoxIconType.Warning:
                    boxIcon = MessageBoxIcon.Warning;
                    break;
                case MessageBoxIconType.Error:
                    boxIcon = MessageBoxIcon.Error;
                    break;
                default:
                    boxIcon = MessageBoxIcon.None;
                    break;
            }

            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            if (answers.Length > 1 && answers[1] == defaultAnswer)
            {
                defaultButton = MessageBoxDefaultButton.Button2;
            }
            else if (answers.Length > 2 && answers[2] == defaultAnswer)
            {
                defaultButton = MessageBoxDefaultButton.Button3;
            }

            switch (System.Windows.Forms.MessageBox.Show(owner, message, "", buttons, boxIcon, defaultButton))
            {
                case DialogResult.OK:
                    return MessageBoxAnswer.Ok;
                case DialogResult.Cancel:
                    return MessageBoxAnswer.Cancel;
                case DialogResult.Abort:
                    return MessageBoxAnswer.Abort;
                case DialogResult.Retry:
                    return MessageBoxAnswer.Retry;
                case DialogResult.Ignore:
                    return MessageBoxAnswer.Ignore;
                case DialogResult.Yes:
                    return MessageBoxAnswer.Yes;
                case DialogResult.No:
                    return MessageBoxAnswer.No;
            }
            return 0;
        }
    }
}
