/*
 * Exposes the entity catalog as one JSON resource, fetched afresh from the catalog manager on
 * every read.
 */
using System.ComponentModel;
using System.Text.Json;
using JalneTec.RalriTia.Integration;
using JalneTec.RalriTia.Interfaces;
using ModelContextProtocol.Server;

namespace JalneTec.RalriTia.Mcp;

/// <summary>The entity catalog as a resource the assistant can read in full.</summary>
[McpServerResourceType]
public class JalneTecMcpResources
{
    [McpServerResource(UriTemplate = "jalnetec://entities", Name = "entities", MimeType = "application/json")]
    [Description("Every controllable entity: code, name, kind and the choices or range it takes.")]
    public static async Task<string> Entities(IEntityCatalogManager entityCatalog)
    {
        var catalog = await entityCatalog.GetCatalog();
        // Each PluginEntity is mapped through IntegrationWire.ToEntity before serializing, so the
        // resource shows the same entity shape that list_entities returns.
        return JsonSerializer.Serialize(catalog.Select(IntegrationWire.ToEntity), IntegrationWire.JsonOptions);
    }
}
