/*
 * A CheckBox subclass that adds no members, so it acts as a plain CheckBox.
 */
namespace com.selraren {

using System.Windows.Forms;

public class ThemedCheckBox : CheckBox {
}
}
