// Stand-in for the call-recording system's client library (com.selraren.recsClient), which is not
// part of this project. HostService watches hosts of the recording system over TCP. The server
// sends UTF-8 lines ending in \n, fields separated by one TAB:
//   probe <probe> present|missing
//   port <probe> <port> <port name> active|inactive <channel>,<channel>,...
//   call <probe> <port> <channel> <uid> <active 0|1> <connected 0|1> <origination> <call state>
//        <calling number> <calling name> <called number> <called name>
//   sync (the end of the replay that a new connection gets first)
using System;
using System.Collections.Generic;
using System.Threading;
using com.selraren.Data;

namespace com.selraren.recsClient
{
    public delegate void HostChangedHandler(Host host);
    public delegate void ProbeChangedHandler(Host host, Probe probe);
    public delegate void PortChangedHandler(Host host, Probe probe, Port port);
    public delegate void CallChangedHandler(Host host, Probe probe, Port port, Call call, QueueLineState.CallState callState);

    public class QueueLineState
    {
        public enum CallState { IDLE, MESSAGE_RECORDING, MESSAGE_PLAYBACK }
        public enum Origination { NotSet, None, Incoming, Outgoing }
    }

    public class Call
    {
        public ulong Uid { get; set; }
        public bool Active { get; set; }
        public bool Connected { get; set; }
        public string CallingPartyNumber { get; set; }
        public string CallingPartyName { get; set; }
        public string CalledPartyNumber { get; set; }
        public string CalledPartyName { get; set; }
        public QueueLineState.Origination Origination { get; set; }
        public Channel Channel { get; set; }
    }

    public class HostService
    {
        private const int retryMilliseconds = 2000;

        public event HostChangedHandler HostConnected;
        public event HostChangedHandler HostDisconnected;
        public event ProbeChangedHandler ProbeAdded;
        public event ProbeChangedHandler ProbeRemoved;
        public event PortChangedHandler PortActivated;
        public event PortChangedHandler PortDeactivated;
        public event CallChangedHandler CallChanged;

        private SynchronizationContext context;
        private Dictionary<string, Host> hosts = new Dictionary<string, Host>();

        /// <summary>
        /// Events are raised through the SynchronizationContext current here, or directly where
        /// there is none.
        /// </summary>
        public void startup()
        {
            context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Starts watching a host: it is connected, and connected again every 2 seconds while the
        /// connection is refused or lost.
        /// </summary>
        public void addHost(string hostName, int port)
        {
            lock (hosts)
            {
                if (!hosts.ContainsKey(hostName))
                {
                    Host host = new Host(hostName, port);
                    hosts[hostName] = host;
                    Thread thread = new Thread(() => watch(host));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Stops watching a host: its connection is closed and no event for it follows.
        /// </summary>
        public void removeHost(string hostName)
        {
            Host host;
            lock (hosts)
            {
                if (hosts.TryGetValue(hostName, out host))
                {
                    hosts.Remove(hostName);
                }
            }
            if (host != null)
            {
                host.close();
            }
        }

        private bool isWatched(Host host)
        {
            lock (hosts)
            {
                Host watched;
                return hosts.TryGetValue(host.Name, out watched) && watched == host;
            }
        }

        private void watch(Host host)
        {
            while (isWatched(host))
            {
                bool connected = false;
                try
                {
                    host.open();
                    connected = true;
                    raise(host, s => s.OnHostConnected(host));
                    string line;
                    while ((line = host.readLine()) != null)
                    {
                        if (line != "sync")
                        {
                            raise(host, host.apply(line));
                        }
                    }
                }
                catch (Exception)
                {
                }
                host.close();
                if (connected)
                {
                    raise(host, s => s.OnHostDisconnected(host));
                }
                Thread.Sleep(retryMilliseconds);
            }
        }

        private void raise(Host host, Action<HostService> change)
        {
            if (change != null && isWatched(host))
            {
                if (context != null)
                {
                    context.Send(state => change(this), null);
                }
                else
                {
                    change(this);
                }
            }
        }

        internal void OnHostConnected(Host host)
        {
            HostChangedHandler handler = HostConnected;
            if (handler != null) handler(host);
        }

        internal void OnHostDisconnected(Host host)
        {
            HostChangedHandler handler = HostDisconnected;
            if (handler != null) handler(host);
        }

        internal void OnProbeAdded(Host host, Probe probe)
        {
            ProbeChangedHandler handler = ProbeAdded;
            if (handler != null) handler(host, probe);
        }

        internal void OnProbeRemoved(Host host, Probe probe)
        {
            ProbeChangedHandler handler = ProbeRemoved;
            if (handler != null) handler(host, probe);
        }

        internal void OnPortActivated(Host host, Probe probe, Port port)
        {
            PortChangedHandler handler = PortActivated;
            if (handler != null) handler(host, probe, port);
        }

        internal void OnPortDeactivated(Host host, Probe probe, Port port)
        {
            PortChangedHandler handler = PortDeactivated;
            if (handler != null) handler(host, probe, port);
        }

        internal void OnCallChanged(Host host, Probe probe, Port port, Call call, QueueLineState.CallState callState)
        {
            CallChangedHandler handler = CallChanged;
            if (handler != null) handler(host, probe, port, call, callState);
        }
    }
}
