/*
 * Tracks one probe on a host and combines the probe's own presence with the host's state, so a
 * Missing host makes the probe read as Missing. The constructor subscribes to the host's
 * StateChanged event and creates a PortStateService for each port the probe reports, marking it
 * Activated or Deactivated. Port and call notifications from the host are routed to port state
 * services that are found or created by port name. Changes reported by ports and channels are
 * raised to local subscribers and forwarded to the host, and so are this probe's own effective
 * changes. The one exception is while the hostStateChanged flag is set during a host-driven
 * re-evaluation.
 */
using System.Collections.Generic;
using com.selraren.recsClient;
using com.selraren.Data;
using com.selraren.callIndicator.UI.Model;

namespace com.selraren.callIndicator
{
    public class ProbeStateService
    {
        public enum StateEnum { Unknown, Missing, Present }
        public delegate void StateChangedEventHandler(ProbeStateService sender, StateEnum oldValue, StateEnum newValue);
        public event StateChangedEventHandler StateChanged;

        public delegate void PortStateChangedEventHandler(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue);
        public event PortStateChangedEventHandler PortStateChanged;

        public delegate void ChannelStateChangedEventHandler(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue);
        public event ChannelStateChangedEventHandler ChannelStateChanged;

        /// <summary>
        /// Raw probe state; State returns the effective value combined with the host state.
        /// </summary>
        private StateEnum state;
        private HostStateService hostStateService;

        /// <summary>
        /// Set only while hostStateService_StateChanged runs, so that changes caused by the host
        /// are not forwarded back to it.
        /// </summary>
        private bool hostStateChanged = false;

        public ProbeStateService(HostStateService hostStateService, Probe probe)
        {
            this.hostStateService = hostStateService;
            this.hostStateService.StateChanged += new HostStateService.StateChangedEventHandler(hostStateService_StateChanged);

            Serial = probe.Name;
            // The portStateServices field initializer runs before this body, so getOrAddPortState
            // can use the dictionary here even though the field is declared further down.
            foreach (Port port in probe.Ports)
            {
                PortStateService portState = getOrAddPortState(port);
                portState.State = port.Activated ? PortStateService.StateEnum.Activated : PortStateService.StateEnum.Deactivated;
            }
        }

        public string Serial { get; private set; }
        public string Name { get { return Serial; } }
        public string Id { get { return buildId(HostName, Serial); } }
        public string HostName { get { return hostStateService.Id; } }
       
        public StateEnum State
        {
            get
            {
                return getAccumulatedState(hostStateService.State, state);
            }
            set
            {
                if (state != value)
                {
                    // The old value comes from the getter, which reads the raw state before the
                    // assignment; the new value is computed after it. With the host Missing,
                    // setting Present changes the raw state, but both effective values stay
                    // Missing, so nothing is raised.
                    StateEnum oldAccumulatedState = State;
                    state = value;
                    StateEnum newAccumulatedState = getAccumulatedState(hostStateService.State, state);
                    if (oldAccumulatedState != newAccumulatedState)
                    {
                        OnStateChanged(oldAccumulatedState, newAccumulatedState);
                    }                    
                }
            }
        }

        void hostStateService_StateChanged(HostStateService sender, HostStateService.StateEnum oldValue, HostStateService.StateEnum newValue)
        {
            hostStateChanged = true;
            // Only the host value differs between the two calls. For example, the host going from
            // Present to Missing with probe state Present yields Present to Missing and one event.
            StateEnum oldAccumulatedState = getAccumulatedState(oldValue, state);
            StateEnum newAccumulatedState = getAccumulatedState(newValue, state);
            if (oldAccumulatedState != newAccumulatedState)
            {
                OnStateChanged(oldAccumulatedState, newAccumulatedState);
            }
            hostStateChanged = false;
            
        }

        /// <summary>
        /// Only a Missing host overrides the probe; any other host state leaves the probe's own
        /// state as it is.
        /// </summary>
        private static StateEnum getAccumulatedState(HostStateService.StateEnum hostState, StateEnum probeState)
        {
            switch (hostState)
            {
                case HostStateService.StateEnum.Missing:
                    return StateEnum.Missing;
                default:
                    return probeState;
            }
        }

        public IEnumerable<PortStateService> PortStateServices { get { return portStateServices.Values; } }
        private SortedDictionary<string, PortStateService> portStateServices = new SortedDictionary<string, PortStateService>();

        public static string buildId(string hostName, string serial)
        {
            // Host "h1" and serial "S7" give "h1:S7".
            return hostName + ":" + serial;
        }
    
        private PortStateService getOrAddPortState(Port port)
        {
            // Same locking as the host's probe map: one PortStateService per port name, even when
            // callers run concurrently.
            lock (portStateServices)
            {
                PortStateService portState;
                if (!portStateServices.TryGetValue(port.Name, out portState))
                {
                    portState = new PortStateService(this, port);
                    portStateServices[port.Name] = portState;
                }
                return portState;
            }
        }

        public void portActivated(Port port)
        {
            PortStateService portState = getOrAddPortState(port);
            portState.State = PortStateService.StateEnum.Activated; 
        }

        public void portDeactivated(Port port)
        {
            PortStateService portState = getOrAddPortState(port);
            portState.State = PortStateService.StateEnum.Deactivated;
        }

        public void callChanged(Port port, Call call, QueueLineState.CallState callState)
        {
            PortStateService portState = getOrAddPortState(port);
            portState.callChanged(call, callState);
        }

        /// <summary>
        /// Subscribers are notified first. Forwarding to the host is skipped during a host-driven
        /// change, when the change comes from the host itself.
        /// </summary>
        private void OnStateChanged(StateEnum oldValue, StateEnum newValue)
        {
            StateChangedEventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, oldValue, newValue);
            }
            if (!hostStateChanged)
            {
                hostStateService.OnProbeStateChanged(this, oldValue, newValue);
            }
        }

        public void OnPortStateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue)
        {
            PortStateChangedEventHandler handler = PortStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
            // While the flag is set, port changes are still raised locally but are not passed up
            // to the host.
            if (!hostStateChanged)
            {
                hostStateService.OnPortStateChanged(sender, oldValue, newValue);
            }
         }

        public void OnChannelStateChanged(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            ChannelStateChangedEventHandler handler = ChannelStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
            // Same rule as for port changes: channel changes relayed during a host-driven
            // re-evaluation stay local.
            if (!hostStateChanged)
            {
                hostStateService.OnChannelStateChanged(sender, oldValue, newValue);
            }
        }
    }
}
