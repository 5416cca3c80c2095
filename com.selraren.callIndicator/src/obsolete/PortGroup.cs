/*
 * Plain data classes with no behaviour: named ports with channel counts, a group description
 * listing ports, and an id-numbered port group whose ports pair a description with per-channel
 * state items.
 */
namespace com.selraren.callIndicator.obsolete
{
	public class PortDescription
	{
		public string Name
		{
			get;
			set;
		}

		public int ChannelCount
		{
			get;
			set;
		}
	}

	public class GroupDescription
	{
		public PortDescription[] Ports
		{
			get;
			set;
		}
	}

	public class PortAssociation
	{
		public PortDescription Description
		{
			get;
			set;
		}

		public StateBaseControl.StateItem[] ChannelItems
		{
			get;
			set;
		}
	}

	public class PortGroup
	{
		public int Id
		{
			get;
			set;
		}

		public PortAssociation[] Ports
		{
			get;
			set;
		}
	}
}
