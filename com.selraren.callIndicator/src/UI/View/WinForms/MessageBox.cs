using System;
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// Shows a message box through System.Windows.Forms.MessageBox, in the terms of the views.
    /// </summary>
    public static class MessageBox
    {
        // The answers of each MessageBoxButtons value (OK, OKCancel, AbortRetryIgnore, YesNoCancel,
        // YesNo, RetryCancel), in button order.
        private static readonly MessageBoxAnswer[][] buttonAnswers = {
            new[] { MessageBoxAnswer.Ok },
            new[] { MessageBoxAnswer.Ok, MessageBoxAnswer.Cancel },
            new[] { MessageBoxAnswer.Abort, MessageBoxAnswer.Retry, MessageBoxAnswer.Ignore },
            new[] { MessageBoxAnswer.Yes, MessageBoxAnswer.No, MessageBoxAnswer.Cancel },
            new[] { MessageBoxAnswer.Yes, MessageBoxAnswer.No },
            new[] { MessageBoxAnswer.Retry, MessageBoxAnswer.Cancel }
        };

        // The icon of each MessageBoxIconType value.
        private static readonly MessageBoxIcon[] icons = {
            MessageBoxIcon.None, MessageBoxIcon.Information, MessageBoxIcon.Question, MessageBoxIcon.Warning, MessageBoxIcon.Error
        };

        /// <summary>
        /// Answers that fit no button set show OK alone.
        /// </summary>
        public static MessageBoxAnswer Show(IWin32Window owner, string message, string title, MessageBoxIconType icon, MessageBoxAnswer possibleAnswers, MessageBoxAnswer defaultAnswer)
        {
            int buttons = 0;
            for (int i = 0; i < buttonAnswers.Length; ++i)
            {
                MessageBoxAnswer answers = 0;
                foreach (MessageBoxAnswer answer in buttonAnswers[i])
                {
                    answers |= answer;
                }
                if (answers == possibleAnswers)
                {
                    buttons = i;
                }
            }
            int defaultButton = Math.Max(0, Array.IndexOf(buttonAnswers[buttons], defaultAnswer));

            DialogResult result = System.Windows.Forms.MessageBox.Show(owner, message, title, (MessageBoxButtons)buttons, icons[(int)icon], (MessageBoxDefaultButton)(defaultButton * 0x100));
            // DialogResult runs OK, Cancel, Abort, Retry, Ignore, Yes, No from 1, as the flags of
            // MessageBoxAnswer do; None gives 0.
            return result == DialogResult.None ? 0 : (MessageBoxAnswer)(1 << ((int)result - 1));
        }
    }
}
