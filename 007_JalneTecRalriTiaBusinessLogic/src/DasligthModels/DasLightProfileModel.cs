/*
 * Maps a lighting-profile XML document onto plain classes that XmlSerializer reads and writes
 * through their XmlAttribute, XmlElement and XmlText mappings. Data nests from SSLLIBRARY through
 * SSLMODES, then each SSLMODE and its SSLMODESSLCHANNEL entries, down to each channel's
 * SSLMODESSLCHANNELSSLPRESETS block and its preset list. SSLGCHANNELSSSLCHANNELSSLPRESETSSSLPRESET
 * is a second preset record with the same attribute set. The classes hold no logic beyond parsing:
 * each optional numeric attribute is kept as a nullable value behind a string shadow property, so
 * a missing, empty or blank attribute becomes null and a null value is written back as an empty
 * attribute. Counts such as SSLNBMODE are stored as read and never checked against list lengths.
 */
using JalneTec.RalriTia.BusinessLogic.DasligthModels;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace JalneTec.RalriTia.BusinessLogic.DasligthModels
{
    /// <summary>
    /// Preset record whose attribute names match SSLMODESSLCHANNELSSLPRESETSSSLPRESET one for one,
    /// though declared in a different order; a field added to one type is not picked up by the
    /// other.
    /// </summary>
    public class SSLGCHANNELSSSLCHANNELSSLPRESETSSSLPRESET
    {
        [XmlAttribute("SSLPRESETUID")]
        public string SSLPRESETUID { get; set; }

        [XmlAttribute("SSLPRESETTEMPLATEUID")]
        public string SSLPRESETTEMPLATEUID { get; set; }

        [XmlAttribute("SSLPRESETDEFAULTUID")]
        public string SSLPRESETDEFAULTUID { get; set; }

        /// <summary>
        /// Required numeric attributes such as this one are plain ints: an absent attribute leaves
        /// 0, while text that is not an integer makes deserialization fail.
        /// </summary>
        [XmlAttribute("SSLPRESETTYPE")]
        public int SSLPRESETTYPE { get; set; }

        [XmlAttribute("SSLPRESETNAME")]
        public string SSLPRESETNAME { get; set; }

        [XmlAttribute("SSLPRESETICON")]
        public string SSLPRESETICON { get; set; }

        /// <summary>
        /// SSLPRESETDMXSTART, SSLPRESETDMXEND and SSLPRESETDMXDEFAULT are read independently;
        /// nothing here requires start &lt;= default &lt;= end.
        /// </summary>
        [XmlAttribute("SSLPRESETDMXSTART")]
        public int SSLPRESETDMXSTART { get; set; }

        [XmlAttribute("SSLPRESETDMXEND")]
        public int SSLPRESETDMXEND { get; set; }

        [XmlAttribute("SSLPRESETDMXDEFAULT")]
        public int SSLPRESETDMXDEFAULT { get; set; }

        [XmlAttribute("SSLPRESETDEFAULTPRESET")]
        public int SSLPRESETDEFAULTPRESET { get; set; }

        [XmlAttribute("SSLPRESETSHOWDIMMER")]
        public int SSLPRESETSHOWDIMMER { get; set; }

        /// <summary>
        /// Holds the parsed value for code to use. XmlIgnore keeps XmlSerializer away from it,
        /// because XmlSerializer cannot map a Nullable&lt;int&gt; to an attribute, so the string
        /// property below carries it in the XML instead.
        /// </summary>
        [XmlIgnore]
        public int? SSLPRESETPRISMTYPE { get; set; }

        /// <summary>
        /// Shadow property that is the only path this value takes to and from XML; code should read
        /// and set SSLPRESETPRISMTYPE rather than this string.
        /// </summary>
        [XmlAttribute("SSLPRESETPRISMTYPE")]
        public string SSLPRESETPRISMTYPEString
        {
            // Null is written as an empty string rather than omitted, because XmlSerializer emits
            // any non-null string attribute, so the output carries SSLPRESETPRISMTYPE="" where no
            // value is set.
            get => SSLPRESETPRISMTYPE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            // Empty or whitespace text maps back to null, so the "" written by the getter
            // round-trips to null; other text goes through int.Parse, which throws on non-integer
            // text or a value outside the int range and so fails the whole deserialization.
            set => SSLPRESETPRISMTYPE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// Only PARAMMIN is decimal; PARAMMAX and the level fields are int, so a fractional maximum
        /// such as "1.5" would not parse.
        /// </summary>
        [XmlIgnore]
        public decimal? SSLPRESETPARAMMIN { get; set; }

        [XmlAttribute("SSLPRESETPARAMMIN")]
        public string SSLPRESETPARAMMINString
        {
            // Formatting with the invariant culture always writes a period as the decimal
            // separator, e.g. 0.5m becomes "0.5" whatever the thread culture is.
            get => SSLPRESETPARAMMIN?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            // Parsing is invariant to match the getter, so "0.5" reads back as 0.5m under any
            // culture; a comma counts as the invariant group separator, so "0,5" reads as 5.
            set => SSLPRESETPARAMMIN = string.IsNullOrWhiteSpace(value) ? null : decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The same pair pattern repeats for each optional attribute below: whitespace-only input
        /// becomes null, and null is written as empty text.
        /// </summary>
        [XmlIgnore]
        public int? SSLPRESETPARAMMAX { get; set; }

        [XmlAttribute("SSLPRESETPARAMMAX")]
        public string SSLPRESETPARAMMAXString
        {
            get => SSLPRESETPARAMMAX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            // int.Parse here takes no culture argument, so the current culture applies; plain
            // digit strings such as "255" parse to the same value either way.
            set => SSLPRESETPARAMMAX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETLEVELMIN { get; set; }

        [XmlAttribute("SSLPRESETLEVELMIN")]
        public string SSLPRESETLEVELMINString
        {
            get => SSLPRESETLEVELMIN?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETLEVELMIN = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETLEVELMAX { get; set; }

        [XmlAttribute("SSLPRESETLEVELMAX")]
        public string SSLPRESETLEVELMAXString
        {
            get => SSLPRESETLEVELMAX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            // Each end of the level range is independent, e.g. SSLPRESETLEVELMIN="10" with
            // SSLPRESETLEVELMAX="" gives 10 and null; nothing orders the two values.
            set => SSLPRESETLEVELMAX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETEFFECTTYPE { get; set; }

        [XmlAttribute("SSLPRESETEFFECTTYPE")]
        public string SSLPRESETEFFECTTYPEString
        {
            get => SSLPRESETEFFECTTYPE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETEFFECTTYPE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETRANDOM { get; set; }

        [XmlAttribute("SSLPRESETRANDOM")]
        public string SSLPRESETRANDOMString
        {
            get => SSLPRESETRANDOM?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETRANDOM = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETPRIORITY { get; set; }

        [XmlAttribute("SSLPRESETPRIORITY")]
        public string SSLPRESETPRIORITYString
        {
            get => SSLPRESETPRIORITY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETPRIORITY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETROTARY { get; set; }

        [XmlAttribute("SSLPRESETROTARY")]
        public string SSLPRESETROTARYString
        {
            get => SSLPRESETROTARY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETROTARY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETSHAKE { get; set; }

        [XmlAttribute("SSLPRESETSHAKE")]
        public string SSLPRESETSHAKEString
        {
            get => SSLPRESETSHAKE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETSHAKE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETSELFROTARY { get; set; }

        [XmlAttribute("SSLPRESETSELFROTARY")]
        public string SSLPRESETSELFROTARYString
        {
            get => SSLPRESETSELFROTARY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETSELFROTARY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETINDEX { get; set; }

        [XmlAttribute("SSLPRESETINDEX")]
        public string SSLPRESETINDEXString
        {
            get => SSLPRESETINDEX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETINDEX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }


        /// <summary>
        /// The ID is kept as a raw string, so any text, empty included, passes through unchanged.
        /// </summary>
        [XmlAttribute("SSLPRESETID")]
        public string SSLPRESETID { get; set; }

        [XmlIgnore]
        public int? SSLPRESETBOUNCE { get; set; }

        [XmlAttribute("SSLPRESETBOUNCE")]
        public string SSLPRESETBOUNCEString
        {
            get => SSLPRESETBOUNCE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETBOUNCE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// A required int rather than a nullable one, so a missing attribute reads as 0 and is
        /// written back on every serialization, as "0" if never set.
        /// </summary>
        [XmlAttribute("SSLPRESETTARGET")]
        public int SSLPRESETTARGET { get; set; }


        [XmlIgnore]
        public int? SSLPRESETCOLOR { get; set; }

        [XmlAttribute("SSLPRESETCOLOR")]
        public string SSLPRESETCOLORString
        {
            get => SSLPRESETCOLOR?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETCOLOR = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// XmlText binds the character content of the preset element itself, alongside its
        /// attributes.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// Root of the library tree: three identifying string attributes plus single child elements
    /// SSLPROPERTIES, SSLMODES and SSLGCHANNELS, each left null when its element is absent from the
    /// input.
    /// </summary>
    public class SSLLIBRARY
    {
        [XmlAttribute("SSLNAME")]
        public string SSLNAME { get; set; }

        [XmlAttribute("SSLLCUID")]
        public string SSLLCUID { get; set; }

        [XmlAttribute("SSLLCOWNERUID")]
        public string SSLLCOWNERUID { get; set; }

        [XmlElement("SSLPROPERTIES")]
        public SSLPROPERTIES SSLPROPERTIES { get; set; }

        [XmlElement("SSLMODES")]
        public SSLMODES SSLMODES { get; set; }

        [XmlElement("SSLGCHANNELS")]
        public SSLGCHANNELS SSLGCHANNELS { get; set; }

    }
     /// <summary>
     /// One mode of the device. SSLMODEINDEX and SSLNBCHANNEL are plain ints read as given, and
     /// SSLNBCHANNEL is not compared with the number of SSLCHANNEL entries.
     /// </summary>
     public class SSLMODE
    {
        [XmlAttribute("SSLMODEUID")]
        public string SSLMODEUID { get; set; }

        [XmlAttribute("SSLMODEINDEX")]
        public int SSLMODEINDEX { get; set; }

        [XmlAttribute("SSLMODENAME")]
        public string SSLMODENAME { get; set; }

        [XmlAttribute("SSLNBCHANNEL")]
        public int SSLNBCHANNEL { get; set; }

        /// <summary>
        /// XmlElement on a list places the SSLCHANNEL elements directly inside SSLMODE with no
        /// wrapping element, one list item per element in document order.
        /// </summary>
        [XmlElement("SSLCHANNEL")]
        public List<SSLMODESSLCHANNEL> SSLCHANNEL { get; set; }
    }

    /// <summary>
    /// Container for the modes; SSLNBMODE is a declared count stored beside the list, and nothing
    /// in these classes keeps the two in step when modes are added or removed.
    /// </summary>
    public class SSLMODES
    {
        [XmlAttribute("SSLNBMODE")]
        public int SSLNBMODE { get; set; }

        /// <summary>
        /// Repeated SSLMODE elements sit directly inside SSLMODES, as with the channel list.
        /// </summary>
        [XmlElement("SSLMODE")]
        public List<SSLMODE> SSLMODE { get; set; }
    }

    /// <summary>
    /// Channel within a mode. Every numeric attribute here is a required int, so an absent one
    /// reads as 0, while SSLCHANNELLINKED is kept as raw text.
    /// </summary>
    public class SSLMODESSLCHANNEL
    {
        [XmlAttribute("SSLCHANNELUID")]
        public string SSLCHANNELUID { get; set; }

        [XmlAttribute("SSLCHANNELTYPE")]
        public int SSLCHANNELTYPE { get; set; }

        [XmlAttribute("SSLCHANNELNAME")]
        public string SSLCHANNELNAME { get; set; }

        [XmlAttribute("SSLCHANNELICON")]
        public string SSLCHANNELICON { get; set; }

        /// <summary>
        /// SSLCHANNELMSB and SSLCHANNELLSB are separate ints read as given; no code here relates
        /// them to each other or to SSLCHANNEL16BITSINDEX.
        /// </summary>
        [XmlAttribute("SSLCHANNELMSB")]
        public int SSLCHANNELMSB { get; set; }

        [XmlAttribute("SSLCHANNELLSB")]
        public int SSLCHANNELLSB { get; set; }

        [XmlAttribute("SSLCHANNEL2PRESETS")]
        public int SSLCHANNEL2PRESETS { get; set; }

        [XmlAttribute("SSLCHANNEL2PRESETSINDEX")]
        public int SSLCHANNEL2PRESETSINDEX { get; set; }

        [XmlAttribute("SSLCHANNELLINKED")]
        public string SSLCHANNELLINKED { get; set; }

        [XmlAttribute("SSLCHANNELTYPEINDEX")]
        public int SSLCHANNELTYPEINDEX { get; set; }

        [XmlAttribute("SSLCHANNEL16BITSINDEX")]
        public int SSLCHANNEL16BITSINDEX { get; set; }

        /// <summary>
        /// Single SSLPRESETS child element holding this channel's presets; null when the channel
        /// element has none.
        /// </summary>
        [XmlElement("SSLPRESETS")]
        public SSLMODESSLCHANNELSSLPRESETS SSLPRESETS { get; set; }
    }
    /// <summary>
    /// Wraps a channel's preset list with its count SSLNBPRESET and two range UIDs; like the other
    /// counts, SSLNBPRESET is not checked against SSLPRESET.
    /// </summary>
    public class SSLMODESSLCHANNELSSLPRESETS
    {
        [XmlAttribute("SSLNBPRESET")]
        public int SSLNBPRESET { get; set; }

        [XmlAttribute("SSLPRESETRANGEUID")]
        public string SSLPRESETRANGEUID { get; set; }

        [XmlAttribute("SSLPRESETRANGETEMPLATEUID")]
        public string SSLPRESETRANGETEMPLATEUID { get; set; }

        /// <summary>
        /// Presets appear as repeated SSLPRESET elements directly inside SSLPRESETS, one list item
        /// each.
        /// </summary>
        [XmlElement("SSLPRESET")]
        public List<SSLMODESSLCHANNELSSLPRESETSSSLPRESET> SSLPRESET { get; set; }
    }

    /// <summary>
    /// Per-channel preset used by the mode tree, with the same attributes and the same null
    /// handling as SSLGCHANNELSSSLCHANNELSSLPRESETSSSLPRESET.
    /// </summary>
    public class SSLMODESSLCHANNELSSLPRESETSSSLPRESET
    {
        [XmlAttribute("SSLPRESETUID")]
        public string SSLPRESETUID { get; set; }

        [XmlAttribute("SSLPRESETTEMPLATEUID")]
        public string SSLPRESETTEMPLATEUID { get; set; }

        [XmlAttribute("SSLPRESETDEFAULTUID")]
        public string SSLPRESETDEFAULTUID { get; set; }

        [XmlAttribute("SSLPRESETTYPE")]
        public int SSLPRESETTYPE { get; set; }

        [XmlAttribute("SSLPRESETNAME")]
        public string SSLPRESETNAME { get; set; }

        [XmlAttribute("SSLPRESETICON")]
        public string SSLPRESETICON { get; set; }

        [XmlAttribute("SSLPRESETDMXSTART")]
        public int SSLPRESETDMXSTART { get; set; }

        [XmlAttribute("SSLPRESETDMXEND")]
        public int SSLPRESETDMXEND { get; set; }

        [XmlAttribute("SSLPRESETDMXDEFAULT")]
        public int SSLPRESETDMXDEFAULT { get; set; }

        [XmlAttribute("SSLPRESETDEFAULTPRESET")]
        public int SSLPRESETDEFAULTPRESET { get; set; }

        [XmlAttribute("SSLPRESETSHOWDIMMER")]
        public int SSLPRESETSHOWDIMMER { get; set; }

        /// <summary>
        /// Same decimal handling as the other preset type: invariant culture in both directions,
        /// and empty or blank text gives null.
        /// </summary>
        [XmlIgnore]
        public decimal? SSLPRESETPARAMMIN { get; set; }

        [XmlAttribute("SSLPRESETPARAMMIN")]
        public string SSLPRESETPARAMMINString
        {
            get => SSLPRESETPARAMMIN?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETPARAMMIN = string.IsNullOrWhiteSpace(value) ? null : decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public int? SSLPRESETPARAMMAX { get; set; }

        [XmlAttribute("SSLPRESETPARAMMAX")]
        public string SSLPRESETPARAMMAXString
        {
            get => SSLPRESETPARAMMAX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            // Integer shadow setters here also use int.Parse without a culture argument, so text
            // beyond the int range, such as "3000000000", throws.
            set => SSLPRESETPARAMMAX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// Kept as raw text, unlike the numeric preset fields.
        /// </summary>
        [XmlAttribute("SSLPRESETID")]
        public string SSLPRESETID { get; set; }

        /// <summary>
        /// Required int: always written on serialization, as "0" when unset.
        /// </summary>
        [XmlAttribute("SSLPRESETTARGET")]
        public int SSLPRESETTARGET { get; set; }

        [XmlIgnore]
        public int? SSLPRESETPRISMTYPE { get; set; }

        [XmlAttribute("SSLPRESETPRISMTYPE")]
        public string SSLPRESETPRISMTYPEString
        {
            get => SSLPRESETPRISMTYPE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETPRISMTYPE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETLEVELMIN { get; set; }

        [XmlAttribute("SSLPRESETLEVELMIN")]
        public string SSLPRESETLEVELMINString
        {
            get => SSLPRESETLEVELMIN?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETLEVELMIN = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETLEVELMAX { get; set; }

        [XmlAttribute("SSLPRESETLEVELMAX")]
        public string SSLPRESETLEVELMAXString
        {
            get => SSLPRESETLEVELMAX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETLEVELMAX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETEFFECTTYPE { get; set; }

        [XmlAttribute("SSLPRESETEFFECTTYPE")]
        public string SSLPRESETEFFECTTYPEString
        {
            get => SSLPRESETEFFECTTYPE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETEFFECTTYPE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETRANDOM { get; set; }

        [XmlAttribute("SSLPRESETRANDOM")]
        public string SSLPRESETRANDOMString
        {
            get => SSLPRESETRANDOM?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETRANDOM = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETPRIORITY { get; set; }

        [XmlAttribute("SSLPRESETPRIORITY")]
        public string SSLPRESETPRIORITYString
        {
            get => SSLPRESETPRIORITY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETPRIORITY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETROTARY { get; set; }

        [XmlAttribute("SSLPRESETROTARY")]
        public string SSLPRESETROTARYString
        {
            get => SSLPRESETROTARY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETROTARY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETSHAKE { get; set; }

        [XmlAttribute("SSLPRESETSHAKE")]
        public string SSLPRESETSHAKEString
        {
            get => SSLPRESETSHAKE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETSHAKE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETSELFROTARY { get; set; }

        [XmlAttribute("SSLPRESETSELFROTARY")]
        public string SSLPRESETSELFROTARYString
        {
            get => SSLPRESETSELFROTARY?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETSELFROTARY = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETINDEX { get; set; }

        [XmlAttribute("SSLPRESETINDEX")]
        public string SSLPRESETINDEXString
        {
            get => SSLPRESETINDEX?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETINDEX = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        [XmlIgnore]
        public int? SSLPRESETBOUNCE { get; set; }

        [XmlAttribute("SSLPRESETBOUNCE")]
        public string SSLPRESETBOUNCEString
        {
            get => SSLPRESETBOUNCE?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETBOUNCE = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// The last optional attribute; it follows the same rule of blank text to null and null to
        /// "".
        /// </summary>
        [XmlIgnore]
        public int? SSLPRESETCOLOR { get; set; }

        [XmlAttribute("SSLPRESETCOLOR")]
        public string SSLPRESETCOLORString
        {
            get => SSLPRESETCOLOR?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
            set => SSLPRESETCOLOR = string.IsNullOrWhiteSpace(value) ? null : int.Parse(value);
        }

        /// <summary>
        /// Element text content, read and written beside the attributes.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
