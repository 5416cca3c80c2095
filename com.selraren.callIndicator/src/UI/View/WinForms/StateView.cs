/*
 * Draws the LED rows inside its owner's window and reports the height they need, so the owner can
 * fit its size. Groups are known by handles that AddGroup gives out: the handles list keeps their
 * display order and the dictionary holds each current GroupInfo, and both change together under a
 * lock on the dictionary. Every change repaints the view and asks the parent to lay out again, and
 * that layout asks GetPreferredSize for the new height. GetPreferredSize and OnPaint both work on
 * the snapshot that Groups returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View.WinForms
{
    /// <summary>
    /// The LED display, placed into its owner's window: one row per group in the order added, the
    /// label when ShowLabels, then one round LED per entry of LedStates, sized so a row fits the
    /// width.
    /// </summary>
    public class StateView : ViewOfStatePresenter, IStateView
    {
        /// <summary>
        /// The largest LED diameter in pixels; the smallest height of the view when there are no
        /// rows.
        /// </summary>
        private const int maxLedSize = 20;
        private const int minHeight = 12;

        /// <summary>
        /// Starts at 0, so the first handle is 1; handles only grow and are never used twice.
        /// </summary>
        private int lastHandle = 0;
        private List<int> handles = new List<int>();
        private Dictionary<int, GroupInfo> groups = new Dictionary<int, GroupInfo>();

        public StateView(IViewBase owner)
            : base(owner)
        {
            // The designer settings make this form a child form (TopLevel false) that fills its
            // parent. The next line puts it into the owner's controls; an owner that is not an
            // IViewBaseWinForms makes the cast throw.
            InitializeComponent();
            ((IViewBaseWinForms)owner).Controls.Add(this);
        }

        void IStateView.ShowView()
        {
            Show();
        }

        public int AddGroup(GroupInfo groupInfo)
        {
            int handle;
            lock (groups)
            {
                handle = ++lastHandle;
                handles.Add(handle);
                groups[handle] = groupInfo;
            }
            // Repaint and layout run outside the lock.
            groupsChanged();
            return handle;
        }

        /// <summary>
        /// An update for a handle already removed is passed over.
        /// </summary>
        public void UpdateGroup(int handle, GroupInfo groupInfo)
        {
            lock (groups)
            {
                if (!groups.ContainsKey(handle))
                {
                    return;
                }
                groups[handle] = groupInfo;
            }
            groupsChanged();
        }

        public void RemoveGroup(int handle)
        {
            lock (groups)
            {
                // An unknown handle changes nothing, but the view is still repainted and laid out.
                handles.Remove(handle);
                groups.Remove(handle);
            }
            groupsChanged();
        }

        /// <summary>
        /// The rows as shown, in display order.
        /// </summary>
        public IList<GroupInfo> Groups
        {
            get
            {
                lock (groups)
                {
                    // ConvertAll builds a new list, so callers can walk the rows without holding
                    // the lock.
                    return handles.ConvertAll(handle => groups[handle]);
                }
            }
        }

        private void groupsChanged()
        {
            Invalidate();
            if (Parent != null)
            {
                Parent.PerformLayout();
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int height = 0;
            foreach (GroupInfo groupInfo in Groups)
            {
                // At width 100, a labelled group of 8 LEDs with Font.Height 13 adds 13 + min(20,
                // 100/8 = 12) = 25, and an unlabelled group of 3 adds min(20, 33) = 20, giving 45
                // in total; with no groups the height is 12.
                height += labelHeight(groupInfo) + ledSize(groupInfo, proposedSize.Width);
            }
            return new Size(proposedSize.Width, Math.Max(height, minHeight));
        }

        private int labelHeight(GroupInfo groupInfo)
        {
            return groupInfo.ShowLabels ? Font.Height : 0;
        }

        private static int ledSize(GroupInfo groupInfo, int width)
        {
            // A group with no LEDs divides by 1, not 0. The result stays between 3 and 20, so at
            // width 10 with 5 LEDs the size 2 is raised to 3 and the row is wider than the view.
            return Math.Max(3, Math.Min(maxLedSize, width / Math.Max(1, groupInfo.LedStates.Length)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int y = 0;
            foreach (GroupInfo groupInfo in Groups)
            {
                if (groupInfo.ShowLabels)
                {
                    TextRenderer.DrawText(e.Graphics, groupInfo.Label, Font, new Point(0, y), ForeColor);
                }
                y += labelHeight(groupInfo);
                int size = ledSize(groupInfo, ClientSize.Width);
                for (int i = 0; i < groupInfo.LedStates.Length; ++i)
                {
                    // Each LED is inset by 1 pixel on every side, so its diameter is size - 2 and
                    // neighbouring LEDs do not touch.
                    drawLed(e.Graphics, new Rectangle(i * size + 1, y + 1, size - 2, size - 2), groupInfo.LedStates[i]);
                }
                y += size;
            }
        }

        private static void drawLed(Graphics g, Rectangle r, LedStateEnum state)
        {
            // None is drawn as a gray outline only, with no fill.
            if (state == LedStateEnum.None)
            {
                using (Pen pen = new Pen(Color.DimGray))
                {
                    g.DrawEllipse(pen, r);
                }
                return;
            }
            using (Brush brush = new SolidBrush(colorOf(state)))
            {
                g.FillEllipse(brush, r);
            }
            if (state == LedStateEnum.Overflow)
            {
                // A white plus marks the overflow.
                using (Pen pen = new Pen(Color.White, Math.Max(1, r.Width / 6)))
                {
                    int cx = r.Left + r.Width / 2;
                    int cy = r.Top + r.Height / 2;
                    g.DrawLine(pen, r.Left + r.Width / 4, cy, r.Right - r.Width / 4, cy);
                    g.DrawLine(pen, cx, r.Top + r.Height / 4, cx, r.Bottom - r.Height / 4);
                }
            }
        }

        private static Color colorOf(LedStateEnum state)
        {
            switch (state)
            {
                case LedStateEnum.Disabled:
                    return Color.Gray;
                case LedStateEnum.Idle:
                    return Color.LimeGreen;
                case LedStateEnum.Connecting:
                    return Color.Gold;
                // Every other state is red, Overflow among them; drawLed then adds the white plus
                // on top of it.
                default:
                    return Color.Red;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StateView
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StateView";
            this.ResizeRedraw = true;
            this.TopLevel = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
