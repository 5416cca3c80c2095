/*
 * A WinForms user control base that keeps two editable lists, state items and a palette of colors,
 * and turns every change to them into calls on protected virtual hooks that are empty here, for
 * subclasses to override. The nested collections call the control's private forwarders after
 * changing their inner list, so a hook already sees the new contents. A StateItem notifies the
 * control only while its Owner is set, and the state collection sets or clears Owner as items
 * enter or leave. The palette starts with four colors at indices 0 to 3.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace com.selraren.callIndicator.obsolete {
	public class StateBaseControl : UserControl {
		protected StateCollection states;
		protected ColorCollection colors;
		private System.ComponentModel.IContainer components;

		public StateBaseControl() {
			this.InitializeComponent();

			// Both collections are built before the defaults are added, so each Add runs
			// OnColorCollectionChanged, four times in all; a subclass override therefore runs
			// before that subclass's own constructor body.
			this.states = new StateCollection(this);
			this.colors = new ColorCollection(this);
			this.colors.Add(Color.Gray);
			this.colors.Add(Color.Green);
			this.colors.Add(Color.Yellow);
			this.colors.Add(Color.Red);
		}

		public ColorCollection StateColors {
			get {
				return this.colors;
			}
		}

		public virtual string Title { get; set; }

		/// <summary>
		/// Hidden from the designer's property grid; items are added only through code.
		/// </summary>
		[Browsable(false)]
		public virtual StateCollection States {
			get {
				return this.states;
			}
		}

		/// <summary>
		/// Nested classes may call these private members of their enclosing class, which is how
		/// items and collections reach the protected hooks.
		/// </summary>
		private void StateCollectionChanged() {
			this.OnStateCollectionChanged();
		}

		private void StateChanged(StateItem item) {
			this.OnStateChanged(item);
		}

		private void ColorCollectionChanged() {
			this.OnColorCollectionChanged();
		}

		protected virtual void OnStateCollectionChanged() {
		}

		protected virtual void OnStateChanged(StateItem item) {
		}

		protected virtual void OnColorCollectionChanged() {
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		public class StateItem {
			private string name;
			private int state;
			private StateBaseControl control;

			public StateItem(string name) {
				this.name = name;
			}

			public int State {
				get {
					return this.state;
				}
				set {
					// Assigning the current value sends no notification; a new item starts at 0.
					if (this.state != value) {
						this.state = value;
						this.OnStateChanged();
					}
				}
			}

			public int Group { get; set; }

			internal StateBaseControl Owner {
				get {
					return this.control;
				}
				// Attaching to a control also fires that control's OnStateChanged; setting null
				// fires nothing, since Owner is then null when the check runs.
				set {
					if (value != this.control) {
						this.control = value;
						OnStateChanged();
					}
				}
			}

			private void OnStateChanged() {
				if (Owner != null) {
					Owner.StateChanged(this);
				}
			}
		}

		public class StateCollection : IList<StateItem> {
			StateBaseControl control;
			List<StateItem> states;

			internal StateCollection(StateBaseControl control) {
				this.control = control;
				this.states = new List<StateItem>();
			}

			#region ICollection<StateItem> Members

			/// <summary>
			/// The Owner is set after the item is in the list, so OnStateChanged reaches the
			/// control before OnStateCollectionChanged. The inner List allows the same item twice.
			/// </summary>
			public void Add(StateItem item) {
				states.Add(item);
				item.Owner = control;
				control.StateCollectionChanged();
			}

			public void Clear() {
				// Every item is detached first, so later State changes on it no longer reach this
				// control.
				foreach (StateItem state in states) {
					state.Owner = null;
				}
				states.Clear();
				control.StateCollectionChanged();
			}

			public bool Contains(StateItem item) {
				return states.Contains(item);
			}

			public void CopyTo(StateItem[] array, int arrayIndex) {
				states.CopyTo(array, arrayIndex);
			}

			public int Count {
				get {
					return states.Count;
				}
			}

			public bool IsReadOnly {
				get {
					return false;
				}
			}

			/// <summary>
			/// The hook fires only if an item was actually found and removed.
			/// </summary>
			public bool Remove(StateItem item) {
				bool ret = states.Remove(item);
				if (ret) {
					item.Owner = null;
					control.StateCollectionChanged();
				}
				return ret;
			}

			#endregion

			#region IEnumerable<StateItem> Members

			public IEnumerator<StateItem> GetEnumerator() {
				return states.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
				return states.GetEnumerator();
			}

			#endregion

			#region IList<StateItem> Members

			public int IndexOf(StateItem item) {
				return states.IndexOf(item);
			}

			public void Insert(int index, StateItem item) {
				states.Insert(index, item);
				item.Owner = control;
				control.StateCollectionChanged();
			}

			public void RemoveAt(int index) {
				StateItem item = states[index];
				states.RemoveAt(index);
				// An item that stands at another index too stays attached.
				if (!states.Contains(item)) {
					item.Owner = null;
				}
				control.StateCollectionChanged();
			}

			public StateItem this[int index] {
				get {
					return states[index];
				}
				// Assigning null removes the slot, shrinking the list by one, instead of storing
				// null.
				set {
					if (value == null) {
						RemoveAt(index);
						return;
					}
					// The replaced item is detached before the new one is attached; if the same
					// item is assigned again it is detached and then reattached, firing
					// OnStateChanged once.
					states[index].Owner = null;
					states[index] = value;
					value.Owner = control;
					control.StateCollectionChanged();
				}
			}

			#endregion
		}

		/// <summary>
		/// Colors are value types with no owner, so only these collection methods raise
		/// OnColorCollectionChanged.
		/// </summary>
		public class ColorCollection : IList<Color>, ICollection<Color>, IEnumerable<Color>, System.Collections.IEnumerable {
			StateBaseControl control;
			List<Color> colors;

			internal ColorCollection(StateBaseControl control) {
				this.control = control;
				this.colors = new List<Color>();
			}

			#region IList<Color> Members

			public int IndexOf(Color item) {
				return colors.IndexOf(item);
			}

			public void Insert(int index, Color item) {
				colors.Insert(index, item);
				control.ColorCollectionChanged();
			}

			public void RemoveAt(int index) {
				colors.RemoveAt(index);
				control.ColorCollectionChanged();
			}

			public Color this[int index] {
				get {
					return colors[index];
				}
				set {
					colors[index] = value;
					control.ColorCollectionChanged();
				}
			}

			#endregion

			#region ICollection<Color> Members

			public void Add(Color item) {
				colors.Add(item);
				control.ColorCollectionChanged();
			}

			public void Clear() {
				colors.Clear();
				control.ColorCollectionChanged();
			}

			public bool Contains(Color item) {
				return colors.Contains(item);
			}

			public void CopyTo(Color[] array, int arrayIndex) {
				colors.CopyTo(array, arrayIndex);
			}

			public int Count {
				get {
					return colors.Count;
				}
			}

			public bool IsReadOnly {
				get {
					return false;
				}
			}

			/// <summary>
			/// Unlike StateCollection.Remove, this raises the hook even when the color was not
			/// found and false is returned.
			/// </summary>
			public bool Remove(Color item) {
				bool ret = colors.Remove(item);
				control.ColorCollectionChanged();
				return ret;
			}

			#endregion

			#region IEnumerable<Color> Members

			public IEnumerator<Color> GetEnumerator() {
				return colors.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
				return colors.GetEnumerator();
			}

			#endregion
		}
	}
}
