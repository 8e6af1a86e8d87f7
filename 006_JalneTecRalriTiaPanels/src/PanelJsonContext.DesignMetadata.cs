/*
 * Supplies System.Text.Json metadata for three panel design types: PanelDesignFrames,
 * PanelDesignHit and PanelDesignLoad. Property init methods build one descriptor per property,
 * each with boxed getter and setter delegates, for the metadata-driven read and write paths.
 * Serialize handlers write an instance straight to a Utf8JsonWriter in a fixed member order and
 * skip the per-property machinery. The public type info properties resolve metadata through
 * Options once and cache it in a backing field. The Create_ methods build object metadata from the
 * init method and handler unless a converter registered at runtime already covers the type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using JalneTec.RalriTia.Panels.Layout;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels
{
    public sealed partial class PanelJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the PanelDesignFrames descriptors in declaration order. The nullability lines at
        /// the end address entries by position, so reordering, inserting or removing an entry
        /// changes which members those lines affect. Each getter and setter casts the boxed object
        /// to PanelDesignFrames, so passing an instance of another type throws
        /// InvalidCastException. JsonPropertyName is null in every entry, so the JSON name comes
        /// from PropertyName after the options' naming policy is applied.
        /// </summary>
        private static JsonPropertyInfo[] PanelDesignFramesPropInit(JsonSerializerOptions options)
        {
            // The explicit length of 11 has to match the number of initializers, or the array
            // expression does not compile. When a property is added, the length and the positional
            // indexes below have to be updated together.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[11] {
                JsonMetadataServices.CreatePropertyInfo<int>(options, new JsonPropertyInfoValues<int> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).Seq, 
                    Setter = delegate(object obj, int value)
                    {
                        ((PanelDesignFrames)obj).Seq = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Seq", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("Seq", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).PageId, 
                    Setter = delegate(object obj, string? value)
                    {
                        ((PanelDesignFrames)obj).PageId = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "PageId", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("PageId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<PanelSizeClass>(options, new JsonPropertyInfoValues<PanelSizeClass> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).SizeClass, 
                    Setter = delegate(object obj, PanelSizeClass value)
                    {
                        ((PanelDesignFrames)obj).SizeClass = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "SizeClass", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("SizeClass", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(PanelSizeClass), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<double>(options, new JsonPropertyInfoValues<double> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).Scale, 
                    Setter = delegate(object obj, double value)
                    {
                        ((PanelDesignFrames)obj).Scale = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Scale", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("Scale", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<double>(options, new JsonPropertyInfoValues<double> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).ViewportWidth, 
                    Setter = delegate(object obj, double value)
                    {
                        ((PanelDesignFrames)obj).ViewportWidth = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "ViewportWidth", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("ViewportWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<double>(options, new JsonPropertyInfoValues<double> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).ViewportHeight, 
                    Setter = delegate(object obj, double value)
                    {
                        ((PanelDesignFrames)obj).ViewportHeight = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "ViewportHeight", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("ViewportHeight", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<double[]>(options, new JsonPropertyInfoValues<double[]> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).DesignBox, 
                    Setter = delegate(object obj, double[]? value)
                    {
                        ((PanelDesignFrames)obj).DesignBox = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "DesignBox", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("DesignBox", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double[]), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<Dictionary<string, double[]>>(options, new JsonPropertyInfoValues<Dictionary<string, double[]>> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).Frames, 
                    Setter = delegate(object obj, Dictionary<string, double[]>? value)
                    {
                        ((PanelDesignFrames)obj).Frames = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Frames", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("Frames", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Dictionary<string, double[]>), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<List<string>>(options, new JsonPropertyInfoValues<List<string>> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).VisibleLayers, 
                    Setter = delegate(object obj, List<string>? value)
                    {
                        ((PanelDesignFrames)obj).VisibleLayers = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "VisibleLayers", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("VisibleLayers", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(List<string>), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<PanelDeltaKind>(options, new JsonPropertyInfoValues<PanelDeltaKind> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).Kind, 
                    Setter = delegate(object obj, PanelDeltaKind value)
                    {
                        ((PanelDesignFrames)obj).Kind = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Kind", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("Kind", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(PanelDeltaKind), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<double>(options, new JsonPropertyInfoValues<double> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignFrames), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignFrames)obj).ApplyMs, 
                    Setter = delegate(object obj, double value)
                    {
                        ((PanelDesignFrames)obj).ApplyMs = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "ApplyMs", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignFrames).GetProperty("ApplyMs", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Array.Empty<Type>(), null)
                })
            };
            // Positions 6, 7 and 8 are DesignBox, Frames and VisibleLayers. Their getters and
            // setters are marked non-nullable so that options which enforce nullable annotations
            // reject null for them. PageId, at position 1, is not in this list and keeps the
            // nullable default a string reference gets.
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;
            properties[7].IsGetNullable = false;
            properties[7].IsSetNullable = false;
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a PanelDesignFrames without going through the descriptors above. A null instance
        /// becomes a JSON null. Value-typed members are always written, and the four
        /// reference-typed members are left out entirely when they are null. For example, an
        /// instance with Seq 3 and a null PageId, DesignBox, Frames and VisibleLayers produces an
        /// object with seven members: Seq, SizeClass, Scale, ViewportWidth, ViewportHeight, Kind
        /// and ApplyMs.
        /// </summary>
        private void PanelDesignFramesSerializeHandler(Utf8JsonWriter writer, PanelDesignFrames? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // Member order here sets the output order, and it matches the descriptor order above.
            // Readers that depend on positions, such as textual comparisons, see this order.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_seq, value.Seq);
            // Reading the property into a local means the null test and the write use the same
            // value, even if the getter computes it.
            string pageId = value.PageId;
            if (pageId != null)
            {
                writer.WriteString(PropName_pageId, pageId);
            }
            // The enum goes through JsonSerializer with this context's PanelSizeClass metadata.
            // Its text form, a number or a name, therefore follows whatever converter that
            // metadata carries rather than being fixed here.
            writer.WritePropertyName(PropName_sizeClass);
            JsonSerializer.Serialize(writer, value.SizeClass, PanelSizeClass);
            // Utf8JsonWriter rejects NaN and the infinities in WriteNumber. Scale and the two
            // viewport sizes must be finite for this write to succeed, because the options' number
            // handling is not consulted on this path.
            writer.WriteNumber(PropName_scale, value.Scale);
            writer.WriteNumber(PropName_viewportWidth, value.ViewportWidth);
            writer.WriteNumber(PropName_viewportHeight, value.ViewportHeight);
            // A null DesignBox omits the member. An empty array still writes the member with an
            // empty JSON array, so a reader can tell absent from empty.
            double[] designBox = value.DesignBox;
            if (designBox != null)
            {
                writer.WritePropertyName(PropName_designBox);
                // The array is written by a sibling handler directly, which skips another metadata
                // lookup for double[].
                DoubleArraySerializeHandler(writer, designBox);
            }
            Dictionary<string, double[]> frames = value.Frames;
            if (frames != null)
            {
                writer.WritePropertyName(PropName_frames);
                // Each dictionary key becomes a JSON property name and each value an array of
                // numbers, written by the matching nested handler.
                DictionaryStringDoubleArraySerializeHandler(writer, frames);
            }
            List<string> visibleLayers = value.VisibleLayers;
            if (visibleLayers != null)
            {
                writer.WritePropertyName(PropName_visibleLayers);
                // The list keeps its element order in the output, and a null list is the only case
                // that drops the member.
                ListStringSerializeHandler(writer, visibleLayers);
            }
            writer.WritePropertyName(PropName_kind);
            // Kind is written the same way as SizeClass, through this context's PanelDeltaKind
            // metadata.
            JsonSerializer.Serialize(writer, value.Kind, PanelDeltaKind);
            // ApplyMs is written last and, like the other doubles, has to be finite for the write
            // to succeed.
            writer.WriteNumber(PropName_applyMs, value.ApplyMs);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the metadata and stores the result in _PanelDesignHit,
        /// and later reads return the stored instance. Nothing locks this, so two concurrent first
        /// reads may both resolve, and the last assignment wins. The cast assumes Options hands
        /// back metadata typed for PanelDesignHit.
        /// </summary>
        public JsonTypeInfo<PanelDesignHit> PanelDesignHit => _PanelDesignHit ?? (_PanelDesignHit = (JsonTypeInfo<PanelDesignHit>)Options.GetTypeInfo(typeof(PanelDesignHit)));

        /// <summary>
        /// Produces the PanelDesignHit metadata for a given options instance. A converter for the
        /// type found at runtime takes precedence, and the object description below is built only
        /// when there is none.
        /// </summary>
        private JsonTypeInfo<PanelDesignHit> Create_PanelDesignHit(JsonSerializerOptions options)
        {
            // When the options contain a converter that handles PanelDesignHit, the returned info
            // wraps that converter. In that case the property list and fast handler below go
            // unused.
            if (!TryGetTypeInfoForRuntimeCustomConverter<PanelDesignHit>(options, out JsonTypeInfo<PanelDesignHit> jsonTypeInfo))
            {
                // Instances are created with the parameterless constructor, and properties are
                // then filled through the setters. The property initializer is a deferred
                // callback, so PanelDesignHitPropInit runs only when the library first needs
                // property data. The empty polymorphism options declare no derived types.
                JsonObjectInfoValues<PanelDesignHit> objectInfo = new JsonObjectInfoValues<PanelDesignHit> {
                    ObjectCreator = () => new PanelDesignHit(), 
                    ObjectWithParameterizedConstructorCreator = null, 
                    PropertyMetadataInitializer = (JsonSerializerContext _) => PanelDesignHitPropInit(options), 
                    ConstructorParameterMetadataInitializer = null, 
                    ConstructorAttributeProviderFactory = () => typeof(PanelDesignHit).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null), 
                    SerializeHandler = PanelDesignHitSerializeHandler, 
                    PolymorphismOptions = new JsonPolymorphismOptions(), 
                    TypeClassifierFactory = null
                };
                // CreateObjectInfo binds the description to these options. The resulting info
                // belongs to that options instance.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null number handling setting leaves the type without its own setting, so the
                // options-level number handling applies on the metadata path.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both branches, so converter-backed and object-backed info alike report this
            // context as their source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the two PanelDesignHit descriptors, Seq and Id. No nullability flags are changed
        /// afterward, so Id keeps the nullable default of a string reference. The boxed getter and
        /// setter casts have the same InvalidCastException rule as the frames descriptors.
        /// </summary>
        private static JsonPropertyInfo[] PanelDesignHitPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] array = new JsonPropertyInfo[2] {
                JsonMetadataServices.CreatePropertyInfo<int>(options, new JsonPropertyInfoValues<int> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignHit), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignHit)obj).Seq, 
                    Setter = delegate(object obj, int value)
                    {
                        ((PanelDesignHit)obj).Seq = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Seq", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignHit).GetProperty("Seq", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
                }), 
                JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string> {
                    IsProperty = true, 
                    IsPublic = true, 
                    IsVirtual = false, 
                    DeclaringType = typeof(PanelDesignHit), 
                    Converter = null, 
                    Getter = (object obj) => ((PanelDesignHit)obj).Id, 
                    Setter = delegate(object obj, string? value)
                    {
                        ((PanelDesignHit)obj).Id = value;
                    }, 
                    IgnoreCondition = null, 
                    HasJsonInclude = false, 
                    IsExtensionData = false, 
                    NumberHandling = null, 
                    PropertyName = "Id", 
                    JsonPropertyName = null, 
                    AttributeProviderFactory = () => typeof(PanelDesignHit).GetProperty("Id", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
                })
            };
            // The array order, Seq then Id, is also the member order the serialize handler uses.
            return array;
        }

        /// <summary>
        /// Writes a PanelDesignHit directly. A null instance becomes a JSON null, Seq is always
        /// written, and Id is omitted when it is null. For example, Seq 5 with a null Id produces
        /// an object with the single Seq member.
        /// </summary>
        private void PanelDesignHitSerializeHandler(Utf8JsonWriter writer, PanelDesignHit? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // This handler opens and closes its own object, so a caller only positions the writer
            // at a value slot, such as after a property name or inside an array.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_seq, value.Seq);
            // Reading Id once into a local means the null check and the write see the same string.
            string id = value.Id;
            if (id != null)
            {
                writer.WriteString(PropName_id, id);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Follows the same cache-on-first-read pattern as PanelDesignHit, backed by
        /// _PanelDesignLoad and cast to the PanelDesignLoad metadata type.
        /// </summary>
        public JsonTypeInfo<PanelDesignLoad> PanelDesignLoad => _PanelDesignLoad ?? (_PanelDesignLoad = (JsonTypeInfo<PanelDesignLoad>)Options.GetTypeInfo(typeof(PanelDesignLoad)));

        /// <summary>
        /// Builds PanelDesignLoad metadata the same way as Create_PanelDesignHit. A converter
        /// registered at runtime wins, and otherwise an object description is built from the
        /// parameterless constructor, PanelDesignLoadPropInit and PanelDesignLoadSerializeHandler.
        /// </summary>
        private JsonTypeInfo<PanelDesignLoad> Create_PanelDesignLoad(JsonSerializerOptions options)
        {
            // A converter found on the options for PanelDesignLoad replaces the object description
            // entirely, including the fast serialize handler.
            if (!TryGetTypeInfoForRuntimeCustomConverter<PanelDesignLoad>(options, out JsonTypeInfo<PanelDesignLoad> jsonTypeInfo))
            {
                // The property initializer and the handler are referenced here, not called, so
                // their cost is paid only when the library first asks for property data or
                // serializes.
                JsonObjectInfoValues<PanelDesignLoad> objectInfo = new JsonObjectInfoValues<PanelDesignLoad> {
                    ObjectCreator = () => new PanelDesignLoad(), 
                    ObjectWithParameterizedConstructorCreator = null, 
                    PropertyMetadataInitializer = (JsonSerializerContext _) => PanelDesignLoadPropInit(options), 
                    ConstructorParameterMetadataInitializer = null, 
                    ConstructorAttributeProviderFactory = () => typeof(PanelDesignLoad).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null), 
                    SerializeHandler = PanelDesignLoadSerializeHandler, 
                    PolymorphismOptions = new JsonPolymorphismOptions(), 
                    TypeClassifierFactory = null
                };
                // The object info is created against the options passed in. A context holding
                // different options gets separate metadata.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // Recording this context as the originating resolver lets the library trace the
            // metadata back to the context that produced it, whichever branch created it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
