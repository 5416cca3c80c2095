namespace com.selraren {

using System;
using System.Drawing;
using System.Windows.Forms;

public class ThemedGroupBox : GroupBox {
    /// <summary>
    /// Measured by the preferred size of its content: Mono measures a group box by the current
    /// bounds of its content, so an auto-sized box docked around its content grew with every layout.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize) {
        Size content = Size.Empty;
        foreach(Control control in Controls) {
            Size preferred = control.GetPreferredSize(Size.Empty);
            content.Width = Math.Max(content.Width, preferred.Width + control.Margin.Horizontal);
            content.Height = Math.Max(content.Height, preferred.Height + control.Margin.Vertical);
        }
        Rectangle display = DisplayRectangle;
        return new Size(content.Width + Width - display.Width, content.Height + Height - display.Height);
    }
}
}
