/*
 * A Windows Forms dialog that decrypts one encrypted call recording file into a WAV file. Main
 * registers the crash handler and starts the form, using the first command-line argument as the
 * source path. The constructor derives a default destination from that path, and the browse
 * buttons let the user change either path. The OK handler opens the source as a binary stream and
 * passes it, with the passphrase and the destination path, to a vaw decoder. It can then delete
 * the source, and it either ends the process or shows a localized error.
 */
namespace com.selraren {

using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

using System.Windows.Forms;

public class Decrypt : BaseForm, ILocalizableComponent {
    private OpenFileDialog openFileDialog1;
    private SaveFileDialog saveFileDialog1;
    private TextBox textSource;
    private TextBox textDest;
    private Label labelSource;
    private Label labelDest;
    private ThemedButton browseSrc;
    private ThemedButton browseDst;
    private ThemedCheckBox checkBoxErase;
    private TextBox textPassphrase;
    private Label labelPassphrase;
    private ThemedButton buttonOK;
    private ThemedButton buttonCancel;
    private TableLayoutPanel tableLayoutPanelDialoge;
    private TableLayoutPanel tableLayoutPanelOkCancel;
    private TableLayoutPanel tableLayoutPanelControls;

    /// <summary>
    /// Swaps a trailing ".rc4", ".RC4", ".vaw" or ".VAW" for ".wav", and appends ".wav" to any
    /// other name. For example, "call.vaw" gives "call.wav", "call.Vaw" gives "call.Vaw.wav" and
    /// "call.mp3" gives "call.mp3.wav". An empty source stays empty, so the destination box is left
    /// blank.
    /// </summary>
    private string wavNameOf(string src) {
        if(src.Length == 0) {
            return src ;
        }
        if(    src.EndsWith(".rc4")
            || src.EndsWith(".RC4")
            || src.EndsWith(".vaw")
            || src.EndsWith(".VAW")
        ) {
            src = src.Remove(src.Length - 4, 4);
        }
        src += ".wav";
        return src;
    }

    /// <summary>
    /// Scans back to the last '\' or '/' and returns the text before it, without the separator:
    /// "C:\rec\a.vaw" gives "C:\rec". It returns "" when there is no separator, when the only
    /// separator is at index 0, or when the path is empty.
    /// </summary>
    private string dirOf(string path) {
        int i = path.Length -1 ;

        while( i > 0 && path[i] != '\\' && path[i] != '/') {
            --i;
        }
        
        if(i > 0) {
            return path.Substring(0, i);
        }
        
        return "";
    }

    /// <summary>
    /// Uses the same backward scan as dirOf but returns the text after the separator:
    /// "C:\rec\a.vaw" gives "a.vaw". With no separator past index 0, the whole path comes back
    /// unchanged, so an empty path gives "".
    /// </summary>
    private string filenameOf(string path) {
        int i = path.Length -1 ;

        while( i > 0 && path[i] != '\\' && path[i] != '/') {
            --i;
        }
        
        if(i > 0) {
            return path.Substring(i + 1);
        }
        
        return path;
    }

    public Decrypt(string filename) {
        InitializeComponent();
        this.Icon = com.selraren.DefaultResources.app_decrypt;
        localizationUpdater = new L.AutoUpdater(this);
        // Overwrites the designer placeholder "src path". The destination is then computed from
        // this value.
        textSource.Text = filename;
        textSource.AcceptsReturn = true;
        textSource.Multiline = false;
        textDest.Text = wavNameOf(textSource.Text);
        textDest.AcceptsReturn  = true;
        textDest.Multiline = false;
        // Clears the designer placeholder "******" so that an untouched field submits an empty
        // passphrase.
        textPassphrase.Text = "";
        textPassphrase.PasswordChar = '*';
        textPassphrase.AcceptsReturn  = true;
        textPassphrase.Multiline = false;
    }

    /// <summary>
    /// Replaces the captions set in InitializeComponent, including the "Durchsuchen" text on
    /// browseDst, with strings from L.sOf.
    /// </summary>
    public void LocalizeComponent() {
        this.labelSource.Text = L.sOf("decrypt","Source");
        this.labelDest.Text = L.sOf("decrypt","Destination");
        this.labelPassphrase.Text = L.sOf("Passphrase");
        this.checkBoxErase.Text = L.sOf("Erase cyphertext after successful decoding."); 
        this.buttonOK.Text = L.sOf("Decrypt");
        this.buttonCancel.Text = L.sOf("Cancel");
        this.browseSrc.Text = L.sOf("Browse");
        this.browseDst.Text = L.sOf("Browse");
        this.Text = L.sOf("Decrypt Call Recordings");
    }
    #region Windows Form Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
			if(components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    #endregion

    [STAThread]
    static void Main(string[] args)
    {
        string filename;

        IsolatedStorageFile isolatedStorage;
        try {
            // Isolated storage can be unavailable. In that case null is passed, so the crash
            // handler is still registered.
            isolatedStorage = IsolatedStorageFile.GetUserStoreForDomain();
        } catch {
            isolatedStorage = null;
        }
        crashDump.AddHandler(isolatedStorage, null);

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        // With no argument, the source is empty. Because wavNameOf returns empty input unchanged,
        // the destination starts empty too.
        if(args.Length == 0) {
            filename = "";
        } else {
            filename = args[0];
        }

        L.ReInit("Defaults4");
    
        Application.Run(new Decrypt(filename));
    }

    void browseSrc_Click(object sender, System.EventArgs e)
    {
        // A new dialog is created on every click. Its starting folder and file name come from the
        // current source text.
        openFileDialog1 = new OpenFileDialog();
        openFileDialog1.Filter = L.sOf("Encrypted Calls (*.vaw)|*.vaw");

        if(this.dirOf(textSource.Text).Length > 0) { 
            openFileDialog1.InitialDirectory = this.dirOf(textSource.Text);
        }
        if(this.filenameOf(textSource.Text).Length > 0) { 
            openFileDialog1.FileName = this.filenameOf(textSource.Text);
        }

        openFileDialog1.ShowDialog();
        textSource.Text = openFileDialog1.FileName;

        // The destination is recomputed only for a non-empty source, so clearing the source does
        // not clear a destination the user already chose.
        if(textSource.Text.Length > 0) {
            textDest.Text = wavNameOf(textSource.Text);
        }
    }

    void browseDst_Click(object sender, System.EventArgs e)
    {
        saveFileDialog1 = new SaveFileDialog();
        saveFileDialog1.Filter = L.sOf("Recorded Calls (*.wav)|*.wav");

        if(this.dirOf(textDest.Text).Length > 0) { 
            saveFileDialog1.InitialDirectory = this.dirOf(textDest.Text);
        }
        if(this.filenameOf(textDest.Text).Length > 0) { 
            saveFileDialog1.FileName = this.filenameOf(textDest.Text);
        }

        saveFileDialog1.ShowDialog();
        textDest.Text = saveFileDialog1.FileName;
    }

    void buttonOK_Click(object sender, System.EventArgs e)
    {
        vaw.vawErr decryptErr;
        vaw decoder;
        bool isRc4;
        System.IO.StreamReader srcFile;
        System.IO.BinaryReader binSrcFile;
        long inputSize;
    
        decoder = new vaw(textPassphrase.Text);
        isRc4 = false;
        // The suffix check is case-sensitive for exactly these two spellings. Every other name,
        // including ".Rc4", goes to vawDecrypt.
        if(    textSource.Text.EndsWith(".rc4")
            || textSource.Text.EndsWith(".RC4")
        ) {
            isRc4 = true;
        }

        try {
            decryptErr = vaw.vawErr.ok;

            // The StreamReader is used only for its BaseStream. Seeking to the end returns the
            // file length in bytes, which vawDecrypt receives as inputSize, and the second seek
            // rewinds to the start before reading.
            srcFile = new StreamReader(
                                textSource.Text, 
                                System.Text.Encoding.ASCII
                             );
            inputSize = srcFile.BaseStream.Seek(0, SeekOrigin.End);
            srcFile.BaseStream.Seek(0, SeekOrigin.Begin);
            binSrcFile = new BinaryReader(srcFile.BaseStream);
        } catch {
            binSrcFile = null;
            srcFile = null;
            decryptErr = vaw.vawErr.fileError;
            inputSize= 0;
        }
        if (decryptErr == vaw.vawErr.ok) {
            byte[] newSha;

            if(isRc4) {
                decryptErr = decoder.rc4Decrypt(binSrcFile, textDest.Text);
            } else {
                decryptErr = decoder.vawDecrypt(binSrcFile, textDest.Text, inputSize, out newSha);
            }

            // The BinaryReader and the StreamReader share one stream, and both are closed only
            // after the decoder returns.
            binSrcFile.Close();
            srcFile.Close();
        }
        // The source is deleted only after a successful decryption. A failed delete turns the
        // overall result into eraseError, even though the WAV file was written.
        if(checkBoxErase.Checked && decryptErr == vaw.vawErr.ok) {
            try {
                System.IO.File.Delete(textSource.Text);
            } catch {
                decryptErr = vaw.vawErr.eraseError;
            }
        }
        if(decryptErr == vaw.vawErr.ok) {
            // Success ends the whole process at once, with no confirmation dialog.
            System.Environment.Exit(0);
        } else {
            string message;

            // Each known error code gets its own second line under a shared first line. Any other
            // code falls through to the default message.
            switch(decryptErr) {
            case vaw.vawErr.noPassphrase:
                message = string.Format(L.sOf("Could not decrypt file\n\"{0}\""), this.filenameOf(textSource.Text));
                message += "\n";
                message += L.sOf("You did not specify a passphrase.");
                break;
            case vaw.vawErr.wrongPassphrase:
                message = string.Format(L.sOf("Could not decrypt file\n\"{0}\""), this.filenameOf(textSource.Text));
                message += "\n";
                message += L.sOf("You specified an incorrect passphrase.");
                break;
            case vaw.vawErr.fileError:
                message = string.Format(L.sOf("Could not decrypt file\n\"{0}\""), this.filenameOf(textSource.Text));
                message += "\n";
                message += L.sOf("File I/O error or illegal output file.");
                break;
            case vaw.vawErr.eraseError:
                message = string.Format(L.sOf("Could not delete cyphertext-file\n\"{0}\""), this.filenameOf(textSource.Text));
                message += "\n";
                message += L.sOf("Could not erase the source file.\nMaybe it is opened by another application.");
                break;
            default:
                message = string.Format(L.sOf("Could not decrypt file\n\"{0}\""), this.filenameOf(textSource.Text));
                message += "\n";
                message += L.sOf("Unknown error, possibly permission problem?");
                break;
            }
            MessageBox.Show( message, L.sOf("Decryption Error"));
        }
    }

    /// <summary>
    /// Cancel ends the process rather than only closing the form.
    /// </summary>
    void buttonCancel_Click(object sender, System.EventArgs e)
    {
        System.Environment.Exit(0);
    }

    void checkBoxErase_CheckedChanged(object sender, System.EventArgs e)
    {
    }
    void textPassphrase_TextChanged(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Builds the controls and the nested table layouts. The constructor and LocalizeComponent
    /// later replace the placeholder texts set here.
    /// </summary>
    void InitializeComponent()
    {
            this.buttonOK = new ThemedButton();
            this.buttonCancel = new ThemedButton();
            this.textSource = new System.Windows.Forms.TextBox();
            this.textDest = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.labelSource = new System.Windows.Forms.Label();
            this.labelDest = new System.Windows.Forms.Label();
            this.browseSrc = new ThemedButton();
            this.browseDst = new ThemedButton();
            this.checkBoxErase = new ThemedCheckBox();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.tableLayoutPanelDialoge = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelOkCancel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelControls = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelDialoge.SuspendLayout();
            this.tableLayoutPanelOkCancel.SuspendLayout();
            this.tableLayoutPanelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(242, 15);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(338, 15);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(90, 27);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textSource
            // 
            this.textSource.AcceptsReturn = true;
            this.textSource.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSource.Location = new System.Drawing.Point(88, 6);
            this.textSource.Name = "textSource";
            this.textSource.Size = new System.Drawing.Size(244, 20);
            this.textSource.TabIndex = 4;
            this.textSource.Text = "src path";
            // 
            // textDest
            // 
            this.textDest.AcceptsReturn = true;
            this.textDest.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textDest.Location = new System.Drawing.Point(88, 39);
            this.textDest.Name = "textDest";
            this.textDest.Size = new System.Drawing.Size(244, 20);
            this.textDest.TabIndex = 5;
            this.textDest.Text = "dst path";
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSource.Location = new System.Drawing.Point(3, 0);
            this.labelSource.Name = "labelSource";
            this.labelSource.Size = new System.Drawing.Size(79, 33);
            this.labelSource.TabIndex = 8;
            this.labelSource.Text = "Source File";
            this.labelSource.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDest
            // 
            this.labelDest.AutoSize = true;
            this.labelDest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDest.Location = new System.Drawing.Point(3, 33);
            this.labelDest.Name = "labelDest";
            this.labelDest.Size = new System.Drawing.Size(79, 33);
            this.labelDest.TabIndex = 9;
            this.labelDest.Text = "Destination File";
            this.labelDest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // browseSrc
            // 
            this.browseSrc.AutoSize = true;
            this.browseSrc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.browseSrc.Location = new System.Drawing.Point(338, 3);
            this.browseSrc.MinimumSize = new System.Drawing.Size(90, 27);
            this.browseSrc.Name = "browseSrc";
            this.browseSrc.Size = new System.Drawing.Size(90, 27);
            this.browseSrc.TabIndex = 2;
            this.browseSrc.Text = "Browse";
            this.browseSrc.UseVisualStyleBackColor = true;
            this.browseSrc.Click += new System.EventHandler(this.browseSrc_Click);
            // 
            // browseDst
            // 
            this.browseDst.AutoSize = true;
            this.browseDst.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.browseDst.Location = new System.Drawing.Point(338, 36);
            this.browseDst.MinimumSize = new System.Drawing.Size(90, 27);
            this.browseDst.Name = "browseDst";
            this.browseDst.Size = new System.Drawing.Size(90, 27);
            this.browseDst.TabIndex = 3;
            this.browseDst.Text = "Durchsuchen";
            this.browseDst.UseVisualStyleBackColor = true;
            this.browseDst.Click += new System.EventHandler(this.browseDst_Click);
            // 
            // checkBoxErase
            // 
            this.checkBoxErase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxErase.AutoSize = true;
            this.checkBoxErase.Location = new System.Drawing.Point(88, 95);
            this.checkBoxErase.Name = "checkBoxErase";
            this.checkBoxErase.Size = new System.Drawing.Size(244, 17);
            this.checkBoxErase.TabIndex = 7;
            this.checkBoxErase.Text = "Erase source file after successful decryption";
            this.checkBoxErase.CheckedChanged += new System.EventHandler(this.checkBoxErase_CheckedChanged);
            // 
            // textPassphrase
            // 
            this.textPassphrase.AcceptsReturn = true;
            this.textPassphrase.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textPassphrase.Location = new System.Drawing.Point(88, 69);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(244, 20);
            this.textPassphrase.TabIndex = 6;
            this.textPassphrase.Text = "******";
            this.textPassphrase.TextChanged += new System.EventHandler(this.textPassphrase_TextChanged);
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPassphrase.Location = new System.Drawing.Point(3, 66);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Size = new System.Drawing.Size(79, 26);
            this.labelPassphrase.TabIndex = 10;
            this.labelPassphrase.Text = "Passphrase";
            this.labelPassphrase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanelDialoge
            // 
            this.tableLayoutPanelDialoge.AutoSize = true;
            this.tableLayoutPanelDialoge.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelDialoge.ColumnCount = 1;
            this.tableLayoutPanelDialoge.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialoge.Controls.Add(this.tableLayoutPanelOkCancel, 0, 1);
            this.tableLayoutPanelDialoge.Controls.Add(this.tableLayoutPanelControls, 0, 0);
            this.tableLayoutPanelDialoge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDialoge.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDialoge.Name = "tableLayoutPanelDialoge";
            this.tableLayoutPanelDialoge.Padding = new System.Windows.Forms.Padding(9);
            this.tableLayoutPanelDialoge.RowCount = 2;
            this.tableLayoutPanelDialoge.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDialoge.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelDialoge.Size = new System.Drawing.Size(455, 195);
            this.tableLayoutPanelDialoge.TabIndex = 11;
            // 
            // tableLayoutPanelOkCancel
            // 
            this.tableLayoutPanelOkCancel.AutoSize = true;
            this.tableLayoutPanelOkCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOkCancel.ColumnCount = 3;
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanelOkCancel.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelOkCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelOkCancel.Location = new System.Drawing.Point(12, 138);
            this.tableLayoutPanelOkCancel.Name = "tableLayoutPanelOkCancel";
            this.tableLayoutPanelOkCancel.RowCount = 1;
            this.tableLayoutPanelOkCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOkCancel.Size = new System.Drawing.Size(431, 45);
            this.tableLayoutPanelOkCancel.TabIndex = 0;
            // 
            // tableLayoutPanelControls
            // 
            this.tableLayoutPanelControls.AutoSize = true;
            this.tableLayoutPanelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelControls.ColumnCount = 3;
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelControls.Controls.Add(this.checkBoxErase, 1, 3);
            this.tableLayoutPanelControls.Controls.Add(this.browseDst, 2, 1);
            this.tableLayoutPanelControls.Controls.Add(this.labelPassphrase, 0, 2);
            this.tableLayoutPanelControls.Controls.Add(this.browseSrc, 2, 0);
            this.tableLayoutPanelControls.Controls.Add(this.textPassphrase, 1, 2);
            this.tableLayoutPanelControls.Controls.Add(this.textSource, 1, 0);
            this.tableLayoutPanelControls.Controls.Add(this.textDest, 1, 1);
            this.tableLayoutPanelControls.Controls.Add(this.labelSource, 0, 0);
            this.tableLayoutPanelControls.Controls.Add(this.labelDest, 0, 1);
            this.tableLayoutPanelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelControls.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelControls.Name = "tableLayoutPanelControls";
            this.tableLayoutPanelControls.RowCount = 4;
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.Size = new System.Drawing.Size(431, 120);
            this.tableLayoutPanelControls.TabIndex = 1;
            // 
            // Decrypt
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(455, 195);
            this.Controls.Add(this.tableLayoutPanelDialoge);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Decrypt";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Decrypt Call Recording File";
            this.tableLayoutPanelDialoge.ResumeLayout(false);
            this.tableLayoutPanelDialoge.PerformLayout();
            this.tableLayoutPanelOkCancel.ResumeLayout(false);
            this.tableLayoutPanelOkCancel.PerformLayout();
            this.tableLayoutPanelControls.ResumeLayout(false);
            this.tableLayoutPanelControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
    }

    /// <summary>
    /// Never assigned in this class, so Dispose skips it while it remains null.
    /// </summary>
    System.ComponentModel.Container components = null;
    /// <summary>
    /// Created in the constructor with the form itself, and kept as a field for the form's
    /// lifetime.
    /// </summary>
    L.AutoUpdater localizationUpdater;
}
}
