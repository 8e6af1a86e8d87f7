/*
 * Holds one XML element's attributes and text as typed properties for XmlSerializer; each property
 * reads and writes the attribute of the same name, and the element's inner text goes to Value.
 * String attributes are kept as written, while the numeric ones are parsed as integers on reading.
 */
using System.Xml.Serialization;

namespace JalneTec.RalriTia.BusinessLogic.DasligthModels
{
    /// <summary>
    /// XmlSerializer relies on the implicit public parameterless constructor; an attribute missing
    /// from the element leaves its property at the default, null for strings and 0 for integers, so
    /// a 0 cannot be told apart from an absent attribute.
    /// </summary>
    public class SSLPROPERTIES
    {
	[XmlAttribute("SSLBRAND")]
	public string SSLBRAND { get; set; }
	[XmlAttribute("SSLCREATOR")]
	public string SSLCREATOR { get; set; }
	[XmlAttribute("SSLRDMFIXTURENAME")]
	public string SSLRDMFIXTURENAME { get; set; }
	[XmlAttribute("SSLRDMMANUFACTURERNAME")]
	public string SSLRDMMANUFACTURERNAME { get; set; }
	/// <summary>
	/// Integer attributes must hold a whole number in Int32 range; a decimal, empty or too-large
	/// value makes deserialization throw an InvalidOperationException instead of being skipped.
	/// </summary>
	[XmlAttribute("SSLFIXTFAMILY")]
	public int SSLFIXTFAMILY { get; set; }
	[XmlAttribute("SSLFIXTTYPE")]
	public int SSLFIXTTYPE { get; set; }
	[XmlAttribute("SSLLAMPTYPE")]
	public string SSLLAMPTYPE { get; set; }
	[XmlAttribute("SSLLAMPTEMP")]
	public int SSLLAMPTEMP { get; set; }
	[XmlAttribute("SSLLAMPPOWER")]
	public int SSLLAMPPOWER { get; set; }
	[XmlAttribute("SSLLAMPLUX")]
	public int SSLLAMPLUX { get; set; }
	[XmlAttribute("SSLLAMPLIFE")]
	public int SSLLAMPLIFE { get; set; }
	[XmlAttribute("SSLLAMPREF")]
	public string SSLLAMPREF { get; set; }
	[XmlAttribute("SSLBEAMTYPE")]
	public int SSLBEAMTYPE { get; set; }
	[XmlAttribute("SSLBEAMOPENING")]
	public int SSLBEAMOPENING { get; set; }
	[XmlAttribute("SSLBEAMOPENING2")]
	public int SSLBEAMOPENING2 { get; set; }
	[XmlAttribute("SSLAMPLIPAN")]
	public int SSLAMPLIPAN { get; set; }
	[XmlAttribute("SSLAMPLITILT")]
	public int SSLAMPLITILT { get; set; }
	[XmlAttribute("SSLPANCENTER")]
	public int SSLPANCENTER { get; set; }
	[XmlAttribute("SSLTILTCENTER")]
	public int SSLTILTCENTER { get; set; }
	[XmlAttribute("SSLINVPAN")]
	public int SSLINVPAN { get; set; }
	[XmlAttribute("SSLINVTILT")]
	public int SSLINVTILT { get; set; }
	[XmlAttribute("SSLTIMEPAN")]
	public int SSLTIMEPAN { get; set; }
	[XmlAttribute("SSLTIMETILT")]
	public int SSLTIMETILT { get; set; }
	[XmlAttribute("SSLSIZEX")]
	public int SSLSIZEX { get; set; }
	[XmlAttribute("SSLSIZEY")]
	public int SSLSIZEY { get; set; }
	[XmlAttribute("SSLSIZEZ")]
	public int SSLSIZEZ { get; set; }
	[XmlAttribute("SSLWEIGHT")]
	public int SSLWEIGHT { get; set; }
	[XmlAttribute("SSLRDMMANUFACTURERID")]
	public int SSLRDMMANUFACTURERID { get; set; }
	[XmlAttribute("SSLRDMFIXTUREID")]
	public int SSLRDMFIXTUREID { get; set; }
	[XmlAttribute("SSLICON")]
	public string SSLICON { get; set; }
	[XmlAttribute("SSL3DOBJECTFILE")]
	public string SSL3DOBJECTFILE { get; set; }
	[XmlAttribute("SSL3DOBJECTFILE2")]
	public string SSL3DOBJECTFILE2 { get; set; }
	[XmlAttribute("SSLCOLOR")]
	public int SSLCOLOR { get; set; }
	[XmlAttribute("SSLTYPEDRAW")]
	public int SSLTYPEDRAW { get; set; }
	/// <summary>
	/// Text inside the element is read into Value and written back as the element's content, after
	/// the attributes above.
	/// </summary>
	[XmlText]
	public string Value { get; set; }
    }
}
