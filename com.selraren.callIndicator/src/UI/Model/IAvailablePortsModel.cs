/*
 * Interfaces for the tree of available ports. A root exposes hosts, a host exposes devices, a
 * device exposes ports, and a port reports its B-channel count. Every node has an Id and a
 * SubNodes collection, sub-nodes also know their name and parent, and the collection offers
 * RecursiveRemove and an array copy.
 */
using System.Collections.Generic;

namespace com.selraren.callIndicator.UI.Model
{
    public interface IAvailablePortsModel
    {
        IPortTreeRootNode Tree { get; }
    }

    public interface ITreeNode
    {
        string Id { get; }
        ISubTreeNodeCollection SubNodes { get; }
    }

    public interface ISubTreeNode : ITreeNode
    {
        string Name { get; }
        ITreeNode Parent { get; }
    }

    public interface ISubTreeNodeCollection : IList<ISubTreeNode>
    {
        bool RecursiveRemove(ISubTreeNode node);
        ISubTreeNode[] ToArray();
    }

    public interface IPortTreeRootNode : ITreeNode
    {
        ISubTreeNodeCollection Hosts { get; }
    }

    public interface IHostTreeNode : ISubTreeNode
    {
        ISubTreeNodeCollection Devices { get; }
    }

    public interface IDeviceTreeNode : ISubTreeNode
    {
        ISubTreeNodeCollection Ports { get; }
    }

    public interface IPortTreeNode : ISubTreeNode
    {
        int NumberOfBChannels { get; }
    }
}
