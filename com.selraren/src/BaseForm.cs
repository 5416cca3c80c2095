namespace com.selraren {

using System.Windows.Forms;

/// <summary>
/// The base form of the project's windows.
/// </summary>
public class BaseForm : Form {
}
}
