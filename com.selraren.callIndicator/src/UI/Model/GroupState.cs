/*
 * Builds each group's view of live call state from the global host state service. A
 * FilterredPortState matches one configured port by host, probe and port name and keeps one
 * ChannelState for each B-channel from 1 to MaxChannels. It copies each global channel's state
 * into that channel, turning connecting or connected calls that fail its party filters into
 * FilterredOut. Changes flow upward: a ChannelState setter notifies its port, the port notifies
 * its GroupState, and the group forwards to the StateModel. A GroupState is built first, each port
 * is then created with it and added through addPortState, and disposing the group disposes each
 * added port, which removes its event handlers.
 */
using com.selraren.recsClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace com.selraren.callIndicator.UI.Model
{
    /// <summary>
    /// One B-channel of a filtered port. Its state starts as Unknown, the enum's default, and the
    /// setter reports to the owning port only when the value really changes, so repeated identical
    /// global updates send no notification.
    /// </summary>
    class ChannelState: IChannelState
    {
        public ChannelState(FilterredPortState portState, int bChannel)
        {
            this.portState = portState;

            // For bChannel 2 and a port Id of "g-h:p-P1", Name is "B2" and Id is "g-h:p-P1-B2";
            // updateChannelState expects global channel names in the same "B<n>" form.
            Name = "B" + bChannel.ToString();
            Id = portState.Id + "-" + Name;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }

        public ChannelStateEnum State
        {
            get
            {
                return state;
            }
            set
            {
                if(state != value)
                {
                    state = value;
                    portState.OnChannelStateChanged(this);
                }
            }
        }

        private ChannelStateEnum state;
        FilterredPortState portState;
    }
    /// <summary>
    /// View of one configured port inside a group. It mirrors the global channel states and reports
    /// calls that do not match the filters as FilterredOut.
    /// </summary>
    class FilterredPortState: IDisposable
    {
        /// <summary>
        /// The filters and the channel dictionary must exist before the handlers are added and
        /// initState runs, because both paths end in updateChannelState. While initState copies the
        /// current states in, each channel that changes already reports through groupState.
        /// </summary>
        public FilterredPortState(GroupState groupState, IPortConfigModel portConfigModel, ReferenceCountedObject<HostStateService>.Reference hostStateReference)
        {
            this.groupState = groupState;
            this.portConfigModel = portConfigModel;
            this.hostStateReference = hostStateReference;

            this.filterLocalParty = buildFilterRegex(this.portConfigModel.LocalPartyFilter);
            this.filterRemoteParty = buildFilterRegex(this.portConfigModel.RemotePartyFilter);

            Name = this.portConfigModel.PortName;
            // For group "g", host "h", probe "p" and port "P1" the Id is "g-h:p-P1".
            Id = this.groupState.Id + "-" + this.portConfigModel.HostName + ":" + this.portConfigModel.ProbeName + "-" + Name;

            // Channels are numbered from 1, so with MaxChannels 0 the port has no channels and
            // every global update for it is ignored.
            for (int i = 1; i <= portConfigModel.MaxChannels; i++)
            {
                channelStates[i] = new ChannelState(this, i);
            }

            // Dispose removes these handlers again before it releases the reference.
            this.hostStateReference.Object.ChannelStateChanged += new HostStateService.ChannelStateChangedEventHandler(GlobalChannelStateChanged);
            this.hostStateReference.Object.PortStateChanged += new HostStateService.PortStateChangedEventHandler(GlobalPortStateChanged);
            // A host or probe change reaches the ports and channels below it only through their own
            // subscriptions, not through these events, so the port's channels are read again.
            this.hostStateReference.Object.StateChanged += new HostStateService.StateChangedEventHandler(GlobalHostStateChanged);
            this.hostStateReference.Object.ProbeStateChanged += new HostStateService.ProbeStateChangedEventHandler(GlobalProbeStateChanged);

            initState();
        }

        /// <summary>
        /// Turns wildcard patterns into one anchored alternation. Regex.Escape turns * and ? into
        /// \* and \?, which are then replaced by .* and . so that ["12*", "3?"] gives
        /// ^((12.*)|(3.))$. That pattern matches "123" and "34" but not "345". An empty list gives
        /// .*, which matches any number.
        /// </summary>
        private Regex buildFilterRegex(ICollection<string> stringList)
        {
            Regex result = null;

            if(stringList.Count > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (string stringMatch in stringList)
                {
                    stringBuilder.Append(stringBuilder.Length == 0 ? "^(" : "|");
                    stringBuilder.Append("(");
                    stringBuilder.Append(Regex.Escape(stringMatch).Replace(@"\*", ".*").Replace(@"\?", "."));
                    stringBuilder.Append(")");
                }
                stringBuilder.Append(")$");
                result = new Regex(stringBuilder.ToString());
            }
            else
            {
                result = new Regex(".*");
            }

            return result;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// SortedDictionary yields the channels in ascending channel number order.
        /// </summary>
        public IEnumerable<IChannelState> ChannelStates
        {
            get
            {
                return channelStates.Values;
            }
        }

        // These notification events can occur on any thread
        private void GlobalChannelStateChanged(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            // The host service raises this for every channel it knows; only channels of this
            // port's host, probe and port are taken.
            if ((sender.HostName == portConfigModel.HostName) &&
                (sender.Serial == portConfigModel.ProbeName) &&
                (sender.PortName == portConfigModel.PortName))
            {
                updateChannelState(sender);
            }
        }

        private void updateChannelState(ChannelStateService channelStateService)
        {

            int channelNumber;
            IChannelState channelState;
            // The global name "B3" gives 3; names that do not parse, and numbers with no
            // ChannelState here, such as any above MaxChannels, are ignored.
            if ((int.TryParse(channelStateService.Name.Substring(1), out channelNumber)) &&
                (channelStates.TryGetValue(channelNumber, out channelState)))
            {

                ChannelState filterredChannelState = channelState as ChannelState;

                switch (channelStateService.State)
                {
                    case ChannelStateEnum.Connecting:
                    case ChannelStateEnum.Connected:
                        // Calls that are connecting or connected but fail the filters are shown as
                        // FilterredOut. All other states pass through unchanged.
                        filterredChannelState.State = matchesFilter(channelStateService) ? channelStateService.State : ChannelStateEnum.FilterredOut;
                        break;
                    default:
                        filterredChannelState.State = channelStateService.State;
                        break;
                }
            }
        }

        // These notification events can occur on any thread
        private void GlobalPortStateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue)
        {
            if ((sender.HostName == portConfigModel.HostName) &&
                (sender.Serial == portConfigModel.ProbeName) &&
                (sender.Name == portConfigModel.PortName))
            {
                // The flag stops each channel update from notifying the group on its own; after
                // the loop a single port notification goes up instead.
                inOnStateChanged = true;

                foreach (ChannelStateService channelStateService in sender.ChannelStateServices)
                {
                    updateChannelState(channelStateService);
                }

                inOnStateChanged = false;

                OnPortStateChanged();
            }
        }

        // These notification events can occur on any thread
        private void GlobalHostStateChanged(HostStateService sender, HostStateService.StateEnum oldValue, HostStateService.StateEnum newValue)
        {
            GlobalAncestorStateChanged();
        }

        // These notification events can occur on any thread
        private void GlobalProbeStateChanged(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue)
        {
            GlobalAncestorStateChanged();
        }

        /// <summary>
        /// Re-reads every channel of this port from the host state with channel notifications held
        /// back, then sends one port notification.
        /// </summary>
        private void GlobalAncestorStateChanged()
        {
            inOnStateChanged = true;
            initState();
            inOnStateChanged = false;

            OnPortStateChanged();
        }

        private void initState()
        {
            // Walks host, probe and port by name; if the host name differs or no probe or port
            // matches, nothing changes and the channels keep their current states.
            if (hostStateReference.Object.HostName == portConfigModel.HostName)
            {
                foreach (ProbeStateService probeState in hostStateReference.Object.ProbeStateServices)
                {
                    if (probeState.Serial == portConfigModel.ProbeName)
                    {
                        foreach (PortStateService portState in probeState.PortStateServices)
                        {
                            if (portState.Name == portConfigModel.PortName)
                            {
                                foreach (ChannelStateService channelState in portState.ChannelStateServices)
                                {
                                    updateChannelState(channelState);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no call origination, so such a channel reads as
        /// FilterredOut. For outgoing calls the local number is taken from CalledPartyNumber,
        /// otherwise from CallingPartyNumber.
        /// </summary>
        private bool matchesFilter(ChannelStateService channelState)
        {
            bool result = false;

            if (channelState.CallOrigination != QueueLineState.Origination.None)
            {
                string localParty;
                string remoteParty;

                if (channelState.CallOrigination == QueueLineState.Origination.Outgoing)
                {
                    localParty = channelState.CalledPartyNumber;
                    remoteParty = channelState.CallingPartyNumber;
                }
                else
                {
                    localParty = channelState.CallingPartyNumber;
                    remoteParty = channelState.CalledPartyNumber;
                }

                // Both filters must match, so a port whose two filter lists are empty accepts any
                // call that has an origination.
                result = filterLocalParty.IsMatch(localParty) && filterRemoteParty.IsMatch(remoteParty);
            }

            return result;
        }

        /// <summary>
        /// The handlers are removed with new delegate instances, which works because delegates
        /// compare equal by target and method. Setting the reference to null makes a second Dispose
        /// do nothing.
        /// </summary>
        public void Dispose()
        {
            if(hostStateReference != null)
            {
                hostStateReference.Object.ChannelStateChanged -= new HostStateService.ChannelStateChangedEventHandler(GlobalChannelStateChanged);
                hostStateReference.Object.PortStateChanged -= new HostStateService.PortStateChangedEventHandler(GlobalPortStateChanged);
                hostStateReference.Object.StateChanged -= new HostStateService.StateChangedEventHandler(GlobalHostStateChanged);
                hostStateReference.Object.ProbeStateChanged -= new HostStateService.ProbeStateChangedEventHandler(GlobalProbeStateChanged);
                hostStateReference.Dispose();
                hostStateReference = null;
            }
        }

        public void OnChannelStateChanged(IChannelState channelState)
        {
            // While the flag is set, either a bulk update or another notification is in progress,
            // so nested channel changes are not passed on.
            if (!inOnStateChanged)
            {
                inOnStateChanged = true;
                groupState.OnChannelStateChanged(channelState);
                inOnStateChanged = false;
            }
        }

        private void OnPortStateChanged()
        {
            if (!inOnStateChanged)
            {
                inOnStateChanged = true;
                groupState.OnPortStateChanged(this);
                inOnStateChanged = false;
            }
        }

        private GroupState groupState;
        private IPortConfigModel portConfigModel;
        private Regex filterRemoteParty;
        private Regex filterLocalParty;
        private ReferenceCountedObject<HostStateService>.Reference hostStateReference;

        private SortedDictionary<int, IChannelState> channelStates = new SortedDictionary<int, IChannelState>();
        private bool inOnStateChanged = false;
    }

    class GroupState: IGroupState, IDisposable
    {
        StateModel stateModel;
        IGroupConfigModel groupConfigModel;

        public GroupState(StateModel stateModel, string id, IGroupConfigModel groupConfigModel)
        {
            this.stateModel = stateModel;
            this.groupConfigModel = groupConfigModel;

            Id = id;
            // A null or empty label falls back to the Id.
            Name = string.IsNullOrEmpty(this.groupConfigModel.Label) ? Id : this.groupConfigModel.Label;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Read from the group configuration on each call, not copied.
        /// </summary>
        public int ChannelLimit { get { return groupConfigModel.ChannelLimit; } }

        public string Id { get; private set; }
        
        public IEnumerable<IChannelState> ChannelStates
        {
            // Concatenates the ports' channels lazily in the order the ports were added; with no
            // port added the result is null, not an empty sequence.
            get
            {
                IEnumerable<IChannelState> channelStates = null;
                foreach (FilterredPortState portState in portStates)
                {
                    if (channelStates == null)
                    {
                        channelStates = portState.ChannelStates;
                    }
                    else
                    {
                        channelStates = channelStates.Concat(portState.ChannelStates);
                    }
                }

                return channelStates;
            }
        }

        public void addPortState(FilterredPortState portState)
        {
            portStates.Add(portState);
        }

        public void Dispose()
        {
            // Each port's Dispose detaches it from the host events; the list itself is kept.
            foreach (FilterredPortState portState in portStates)
            {
                portState.Dispose();
            }
        }

        public void OnChannelStateChanged(IChannelState channelState)
        {
            // The arguments follow the shape of ChannelStateChangedEventHandler, with the model as
            // sender.
            stateModel.OnChannelStateChanged(stateModel, this, channelState);
        }

        public void OnPortStateChanged(FilterredPortState portState)
        {
            stateModel.OnPortStateChanged(stateModel, this, portState);
        }

        private List<FilterredPortState> portStates = new List<FilterredPortState>();
    }
}
