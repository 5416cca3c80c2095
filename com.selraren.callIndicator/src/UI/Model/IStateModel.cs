/*
 * Live state interfaces. The model is initialised with the configuration and a StateService,
 * exposes the group states, and raises events for whole-model, group and channel changes through
 * the three delegates declared here. A group lists the channel states of its ports, and each
 * channel state has an Id, a Name and a ChannelStateEnum.
 */
using System;
using System.Collections.Generic;

namespace com.selraren.callIndicator.UI.Model
{
    public delegate void StateChangedEventHandler(IStateModel stateModel);
    public delegate void GroupStateChangedEventHandler(IStateModel stateModel, IGroupState groupState);
    public delegate void ChannelStateChangedEventHandler(IStateModel stateModel, IGroupState groupState, IChannelState channelState);

    public interface IStateModel : IDisposable
    {
        event ChannelStateChangedEventHandler ChannelStateChanged;
        event GroupStateChangedEventHandler GroupStateChanged;
        event StateChangedEventHandler StateChanged;

        void init(IConfigModel configModel, StateService stateService);
        ICollection<IGroupState> GroupStates { get; }
    }

    public interface IGroupState
    {
        string Id { get; }
        string Name { get; }
        int ChannelLimit { get; }
        IEnumerable<IChannelState> ChannelStates { get; }
    }

    public interface IChannelState
    {
        string Id { get; }
        string Name { get; }
        ChannelStateEnum State { get; }
    }
}
