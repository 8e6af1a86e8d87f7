/*
 * Supplies System.Text.Json metadata for the panel page, popup and record types, so
 * PanelJsonContext can read and write them through explicit getters and setters instead of
 * discovering members at run time. Public JsonTypeInfo properties resolve lazily through
 * Options.GetTypeInfo and cache the result. The Create_ and PropInit methods build the object and
 * property descriptions that this resolution returns. PanelPage and PanelPopup also get direct
 * writers that emit camelCase names from cached encoded text and drop null members, matching the
 * context's WhenWritingNull setting. PanelRecord is the polymorphic root: it has no writer or
 * constructor of its own and is read and written only through its "kind" discriminator, which
 * names page, layer or widget.
 */
#nullable enable

namespace JalneTec.RalriTia.Panels;

using JalneTec.RalriTia.Panels.Layout;
using JalneTec.RalriTia.Panels.State;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

[JsonSourceGenerationOptions(WriteIndented = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, UseStringEnumConverter = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true, AllowOutOfOrderMetadataProperties = true)]
[JsonSerializable(typeof(PanelDocument))]
[JsonSerializable(typeof(PanelDocumentDelta))]
[JsonSerializable(typeof(PanelDesignFrames))]
[JsonSerializable(typeof(PanelDesignLoad))]
[JsonSerializable(typeof(PanelDesignChange))]
[JsonSerializable(typeof(PanelDesignCommand))]
[JsonSerializable(typeof(PanelDesignHit))]
[JsonSerializable(typeof(PanelLayoutVectorFile))]
[JsonSerializable(typeof(PanelStateMessage))]
[JsonSerializable(typeof(PanelRuntimeData))]
[JsonSerializable(typeof(PanelInvokeRequest))]
[JsonSerializable(typeof(PanelValueRequest))]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "11.0.15.3018")]
public sealed partial class PanelJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Explicit caches behind the PanelPopup and PanelRecord properties. They start null and are
    /// filled on first access, so only the first read per context instance pays for the options
    /// lookup.
    /// </summary>
    private JsonTypeInfo<PanelPopup> _PanelPopup;
    private JsonTypeInfo<PanelRecord> _PanelRecord;

    /// <summary>
    /// Names encoded once for the direct writers below. The spellings already follow the camelCase
    /// policy, and the writers never consult that policy, so renaming a C# property or changing the
    /// policy means updating the matching text here by hand.
    /// </summary>
    private static readonly JsonEncodedText PropName_name = JsonEncodedText.Encode("name");
    private static readonly JsonEncodedText PropName_id = JsonEncodedText.Encode("id");
    private static readonly JsonEncodedText PropName_parentId = JsonEncodedText.Encode("parentId");
    private static readonly JsonEncodedText PropName_order = JsonEncodedText.Encode("order");
    private static readonly JsonEncodedText PropName_background = JsonEncodedText.Encode("background");
    private static readonly JsonEncodedText PropName_transition = JsonEncodedText.Encode("transition");
    private static readonly JsonEncodedText PropName_idleReturn = JsonEncodedText.Encode("idleReturn");
    private static readonly JsonEncodedText PropName_sharedLayers = JsonEncodedText.Encode("sharedLayers");
    private static readonly JsonEncodedText PropName_guides = JsonEncodedText.Encode("guides");
    private static readonly JsonEncodedText PropName_scrim = JsonEncodedText.Encode("scrim");
    private static readonly JsonEncodedText PropName_closeOnScrimTap = JsonEncodedText.Encode("closeOnScrimTap");
    private static readonly JsonEncodedText PropName_dock = JsonEncodedText.Encode("dock");

    /// <summary>
    /// Each accessor resolves its metadata through the options on first use and stores it in the
    /// property's own backing field (the field keyword). The cast assumes the options hand back
    /// metadata of exactly that type.
    /// </summary>
    public JsonTypeInfo<PanelBackground> PanelBackground => field ??= (JsonTypeInfo<PanelBackground>)Options.GetTypeInfo(typeof(PanelBackground));

    public JsonTypeInfo<PanelDock> PanelDock => field ??= (JsonTypeInfo<PanelDock>)Options.GetTypeInfo(typeof(PanelDock));

    public JsonTypeInfo<PanelGuide> PanelGuide => field ??= (JsonTypeInfo<PanelGuide>)Options.GetTypeInfo(typeof(PanelGuide));

    public JsonTypeInfo<PanelIdleReturn> PanelIdleReturn => field ??= (JsonTypeInfo<PanelIdleReturn>)Options.GetTypeInfo(typeof(PanelIdleReturn));

    public JsonTypeInfo<PanelLayer> PanelLayer => field ??= (JsonTypeInfo<PanelLayer>)Options.GetTypeInfo(typeof(PanelLayer));

    public JsonTypeInfo<PanelPage> PanelPage => field ??= (JsonTypeInfo<PanelPage>)Options.GetTypeInfo(typeof(PanelPage));

    public JsonTypeInfo<PanelWidget> PanelWidget => field ??= (JsonTypeInfo<PanelWidget>)Options.GetTypeInfo(typeof(PanelWidget));

    /// <summary>
    /// Describes the nine serializable PanelPage members for the metadata-driven path. Six are
    /// declared on PanelPage, and three (Id, ParentId, Order) are declared on PanelRecord, which
    /// the page inherits. Each entry pairs a static getter and setter with the C# name.
    /// JsonPropertyName is null, so the wire name comes from the camelCase policy; for example,
    /// "IdleReturn" becomes "idleReturn".
    /// </summary>
    private static JsonPropertyInfo[] PanelPagePropInit(JsonSerializerOptions options)
    {
    // The array length must equal the number of entries filled below. Adding a member means
    // growing it and assigning the next index.
    JsonPropertyInfo[] properties = new JsonPropertyInfo[9];

        var info0 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).Name,
            Setter = static (obj, value) => ((PanelPage)obj).Name = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(string), Type.EmptyTypes, null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info0);
        // Name, Id and Order are flagged as not accepting null on get or set. The flags take
        // effect only when the options respect nullable annotations; in that case a null for these
        // members fails instead of being written or assigned.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // When "background" is absent from the input the setter is never called, so the page keeps
        // whatever value its constructor left.
        var info1 = new JsonPropertyInfoValues<PanelBackground?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).Background,
            Setter = static (obj, value) => ((PanelPage)obj).Background = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Background",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("Background", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(PanelBackground), Type.EmptyTypes, null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<PanelBackground?>(options, info1);

        var info2 = new JsonPropertyInfoValues<PanelTransition?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).Transition,
            Setter = static (obj, value) => ((PanelPage)obj).Transition = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Transition",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("Transition", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(PanelTransition), Type.EmptyTypes, null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<PanelTransition?>(options, info2);

        var info3 = new JsonPropertyInfoValues<PanelIdleReturn?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).IdleReturn,
            Setter = static (obj, value) => ((PanelPage)obj).IdleReturn = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "IdleReturn",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("IdleReturn", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(PanelIdleReturn), Type.EmptyTypes, null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<PanelIdleReturn?>(options, info3);

        // Shared layers are kept as plain strings. A JSON null assigns null rather than an empty
        // list.
        var info4 = new JsonPropertyInfoValues<List<string>?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).SharedLayers,
            Setter = static (obj, value) => ((PanelPage)obj).SharedLayers = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "SharedLayers",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("SharedLayers", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(List<string>), Type.EmptyTypes, null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo<List<string>?>(options, info4);

        // Each element of the list is handled with the PanelGuide metadata resolved through the
        // same options.
        var info5 = new JsonPropertyInfoValues<List<PanelGuide>?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPage),
            Converter = null,
            Getter = static obj => ((PanelPage)obj).Guides,
            Setter = static (obj, value) => ((PanelPage)obj).Guides = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Guides",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPage).GetProperty("Guides", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(List<PanelGuide>), Type.EmptyTypes, null),
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo<List<PanelGuide>?>(options, info5);

        // The last three entries name PanelRecord as declaring type and cast to it in the getter
        // and setter. They therefore read and write the inherited members on the page through the
        // base type.
        var info6 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static obj => ((PanelRecord)obj).Id,
            Setter = static (obj, value) => ((PanelRecord)obj).Id = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("Id", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(string), Type.EmptyTypes, null),
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
        properties[6].IsGetNullable = false;
        properties[6].IsSetNullable = false;

        var info7 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static obj => ((PanelRecord)obj).ParentId,
            Setter = static (obj, value) => ((PanelRecord)obj).ParentId = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ParentId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("ParentId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(string), Type.EmptyTypes, null),
        };
        properties[7] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info7);

        // Order is held as a string, not a number, so a value such as "10" or "a" round-trips as a
        // JSON string.
        var info8 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static obj => ((PanelRecord)obj).Order,
            Setter = static (obj, value) => ((PanelRecord)obj).Order = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Order",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("Order", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(string), Type.EmptyTypes, null),
        };
        properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
        properties[8].IsGetNullable = false;
        properties[8].IsSetNullable = false;
        return properties;
    }

    /// <summary>
    /// Direct writer for a page: it emits the object member by member instead of walking property
    /// metadata. The order is name, background, transition, idleReturn, sharedLayers and guides,
    /// then the inherited id, parentId and order, and each member whose value is null is omitted. A
    /// page with Name "Home", Id "p1", Order "a" and nothing else set gives
    /// {"name":"Home","id":"p1","order":"a"}. No "kind" member is written here.
    /// </summary>
    private void PanelPageSerializeHandler(Utf8JsonWriter writer, PanelPage? value)
    {
        // A null page becomes the JSON literal null, so a null entry in a list or property stays
        // null instead of throwing.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        {
            string? __value = value.Name;
            // This check reproduces WhenWritingNull; without it the output would contain
            // "name":null.
            if (__value != null)
            {
                writer.WriteString(PropName_name, __value!);
            }
        }

        {
            // The property name is written first and the nested writer supplies the value. The two
            // calls must stay paired, or the writer is left waiting for a value.
            PanelBackground? __value = value.Background;
            if (__value != null)
            {
                writer.WritePropertyName(PropName_background);
                PanelBackgroundSerializeHandler(writer, __value);
            }
        }

        {
            PanelTransition? __value = value.Transition;
            if (__value != null)
            {
                writer.WritePropertyName(PropName_transition);
                PanelTransitionSerializeHandler(writer, __value);
            }
        }

        {
            PanelIdleReturn? __value = value.IdleReturn;
            if (__value != null)
            {
                writer.WritePropertyName(PropName_idleReturn);
                PanelIdleReturnSerializeHandler(writer, __value);
            }
        }

        {
            // An empty list is still written as []; only null is skipped.
            List<string>? __value = value.SharedLayers;
            if (__value != null)
            {
                writer.WritePropertyName(PropName_sharedLayers);
                ListStringSerializeHandler(writer, __value);
            }
        }

        {
            List<PanelGuide>? __value = value.Guides;
            if (__value != null)
            {
                writer.WritePropertyName(PropName_guides);
                ListPanelGuideSerializeHandler(writer, __value);
            }
        }

        {
            // The inherited record members come after the page's own members, so they appear last
            // in the output.
            string? __value = value.Id;
            if (__value != null)
            {
                writer.WriteString(PropName_id, __value!);
            }
        }

        {
            string? __value = value.ParentId;
            if (__value != null)
            {
                writer.WriteString(PropName_parentId, __value!);
            }
        }

        {
            string? __value = value.Order;
            if (__value != null)
            {
                writer.WriteString(PropName_order, __value!);
            }
        }

        writer.WriteEndObject();
    }

    /// <summary>
    /// Same lazy lookup as the other accessors, but it uses the explicit _PanelPopup field.
    /// </summary>
    public JsonTypeInfo<PanelPopup> PanelPopup => _PanelPopup ??= (JsonTypeInfo<PanelPopup>)Options.GetTypeInfo(typeof(PanelPopup));

    /// <summary>
    /// Builds PanelPopup metadata when the options resolve that type through this context. If the
    /// options hold a custom converter for PanelPopup, the helper returns metadata built around
    /// that converter and the object description below is skipped.
    /// </summary>
    private JsonTypeInfo<PanelPopup> Create_PanelPopup(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelPopup>(options, out JsonTypeInfo<PanelPopup> jsonTypeInfo))
        {
            // New popups come from the parameterless constructor, and PanelPopupPropInit describes
            // the members lazily. The direct writer below handles writing, and the empty
            // polymorphism options leave the popup without derived types.
            var objectInfo = new JsonObjectInfoValues<PanelPopup>
            {
                ObjectCreator = static () => new PanelPopup(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => PanelPopupPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(PanelPopup).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, Type.EmptyTypes, null),
                SerializeHandler = PanelPopupSerializeHandler,
                PolymorphismOptions = new JsonPolymorphismOptions
                {
                },
                TypeClassifierFactory = null,
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PanelPopup>(options, objectInfo);
            // Number handling is left at the default, and the context options set none, so quoted
            // numbers are not accepted where a number is expected.
            jsonTypeInfo.NumberHandling = default;

        }
        // Set on both branches, so even metadata built around a custom converter reports this
        // context as its source.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Four popup members: Scrim, CloseOnScrimTap, Dock and Transition. Only Transition is declared
    /// nullable.
    /// </summary>
    private static JsonPropertyInfo[] PanelPopupPropInit(JsonSerializerOptions options)
    {
    JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

        // Booleans are value types, so WhenWritingNull never drops them. An absent JSON member
        // leaves the constructor's value in place.
        var info0 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPopup),
            Converter = null,
            Getter = static obj => ((PanelPopup)obj).Scrim,
            Setter = static (obj, value) => ((PanelPopup)obj).Scrim = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Scrim",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPopup).GetProperty("Scrim", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(bool), Type.EmptyTypes, null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);

        var info1 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPopup),
            Converter = null,
            Getter = static obj => ((PanelPopup)obj).CloseOnScrimTap,
            Setter = static (obj, value) => ((PanelPopup)obj).CloseOnScrimTap = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "CloseOnScrimTap",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPopup).GetProperty("CloseOnScrimTap", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(bool), Type.EmptyTypes, null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);

        // Dock is declared without a nullable annotation, which matches the writer below emitting
        // it unconditionally.
        var info2 = new JsonPropertyInfoValues<PanelDock>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPopup),
            Converter = null,
            Getter = static obj => ((PanelPopup)obj).Dock,
            Setter = static (obj, value) => ((PanelPopup)obj).Dock = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Dock",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPopup).GetProperty("Dock", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(PanelDock), Type.EmptyTypes, null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<PanelDock>(options, info2);

        var info3 = new JsonPropertyInfoValues<PanelTransition?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelPopup),
            Converter = null,
            Getter = static obj => ((PanelPopup)obj).Transition,
            Setter = static (obj, value) => ((PanelPopup)obj).Transition = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Transition",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelPopup).GetProperty("Transition", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, typeof(PanelTransition), Type.EmptyTypes, null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<PanelTransition?>(options, info3);
        return properties;
    }

    /// <summary>
    /// Direct writer for a popup. Scrim, closeOnScrimTap and dock are always written, and only
    /// transition is skipped when null. A popup with Scrim true, CloseOnScrimTap false and no
    /// transition gives {"scrim":true,"closeOnScrimTap":false,"dock":…}, where the PanelDock
    /// metadata decides the form of the dock value.
    /// </summary>
    private void PanelPopupSerializeHandler(Utf8JsonWriter writer, PanelPopup? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteBoolean(PropName_scrim, value.Scrim);
        writer.WriteBoolean(PropName_closeOnScrimTap, value.CloseOnScrimTap);
        writer.WritePropertyName(PropName_dock);
        // Dock goes through the PanelDock metadata rather than a direct writer, so whatever
        // converter the options bind to that type decides how it appears.
        JsonSerializer.Serialize(writer, value.Dock, PanelDock);

        {
            PanelTransition? __value = value.Transition;
            if (__value != null)
            {
                // Pages and popups share the same transition writer, so a change to the transition
                // format affects both.
                writer.WritePropertyName(PropName_transition);
                PanelTransitionSerializeHandler(writer, __value);
            }
        }

        writer.WriteEndObject();
    }

    /// <summary>
    /// Lazily cached PanelRecord metadata, used whenever a value is read or written as the base
    /// record type.
    /// </summary>
    public JsonTypeInfo<PanelRecord> PanelRecord => _PanelRecord ??= (JsonTypeInfo<PanelRecord>)Options.GetTypeInfo(typeof(PanelRecord));

    public JsonTypeInfo<PanelTransition> PanelTransition => field ??= (JsonTypeInfo<PanelTransition>)Options.GetTypeInfo(typeof(PanelTransition));

    /// <summary>
    /// Builds the polymorphic metadata for the record base. With no object creator and no direct
    /// writer, a PanelRecord value can only be created or written as one of the listed derived
    /// types, chosen by the "kind" member.
    /// </summary>
    private JsonTypeInfo<PanelRecord> Create_PanelRecord(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelRecord>(options, out JsonTypeInfo<PanelRecord> jsonTypeInfo))
        {
            // "kind" maps "page" to PanelPage, "layer" to PanelLayer and "widget" to PanelWidget.
            // Reading an unknown kind throws, because unrecognized discriminators are not ignored.
            // Writing an instance of an unlisted subtype also throws. Because the context allows
            // out-of-order metadata, "kind" may follow other members; for example,
            // {"id":"p1","kind":"page","order":"a"} reads as a PanelPage.
            var objectInfo = new JsonObjectInfoValues<PanelRecord>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => PanelRecordPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = null,
                SerializeHandler = null,
                PolymorphismOptions = new JsonPolymorphismOptions
                {
                    IgnoreUnrecognizedTypeDiscriminators = false,
                    TypeDiscriminatorPropertyName = "kind",
                    UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization,
                    DerivedTypes = {
                        new JsonDerivedType(typeof(PanelPage), "page"),
                        new JsonDerivedType(typeof(PanelLayer), "layer"),
                        new JsonDerivedType(typeof(PanelWidget), "widget"),
                    },
                },
                TypeClassifierFactory = null,
            };

            // Adding a new record subtype requires listing it above with its own discriminator, or
            // values of that subtype cannot be written through this metadata.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PanelRecord>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;

        }
        // Set whether or not a custom converter supplied the metadata, so this context is always
        // recorded as the resolver that produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
