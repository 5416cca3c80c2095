/*
 * Tracks one channel's call state beneath a port and reports an effective state that combines it
 * with the port's state. Call updates arrive through callChanged, which records the party details
 * and sets the channel's own state. The State getter then folds in the port state, and any
 * effective change is raised to local subscribers and forwarded to the owning PortStateService.
 * Port changes arrive through the subscription made in the constructor and are re-evaluated
 * against the stored channel state. During that re-evaluation the portStateChanged flag stops the
 * change from being forwarded back to the port.
 */
using com.selraren.Data;
using com.selraren.callIndicator.UI.Model;
using com.selraren.recsClient;

namespace com.selraren.callIndicator
{
    public class ChannelStateService
    {
        public delegate void StateChangedEventHandler(ChannelStateService sender, ChannelStateEnum oldValue, ChannelStateEnum newValue);
        public event StateChangedEventHandler StateChanged;

        private PortStateService portStateService;
        /// <summary>
        /// Raw channel state as last set; read State for the effective value that includes the port
        /// state.
        /// </summary>
        private ChannelStateEnum state;
        /// <summary>
        /// True only while portState_StateChanged runs, so OnStateChanged skips forwarding to the
        /// port service during that time.
        /// </summary>
        private bool portStateChanged = false;
        /// <summary>
        /// Uid of the call this channel is following; 0 means no call is tracked.
        /// </summary>
        private ulong callUid = 0;

        public ChannelStateService(PortStateService portStateService, string name)
        {
            this.portStateService = portStateService;
            // With this subscription, a port state change can change this channel's effective
            // state without any channel update.
            this.portStateService.StateChanged += new PortStateService.StateChangedEventHandler(portState_StateChanged);

            Name = name;
        }

        public string Name { get; private set; }
        public string Id { get { return buildId(portStateService, Name); } }
        public string PortName { get { return portStateService.Name; } }
        public string CustomPortName { get { return portStateService.CustomName; } }
        public string Serial { get { return portStateService.Serial; } }
        public string HostName { get { return portStateService.HostName; } }
        
        public ChannelStateEnum State
        {
            get
            {
                return getAccumulatedState(portStateService.State, state);
            }
            set
            {
                // The raw value is compared first, then the effective values before and after. For
                // example, setting Connected while the port is Deactivated changes the raw state,
                // but both effective values stay Deactivated, so no event is raised.
                if (state != value)
                {
                    ChannelStateEnum oldState = State;
                    state = value;
                    ChannelStateEnum newState = State;
                    if (oldState != newState)
                    {
                        OnStateChanged(oldState, newState);
                    }                    
                }
            }
        }

        /// <summary>
        /// A Missing or Deactivated port overrides the channel. Otherwise Unknown, Missing and
        /// Deactivated channel states read as Idle, and any other channel state passes through
        /// unchanged.
        /// </summary>
        private static ChannelStateEnum getAccumulatedState(PortStateService.StateEnum portState, ChannelStateEnum channelState)
        {
            switch (portState)
            {
                case PortStateService.StateEnum.Missing:
                    return ChannelStateEnum.Missing;
                case PortStateService.StateEnum.Deactivated:
                    return ChannelStateEnum.Deactivated;
                default:
                    switch (channelState)
                    {
                        case ChannelStateEnum.Unknown:
                        case ChannelStateEnum.Missing:
                        case ChannelStateEnum.Deactivated:
                            return ChannelStateEnum.Idle;
                        default:
                            return channelState;
                    }
            }
        }

        private void portState_StateChanged(PortStateService sender, PortStateService.StateEnum oldValue, PortStateService.StateEnum newValue)
        {
            portStateChanged = true;
            // Both values use the same stored channel state, so only the port's transition can
            // make them differ. For example, a port going from Deactivated to Activated with
            // channel state Unknown yields Deactivated to Idle.
            ChannelStateEnum oldState = getAccumulatedState(oldValue, state);
            ChannelStateEnum newState = getAccumulatedState(newValue, state);
            if (oldState != newState)
            {
                OnStateChanged(oldState, newState);
            }
            portStateChanged = false;
        }

        public string CallingPartyNumber { get; private set; }
        public string CallingPartyName { get; private set; }
        public string CalledPartyNumber { get; private set; }
        public string CalledPartyName { get; private set; }
        public QueueLineState.Origination CallOrigination { get; private set; }

        public static string buildId(PortStateService portState, string name)
        {
            // For a port whose Id is "P" and a channel named "1", the Id is "P/1".
            return portState.Id + "/" + name;
        }

        public void callChanged(Call call, QueueLineState.CallState callState)
        {
            // A null call clears all party details, returns the channel to Idle and forgets the
            // tracked call.
            if (call != null)
            {
                // A non-null call is taken only if it is the one already tracked or if it is
                // active. An inactive call with another uid is ignored and leaves the details and
                // state untouched. callUid is kept after the tracked call stops being active, so
                // its later updates are still applied.
                if (callUid == call.Uid || call.Active)
                {
                    CallingPartyNumber = call.CallingPartyNumber;
                    CallingPartyName = call.CallingPartyName;
                    CalledPartyNumber = call.CalledPartyNumber;
                    CalledPartyName = call.CalledPartyName;
                    CallOrigination = call.Origination;

                    callUid = call.Uid;
                    // Connected takes priority over the queue-line call state. An unconnected call
                    // in message recording or playback reads as Connecting, and anything else
                    // reads as Idle.
                    if (call.Connected)
                    {
                        State = ChannelStateEnum.Connected;
                    }
                    else
                    {
                        switch (callState)
                        {
                            case QueueLineState.CallState.MESSAGE_RECORDING:
                            case QueueLineState.CallState.MESSAGE_PLAYBACK:
                                State = ChannelStateEnum.Connecting;
                                break;
                            default:
                                State = ChannelStateEnum.Idle;
                                break;
                        }
                    }
                }
            }
            else
            {
                CallingPartyNumber = string.Empty;
                CallingPartyName = string.Empty;
                CalledPartyNumber = string.Empty;
                CalledPartyName = string.Empty;
                CallOrigination = QueueLineState.Origination.NotSet;
                State = ChannelStateEnum.Idle;

                callUid = 0;
            }
        }

        private void OnStateChanged(ChannelStateEnum oldValue, ChannelStateEnum newValue)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last subscriber leaves on another thread.
            StateChangedEventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, oldValue, newValue);
            }
            // Skipped during a port-driven change, when the change comes from the port rather than
            // from this channel.
            if (!portStateChanged)
            {
                portStateService.OnChannelStateChanged(this, oldValue, newValue);
            }
        }
    }
}
