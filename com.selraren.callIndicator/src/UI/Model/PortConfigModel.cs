/*
 * Settings for one monitored port, identified by host, probe and port names, with a channel
 * maximum and two lists of filter expression strings for the local and the remote party. clone
 * copies each field and both lists. ReadXml and WriteXml map it to a Port element whose children
 * come in a fixed order: HostName, ProbeName, PortName, MaxChannels, LocalPartyFilter and
 * RemotePartyFilter.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace com.selraren.callIndicator.UI.Model
{
    public class PortConfigModel: IPortConfigModel, IXmlSerializable
    {
        public string HostName { get; set; }
        public string ProbeName { get; set; }
        public string PortName { get; set; }
        public int MaxChannels { get; set; }

        /// <summary>
        /// The filters are exposed as collections over private lists. Callers can add and remove
        /// entries but cannot replace the lists.
        /// </summary>
        public ICollection<string> LocalPartyFilter { get { return localPartyFilter; } }

        public ICollection<string> RemotePartyFilter { get { return remotePartyFilter; } }

        /// <summary>
        /// Both filter lists are copied string by string, so the new port's lists are separate
        /// objects.
        /// </summary>
        public IPortConfigModel clone()
        {
            PortConfigModel newPort = new PortConfigModel();

            newPort.HostName = this.HostName;
            newPort.ProbeName = this.ProbeName;
            newPort.PortName = this.PortName;
            newPort.MaxChannels = this.MaxChannels;

            foreach (string localParty in LocalPartyFilter)
            {
                newPort.LocalPartyFilter.Add(localParty);
            }

            foreach (string remoteParty in RemotePartyFilter)
            {
                newPort.RemotePartyFilter.Add(remoteParty);
            }

            return newPort;
        }

        private List<string> localPartyFilter = new List<string>();
        private List<string> remotePartyFilter = new List<string>();

#region "Xml Serialization Logic"
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Receives the reader on the Port element and consumes it through its end tag. An empty
        /// Port element leaves every field at its default.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Port");
                return;
            }

            reader.ReadStartElement("Port");
            HostName = reader.ReadElementString("HostName");
            ProbeName = reader.ReadElementString("ProbeName");
            PortName = reader.ReadElementString("PortName");
            MaxChannels = reader.ReadElementContentAsInt("MaxChannels", "");

            // An empty filter element has no end tag, so only ReadStartElement is called for it.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("LocalPartyFilter");
            }
            else
            {
                reader.ReadStartElement("LocalPartyFilter"); // Override setting of IsEmptyElement
                // Each FilterExpression child becomes one entry. Reading stops at the first
                // element with another name, normally the closing tag.
                while (reader.IsStartElement("FilterExpression"))
                {
                    string filter = reader.ReadElementContentAsString("FilterExpression", "");
                    LocalPartyFilter.Add(filter);
                }
                reader.ReadEndElement();
            }

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("RemotePartyFilter");
            }
            else
            {
                reader.ReadStartElement("RemotePartyFilter"); // Override setting of IsEmptyElement
                while (reader.IsStartElement("FilterExpression"))
                {
                    string filter = reader.ReadElementContentAsString("FilterExpression", "");
                    RemotePartyFilter.Add(filter);
                }
                reader.ReadEndElement();
            }
            // Closes the Port element opened above.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Each filter list is written as one element with a FilterExpression child per entry. For
        /// example, local filters "a" and "b" give a LocalPartyFilter element containing two
        /// FilterExpression elements. An empty list gives an empty element, which ReadXml accepts.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("HostName", HostName);
            writer.WriteElementString("ProbeName", ProbeName);
            writer.WriteElementString("PortName", PortName);
            writer.WriteElementString("MaxChannels", MaxChannels.ToString());

            writer.WriteStartElement("LocalPartyFilter");
            foreach (string filter in LocalPartyFilter)
            {
                writer.WriteElementString("FilterExpression", filter);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("RemotePartyFilter");
            foreach (string filter in RemotePartyFilter)
            {
                writer.WriteElementString("FilterExpression", filter);
            }
            writer.WriteEndElement();
        }
#endregion
    }
}
