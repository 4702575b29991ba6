/*
 * Backs the window that switches the active S9100A configuration and restarts the Keysight CIU
 * Server service. Configuration folders are read from disk, and applying one copies its files over
 * the live locations. Service control goes over a RequestChannel to a local endpoint. The
 * constructor pings that endpoint until it answers; after that, ServiceStatus, StopService and
 * StartService each send one diagnostic request and turn fault replies and timeouts into
 * CiuFaultException. The restart runs on its own thread and reports through StatusMessageText and
 * ShowProgress, which the view observes through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Keysight.LORROVIK.mmWave
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using Keysight.LORROVIK.CommFabric.Messages;
    using Keysight.LORROVIK.CommFabric.Transport;
    using Keysight.LORROVIK.PimWrapperCommon;

    public sealed class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The owning window. It is read only for SelectedFolderIndex when a configuration is
        /// applied.
        /// </summary>
        private readonly MainWindow mView;
        /// <summary>
        /// True while a stop or start is in progress. ShowProgress is derived from it, so every
        /// change is followed by a manual OnPropertyChanged("ShowProgress").
        /// </summary>
        private bool mServiceChangingState;
        /// <summary>
        /// CommonApplicationData\Keysight\S9100A, set once in the constructor; it is the root of
        /// every file path used here.
        /// </summary>
        private readonly string S9100AFolder;
        private const string HeadConfigName = "Configuration.xml";
        private const string SwitchConfigName = "SwitchConfiguration.xml";
        /// <summary>
        /// Set only in the constructor, when a ping is acknowledged. It decides
        /// RestartServiceCommandVisibility for the whole life of the object.
        /// </summary>
        private readonly bool mServiceLaunchPadReachable;
        public event PropertyChangedEventHandler PropertyChanged;
        private RequestChannel LaunchPadProxy { get; }

        /// <summary>
        /// Runs synchronously and can take about two minutes to return when the endpoint does not
        /// answer. A missing Configurations folder makes LoadConfigurationFolders throw, which
        /// becomes an empty list plus a status message. An existing folder with no qualifying
        /// subfolders gets the same message.
        /// </summary>
        public MainViewModel(MainWindow view)
        {
            mView = view;
            S9100AFolder = Path.Combine(
                    Environment.GetFolderPath(
                            Environment.SpecialFolder.CommonApplicationData),
                    "Keysight",
                    "S9100A");

            SetConfigurationCommand = new CommandHandler(SetConfigurationButtonClick, true);
            RestartServiceCommand = new CommandHandler(RestartServiceClick, true);
            try
            {
                ConfigurationFolders = LoadConfigurationFolders;
            }
            catch (Exception)
            {
                StatusMessageText = "Could not load available configurations. Have you created the Configurations directory and populated it?";
                ConfigurationFolders = new ObservableCollection<string>();
            }
            if(ConfigurationFolders.Count == 0)
            {
                StatusMessageText = "Could not load available configurations. Have you created the Configurations directory and populated it?";
            }
            // Connects to port 5702 on this machine. The channel's own retry count and timeout
            // apply to each send.
            LaunchPadProxy = new RequestChannel { Address = "localhost", MaxRetries = 5, Port = 5702, Timeout = 5000 };
            LaunchPadProxy.Start();

            // Send a PING until it works (normally after a reboot)
            // service is running / ready to boot

            var timeout = new TimeSpan(0, 0, 0, 5);
            // Each attempt gets the next Id in the sequence 1, 2, 3 and so on.
            var pingNumber = 1;
            // Attempt for 2 minutes to communicate with the Launchpad
            var serviceTimeout = DateTime.Now + TimeSpan.FromMinutes(2);
            var ping = new Ping();
            // Attempts repeat until the two-minute deadline. Any exception, such as a 5 s reply
            // timeout, is swallowed and the next ping is sent. Only an Acknowledgement reply ends
            // the loop early; any other reply type leads straight to another attempt.
            while (DateTime.Now <= serviceTimeout)
            {
                ping.Id = pingNumber.ToString();
                try
                {
                    var reply = LaunchPadProxy.SendMessageWaitForReply(ping, timeout);
                    if (reply.MessageType == eMessageType.Acknowledgement)
                    {
                        mServiceLaunchPadReachable = true;
                        break;
                    }
                }
// ReSharper disable once EmptyGeneralCatchClause
                catch
                {
                }

                pingNumber++;
            }
            // Tells bindings to re-read the button visibility, now that mServiceLaunchPadReachable
            // has its final value.
            OnPropertyChanged("RestartServiceCommandVisibility");
        }

        /// <summary>
        /// Recomputed on every read. It keeps only those subfolders of Configurations that directly
        /// contain Configuration.xml and returns their bare names. For example, Configurations\A
        /// holding Configuration.xml yields "A", while a folder that holds only TRX subfolders is
        /// dropped. Throws if Configurations does not exist.
        /// </summary>
        private ObservableCollection<string> LoadConfigurationFolders
            =>
                new ObservableCollection<string>(
                    Directory.GetDirectories(Path.Combine(S9100AFolder,
                                                          "Configurations"))
                        .Where(
                               x =>
                               Directory.GetFiles(x).Select(Path.GetFileName).Contains(HeadConfigName))
                        .Select(Path.GetFileName).ToList());

        /// <summary>
        /// Copies the selected folder's Configuration.xml to the S9100A root, overwriting it. For
        /// TRX1 to TRX4, the folder's TRXn\SwitchConfiguration.xml replaces
        /// S9100A\TRXn\SwitchConfiguration.xml; where the folder has none, the live copy is
        /// deleted. For a folder A with switch data only under TRX2, TRX2 is updated and TRX1, TRX3
        /// and TRX4 lose their switch files.
        /// </summary>
        private void SetConfigurationButtonClick()
        {
            try
            {
                // An exception stops the loop where it occurs, so TRX folders handled before it
                // keep their new files, and the status message shows the exception text. With no
                // selection the index is -1, which fails the list lookup and lands in the catch.
                for (var trx = 1; trx <= 4; trx++)
                {
                    var swConfigFileName = Path.Combine(S9100AFolder, $"TRX{trx}", SwitchConfigName);
                    var headConfigFileName = Path.Combine(S9100AFolder, HeadConfigName);
                    var switchConfigFile = Path.Combine(S9100AFolder,
                                                        "Configurations",
                                                        ConfigurationFolders[mView.SelectedFolderIndex],
                                                        $"TRX{trx}",
                                                        SwitchConfigName);

                    File.Copy(
                              Path.Combine(S9100AFolder,
                                           "Configurations",
                                           ConfigurationFolders[mView.SelectedFolderIndex],
                                           HeadConfigName),
                              headConfigFileName,
                              true);
                    // Select the head config file                    
                    if (File.Exists(switchConfigFile))
                    {
                        // Overwrite current switch config
                        File.Copy(switchConfigFile, swConfigFileName, true);
                    }
                    else
                    {
                        // If a switch does not exists for the Head
                        File.Delete(swConfigFileName);
                    }
                }

                StatusMessageText = ConfigurationFolders[mView.SelectedFolderIndex] + " has been set as the new configuration";
            }
            catch (Exception ex)
            {
                StatusMessageText = "Unable to set the configuration " + ex.Message;
            }
        }

        bool buttonEnabled = true;
        /// <summary>
        /// Change notification is raised under this property's name through CallerMemberName.
        /// ServiceHandler clears it from its worker thread and sets it again in finally.
        /// </summary>
        public bool RestartServiceCommandEnabled
        {
            get { return buttonEnabled; }
            set { this.SetField(ref buttonEnabled, value); }
        }

        /// <summary>
        /// ServiceHandler runs on a new thread, so its sleeps and polling, which can last minutes,
        /// do not block the click handler.
        /// </summary>
        private void RestartServiceClick()
        {
            var servicethread = new Thread(ServiceHandler);
            servicethread.Start();
        }

        /// <summary>
        /// Stops the service if it is running, polling every 1 s for up to 2 minutes. Then starts
        /// it if it is stopped, polling every 0.5 s for up to 10 minutes, and finally reports the
        /// state. The finally block hides the progress bar and re-enables the command even after a
        /// CiuFaultException.
        /// </summary>
        private void ServiceHandler()
        {
            RestartServiceCommandEnabled = false;
            try
            {
                // Stop the service
                var status = ServiceStatus("Keysight CIU Server");

                // The status is matched as a substring, so only a status containing Running leads
                // to the stop step.
                if (status.Contains("Running"))
                {
                    StatusMessageText = "Stopping Keysight CIU Server";
                    mServiceChangingState = true;
                    OnPropertyChanged("ShowProgress");
                    // try restarting the service for 2 minutes
                    var serviceTimeout = DateTime.Now + TimeSpan.FromMinutes(2);
                    StopService("Keysight CIU Server");
                    // Polls once a second while the service reports StopPending. After two minutes
                    // it gives up and continues with whatever state the service is in.
                    while (ServiceStatus("Keysight CIU Server").Contains("StopPending"))
                    {
                        // Wait for service to stop
                        if (DateTime.Now <= serviceTimeout)
                        {
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // The status is read again, so a service that was already stopped, or is still
                // StopPending after the timeout, goes through the start step. A service that is
                // still Running skips it.
                status = ServiceStatus("Keysight CIU Server");
                // Start the service
                if (status.Contains("Stopped") || status.Contains("StopPending"))
                {
                    StatusMessageText = "Starting Keysight CIU Server";
                    mServiceChangingState = true;
                    OnPropertyChanged("ShowProgress");
                    // try restarting the service for 10 minutes
                    var serviceTimeout = DateTime.Now + TimeSpan.FromMinutes(10);

                    StartService("Keysight CIU Server");
                    // Delay so service shows as up so we can say its restarting
                    Thread.Sleep(1000);
                    // Polls every 0.5 s while the status is StartPending, for up to ten minutes
                    // after the start request.
                    while (ServiceStatus("Keysight CIU Server").Contains("StartPending"))
                    {
                        // Wait for service to start
                        if (DateTime.Now <= serviceTimeout)
                        {
                            Thread.Sleep(500);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // This is an exact match, unlike the Contains checks above. StartPending,
                // StopPending or Unknown all give the indeterminate message.
                switch (ServiceStatus("Keysight CIU Server"))
                {
                    case "Stopped":
                        StatusMessageText =
                                "The Keysight CIU Server did not successfully restart. Check S9100A logs.";
                        break;
                    case "Running":
                        StatusMessageText = "The Keysight CIU Server is now running.";
                        break;
                    default:
                        StatusMessageText = "The Keysight CIU Server is in an indeterminate state";
                        break;
                }
            }
            catch (CiuFaultException ex)
            {
                // The message comes either from the fault reply or from the timeout wrapper in
                // ServiceStatus, StartService or StopService.
                StatusMessageText = "Error: " + ex.Message;
            }
            finally
            {
                mServiceChangingState = false;
                OnPropertyChanged("ShowProgress");
                RestartServiceCommandEnabled = true;
            }


        }

        public ICommand SetConfigurationCommand { get; set; }

        public ICommand RestartServiceCommand { get; set; }

        public ObservableCollection<string> ConfigurationFolders { get; set; }


        string messageText = string.Empty;
        /// <summary>
        /// The private setter raises PropertyChanged only when the text differs, so setting the
        /// same message twice in a row notifies only once.
        /// </summary>
        public string StatusMessageText
        {
            get { return messageText; }
            private set { this.SetField(ref messageText, value); }
        }
        /// <summary>
        /// Hidden rather than Collapsed, so the button keeps its layout space when the endpoint
        /// could not be reached.
        /// </summary>
        public Visibility RestartServiceCommandVisibility
        {
            get
            {
                return !mServiceLaunchPadReachable ? Visibility.Hidden : Visibility.Visible;
            }
        }
        /// <summary>
        /// Has no backing field and only reflects mServiceChangingState, so code that changes that
        /// field must raise this property's change notification by name.
        /// </summary>
        public Visibility ShowProgress
        {
            get
            {
                 return !mServiceChangingState ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property's name. With
        /// checkIfValueChanged true, the default, a value equal under
        /// EqualityComparer&lt;T&gt;.Default is ignored and no event is raised.
        /// </summary>
        private void SetField<T>(ref T field, T value, bool checkIfValueChanged = true, [CallerMemberName] string propertyName = null)
        {
            if (checkIfValueChanged && EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// With no subscribers nothing is raised. The name defaults to the calling member.
        /// </summary>
        [Annotations.NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Asks the endpoint for the named service's state with a 5 s timeout and returns the
        /// reply's Value as text, which ServiceHandler compares with strings such as Running. A
        /// fault reply becomes a CiuFaultException carrying its message. A timeout becomes a
        /// CiuFaultException that wraps it. Any other reply type yields "Unknown".
        /// </summary>
        public string ServiceStatus(string serviceName)
        {

            var timeout = new TimeSpan(0, 0, 5);
            var request = new GetDiagnosticProperty { Name = serviceName };
            try
            {
                var reply = LaunchPadProxy.SendMessageWaitForReply(request, timeout);
                if (reply.MessageType == eMessageType.Fault)
                {
                    throw new CiuFaultException(((ErrorMessage)reply).Message);
                }

                var ack = reply as GetDiagnosticPropertyAcknowledgement;
                if (ack != null)
                {
                    return ack.Value;
                }
                else
                {
                    return "Unknown";
                }
            }
            catch (TimeoutException ex)
            {
                throw new CiuFaultException("A timeout occurred communicating with the CIU.", ex);
            }
        }
        /// <summary>
        /// Sends Name "Start" with the service name as Value and returns as soon as the endpoint
        /// acknowledges, which is why ServiceHandler polls afterwards. Fault replies, unexpected
        /// reply types and 5 s timeouts all become CiuFaultException.
        /// </summary>
        public void StartService(string serviceName)
        {
            var timeout = new TimeSpan(0, 0, 5);
            var request = new SetDiagnosticProperty { Name = "Start", Value = serviceName };
            try
            {
                var reply = LaunchPadProxy.SendMessageWaitForReply(request, timeout);
                if (reply.MessageType == eMessageType.Fault)
                {
                    throw new CiuFaultException(((ErrorMessage)reply).Message);
                }

                var ack = reply as SetDiagnosticPropertyAcknowledgement;
                if (ack == null)
                {
                    throw new CiuFaultException("Did not receive the anticipated response, coding problem. " + reply.MessageType);
                }
            }
            catch (TimeoutException ex)
            {
                throw new CiuFaultException("A timeout occurred communicating with the CIU.", ex);
            }
        }
        /// <summary>
        /// Same exchange as StartService but with Name "Stop". It returns on acknowledgment, and
        /// ServiceHandler then polls until StopPending clears.
        /// </summary>
        public void StopService(string serviceName)
        {
            var timeout = new TimeSpan(0, 0, 5);
            var request = new SetDiagnosticProperty { Name = "Stop", Value = serviceName };
            try
            {
                var reply = LaunchPadProxy.SendMessageWaitForReply(request, timeout);
                if (reply.MessageType == eMessageType.Fault)
                {
                    throw new CiuFaultException(((ErrorMessage)reply).Message);
                }

                var ack = reply as SetDiagnosticPropertyAcknowledgement;
                if (ack == null)
                {
                    throw new CiuFaultException("Did not receive the anticipated response, coding problem. " + reply.MessageType);
                }
            }
            catch (TimeoutException ex)
            {
                throw new CiuFaultException("A timeout occurred communicating with the CIU.", ex);
            }
        }

    }
}
