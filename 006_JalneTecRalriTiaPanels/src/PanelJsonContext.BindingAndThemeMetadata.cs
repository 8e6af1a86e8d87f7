/*
 * Supplies System.Text.Json metadata for PanelRecord, the PanelSizeClass and PanelSurfaceVariant
 * enums, nullable PanelSizeClass, PanelStateBinding, PanelThemeRef and PanelTransition, so they
 * can be serialized without reflection-based member discovery. Each public property caches a typed
 * JsonTypeInfo, fetched once through Options.GetTypeInfo. Each Create_ method builds that
 * metadata, but a runtime custom converter registered in the options always wins over what is
 * built here. Object types get a parameterless creator, a property initializer that captures the
 * options, and a handler that writes the object directly with the class's PropName_ fields. Every
 * Create_ method stamps OriginatingResolver with this context.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JalneTec.RalriTia.Panels;

public sealed partial class PanelJsonContext : JsonSerializerContext {
    /// <summary>
    /// Builds string property metadata for Id, ParentId and Order in that array order, which is the
    /// order the properties appear in the type's metadata. Only Id and Order are flagged
    /// non-nullable; ParentId keeps the default, so a null ParentId is accepted both ways.
    /// </summary>
    private static JsonPropertyInfo[] PanelRecordPropInit(JsonSerializerOptions options) {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[3];
        // Converter null makes the string converter come from the options, and JsonPropertyName
        // null leaves the name "Id" to the options' naming policy. AttributeProviderFactory uses
        // reflection only if attribute data is asked for, and it looks up the exact property by
        // name, type string and no index parameters.
        JsonPropertyInfoValues<string> id = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static (obj) => ((PanelRecord)obj).Id,
            Setter = static (obj, value) => ((PanelRecord)obj).Id = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, id);
        // These flags are only checked when the options enable nullable-annotation enforcement. In
        // that mode, writing a PanelRecord whose Id is null, or reading a JSON null into Id,
        // throws instead of passing null through.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;
        JsonPropertyInfoValues<string> parentId = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static (obj) => ((PanelRecord)obj).ParentId,
            Setter = static (obj, value) => ((PanelRecord)obj).ParentId = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ParentId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("ParentId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        // No nullability flags are set here, so ParentId may be null even when annotation
        // enforcement is on, unlike its neighbours.
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, parentId);
        JsonPropertyInfoValues<string> order = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelRecord),
            Converter = null,
            Getter = static (obj) => ((PanelRecord)obj).Order,
            Setter = static (obj, value) => ((PanelRecord)obj).Order = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Order",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelRecord).GetProperty("Order", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        // Order is typed as string, not a number, so options-level NumberHandling does not apply
        // to it; it gets the same non-null rule as Id.
        properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, order);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;
        return properties;
    }

    /// <summary>
    ///  Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelSizeClass> PanelSizeClass {
        // The cast result is cached in _PanelSizeClass, so later reads skip the options lookup.
        // The cast assumes the options resolve PanelSizeClass to a JsonTypeInfo of exactly that
        // type.
        get {
            return _PanelSizeClass ?? (_PanelSizeClass = (JsonTypeInfo<PanelSizeClass>)Options.GetTypeInfo(typeof(PanelSizeClass)));
        }
    }

    /// <summary>
    /// Custom converters in the options take priority. Only when none handles PanelSizeClass does
    /// the string-enum converter below apply.
    /// </summary>
    private JsonTypeInfo<PanelSizeClass> Create_PanelSizeClass(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelSizeClass>(options, out JsonTypeInfo<PanelSizeClass> jsonTypeInfo)) {
            // JsonStringEnumConverter writes and reads enum members by name instead of by integer.
            // With ignoreSerializationAttributes set to true, converter attributes on the type are
            // not consulted in this step.
            var converter = ExpandConverter(typeof(PanelSizeClass), new JsonStringEnumConverter<PanelSizeClass>(), options, ignoreSerializationAttributes: true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<PanelSizeClass>(options, converter);
        }

        // Set on both branches, so even a custom-converter result reports this context as its
        // origin.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    ///  Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelSizeClass?> NullablePanelSizeClass {
        // Same lazy caching as PanelSizeClass, but keyed on the Nullable<PanelSizeClass> type,
        // which is a separate metadata entry.
        get {
            return _NullablePanelSizeClass ?? (_NullablePanelSizeClass = (JsonTypeInfo<PanelSizeClass?>)Options.GetTypeInfo(typeof(PanelSizeClass?)));
        }
    }

    private JsonTypeInfo<PanelSizeClass?> Create_NullablePanelSizeClass(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelSizeClass?>(options, out JsonTypeInfo<PanelSizeClass?> jsonTypeInfo)) {
            // The nullable converter maps a JSON null to a null value and hands any other token to
            // the converter the options hold for PanelSizeClass. When that is the string-enum
            // converter above, a non-null value is still written by name.
            var converter = JsonMetadataServices.GetNullableConverter<PanelSizeClass>(options);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<PanelSizeClass?>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelStateBinding> PanelStateBinding {
        get {
            return _PanelStateBinding ?? (_PanelStateBinding = (JsonTypeInfo<PanelStateBinding>)Options.GetTypeInfo(typeof(PanelStateBinding)));
        }
    }

    /// <summary>
    /// Builds object metadata unless a runtime converter for PanelStateBinding exists; the steps
    /// mirror PanelThemeRef and PanelTransition below.
    /// </summary>
    private JsonTypeInfo<PanelStateBinding> Create_PanelStateBinding(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelStateBinding>(options, out JsonTypeInfo<PanelStateBinding> jsonTypeInfo)) {
            // ObjectCreator calls the parameterless constructor, then properties are set one by
            // one; no constructor parameters are bound. The initializer lambda ignores its
            // argument and captures the options passed to this method.
            JsonObjectInfoValues<PanelStateBinding> objectInfo = new JsonObjectInfoValues<PanelStateBinding>() {
                ObjectCreator = static () => new PanelStateBinding(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) => PanelStateBindingPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(PanelStateBinding).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<System.Type>(), null),
                SerializeHandler = PanelStateBindingSerializeHandler,
                PolymorphismOptions = new JsonPolymorphismOptions(),
                TypeClassifierFactory = null
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PanelStateBinding>(options, objectInfo);
            // Null NumberHandling means the type adds no override and the options-level setting
            // applies.
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Declares four string properties, ControlValue, Value, Entity and Code, none flagged
    /// non-nullable, so any of them may be null on read or write.
    /// </summary>
    private static JsonPropertyInfo[] PanelStateBindingPropInit(JsonSerializerOptions options) {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[4];
        JsonPropertyInfoValues<string> controlValue = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelStateBinding),
            Converter = null,
            Getter = static (obj) => ((PanelStateBinding)obj).ControlValue,
            Setter = static (obj, value) => ((PanelStateBinding)obj).ControlValue = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ControlValue",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelStateBinding).GetProperty("ControlValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, controlValue);
        JsonPropertyInfoValues<string> value = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelStateBinding),
            Converter = null,
            Getter = static (obj) => ((PanelStateBinding)obj).Value,
            Setter = static (obj, value) => ((PanelStateBinding)obj).Value = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelStateBinding).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        // Array positions 0 to 3 fix the metadata order, which matches the order the direct writer
        // below uses.
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, value);
        JsonPropertyInfoValues<string> entity = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelStateBinding),
            Converter = null,
            Getter = static (obj) => ((PanelStateBinding)obj).Entity,
            Setter = static (obj, value) => ((PanelStateBinding)obj).Entity = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Entity",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelStateBinding).GetProperty("Entity", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, entity);
        JsonPropertyInfoValues<string> code = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelStateBinding),
            Converter = null,
            Getter = static (obj) => ((PanelStateBinding)obj).Code,
            Setter = static (obj, value) => ((PanelStateBinding)obj).Code = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Code",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelStateBinding).GetProperty("Code", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, code);
        return properties;
    }

    /// <summary>
    /// Writes PanelStateBinding straight to the writer when the serializer takes this direct path.
    /// A null instance becomes a JSON null literal, not an empty object.
    /// </summary>
    private void PanelStateBindingSerializeHandler(Utf8JsonWriter writer, PanelStateBinding? value) {
        if (value == null) {
            writer.WriteNullValue();
            return;
        }

        // Each property sits in its own block so the local names cannot collide. A property is
        // written only when non-null, so null members are left out entirely rather than written as
        // null. For example, ControlValue "a" with the other three null yields an object holding
        // one property.
        writer.WriteStartObject();
        {
            string? controlValue = value.ControlValue;
            if (controlValue != null) {
                writer.WriteString(PropName_controlValue, controlValue);
            }
        }

        {
            // The local is named valueRaw because value is already the method parameter holding
            // the whole binding.
            string? valueRaw = value.Value;
            if (valueRaw != null) {
                writer.WriteString(PropName_value, valueRaw);
            }
        }

        {
            string? entity = value.Entity;
            if (entity != null) {
                writer.WriteString(PropName_entity, entity);
            }
        }

        {
            string? code = value.Code;
            if (code != null) {
                writer.WriteString(PropName_code, code);
            }
        }

        // Closes the object opened above; the writer needs the start and end calls balanced or it
        // rejects later writes.
        writer.WriteEndObject();
    }

    /// <summary>
    ///  Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelSurfaceVariant> PanelSurfaceVariant {
        get {
            // Lazy cache for the surface-variant enum metadata, following the same pattern as
            // PanelSizeClass.
            return _PanelSurfaceVariant ?? (_PanelSurfaceVariant = (JsonTypeInfo<PanelSurfaceVariant>)Options.GetTypeInfo(typeof(PanelSurfaceVariant)));
        }
    }

    private JsonTypeInfo<PanelSurfaceVariant> Create_PanelSurfaceVariant(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelSurfaceVariant>(options, out JsonTypeInfo<PanelSurfaceVariant> jsonTypeInfo)) {
            // Uses the same string-enum handling as PanelSizeClass, so variant values are written
            // as member names unless a runtime converter overrides it.
            var converter = ExpandConverter(typeof(PanelSurfaceVariant), new JsonStringEnumConverter<PanelSurfaceVariant>(), options, ignoreSerializationAttributes: true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<PanelSurfaceVariant>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelThemeRef> PanelThemeRef {
        get {
            return _PanelThemeRef ?? (_PanelThemeRef = (JsonTypeInfo<PanelThemeRef>)Options.GetTypeInfo(typeof(PanelThemeRef)));
        }
    }

    /// <summary>
    /// Object metadata for PanelThemeRef: a parameterless creator, two properties and the direct
    /// writer below.
    /// </summary>
    private JsonTypeInfo<PanelThemeRef> Create_PanelThemeRef(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelThemeRef>(options, out JsonTypeInfo<PanelThemeRef> jsonTypeInfo)) {
            JsonObjectInfoValues<PanelThemeRef> objectInfo = new JsonObjectInfoValues<PanelThemeRef>() {
                ObjectCreator = static () => new PanelThemeRef(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) => PanelThemeRefPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(PanelThemeRef).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<System.Type>(), null),
                SerializeHandler = PanelThemeRefSerializeHandler,
                PolymorphismOptions = new JsonPolymorphismOptions(),
                TypeClassifierFactory = null
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PanelThemeRef>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Id is flagged non-nullable; Overrides, a string-to-string dictionary, keeps the default and
    /// may be null.
    /// </summary>
    private static JsonPropertyInfo[] PanelThemeRefPropInit(JsonSerializerOptions options) {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];
        JsonPropertyInfoValues<string> id = new JsonPropertyInfoValues<string>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelThemeRef),
            Converter = null,
            Getter = static (obj) => ((PanelThemeRef)obj).Id,
            Setter = static (obj, value) => ((PanelThemeRef)obj).Id = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelThemeRef).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<System.Type>(), null)
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, id);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;
        // The dictionary's converter comes from the options. Keys become JSON property names and
        // values become JSON strings.
        JsonPropertyInfoValues<Dictionary<string, string>> overrides = new JsonPropertyInfoValues<Dictionary<string, string>>() {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(PanelThemeRef),
            Converter = null,
            Getter = static (obj) => ((PanelThemeRef)obj).Overrides,
            Setter = static (obj, value) => ((PanelThemeRef)obj).Overrides = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Overrides",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(PanelThemeRef).GetProperty("Overrides", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Dictionary<string, string>), System.Array.Empty<System.Type>(), null)
        };
        // No nullability flags are set, so a missing or null Overrides is allowed even when
        // annotation checks are on.
        properties[1] = JsonMetadataServices.CreatePropertyInfo<Dictionary<string, string>>(options, overrides);
        return properties;
    }

    /// <summary>
    /// Null instance becomes JSON null. Otherwise Id and Overrides are each written only when
    /// non-null, in that order.
    /// </summary>
    private void PanelThemeRefSerializeHandler(Utf8JsonWriter writer, PanelThemeRef? value) {
        if (value == null) {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        {
            string? id = value.Id;
            if (id != null) {
                writer.WriteString(PropName_id, id);
            }
        }

        {
            Dictionary<string, string>? overrides = value.Overrides;
            if (overrides != null) {
                // The property name has to be written immediately before the dictionary value;
                // writing anything else between the two would leave the writer in an invalid
                // state.
                writer.WritePropertyName(PropName_overrides);
                // Delegates to the class's dictionary writer, which emits the nested object for
                // the overrides.
                DictionaryStringStringSerializeHandler(writer, overrides);
            }
        }

        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines how DefaultJsonTypeInfoResolver and JsonSerializerOptions.TypeInfoResolver should resolve metadata for the associated type.
    /// </summary>
    public JsonTypeInfo<PanelTransition> PanelTransition {
        get {
            return _PanelTransition ?? (_PanelTransition = (JsonTypeInfo<PanelTransition>)Options.GetTypeInfo(typeof(PanelTransition)));
        }
    }

    /// <summary>
    /// PanelTransition follows the same object pattern: a runtime converter check, then a
    /// parameterless creator, a property initializer over the captured options and a direct writer.
    /// </summary>
    private JsonTypeInfo<PanelTransition> Create_PanelTransition(JsonSerializerOptions options) {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PanelTransition>(options, out JsonTypeInfo<PanelTransition> jsonTypeInfo)) {
            JsonObjectInfoValues<PanelTransition> objectInfo = new JsonObjectInfoValues<PanelTransition>() {
                ObjectCreator = static () => new PanelTransition(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) => PanelTransitionPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(PanelTransition).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Array.Empty<System.Type>(), null),
                SerializeHandler = PanelTransitionSerializeHandler,
                PolymorphismOptions = new JsonPolymorphismOptions(),
                TypeClassifierFactory = null
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PanelTransition>(options, objectInfo);
            // As with the other object types, a null NumberHandling defers to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // Every path through this method, including the custom-converter one, marks the result as
        // coming from this context before returning it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
