/*
 * A ComboBox subclass that adds no members, so it acts as a plain ComboBox.
 */
namespace com.selraren {

using System.Windows.Forms;

public class ThemedComboBox : ComboBox {
}
}
