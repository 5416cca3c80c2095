/*
 * Presenters link models to views. Each presenter keeps the view it was built with, disposes it in
 * Dispose, and leaves init to subclasses. The state presenters initialise their model, then in
 * init subscribe to its group change event and add every group to the view. They keep each group's
 * view handle by Id so later changes update the right entry. The modal configuration presenters
 * edit a clone of their model; OkClicked commits the clone as the model and starts a new clone,
 * and CancelClicked throws the edits away by recloning.
 */
using com.selraren.callIndicator.UI.View;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.selraren.callIndicator.UI.Presenter {
	/// <summary>
	/// Subclasses use the stored factory to open further presenters; init is left abstract.
	/// </summary>
	public abstract class Presenter : IPresenter {
		IViewBase view;

		public abstract void init();

		protected Presenter(IPresenterFactory factory, IViewBase view) {
			this.Factory = factory;
			this.view = view;
		}

		/// <summary>
		/// The view is disposed along with its presenter, so it cannot be shown again afterwards.
		/// </summary>
		public virtual void Dispose() {
			view.Dispose();
		}

		protected IPresenterFactory Factory {
			get;
			private set;
		}

		public IViewBase ViewBase {
			get {
				return view;
			}
		}

		/// <summary>
		/// Does nothing by default; subclasses override it to react when the localization changes.
		/// </summary>
		public virtual void LocalizationChanged() {
		}
	}

	public abstract class StatePresenter : Presenter, IStatePresenter {
		protected Model.IStateModel model;
		private IStateView view;

		/// <summary>
		/// Maps each group Id to the handle that view.AddGroup returned. It is filled in init and
		/// read by the change handler and by Dispose.
		/// </summary>
		Dictionary<string, int> groupStates = new Dictionary<string, int>();

		public StatePresenter(IPresenterFactory presenterFactory, Model.IStateModel model, IStateView view, Model.IConfigModel configModel, StateService stateService) : base(presenterFactory, view) {
			this.model = model;
			this.view = view;
			// The model gets its configuration and state service here, before init subscribes to
			// it.
			this.model.init(configModel, stateService);
		}

		/// <summary>
		/// Each group is removed from the view before base.Dispose disposes the view itself; the
		/// model is disposed with them.
		/// </summary>
		public override void Dispose() {
			foreach (int member in groupStates.Values) {
				view.RemoveGroup(member);
			}
			model.Dispose();
			base.Dispose();
		}

		public override void init() {
			model.GroupStateChanged += model_GroupStateChanged;

			foreach (Model.IGroupState groupState in model.GroupStates) { //for each group
				// A repeated Id overwrites the earlier handle in the map, while the view keeps
				// both groups.
				groupStates[groupState.Id] = view.AddGroup(createGroupInfo(groupState));
			}
		}

		protected abstract GroupInfo createGroupInfo(Model.IGroupState groupState);

		public void Show() {
			view.ShowView();
		}

		private void model_GroupStateChanged(Model.IStateModel stateModel, Model.IGroupState groupState) {
			// The whole GroupInfo for the changed group is rebuilt and sent to the view with the
			// handle stored in init.
			view.UpdateGroup(groupStates[groupState.Id], createGroupInfo(groupState));
		}


	}

	public class ChannelStatePresenter : StatePresenter {
		/// <summary>
		/// Read once at construction, so later changes to the config do not affect this presenter.
		/// </summary>
		bool showLabels;

		public ChannelStatePresenter(IPresenterFactory presenterFactory, IStateView view, Model.IStateModel model, Model.IConfigModel configModel, StateService stateService) : base(presenterFactory, model, view, configModel, stateService) {
			showLabels = configModel.ShowLabels;
		}

		/// <summary>
		/// Two passes over the channels: the first counts all, connected and connecting channels,
		/// and the second fills one LED per channel in the same order. Example: Connected, Idle,
		/// Missing gives NumChannels 3, NumConnected 1, NumConnecting 0 and LEDs Connected, Idle,
		/// Disabled.
		/// </summary>
		protected override View.GroupInfo createGroupInfo(Model.IGroupState groupState) {
			GroupInfo groupInfo = new GroupInfo();
			groupInfo.Label = groupState.Name;
			groupInfo.ShowLabels = showLabels;

			foreach (Model.IChannelState channelState in groupState.ChannelStates) {
				groupInfo.NumChannels += 1;
				switch (channelState.State) {
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Connected:
						groupInfo.NumConnected += 1;
						break;
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Connecting:
						groupInfo.NumConnecting += 1;
						break;
				}
			}

			// The array is sized by the first pass, so its length matches the number of channels
			// the second pass walks.
			groupInfo.LedStates = new LedStateEnum[groupInfo.NumChannels];
			int i = 0;
			foreach (Model.IChannelState channelState in groupState.ChannelStates) {
				switch (channelState.State) {
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Unknown:
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Missing:
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Deactivated:
						groupInfo.LedStates[i] = LedStateEnum.Disabled;
						break;

					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Idle:
					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.FilterredOut:
						groupInfo.LedStates[i] = LedStateEnum.Idle;
						break;

					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Connecting:
						groupInfo.LedStates[i] = LedStateEnum.Connecting;
						break;

					case com.selraren.callIndicator.UI.Model.ChannelStateEnum.Connected:
						groupInfo.LedStates[i] = LedStateEnum.Connected;
						break;
				}

				++i;
			}

			return groupInfo;
		}
	}

	public abstract class ModalPresenter : Presenter, IModalPresenter  {
		private IModalView view;

		protected ModalPresenter(IPresenterFactory factory, IModalView view) : base(factory, view) {
			this.view = view;
		}

		public MessageBoxAnswer Show() {
			return view.ShowView();
		}
	}

	/// <summary>
	/// Edits go into newModel; Model returns the last committed configuration.
	/// </summary>
	public class ConfigPresenter : ModalPresenter, IConfigPresenter {
		private Model.IConfigModel model;
		private Model.IConfigModel newModel;
		private IConfigView view;
		private StateService stateService;

		public ConfigPresenter(IPresenterFactory presenterFactory, IConfigView view, Model.IConfigModel model, StateService stateService) : base(presenterFactory, view) {
			this.model = model;
			this.newModel = model.clone();
			this.view = view;
			this.stateService = stateService;
		}

		public override void init() {
			view.UpdateGroupList(newModel.Groups);

			view.DisplayMode = newModel.DisplayMode;
			view.NumberOfLeds = newModel.NumberOfLeds;
			view.ShowLabels = newModel.ShowLabels;

			updateButtonStates();
		}

		public Model.IConfigModel Model {
			get {
				return model;
			}
		}

		public void AddClicked() {
			// The group is added only when the dialog ends with Ok; the using block disposes the
			// child presenter either way.
			using (IGroupConfigPresenter configPresenter = Factory.CreateGroupConfigPresenter(this, stateService, newModel, new Model.GroupConfigModel())) {
				if (configPresenter.Show() == MessageBoxAnswer.Ok) {
					newModel.Groups.Add(configPresenter.Model);
					view.UpdateGroupList(newModel.Groups);
					updateButtonStates();
				}
			}
		}

		public void EditClicked() {
			Model.IGroupConfigModel model = view.SelectedGroup;
			if (model != null) {
				// If the selected group is not in the list, nothing happens.
				int i = newModel.Groups.IndexOf(model);
				if (i >= 0) {
					using (IGroupConfigPresenter configPresenter = Factory.CreateGroupConfigPresenter(this, stateService, newModel, model)) {
						if (configPresenter.Show() == MessageBoxAnswer.Ok) {
							// The edited group is put back at the same position. Example: with 3
							// groups and i = 2, RemoveAt leaves 2 groups, so i equals Count and
							// Add places it at index 2 again.
							newModel.Groups.RemoveAt(i);
							if (i < newModel.Groups.Count) {
								newModel.Groups.Insert(i, configPresenter.Model);
							} else {
								newModel.Groups.Add(configPresenter.Model);
							}
							view.UpdateGroupList(newModel.Groups);
							view.SelectedGroup = newModel.Groups[i];
							updateButtonStates();
						}
					}
				}
			}
		}

		public void RemoveClicked() {
			Model.IGroupConfigModel model = view.SelectedGroup;
			if (model != null) {
				int i = newModel.Groups.IndexOf(model);
				if (i >= 0) {
					newModel.Groups.RemoveAt(i);
					view.UpdateGroupList(newModel.Groups);

					// After a removal, the group that moved into the freed slot is selected, or
					// the new last group. Example: removing index 2 of 3 gives i = 1. Removing the
					// only group gives i = -1, so nothing is selected.
					if (i >= newModel.Groups.Count) {
						i = newModel.Groups.Count - 1;
					}

					if (i >= 0 && i < newModel.Groups.Count) {
						view.SelectedGroup = newModel.Groups[i];
					}


					updateButtonStates();
				}
			}
		}

		public void UpClicked() {
			Model.IGroupConfigModel model = view.SelectedGroup;
			if (model != null) {
				int i = newModel.Groups.IndexOf(model);
				// i is the slot above; at the top it is -1, and for a group not found it is -2, so
				// nothing moves.
				--i;
				if (i >= 0) {
					newModel.Groups.RemoveAt(i + 1);
					newModel.Groups.Insert(i, model);

					view.UpdateGroupList(newModel.Groups);
					view.SelectedGroup = model;

					updateButtonStates();
				}
			}
		}

		public void DownClicked() {
			Model.IGroupConfigModel model = view.SelectedGroup;
			if (model != null) {
				int i = newModel.Groups.IndexOf(model);
				if (i >= 0) {
					++i;
					if (i < newModel.Groups.Count) {
						// Example: with A, B, C, moving B gives i = 2; RemoveAt(1) leaves A, C,
						// and since 2 equals Count, Add gives A, C, B. Moving A gives i = 1, and
						// B, C becomes B, A, C.
						newModel.Groups.RemoveAt(i - 1);
						if (i < newModel.Groups.Count) {
							newModel.Groups.Insert(i, model);
						} else {
							newModel.Groups.Add(model);
						}

						view.UpdateGroupList(newModel.Groups);
						view.SelectedGroup = model;

						updateButtonStates();
					}
				}
			}
		}

		public void OkClicked() {
			// The view's display settings are copied into the edited clone, which becomes the
			// committed model; a fresh clone takes further edits.
			newModel.DisplayMode = view.DisplayMode;
			newModel.NumberOfLeds = view.NumberOfLeds;
			newModel.ShowLabels = view.ShowLabels;
			model = newModel;
			newModel = model.clone();
		}

		public void CancelClicked() {
			newModel = model.clone();
		}

		public void SelectedGroupChanged() {
			updateButtonStates();
		}

		private void updateButtonStates() {
			Model.IGroupConfigModel model = view.SelectedGroup;
			if (model != null) {
				view.EditEnabled = view.RemoveEnabled = true;
				int i = newModel.Groups.IndexOf(model);
				// Up is enabled unless the group is first, Down unless it is last.
				view.UpEnabled = i > 0;
				view.DownEnabled = i < newModel.Groups.Count - 1;
			} else {
				view.EditEnabled = view.RemoveEnabled = view.UpEnabled = view.DownEnabled = false;
			}
		}

		public void DisplayModeChanged() {
			// The LED count can only be edited in UsageBar mode.
			view.NumberOfLedsEnabled = view.DisplayMode == com.selraren.callIndicator.UI.Model.GroupViewModeEnum.UsageBar;
		}

		public void NumLedsChanged() {
			// Stored at once in the edited copy; OkClicked sets it again from the view.
			newModel.NumberOfLeds = view.NumberOfLeds;
		}
	}

	public class PortConfigPresenter : ModalPresenter, IPortConfigPresenter {
		Model.IPortConfigModel newModel;
		Model.IPortConfigModel model;
		IPortConfigView view;
		StateService stateService;

		private System.Text.RegularExpressions.Regex validateFilterRegex;
 		private System.Text.RegularExpressions.Regex splitFilterRegex;

		public PortConfigPresenter(IPresenterFactory presenterFactory, IPortConfigView view, Model.IPortConfigModel model, StateService stateService) : base(presenterFactory, view)
		{
			this.model = model;
			newModel = this.model.clone();
			this.view = view;
			this.stateService = stateService;

			// Accepts empty text or a comma-separated list of patterns made of digits, * and ?,
			// with spaces allowed around each. "12*, 3?" matches; "12 3" and "1,,2" do not.
			validateFilterRegex = new System.Text.RegularExpressions.Regex(@"^( *([0-9*?]+) *(, *([0-9*?]+) *)*)?$");
			splitFilterRegex = new System.Text.RegularExpressions.Regex(@" *, *");
		}

		public override void init() {
			// Joining with ", " produces text that the split in OkClicked turns back into the same
			// list.
			view.LocalPartyFilter = string.Join(", ", newModel.LocalPartyFilter.ToArray());
			view.RemotePartyFilter = string.Join(", ", newModel.RemotePartyFilter.ToArray());
			// Sets OkEnabled from the text just loaded.
			Validate();
		}

		public void OkClicked() {
			newModel.LocalPartyFilter.Clear();
			// Spaces before the first and after the last pattern are trimmed, as the split drops
			// those around the commas.
			foreach (string filter in splitFilterRegex.Split(view.LocalPartyFilter.Trim())) {
				// Empty pieces are dropped, so empty text yields an empty filter list.
				if (!string.IsNullOrEmpty(filter)) {
					newModel.LocalPartyFilter.Add(filter);
				}
			}

			newModel.RemotePartyFilter.Clear();
			foreach (string filter in splitFilterRegex.Split(view.RemotePartyFilter.Trim())) {
				if (!string.IsNullOrEmpty(filter)) {
					newModel.RemotePartyFilter.Add(filter);
				}
			}

			// Commits exactly as ConfigPresenter.OkClicked does: the edited copy becomes Model,
			// and a new clone takes further edits.
			model = newModel;
			newModel = model.clone();
		}

		public void CancelClicked() {
			newModel = model.clone();
		}

		public void Validate() {
			// Ok is enabled only when both filter texts match the whole pattern.
			view.OkEnabled = (validateFilterRegex.IsMatch(view.LocalPartyFilter) && validateFilterRegex.IsMatch(view.RemotePartyFilter));
		}

		public Model.IPortConfigModel Model {
			get {
				return model;
			}
		}
	}
}
