namespace JalneTec.RalriTia.Panels
{
    public sealed partial class PanelJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] PanelDesignLoadPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Seq,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Seq = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Seq",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("Seq", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Type.EmptyTypes, null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::JalneTec.RalriTia.Panels.PanelDocument>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Document,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Document = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Document",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("Document", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::JalneTec.RalriTia.Panels.PanelDocument), global::System.Type.EmptyTypes, null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).PageId,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).PageId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PageId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("PageId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::JalneTec.RalriTia.Panels.PanelSizeClass?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).SizeClass,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).SizeClass = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SizeClass",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("SizeClass", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::JalneTec.RalriTia.Panels.PanelSizeClass?), global::System.Type.EmptyTypes, null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<string>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).VisibleLayers,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).VisibleLayers = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VisibleLayers",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("VisibleLayers", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<string>), global::System.Type.EmptyTypes, null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::JalneTec.RalriTia.Panels.State.PanelWidgetState>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad),
                Converter = null,
                Getter = static obj => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Preview,
                Setter = static (obj, value) => ((global::JalneTec.RalriTia.Panels.PanelDesignLoad)obj).Preview = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Preview",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDesignLoad).GetProperty("Preview", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.Dictionary<string, global::JalneTec.RalriTia.Panels.State.PanelWidgetState>), global::System.Type.EmptyTypes, null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            return properties;
        }

        private void PanelDesignLoadSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::JalneTec.RalriTia.Panels.PanelDesignLoad? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteNumber(PropName_seq, value.Seq);

            global::JalneTec.RalriTia.Panels.PanelDocument? valueDocument = value.Document;
            if (valueDocument is not null)
            {
                writer.WritePropertyName(PropName_document);
                PanelDocumentSerializeHandler(writer, valueDocument);
            }

            string? valuePageId = value.PageId;
            if (valuePageId is not null)
            {
                writer.WriteString(PropName_pageId, valuePageId);
            }

            global::JalneTec.RalriTia.Panels.PanelSizeClass? valueSizeClass = value.SizeClass;
            if (valueSizeClass.HasValue)
            {
                writer.WritePropertyName(PropName_sizeClass);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueSizeClass, NullablePanelSizeClass);
            }

            global::System.Collections.Generic.List<string>? valueVisibleLayers = value.VisibleLayers;
            if (valueVisibleLayers is not null)
            {
                writer.WritePropertyName(PropName_visibleLayers);
                ListStringSerializeHandler(writer, valueVisibleLayers);
            }

            global::System.Collections.Generic.Dictionary<string, global::JalneTec.RalriTia.Panels.State.PanelWidgetState>? valuePreview = value.Preview;
            if (valuePreview is not null)
            {
                writer.WritePropertyName(PropName_preview);
                DictionaryStringPanelWidgetStateSerializeHandler(writer, valuePreview);
            }

            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDock> PanelDock => _PanelDock ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDock>)Options.GetTypeInfo(typeof(global::JalneTec.RalriTia.Panels.PanelDock))!;

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDock> Create_PanelDock(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalneTec.RalriTia.Panels.PanelDock>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDock> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.JsonConverter jsonConverter = ExpandConverter(typeof(global::JalneTec.RalriTia.Panels.PanelDock), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::JalneTec.RalriTia.Panels.PanelDock>(), options, true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::JalneTec.RalriTia.Panels.PanelDock>(options, jsonConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDocument> PanelDocument => _PanelDocument ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDocument>)Options.GetTypeInfo(typeof(global::JalneTec.RalriTia.Panels.PanelDocument))!;

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDocument> Create_PanelDocument(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalneTec.RalriTia.Panels.PanelDocument>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::JalneTec.RalriTia.Panels.PanelDocument> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::JalneTec.RalriTia.Panels.PanelDocument>
                {
                    ObjectCreator = static () => new global::JalneTec.RalriTia.Panels.PanelDocument(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => PanelDocumentPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::JalneTec.RalriTia.Panels.PanelDocument).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Type.EmptyTypes, null),
                    SerializeHandler = PanelDocumentSerializeHandler,
                    PolymorphismOptions = new global::System.Text.Json.Serialization.Metadata.JsonPolymorphismOptions(),
                    TypeClassifierFactory = null
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::JalneTec.RalriTia.Panels.PanelDocument>(options, objectInfo);
                ((global::System.Text.Json.Serialization.Metadata.JsonTypeInfo)jsonTypeInfo).NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
