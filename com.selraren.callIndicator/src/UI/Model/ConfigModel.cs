/*
 * Holds the application settings: a list of host names, a list of port groups and several display
 * values. clone makes a copy whose lists are new objects, with each group cloned. ReadXml and
 * WriteXml give the settings a fixed XML layout, and each group is passed to a shared
 * XmlSerializer that calls GroupConfigModel's own XML methods. ReadXml expects the elements in
 * exactly the order WriteXml writes them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace com.selraren.callIndicator.UI.Model
{
    public class ConfigModel: IConfigModel, IXmlSerializable
    {
        [XmlIgnore]
        public IList<String> Hosts { get { return hosts; } }

        /// <summary>
        /// Hosts and _DoNotUse_Hosts return the same list object, so a change made through either
        /// one is seen through both. The same holds for Groups and _DoNotUse_Groups.
        /// </summary>
        [XmlElement(ElementName = "Hosts")]
        public List<String> _DoNotUse_Hosts { get { return hosts; } }

        [XmlIgnore]
        public IList<IGroupConfigModel> Groups { get { return groups; } }

        [XmlElement(ElementName = "Groups")]
        public List<IGroupConfigModel> _DoNotUse_Groups { get { return groups; } }

        public GroupViewModeEnum DisplayMode { get; set; }
        public int NumberOfLeds { get; set; }
        public bool ShowLabels { get; set; }
        public bool ShowTitleBar { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// The host strings are copied into a new list and every group is cloned, so editing the
        /// copy's lists or groups leaves this instance unchanged.
        /// </summary>
        public IConfigModel clone()
        {
            ConfigModel newConfig = new ConfigModel();

            foreach (string host in Hosts)
            {
                newConfig.hosts.Add(host);
            }

            foreach (IGroupConfigModel group in Groups)
            {
                newConfig.groups.Add(group.clone());
            }

            newConfig.DisplayMode = DisplayMode;
            newConfig.NumberOfLeds = NumberOfLeds;
            newConfig.ShowLabels = ShowLabels;
            newConfig.ShowTitleBar = ShowTitleBar;
            newConfig.Width = Width;

            return newConfig;
        }

#region "Xml Serialization Logic"
        /// <summary>
        /// Returning null is what IXmlSerializable expects when no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Consumes the enclosing Configuration element itself, then reads Hosts, Groups,
        /// DisplayMode, NumberOfLeds, ShowLabels, ShowTitleBar and Width in that order. Any other
        /// order makes the reader throw. Values are added to the existing lists, which are not
        /// cleared first.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("Configuration");

            // An empty Hosts element has no end tag, so ReadStartElement alone consumes it and
            // ReadEndElement must not be called.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Hosts");
            }
            else
            {
                reader.ReadStartElement("Hosts"); // Override setting of IsEmptyElement

                // Collects Host children until the next element is something else, normally the
                // closing Hosts tag.
                while (reader.IsStartElement("Host"))
                {
                    Hosts.Add(reader.ReadElementString("Host"));
                }
                reader.ReadEndElement();
            }

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Groups");
            }
            else
            {
                reader.ReadStartElement("Groups"); // Override setting of IsEmptyElement

                while (reader.IsStartElement("Group"))
                {
                    IGroupConfigModel group = (IGroupConfigModel)groupSerializer.Deserialize(reader);
                    Groups.Add(group);
                }
                reader.ReadEndElement();
            }
            // Enum.Parse matches the name written by DisplayMode.ToString(). An unknown name
            // throws ArgumentException.
            DisplayMode = (GroupViewModeEnum)Enum.Parse(typeof(GroupViewModeEnum), reader.ReadElementString("DisplayMode"));
            NumberOfLeds = reader.ReadElementContentAsInt("NumberOfLeds", "");
            ShowLabels = reader.ReadElementContentAsBoolean("ShowLabels", "");
            ShowTitleBar = reader.ReadElementContentAsBoolean("ShowTitleBar", "");
            Width = reader.ReadElementContentAsInt("Width", "");

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the content. The enclosing element is written by whoever serializes this
        /// object, and ReadXml expects it to be named Configuration.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Hosts");
            foreach (string host in Hosts)
            {
                writer.WriteElementString("Host", host);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Groups");
            foreach (IGroupConfigModel group in Groups)
            {
                // Each group becomes a Group element because the serializer was built with that
                // root name.
                groupSerializer.Serialize(writer, group);
            }
            writer.WriteEndElement();
            writer.WriteElementString("DisplayMode", DisplayMode.ToString());
            writer.WriteElementString("NumberOfLeds", XmlConvert.ToString(NumberOfLeds));
            writer.WriteElementString("ShowLabels", XmlConvert.ToString(ShowLabels));
            writer.WriteElementString("ShowTitleBar", XmlConvert.ToString(ShowTitleBar));
            writer.WriteElementString("Width", XmlConvert.ToString(Width));
        }
#endregion
        private List<String> hosts = new List<string>();
        // Built once: each new XmlSerializer with a root attribute generates another assembly.
        private static readonly XmlSerializer groupSerializer = new XmlSerializer(typeof(GroupConfigModel), new XmlRootAttribute("Group"));
        private List<IGroupConfigModel> groups = new List<IGroupConfigModel>();
    }
}
