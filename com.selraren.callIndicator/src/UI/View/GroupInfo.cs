/*
 * Plain data holder for displaying one group: its label, per-LED states, channel count, connecting
 * and connected counts, and whether labels are shown.
 */
namespace com.selraren.callIndicator.UI.View
{
	public class GroupInfo
	{
		public LedStateEnum [] LedStates
		{
			get;
			set;
		}

		public string Label
		{
			get;
			set;
		}

		public int NumChannels
		{
			get;
			set;
		}

		public int NumConnecting
		{
			get;
			set;
		}

		public int NumConnected
		{
			get;
			set;
		}

		public bool ShowLabels
		{
			set;
			get;
		}
	} // class GroupInfo
} // package com.selraren.callIndicator.UI.View
