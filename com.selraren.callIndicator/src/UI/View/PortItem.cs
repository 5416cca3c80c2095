/*
 * Pairs the text of a list entry with the object it stands for.
 */
using System.Windows.Forms;

namespace com.selraren.callIndicator.UI.View
{
    public class PortItem
    {
        public string Text { get; set; }
        public object Tag { get; set; }
    }

}
