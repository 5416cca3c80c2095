/*
 * Represents one monitored host as a reference-counted object that owns the state services of its
 * probes and passes probe, port and call notifications down to them. Probe state services are
 * created on first mention by getOrAddProbeState and keyed by probe name, so a notification for a
 * probe not yet seen still gets an entry. State changes travel the other way. Probe, port and
 * channel changes reported by children through the On...Changed methods are raised to this host's
 * own subscribers and then handed to the StateService given at construction. Changes to the host's
 * own State follow the same path.
 */
using System.Collections.Generic;
using com.selraren.recsClient;
using com.selraren.Data;
using com.selraren.callIndicator.UI.Model;

namespace com.selraren.callIndicator
{
    public class HostStateService : ReferenceCountedObject<HostStateService>
    {

        public enum StateEnum { Unknown, Missing, Present }
        public delegate void StateChangedEventHandler(HostStateService sender, StateEnum oldValue, StateEnum newValue);
        public event StateChangedEventHandler StateChanged;
        
        public delegate void ProbeStateChangedEventHandler(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue);
        public event ProbeStateChangedEventHandler ProbeStateChanged;

        public delegate void PortStateChangedEventHandler(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue);
        public event PortStateChangedEventHandler PortStateChanged;

        public delegate void ChannelStateChangedEventHandler(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue);
        public event ChannelStateChangedEventHandler ChannelStateChanged;


        /// <summary>
        /// Receives every host, probe, port and channel change that is reported through this host.
        /// </summary>
        private StateService stateService;

        StateEnum state;

        /// <summary>
        /// Keyed by probe name; the sorted dictionary makes ProbeStateServices enumerate probes in
        /// key order.
        /// </summary>
        private SortedDictionary<string, ProbeStateService> probeStates = new SortedDictionary<string, ProbeStateService>();
        
        /// <summary>
        /// The two callbacks go to the reference-counting base, which calls them when the first
        /// reference is taken and when the last one is released.
        /// </summary>
        public HostStateService(StateService stateService, string hostName, OnFirstReferenceAddedDelegate onFirstReferenceAdded, OnLastReferenceRemovedDelegate onLastReferenceRemoved) 
            : base(onFirstReferenceAdded, onLastReferenceRemoved)
        {
            this.stateService = stateService;

            HostName = hostName;
        }

        public string HostName { get; private set; }
        public string Name { get { return HostName; } }
        public string Id { get { return HostName; } }

        public IEnumerable<ProbeStateService> ProbeStateServices { get { return probeStates.Values; } }

        public StateEnum State
        {
            get
            {
                return state;
            }
            set
            {
                // Setting the current value again raises nothing. Unlike probe and channel states,
                // the host state is not combined with any parent state.
                if (state != value)
                {
                    StateEnum oldValue = state;
                    state = value;
                    OnStateChanged(oldValue, state);
                }
            }
        }

        private ProbeStateService getOrAddProbeState(Probe probe)
        {
            // Lookup and insertion run under one lock, so two threads reporting the same new probe
            // share one ProbeStateService. Its constructor, which also builds the port states,
            // runs inside this lock.
            lock (probeStates)
            {
                ProbeStateService probeState;
                if (!probeStates.TryGetValue(probe.Name, out probeState))
                {
                    probeState = new ProbeStateService(this, probe);
                    probeStates[probe.Name] = probeState;
                }
                return probeState;
            }
        }

        public void probeAdded(Probe probe)
        {
            ProbeStateService probeState = getOrAddProbeState(probe);
            probeState.State = ProbeStateService.StateEnum.Present;
        }

        public void probeRemoved(Probe probe)
        {
            // A removal for an unknown probe still creates an entry and sets it to Missing.
            ProbeStateService probeState = getOrAddProbeState(probe);
            probeState.State = ProbeStateService.StateEnum.Missing;
        }

        public void portActivated(Probe probe, Port port)
        {
            var probeState = getOrAddProbeState(probe);
            probeState.portActivated(port);
        }

        public void portDeactivated(Probe probe, Port port)
        {
            var probeState = getOrAddProbeState(probe);
            probeState.portDeactivated(port);
        }

        /// <summary>
        /// Routes the call to the probe's state service, which finds or creates the matching port
        /// state and hands the call on.
        /// </summary>
        public void callChanged(Probe probe, Port port, Call call, QueueLineState.CallState callState)
        {
            var probeState = getOrAddProbeState(probe);
            probeState.callChanged(port, call, callState);
        }
  
        /// <summary>
        /// Local subscribers are notified before the StateService. Each ProbeStateService
        /// subscribes to StateChanged, so the probes re-evaluate their effective state during the
        /// first step.
        /// </summary>
        private void OnStateChanged(StateEnum oldValue, StateEnum newValue)
        {
            StateChangedEventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, oldValue, newValue);
            }
            stateService.OnHostStateChanged(this, oldValue, newValue);
        }

        /// <summary>
        /// Called by a ProbeStateService when its effective state changes; sender is the probe, not
        /// this host.
        /// </summary>
        public void OnProbeStateChanged(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue)
        {
            ProbeStateChangedEventHandler handler = ProbeStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
            stateService.OnProbeStateChanged(sender, oldValue, newValue);
        }

        public void OnPortStateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue)
        {
            PortStateChangedEventHandler handler = PortStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
            stateService.OnPortStateChanged(sender, oldValue, newValue);
       }

        public void OnChannelStateChanged(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            ChannelStateChangedEventHandler handler = ChannelStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
            stateService.OnChannelStateChanged(sender, oldValue, newValue);
        }
    }
}
