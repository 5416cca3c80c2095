/*
 * Turns each group's channel states into a row of LEDs for the usage-bar display. Channels are
 * counted by state, and LEDs are filled in a fixed order: connected, connecting, idle or filtered
 * out, then any other state as disabled, and unused LEDs as none. A group channel limit above 0
 * shortens the active part of the row. An overflow marker replaces the last active LED when the
 * busy channels do not fit.
 */
using com.selraren.callIndicator.UI.Model;
using com.selraren.callIndicator.UI.View;

namespace com.selraren.callIndicator.UI.Presenter
{
    public class WorkloadStatePresenter : StatePresenter, INonModalPresenter
    {
        int numberOfLeds;
        private bool showLabels;

        public WorkloadStatePresenter(IPresenterFactory presenterFactory, IStateView view, IStateModel model, IConfigModel configModel, StateService stateService)
            : base(presenterFactory, model, view, configModel, stateService)
        {
            // The LED count and the label setting are read once here, so a changed configuration
            // takes effect only through a new presenter.
            numberOfLeds = configModel.NumberOfLeds;
            showLabels = configModel.ShowLabels;
        }

        protected override GroupInfo createGroupInfo(IGroupState groupState)
        {
            GroupInfo groupInfo = new GroupInfo();
            groupInfo.Label = groupState.Name;
            groupInfo.ShowLabels = this.showLabels;
            int numIdle = 0;
            int numUnavailable = 0;

            foreach (IChannelState channelState in groupState.ChannelStates)
            {
                groupInfo.NumChannels++;
                switch (channelState.State)
                {
                case ChannelStateEnum.Connecting:
                    groupInfo.NumConnecting++;
                    break;
                case ChannelStateEnum.Connected:
                    groupInfo.NumConnected++;
                    break;

                case ChannelStateEnum.Idle:
                case ChannelStateEnum.FilterredOut:
                    numIdle++;
                    break;

                default:
                    numUnavailable++;
                    break;
                }
            }

            // Example: 10 LEDs and a limit of 4, with 3 connected, 2 connecting and 1 idle
            // channel. activeSize is 4 and NumChannels drops from 6 to 4. LEDs 0 to 2 are
            // connected, LED 3 is connecting and LEDs 4 to 9 are none. Since 3 + 2 exceeds 4, LED
            // 3 becomes overflow.
            int activeSize;
            if (groupState.ChannelLimit > 0)
            {
                activeSize = System.Math.Min(groupState.ChannelLimit, numberOfLeds);
                groupInfo.NumChannels = System.Math.Min(groupInfo.NumChannels, groupState.ChannelLimit);
            }
            else
            {
                activeSize = numberOfLeds;
            }

            groupInfo.LedStates = new LedStateEnum[numberOfLeds];
            int size = 0;
            for (int c = 0; c < groupInfo.NumConnected && size < activeSize; c++, size++)
            {
                groupInfo.LedStates[size] = LedStateEnum.Connected;
            }
            for (int c = 0; c < groupInfo.NumConnecting && size < activeSize; c++, size++)
            {
                groupInfo.LedStates[size] = LedStateEnum.Connecting;
            }
            for (int c = 0; c < numIdle && size < activeSize; c++, size++)
            {
                groupInfo.LedStates[size] = LedStateEnum.Idle;
            }
            for (int c = 0; c < numUnavailable && size < activeSize; c++, size++)
            {
                groupInfo.LedStates[size] = LedStateEnum.Disabled;
            }
            // LEDs past activeSize, and active LEDs left unfilled, are set to None.
            for (; size < numberOfLeds; size++)
            {
                groupInfo.LedStates[size] = LedStateEnum.None;
            }
            if (groupInfo.NumConnected + groupInfo.NumConnecting > activeSize)
            {
                groupInfo.LedStates[activeSize - 1] = LedStateEnum.Overflow;
            }
            return groupInfo;

        }
    }
}
