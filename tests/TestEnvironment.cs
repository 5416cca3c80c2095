using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View.WinForms;
using Xunit;

// The indicator tests share the stand-in server's port 20000 and the configuration file: one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace callIndicator.Tests
{
    /// <summary>
    /// Points the configuration folder at a temporary one before MainPresenter is first used.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string ConfigFile;

        /// <summary>
        /// The presenter factory of the last start: the other presenters are made with its views.
        /// </summary>
        public static PresenterFactory Factory;

        static TestEnvironment()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            Environment.SetEnvironmentVariable("APPDATA", folder);
            ConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "selraren", "callIndicator", "config.xml");
        }

        /// <summary>
        /// Starts the program as Program.Main does, up to Application.Run.
        /// </summary>
        public static IMainPresenter Start(string configXml)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            if (configXml == null)
            {
                File.Delete(ConfigFile);
            }
            else
            {
                File.WriteAllText(ConfigFile, configXml);
            }
            Factory = new PresenterFactory(new ViewFactory());
            return Factory.CreateMainPresenter();
        }

        /// <summary>
        /// Waits as the program's UI thread does, handling its messages.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// The stand-in recording server, run as its own program on port 20000.
    /// </summary>
    public class RecsServer : IDisposable
    {
        private Process process;

        public RecsServer(params string[] lines)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(typeof(RecsServer).Assembly.Location), "recsServer.exe") + "\" 20000");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            process = Process.Start(info);
            foreach (string line in lines)
            {
                Send(line);
            }
        }

        /// <summary>
        /// Types a line into the server, its fields given with spaces for TABs.
        /// </summary>
        public void Send(string line)
        {
            process.StandardInput.WriteLine(line.Replace(' ', '\t'));
            process.StandardInput.Flush();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
