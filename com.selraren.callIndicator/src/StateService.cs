/*
 * Sits at the root of a host, probe, port and channel state tree. It owns a HostService and routes
 * that service's connection, probe, port and call events to the HostStateService stored under the
 * host's name. Children report their state changes back through the four public On methods, and
 * those are re-raised as this object's events. Hosts sit in a dictionary guarded by locking on the
 * dictionary itself. Entries enter it only through the first-reference callback and leave through
 * the last-reference callback or removeHost. Events for a host with no entry are dropped.
 */
using System.Collections.Generic;
using com.selraren.Data;
using com.selraren.recsClient;
using com.selraren.callIndicator.UI;
using com.selraren.callIndicator.UI.Model;

namespace com.selraren.callIndicator
{
    public class StateService
    {
        public delegate void HostStateChangedEventHandler(HostStateService sender, HostStateService.StateEnum oldValue, HostStateService.StateEnum newValue);
        public event HostStateChangedEventHandler HostStateChanged;
        public delegate void ProbeStateChangedEventHandler(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue);
        public event ProbeStateChangedEventHandler ProbeStateChanged;
        public delegate void PortStateChangedEventHandler(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue);
        public event PortStateChangedEventHandler PortStateChanged;
        public delegate void ChannelStateChangedEventHandler(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue);
        public event ChannelStateChangedEventHandler ChannelStateChanged;

        /// <summary>
        /// Entries are stored under hostState.Id but looked up by host.Name and by the name given
        /// to addHost, so a host is found only when its Id equals that name.
        /// </summary>
        private Dictionary<string, HostStateService> hostStateServices = new Dictionary<string, HostStateService>();
        private HostService hostService;
        
        public StateService()
        {
            // All handlers are attached before startup, so events raised from startup onward reach
            // them.
            hostService = new HostService();
            hostService.HostConnected += new HostChangedHandler(hostService_HostConnected);
            hostService.HostDisconnected += new HostChangedHandler(hostService_HostDisconnected);
            hostService.PortActivated += new PortChangedHandler(hostService_PortActivated);
            hostService.PortDeactivated += new PortChangedHandler(hostService_PortDeactivated);
            hostService.ProbeAdded += new ProbeChangedHandler(hostService_ProbeAdded);
            hostService.ProbeRemoved += new ProbeChangedHandler(hostService_ProbeRemoved);
            hostService.CallChanged += new CallChangedHandler(hostService_CallChanged);
            hostService.startup();
        }

        public ReferenceCountedObject<HostStateService>.Reference addHost(string hostName)
        {
            lock (hostStateServices)
            {
                HostStateService hostState;
                // A newly built HostStateService is not put into the dictionary here; that is left
                // to OnFirstHostReferenceAdded, which the constructor receives. C# locks are
                // re-entrant on the same thread, so such a callback running inside getReference
                // would not block on this lock.
                if (!hostStateServices.TryGetValue(hostName, out hostState))
                {
                    hostState = new HostStateService(this, hostName, OnFirstHostReferenceAdded, OnLastHostReferenceRemoved);
                    // Listeners hear Unknown to Missing for a new host before watching starts, so
                    // the host shows as Missing until a HostConnected event sets it Present.
                    this.OnHostStateChanged(hostState, HostStateService.StateEnum.Unknown, HostStateService.StateEnum.Missing);
                    
                    hostService.addHost(hostName, 20000);
                }
                // Every call, for a new or an existing host, hands out a fresh reference from the
                // host's getReference.
                return hostState.getReference();
            }
        }

        /// <summary>
        /// Forgets the host's state and has the host service stop watching it.
        /// </summary>
        public void removeHost(string hostName)
        {
            lock (hostStateServices)
            {
                // The entry is removed whatever references are still held, and the host service is
                // told outside the lock.
                hostStateServices.Remove(hostName);
            }
            hostService.removeHost(hostName);
        }

        public IEnumerable<HostStateService> HostStateServices
        {
            get
            {
                // Hands out a copy taken under the lock, so a host added or removed on another
                // thread meanwhile does not disturb its enumeration.
                lock (hostStateServices)
                {
                    return new List<HostStateService>(hostStateServices.Values);
                }
            }
        }

        private void OnFirstHostReferenceAdded(HostStateService hostState)
        {
            lock (hostStateServices)
            {
                hostStateServices[hostState.Id] = hostState;
            }
        }

        /// <summary>
        /// A host nobody references is no longer watched either, so a later addHost watches it
        /// again and learns its current state.
        /// </summary>
        private void OnLastHostReferenceRemoved(HostStateService hostState)
        {
            lock (hostStateServices)
            {
                hostStateServices.Remove(hostState.Id);
            }
            // Called outside the lock, as in removeHost.
            hostService.removeHost(hostState.Id);
        }

        private HostStateService getHostStateService(Host host)
        {
            // Null means the host has no entry, and each caller then ignores the event.
            lock (hostStateServices)
            {
                HostStateService hostState;
                if (hostStateServices.TryGetValue(host.Name, out hostState))
                {
                    return hostState;
                }
            }
            return null;
        }

        private void hostService_HostConnected(Host host)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                // Connection events only map to Present and Missing. Whether listeners hear of a
                // change is left to the HostStateService.
                hostState.State = HostStateService.StateEnum.Present;
            }
        }

        private void hostService_HostDisconnected(Host host)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                hostState.State = HostStateService.StateEnum.Missing;
            }
        }

        private void hostService_ProbeAdded(Host host, Probe probe)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                // Probe and port events are handed to the host state unchanged, with their probe
                // and port.
                hostState.probeAdded(probe);
            }
        }

        private void hostService_ProbeRemoved(Host host, Probe probe)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                hostState.probeRemoved(probe);
            }
        }

        private void hostService_PortActivated(Host host, Probe probe, Port port)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                hostState.portActivated(probe, port);
            }
        }

        private void hostService_PortDeactivated(Host host, Probe probe, Port port)
        {
            HostStateService hostState = getHostStateService(host);
            if (hostState != null)
            {
                hostState.portDeactivated(probe, port);
            }
        }

        private void hostService_CallChanged(Host host, Probe probe, Port port, Call call, QueueLineState.CallState callState)
        {
            // Call events carrying no call are dropped before the host is even looked up.
            if (call != null)
            {
                HostStateService hostState = getHostStateService(host);
                if (hostState != null)
                {
                    hostState.callChanged(probe, port, call, callState);
                }
            }
        }

        // events called by childs

        public void OnHostStateChanged(HostStateService sender, HostStateService.StateEnum oldValue, HostStateService.StateEnum newValue)
        {
            // Each On method copies the delegate to a local first. A handler removed on another
            // thread between the null check and the call then cannot cause a
            // NullReferenceException.
            HostStateChangedEventHandler handler = HostStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
        }
        public void OnProbeStateChanged(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue)
        {
            ProbeStateChangedEventHandler handler = ProbeStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
        }
        public void OnPortStateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue)
        {
            PortStateChangedEventHandler handler = PortStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
        }

        public void OnChannelStateChanged(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            ChannelStateChangedEventHandler handler = ChannelStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }
        }
    }
}
