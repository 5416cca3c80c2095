/*
 * Drives the main window. At start it loads the XML configuration from the user's application data
 * folder, or falls back to defaults. It then registers every configured host with a new
 * StateService and shows a state presenter chosen by the display mode. Changes from the
 * configuration dialog or a new window width are saved through writeConfiguration, which queues
 * background workers so the writes run one at a time and in order. The state presenter is rebuilt
 * whenever the configuration is replaced.
 */
using System;
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.View;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.selraren.callIndicator.UI.Presenter
{
    public class MainPresenter : Presenter, IMainPresenter
    {
        /// <summary>
        /// Resolves to selraren\callIndicator\config.xml under the per-user application data
        /// folder; writeConfiguration creates the folders when they are missing.
        /// </summary>
        private static readonly string configFileName = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "selraren"), "callIndicator"), "config.xml");

        // Built once: each new XmlSerializer with a root attribute generates another assembly.
        private static readonly XmlSerializer configSerializer = new XmlSerializer(typeof(ConfigModel), new XmlRootAttribute("Configuration"));

        
        private IMainView view;
        private IConfigModel configModel;
        private StateService stateService;
        private IStatePresenter statePresenter;
        

        public MainPresenter(IPresenterFactory factory, IMainView view)
            : base(factory, view)
        {
            this.view = view;
        }


        public override void init()
        {
            // A missing or unreadable file gives null, and the defaults are then used. Only a
            // missing file is written with them, so the next start finds a file; an existing one
            // that could not be read is not overwritten.
            configModel = readConfiguration(configFileName);
            if (configModel == null)
            {
                configModel = getDefaultConfiguration();
                if (!File.Exists(configFileName))
                {
                    writeConfiguration(configFileName, configModel);
                }
            }
            stateService = new StateService();
            // Hosts are registered before populateStateView, because the state presenters it
            // creates are handed this StateService.
            foreach (string hostName in configModel.Hosts)
            {
                stateService.addHost(hostName);
            }
            populateStateView();

        }


        public void ConfigurationClicked()
        {
            using (IConfigPresenter configPresenter = Factory.CreateConfigPresenter(stateService, configModel))
            {
                // Only on OK is the dialog's Model adopted, saved and the state view rebuilt; for
                // any other answer this method changes nothing.
                if (configPresenter.Show() == MessageBoxAnswer.Ok)
                {
                    configModel = configPresenter.Model;
                    writeConfiguration(configFileName, configModel);
                    populateStateView();
                }
            }
        }

        private class WriteConfigurationBackgroundWorkerArguments
        {
            public WriteConfigurationBackgroundWorkerArguments(string fileName, IConfigModel configModel)
            {
                FileName = fileName;
                ConfigModel = configModel;
            }
            public string FileName { get; private set; }

            public IConfigModel ConfigModel { get; private set; }
        }

        /// <summary>
        /// Runs queued BackgroundWorkers strictly one after another. QueueWorker adds a worker and
        /// starts it only when it is alone in the queue, and each completion removes the finished
        /// head and starts the next. displayError is called only when a completion leaves the queue
        /// empty, with that last worker's result.
        /// </summary>
        public class QueuedBackgroundWorker : BackgroundWorker
        {
            public QueuedBackgroundWorker(object sender)
            {
                Sender = sender;
            }

            /// <summary>
            /// The item passed to QueueWorker, handed back as the argument of RunWorkerAsync.
            /// </summary>
            public object Sender { get; private set; }

            public static void QueueWorker(Queue<QueuedBackgroundWorker> queue, object item, Action<object, DoWorkEventArgs> action, Action<object, RunWorkerCompletedEventArgs> actionComplete, Action<RunWorkerCompletedEventArgs> displayError, Action<object, ProgressChangedEventArgs> progressChange)
            {
                if (queue == null)
                {
                    throw new ArgumentNullException("queue");
                }

                using (QueuedBackgroundWorker worker = new QueuedBackgroundWorker(item))
                {

                    worker.ProgressChanged += (sender, args) =>
                    {
                        progressChange(sender, args);
                    };

                    worker.WorkerReportsProgress = true;
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += (sender, args) =>
                    {
                        action(sender, args);
                    };

                    worker.RunWorkerCompleted += (sender, args) =>
                    {
                        actionComplete(sender, args);

                        // The finished worker is still at the head, so Dequeue removes it before
                        // the next one is peeked.
                        queue.Dequeue();
                        if (queue.Count > 0)
                        {
                            QueuedBackgroundWorker w = queue.Peek();
                            w.ReportProgress(0, "Performing operation...");
                            w.RunWorkerAsync(w.Sender);
                        }
                        else
                        {
                            displayError(args);
                        }

                    };

                    queue.Enqueue(worker);

                    // A count above 1 means a worker is already running, and the new one waits for
                    // that worker's completion handler to start it.
                    if (queue.Count == 1)
                    {
                        QueuedBackgroundWorker w = queue.Peek();
                        w.ReportProgress(0, "Performing operation...");
                        w.RunWorkerAsync(w.Sender);
                    }

                }

            }
        }

        /// <summary>
        /// Shared by every write from this presenter, so saves to the file never overlap.
        /// </summary>
        private Queue<QueuedBackgroundWorker> configWriterQueue = new Queue<QueuedBackgroundWorker>();

        public void ExitClicked()
        {
        }

        public void WidthChanged(int width)
        {
            // Writes only on a real change, so repeated events with the same width cause no file
            // write.
            if (configModel.Width != width)
            {
                configModel.Width = width;
                writeConfiguration(configFileName, configModel);
            }
        }

        public IConfigModel ConfigModel
        {
            get { return configModel; }
        }

        private ConfigModel getDefaultConfiguration()
        {
            // The collection initializer adds "localhost" to the Hosts collection that the
            // ConfigModel already holds.
            return new ConfigModel() { Hosts = { "localhost" }, ShowLabels = true, DisplayMode = GroupViewModeEnum.UsageBar, NumberOfLeds = 10, ShowTitleBar = true, Width = 100 };
        }


        /// <summary>
        /// Any failure, such as a missing file or malformed XML, gives null, and so does a root
        /// object that is not an IConfigModel.
        /// </summary>
        private IConfigModel readConfiguration(string fileName)
        {
            try
            {
                using (FileStream r = new FileStream(fileName, FileMode.Open))
                {
                    IConfigModel config = configSerializer.Deserialize(r) as IConfigModel;
                    r.Close();
                    return config;
                }
            }
            catch
            {
                return null;
            }
        }

        private void writeConfiguration(string fileName, IConfigModel configModel)
        {
            // The lambda captures configModel itself, so the worker serializes the object as it is
            // when the worker runs. Exceptions are swallowed and the completion, error and
            // progress callbacks are empty, so a failed save goes unreported.
            QueuedBackgroundWorker.QueueWorker(configWriterQueue, this, (x, e) =>
            {
                try
                {
                    String directory = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    // Create overwrites the whole file, so a write that fails partway can leave a
                    // broken file, which readConfiguration then treats as unreadable.
                    using (FileStream r = new FileStream(fileName, FileMode.Create))
                    {
                        configSerializer.Serialize(r, configModel);
                        r.Close();
                    }
                }
                catch
                {
                }
            }, (x, e) =>
            {
            }, (e) =>
            {
            }, (x, e) =>
            {
            });




        }
        private void populateStateView()
        {

            // The previous state presenter is disposed before its replacement is created.
            if (statePresenter != null)
            {
                statePresenter.Dispose();
                statePresenter = null;
            }

            // A display mode other than these two leaves no state presenter, and the window width
            // is then not applied.
            switch (configModel.DisplayMode)
            {
            case GroupViewModeEnum.ChannelList:
                statePresenter = Factory.CreateChannelStatePresenter(this, configModel, stateService);
                break;

            case GroupViewModeEnum.UsageBar:
                statePresenter = Factory.CreateUsageBarStatePresenter(this, configModel, stateService);
                break;

            }

            if (statePresenter != null)
            {
                statePresenter.Show();
                view.Width = configModel.Width;
            }
        }





    }
}
