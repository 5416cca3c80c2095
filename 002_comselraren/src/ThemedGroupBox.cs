namespace com.selraren {

using System.Windows.Forms;

public class ThemedGroupBox : GroupBox {
}
}
