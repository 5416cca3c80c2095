/*
 * Builds the live state for each configured group and passes changes upward as events. init
 * creates one GroupState per group, each holding a FilterredPortState for each configured port,
 * bound to the host returned by stateService.addHost. A channel change raises ChannelStateChanged,
 * then GroupStateChanged, then StateChanged. A port change raises only the last two.
 */
using System.Collections.Generic;

namespace com.selraren.callIndicator.UI.Model {
	class StateModel : IStateModel {
		public event ChannelStateChangedEventHandler ChannelStateChanged;
		public event GroupStateChangedEventHandler GroupStateChanged;
		public event StateChangedEventHandler StateChanged;

		List<IGroupState> groupStates = new List<IGroupState>();

		public StateModel() {
		}

		public void init(IConfigModel configModel, StateService stateService) {
			// Group ids are the strings "1", "2" and so on, in configuration order.
			int id = 0;
			foreach (IGroupConfigModel group in configModel.Groups) {
				++id;

				GroupState groupState = new GroupState(this, id.ToString(), group);
				foreach (IPortConfigModel port in group.Ports) {
					FilterredPortState portState = new FilterredPortState(groupState, port, stateService.addHost(port.HostName));

					groupState.addPortState(portState);
				}

				groupStates.Add(groupState);
			}
		}

		/// <summary>
		/// Disposes the port states, so they stop listening to the shared host states.
		/// </summary>
		public void Dispose() {
			foreach (GroupState groupState in groupStates) {
				groupState.Dispose();
			}
		}

		public ICollection<IGroupState> GroupStates {
			get {
				return groupStates;
			}
		}

		/// <summary>
		/// Each On method copies its event delegate to a local before the null check, so a
		/// concurrent unsubscribe cannot leave a null to call.
		/// </summary>
		public void OnStateChanged(IStateModel stateModel) {
			StateChangedEventHandler handler = StateChanged;

			if (handler != null) {
				handler(stateModel);
			}
		}

		public void OnGroupStateChanged(IStateModel stateModel, IGroupState groupState) {
			GroupStateChangedEventHandler handler = GroupStateChanged;

			if (handler != null) {
				handler(stateModel, groupState);
			}

			OnStateChanged(stateModel);
		}

		/// <summary>
		/// Port changes have no event of their own and are reported only as a change to their
		/// group.
		/// </summary>
		public void OnPortStateChanged(IStateModel stateModel, IGroupState groupState, FilterredPortState portState) {
			OnGroupStateChanged(stateModel, groupState);
		}

		public void OnChannelStateChanged(IStateModel stateModel, IGroupState groupState, IChannelState channelState) {
			ChannelStateChangedEventHandler handler = ChannelStateChanged;

			if (handler != null) {
				handler(stateModel, groupState, channelState);
			}

			OnGroupStateChanged(stateModel, groupState);
		}
	}
}
