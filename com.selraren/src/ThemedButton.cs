/*
 * A Button subclass that adds no members, so it acts as a plain Button.
 */
namespace com.selraren {

using System.Windows.Forms;

public class ThemedButton : Button {
}
}
