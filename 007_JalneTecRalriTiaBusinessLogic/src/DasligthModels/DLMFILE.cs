/*
 * Maps an XML document onto objects for XmlSerializer. A root element carries integer VERSION and
 * string TYPE attributes and holds a library element. Channel lists hold channels, and each
 * channel holds a preset group. Each property binds to the XML attribute or child element whose
 * name is given in its attribute.
 */
#pragma warning disable

using System.Collections.Generic;
using System.Xml.Serialization;
namespace JalneTec.RalriTia.BusinessLogic.DasligthModels
{
    /// <summary>
    /// Root type to pass to an XmlSerializer. Its properties are filled from the root element's
    /// attributes and from its single library child.
    /// </summary>
    public class DLMFILE
    {
        [XmlAttribute(AttributeName = "VERSION")]
        public int VERSION { get; set; }
        [XmlAttribute(AttributeName = "TYPE")]
        public string? TYPE { get; set; }
        [XmlElement(ElementName = "SSLLIBRARY")]
        public SSLLIBRARY? SSLLIBRARY { get; set; }
    }
    /// <summary>
    /// The channel count is read as its own attribute. XmlSerializer does not check it against the
    /// number of SSLCHANNEL elements.
    /// </summary>
    public class SSLGCHANNELS
    {
        [XmlAttribute(AttributeName = "SSLNBCHANNEL")]
        public int SSLNBCHANNEL { get; set; }
        /// <summary>
        /// With XmlElement on a list, the SSLCHANNEL elements sit directly under the parent with no
        /// wrapping element, and each one becomes a list item in document order.
        /// </summary>
        [XmlElement(ElementName = "SSLCHANNEL")]
        public List<SSLGCHANNELSSSLCHANNEL>? SSLCHANNEL { get; set; }
    }
    public class SSLGCHANNELSSSLCHANNEL
    {
        [XmlAttribute(AttributeName = "SSLCHANNELUID")]
        public string? SSLCHANNELUID { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNELTYPE")]
        public int SSLCHANNELTYPE { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNELNAME")]
        public string? SSLCHANNELNAME { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNELICON")]
        public string? SSLCHANNELICON { get; set; }   
        [XmlAttribute(AttributeName = "SSLCHANNELMSB")]
        public int SSLCHANNELMSB { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNELLSB")]
        public int SSLCHANNELLSB { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNEL2PRESETS")]
        public int SSLCHANNEL2PRESETS { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNEL2PRESETSINDEX")]
        public int SSLCHANNEL2PRESETSINDEX { get; set; }
        [XmlAttribute(AttributeName = "SSLCHANNEL16BITSINDEX")]
        public int SSLCHANNEL16BITSINDEX { get; set; }
        [XmlElement(ElementName = "SSLPRESETS")]
        public SSLGCHANNELSSSLCHANNELSSLPRESETS? SSLPRESETS { get; set; }

    }
    public class SSLGCHANNELSSSLCHANNELSSLPRESETS
    {
        [XmlAttribute(AttributeName = "SSLNBPRESET")]
        public int SSLNBPRESET { get; set; }
        [XmlAttribute(AttributeName = "SSLPRESETRANGEUID")]
        public string? SSLPRESETRANGEUID { get; set; }
        [XmlAttribute(AttributeName = "SSLPRESETRANGETEMPLATEUID")]
        public string? SSLPRESETRANGETEMPLATEUID { get; set; }
        [XmlElement(ElementName = "SSLPRESET")]
        public List<SSLGCHANNELSSSLCHANNELSSLPRESETSSSLPRESET>? SSLPRESET {get;set;}

    }
}
