/*
 * One labelled group of port settings with a channel limit. clone copies the label and the limit
 * and clones each port. The XML methods read and write Label, ChannelLimit and a Ports list in
 * that order. Each port is handled by a shared XmlSerializer rooted at "Port", which calls
 * PortConfigModel's own XML methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace com.selraren.callIndicator.UI.Model
{
    [Serializable()]
    public class GroupConfigModel: IGroupConfigModel, IXmlSerializable
    {
        public string Label { get; set; }
        public IList<IPortConfigModel> Ports { get { return ports; } }
        public int ChannelLimit { get; set; }
        public GroupViewModeEnum GroupViewMode { get; set; }
        /// <summary>
        /// The copy gets new clones of each port, so its port list and its ports are independent of
        /// this group.
        /// </summary>
        public IGroupConfigModel clone()
        {
            GroupConfigModel newGroup = new GroupConfigModel();

            newGroup.Label = this.Label;
            newGroup.ChannelLimit = this.ChannelLimit;

            foreach (IPortConfigModel port in ports)
            {
                newGroup.ports.Add(port.clone());
            }

            return newGroup;
        }

        private List<IPortConfigModel> ports = new List<IPortConfigModel>();
        // Built once: each new XmlSerializer with a root attribute generates another assembly.
        private static readonly XmlSerializer portSerializer = new XmlSerializer(typeof(PortConfigModel), new XmlRootAttribute("Port"));
#region "Xml Serialization Logic"
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Called with the reader on the Group element. It consumes that element through its end
        /// tag.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // An empty Group element yields a group with default values and an empty port list.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Group");
                return;
            }

            reader.ReadStartElement("Group");
            Label = reader.ReadElementString("Label");
            // ReadElementContentAsInt throws if the content is not a valid integer.
            ChannelLimit = reader.ReadElementContentAsInt("ChannelLimit", "");

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Ports");
            }
            else
            {
                reader.ReadStartElement("Ports"); // Override setting of IsEmptyElement

                // Reads Port elements until the closing Ports tag.
                while (reader.IsStartElement("Port"))
                {
                    IPortConfigModel port = (IPortConfigModel)portSerializer.Deserialize(reader);
                    Ports.Add(port);
                }
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// The Group element itself comes from the serializer's root name, so only its children are
        /// written here.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("Label", Label);
            writer.WriteElementString("ChannelLimit", ChannelLimit.ToString());

            writer.WriteStartElement("Ports");
            foreach (IPortConfigModel port in Ports)
            {
                portSerializer.Serialize(writer, port);
            }
            writer.WriteEndElement();
        }
#endregion
    }
}
