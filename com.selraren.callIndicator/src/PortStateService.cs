/*
 * Tracks the state of one port of a probe, together with the channel state services under it. The
 * visible State folds in the probe's state: while the probe is Missing the port reports Missing,
 * and otherwise it reports its own stored value. A change coming from the State setter or from the
 * probe's StateChanged event is raised on this object's StateChanged and also passed up to the
 * probe service. It is not passed up while a probe-triggered change is being handled, because the
 * probe is already its source. Channel services are created for B channels at construction, and
 * for any channel name on demand when a call arrives.
 */
using System;
using System.Collections.Generic;
using com.selraren.recsClient;
using com.selraren.Data;
using com.selraren.callIndicator.UI.Model;

namespace com.selraren.callIndicator
{
    public class PortStateService
    {
        public enum StateEnum
        {
            Unknown,
            Missing,
            Deactivated,
            Activated
        }

        public delegate void StateChangedEventHandler(PortStateService sender, StateEnum oldValue, StateEnum newValue);
        public event StateChangedEventHandler StateChanged;
        public delegate void ChannelStateChangedEventHandler(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue);
        public event ChannelStateChangedEventHandler ChannelStateChanged;

        public string Name { get; private set; }
        public string CustomName { get; private set; }
        /// <summary>
        /// Joins the probe Id and the port name with a dash, e.g. probe Id "P1" and name "S0" give
        /// "P1-S0".
        /// </summary>
        public string Id
        {
            get
            {
                return buildId(probeStateService, Name);
            }
        }
        public string Serial
        {
            get
            {
                return probeStateService.Serial;
            }
        }
        public string HostName
        {
            get
            {
                return probeStateService.HostName;
            }
        }
        public int NumberOfBChannels { get; private set; }
        /// <summary>
        /// Values come in name order under SortedDictionary's default string comparer. They can
        /// include non-B channels added later by callChanged, which NumberOfBChannels does not
        /// count.
        /// </summary>
        public IEnumerable<ChannelStateService> ChannelStateServices
        {
            get{
                return channelStates.Values;
            }
        }

        /// <summary>
        /// The port's own state, without the probe's state folded in; read State to get the value
        /// listeners see.
        /// </summary>
        private StateEnum state;

        private ProbeStateService probeStateService;
        /// <summary>
        /// True only while probeStateService_StateChanged runs. It tells OnStateChanged and
        /// OnChannelStateChanged not to forward to the probe service.
        /// </summary>
        private bool probeStateChanged = false;
        private SortedDictionary<string, ChannelStateService> channelStates = new SortedDictionary<string, ChannelStateService>();

        public PortStateService(ProbeStateService probeState, Port port)
        {
            probeStateService = probeState;
            probeStateService.StateChanged += new ProbeStateService.StateChangedEventHandler(probeStateService_StateChanged);

            Name = port.Name;
            CustomName = port.PortName;
            NumberOfBChannels = createChannelStates(port);
        }

        public StateEnum State
        {
            get
            {
                return getAccumulatedState(probeStateService.State, state);
            }
            set
            {
                // Old and new values are read through State, not the field, so a change hidden by
                // a Missing probe raises nothing. E.g. with the probe Missing, setting Activated
                // over Deactivated reads Missing both times: the field changes but no event fires,
                // and the probe handler reports Missing to Activated once the probe comes back.
                if (state != value)
                {
                    StateEnum oldValue = State;
                    state = value;
                    StateEnum newValue = State;
                    if (oldValue != newValue)
                    {
                        OnStateChanged(oldValue, newValue);
                    }
                }
            }
        }

        private int createChannelStates(Port port)
        {
            int numberOfBChannels = 0;
            foreach (Channel channel in port.Channels)
            {
                // Only names starting with "B" get a service and are counted. With channels "D",
                // "B1" and "B2" the result is 2. Two channels both named "B1" count 2 but share
                // one entry.
                if (channel.Name.StartsWith("B"))
                {
                    numberOfBChannels++;
                    getOrAddChannelState(channel.Name);
                }
            }
            return numberOfBChannels;
        }

        /// <summary>
        /// Any probe state other than Missing passes the port's own value through. E.g. probe
        /// Missing with port Activated gives Missing, and any other probe state gives Activated.
        /// </summary>
        private static StateEnum getAccumulatedState(ProbeStateService.StateEnum probeState, StateEnum portState)
        {
            if (probeState == ProbeStateService.StateEnum.Missing)
            {
                return StateEnum.Missing;
            }
            else
            {
                return portState;
            }
        }

        private void probeStateService_StateChanged(ProbeStateService sender, ProbeStateService.StateEnum oldValue, ProbeStateService.StateEnum newValue)
        {
            // Both old and new values are combined with the same stored port state, so only the
            // probe's Missing transitions can make them differ.
            probeStateChanged = true;
            StateEnum accOldValue = getAccumulatedState(oldValue, state);
            StateEnum accNewValue = getAccumulatedState(newValue, state);
            if (accOldValue != accNewValue)
            {
                OnStateChanged(accOldValue, accNewValue);
            }
            probeStateChanged = false;
        }

        public static string buildId(ProbeStateService probeStateService, string name)
        {
            return probeStateService.Id + "-" + name;
        }

        private ChannelStateService getOrAddChannelState(string name)
        {
            // Locking keeps construction-time creation and calls arriving through callChanged from
            // adding two services for one name.
            lock (channelStates)
            {
                ChannelStateService channelState;
                if (!channelStates.TryGetValue(name, out channelState))
                {
                    channelState = new ChannelStateService(this, name);
                    channelStates[name] = channelState;
                }
                return channelState;
            }
        }

        public void callChanged(Call call, QueueLineState.CallState callState)
        {
            // Creates a channel service for any channel name seen in a call, not only B channels.
            ChannelStateService channelState = getOrAddChannelState(call.Channel.Name);
            channelState.callChanged(call, callState);
        }

        // events called by childs
        void OnStateChanged(StateEnum oldValue, StateEnum newValue)
        {
            StateChangedEventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, oldValue, newValue);
            }

            if (!probeStateChanged)
            {
                probeStateService.OnPortStateChanged(this, oldValue, newValue);
            }
        }

        public void OnChannelStateChanged(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            ChannelStateChangedEventHandler handler = ChannelStateChanged;
            if (handler != null)
            {
                handler(sender, oldValue, newValue);
            }

            if (!probeStateChanged)
            {
                probeStateService.OnChannelStateChanged(sender, oldValue, newValue);
            }
        }
    }
}
