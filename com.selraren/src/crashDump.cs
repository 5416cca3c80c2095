namespace com.selraren {

using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Writes a dump of an unhandled exception and ends the program.
/// </summary>
public static class crashDump {
    private static IsolatedStorageFile store;
    private static string fileName;

    /// <summary>
    /// Registers for unhandled exceptions. The dump goes to fileName ("crashdump.txt" when null) in
    /// store, or in the temp folder when store is null.
    /// </summary>
    public static void AddHandler(IsolatedStorageFile store, string fileName) {
        crashDump.store = store;
        crashDump.fileName = fileName == null ? "crashdump.txt" : fileName;
        AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs e) {
            dump(e.ExceptionObject);
        };
        Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e) {
            dump(e.Exception);
        };
    }

    private static void dump(object exception) {
        string text = DateTime.Now.ToString("u") + Environment.NewLine + exception + Environment.NewLine;
        try {
            if(store != null) {
                using(IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Append, store))
                using(StreamWriter writer = new StreamWriter(stream)) {
                    writer.Write(text);
                }
            } else {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), fileName), text);
            }
        } catch {
        }
        Environment.Exit(1);
    }
}
}
