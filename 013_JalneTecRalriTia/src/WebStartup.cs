/*
 * Sets up the web host: ConfigureServices registers file-based Data Protection keys (deleting key
 * files that contain XML-encryption markup first), SignalR, JWT-bearer and API-key authentication
 * with three authorization policies, filtered controllers, SPA static files and a stateless MCP
 * server, then removes MCP's idle-tracking hosted service. Configure links host shutdown to the
 * lifetime control and builds the request pipeline in a required order. A gate after routing
 * answers 404 on MCP or integration paths that the host config has disabled, and 403 on a
 * satellite runtime, before authentication runs. Precompressed variants are served ahead of the
 * SPA static files, and unmatched requests fall back to the SPA entry page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using JalneTec.RalriTia.Authentication;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Mcp;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.StaticFiles;
using JalneTec.RalriTia.UserActivities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SpaServices.StaticFiles;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ModelContextProtocol.AspNetCore;
using ModelContextProtocol.Server;
using Serilog;

namespace JalneTec.RalriTia;

public class WebStartup
{
    public WebStartup(IConfiguration configuration, IWebHostEnvironment hostEnvironment)
    {
        Configuration = configuration;
        HostEnvironment = hostEnvironment;
        Log.Logger.Debug("Content Root: {ContentRootPath}", hostEnvironment.ContentRootPath);
        Log.Logger.Debug("Web Root: {WebRootPath}", hostEnvironment.WebRootPath);
    }
    public IConfiguration Configuration { get; }
    public IWebHostEnvironment HostEnvironment { get; }

    /// <summary>
    /// Removes Data Protection key files that were written with XML encryption.
    /// </summary>
    private static void RemoveLegacyEncryptedDataProtectionKeys(string dataProtectionFolder)
    {
        // The outer catch covers failing to enumerate the folder itself; a warning is logged and
        // startup goes on with no files removed.
        try
        {
            foreach (var keyFile in Directory.EnumerateFiles(dataProtectionFolder, "key-*.xml"))
            {
                // Each file has its own try, so one unreadable or locked key file is logged and
                // skipped without stopping the scan of the rest.
                try
                {
                    var text = File.ReadAllText(keyFile);
                    // The match is an ordinal substring test on the whole file text; a file that
                    // does not mention the XML Encryption namespace is kept untouched.
                    if (!text.Contains("http://www.w3.org/2001/04/xmlenc#", StringComparison.Ordinal))
                    {
                        continue;
                    }

                    // Once a key is deleted, payloads protected with that key can no longer be
                    // unprotected.
                    File.Delete(keyFile);
                    Log.Logger.Information("Removed legacy encrypted Data Protection key {File}", Path.GetFileName(keyFile));
                }
                catch (Exception ex)
                {
                    Log.Logger.Warning(ex, "Failed to inspect or remove Data Protection key {File}", Path.GetFileName(keyFile));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Logger.Warning(ex, "Failed to scan Data Protection folder {Folder} for legacy keys", dataProtectionFolder);
        }
    }

    public void ConfigureServices(IServiceCollection services)
    {
        // CreateDirectory does nothing if the folder exists, and it has to run first so the scan
        // below does not fail on a fresh data folder.
        var dataProtectionFolder = Path.Combine(ConfigManager.DataFolder, "_system", "DataProtection");
        Directory.CreateDirectory(dataProtectionFolder);
        RemoveLegacyEncryptedDataProtectionKeys(dataProtectionFolder);

        // A fixed application name keeps protected payloads readable by any app instance that
        // shares this key folder and name, regardless of its content root.
        services.AddDataProtection()
            .SetApplicationName("RalriTia")
            .PersistKeysToFileSystem(new DirectoryInfo(dataProtectionFolder));

        // Bearer options come from ConfigureJwtBearerOptions through this IConfigureOptions
        // registration, which is why AddJwtBearer below takes no configuration lambda.
        services.AddSingleton<IConfigureOptions<Microsoft.AspNetCore.Authentication.JwtBearer.JwtBearerOptions>, ConfigureJwtBearerOptions>();
        services.AddRouting();
        services.AddSignalR(config =>
        {
            config.EnableDetailedErrors = true;
            config.DisableImplicitFromServicesParameters = true;
            // With a limit of 1, each client's hub invocations run one at a time.
            config.MaximumParallelInvocationsPerClient = 1; // default 1
        }).AddJsonProtocol(options =>
        {
            options.PayloadSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        });
        // Bearer is the default for authentication and challenge; the ApiKey scheme is used only
        // where a policy names it explicitly.
        services.AddAuthentication(options =>
        {
            options.DefaultAuthenticateScheme = "Bearer";
            options.DefaultChallengeScheme = "Bearer";
        })
            .AddJwtBearer()
            .AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, ApiKeyAuthenticationHandler>("ApiKey", null);

        // McpAccess accepts either scheme, while the other two policies accept only API keys and
        // tell them apart by the api_type claim, which must equal the enum member's name, for
        // example "Integration".
        services.AddAuthorization(options =>
        {
            options.AddPolicy("McpAccess", policy =>
            {
                policy.AddAuthenticationSchemes("Bearer", "ApiKey");
                policy.RequireAuthenticatedUser();
            });

            options.AddPolicy("IntegrationAccess", policy =>
            {
                policy.AddAuthenticationSchemes("ApiKey");
                policy.RequireAuthenticatedUser();
                policy.RequireClaim("api_type",
                    BusinessObject.ApiTypes.Integration.ToString());
            });

            options.AddPolicy("LinkedUnitAccess", policy =>
            {
                policy.AddAuthenticationSchemes("ApiKey");
                policy.RequireAuthenticatedUser();
                policy.RequireClaim("api_type",
                    BusinessObject.ApiTypes.LinkedUnit.ToString());
            });
        });

        services.AddSingleton<JalneTec.RalriTia.Integration.IntegrationApiState>();

        services.AddSingleton<IJWTManagerRepository, JWTManagerRepository>();

        services.Configure<Microsoft.AspNetCore.Server.Kestrel.Core.KestrelServerOptions>(options =>
        {
            // Null removes Kestrel's request body size limit for every request.
            options.Limits.MaxRequestBodySize = null;
        });

        services.Configure<RouteOptions>(options =>
        {
            options.AppendTrailingSlash = true;
        });

        // These form limits at int.MaxValue keep form parsing from rejecting large multipart
        // bodies before the body-size setting above applies.
        services.Configure<Microsoft.AspNetCore.Http.Features.FormOptions>(options =>
        {
            options.ValueLengthLimit = int.MaxValue;
            options.MultipartBodyLengthLimit = int.MaxValue;
            options.MultipartHeadersLengthLimit = int.MaxValue;
        });

        services.AddControllers(options =>
        {
            options.Filters.Add<JalneTec.RalriTia.Authorization.PermissionAuthorizationFilter>();
            options.Filters.Add<UserActivityFilter>();
            options.Filters.Add<HttpResponseExceptionFilter>();
            options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true; // the models leave optional fields unset
        })
            .AddJsonOptions(o =>
            {
                o.JsonSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
                o.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
            })
            .ConfigureApiBehaviorOptions(o =>
            {
                // The built-in factory is captured and called last, so clients get the usual
                // validation response; the wrapper only logs each model error first.
                var defaultFactory = o.InvalidModelStateResponseFactory;
                o.InvalidModelStateResponseFactory = (context) =>
                {
                    var modelLogger = context.HttpContext.RequestServices.GetRequiredService<ILogger<WebApplication>>();
                    foreach (var error in context.ModelState.Values.SelectMany(v => v.Errors))
                    {
                        modelLogger.LogWarning("Invalid model state: {Message}", error.ErrorMessage);
                    }

                    return defaultFactory(context);
                };
            });

        // In production, the SPA files will be served from this directory
        services.AddSpaStaticFiles(configuration => { configuration.RootPath = "ClientApp"; });

        services
            .AddMcpServer(options =>
            {
                // If the assembly carries no version, the server reports "1.0.0".
                options.ServerInfo = new ModelContextProtocol.Protocol.Implementation
                {
                    Name = "DMX Core 100",
                    Version = typeof(WebStartup).Assembly.GetName().Version?.ToString() ?? "1.0.0"
                };
            })
            .WithHttpTransport(options =>
            {
                // Stateless transport keeps no session between requests, which is why the
                // idle-tracking service is removed afterward.
                options.Stateless = true;
            })
            .AddAuthorizationFilters()
            .WithRequestFilters(filters =>
            {
                filters.AddCallToolFilter(McpUserActivityFilter.Create);
            })
            .WithJalneTecMcpTools()
            .WithResources<JalneTecMcpResources>()
            .WithPrompts<JalneTecMcpPrompts>();

        // This must follow AddMcpServer, otherwise the hosted service it looks for is not yet in
        // the collection.
        RemoveStatelessMcpIdleTrackingService(services);
    }

    /// <summary>
    /// For stateless MCP servers there is nothing to time out, so the idle-tracking host is removed.
    /// </summary>
    private static void RemoveStatelessMcpIdleTrackingService(IServiceCollection services)
    {
        // The scan walks backward, removes the first matching hosted service it meets and stops;
        // the type is matched by full name string, so if no registration has that name, nothing is
        // removed.
        for (var index = services.Count - 1; index >= 0; index--)
        {
            var descriptor = services[index];
            if (descriptor.ServiceType != typeof(Microsoft.Extensions.Hosting.IHostedService))
            {
                continue;
            }

            if (descriptor.ImplementationType?.FullName == "ModelContextProtocol.AspNetCore.IdleTrackingBackgroundService")
            {
                services.RemoveAt(index);
                return;
            }
        }
    }

    private void ShuttingDown(ILifetimeControl lifetimeControl)
    {
        Log.Logger.Warning("Shutting down");
        lifetimeControl.Shutdown("web host application lifetime stopping");
    }

    /// <summary>
    /// Registers application stop handling and configures the Web API host pipeline.
    /// </summary>
    public void Configure(
        IApplicationBuilder app,
        IIoManager ioManager,
        IWebHostEnvironment hostEnvironment,
        IHostApplicationLifetime applicationLifetime,
        ILifetimeControl lifetimeControl)
    {
        // Host shutdown is forwarded to the application's lifetime control, so its own shutdown
        // runs when the web host stops.
        applicationLifetime.ApplicationStopping.Register(() => ShuttingDown(lifetimeControl));
        if (hostEnvironment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        app.UsePanelWebFiles();
        app.UseRouting();

        // This gate sits after UseRouting and before UseAuthentication, so disabled or refused MCP
        // and integration requests are answered without any authentication attempt.
        app.Use(async (context, next) =>
        {
            var requestPath = context.Request.Path;
            var isMcpPath = requestPath.StartsWithSegments("/mcp");
            var isIntegrationPath = requestPath.StartsWithSegments(JalneTec.RalriTia.Integration.IntegrationApi.BasePath);
            if (isMcpPath || isIntegrationPath)
            {
                // A missing IConfigManager or host config counts as disabled, so /mcp then returns
                // 404 rather than reaching the endpoint.
                var hostConfig = context.RequestServices.GetService<IConfigManager>()?.CurrentHostConfig;
                var enabled = isMcpPath
                    ? hostConfig?.McpServerEnabled ?? false
                    : hostConfig?.IntegrationApiEnabled ?? false;
                if (!enabled)
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }

                // Reject these paths on a satellite runtime.
                var configManager = context.RequestServices.GetService<IConfigManager>();
                // The satellite check runs only when the path is enabled; a disabled path still
                // gets 404 on a satellite, and an enabled one gets 403 with a JSON error body
                // built from the main unit's URL.
                if (configManager != null && configManager.RunsAsSatellite)
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    await context.Response.WriteAsJsonAsync(new
                    {
                        error = JalneTec.RalriTia.Authorization.SatelliteUnitApi.RefusedText(configManager.MainUnitWebUrl)
                    });
                    return;
                }
            }

            // Requests outside /mcp and the integration base path pass straight through.
            await next();
        });

        // WebSockets must come before the endpoints so SignalR hubs can accept WebSocket upgrades.
        app.UseWebSockets();
        app.UseAuthentication();
        app.UseAuthorization();

        // Controllers, SignalR, MCP, and Integration API endpoints MUST be mapped
        // regardless of whether the SPA folder contains index.html.
        try
        {
            // A mapping failure is logged as fatal and rethrown, so the host still fails to start.
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapHub<ConnectionHub>("/api/signalr");
                endpoints.MapHub<LinkedUnitHub>("/api/linkedunits/hub");
                // MCP requests must satisfy McpAccess, that is, be authenticated by a bearer token
                // or an API key.
                endpoints.MapMcp("/mcp").RequireAuthorization("McpAccess");
                JalneTec.RalriTia.Integration.IntegrationApi.MapIntegrationApi(endpoints);
            });
        }
        catch (Exception ex)
        {
            Log.Logger.Fatal(ex, "Failed to map web endpoints (controllers, SignalR, MCP, Integration API): {Message}", ex.Message);
            throw;
        }

        // Middleware needed to deal with dynamic urls.
        app.UseMiddleware<DynamicUrlTriggerMiddleware>();

        // GetService returns null when no SPA file provider is registered; the lambda passed below
        // then yields a null provider.
        ISpaStaticFileProvider? spaFiles = app.ApplicationServices.GetService<ISpaStaticFileProvider>();

        // One content-type provider is shared by the compressed-variant middleware and the static
        // file middleware, so both map extensions to the same MIME types.
        var contentTypeProvider = new FileExtensionContentTypeProvider();

        // Serve precomputed compressed variants of static files when the client
        // advertises support. GetFileProvider is lazy so the SPA file provider is only
        // used when a request arrives. Must run BEFORE UseSpaStaticFiles.
        GzipVariants.UseGzipVariants(
            app,
            PathString.Empty,
            fileProvider: () => spaFiles?.FileProvider,
            contentTypes: contentTypeProvider);

        // Static files found here may be cached by clients and proxies for up to an hour.
        app.UseSpaStaticFiles(GzipVariants.Configure(new StaticFileOptions
        {
            ContentTypeProvider = contentTypeProvider,
            OnPrepareResponse = ctx =>
            {
                // Allow caching for 1 hour for static assets
                ctx.Context.Response.Headers.CacheControl = "public, max-age=3600";
            }
        }));
        // Requests no earlier middleware answered fall through to the SPA entry page.
        app.UseSpa(spa =>
        {
            spa.Options.SourcePath = "ClientApp";
            spa.Options.DefaultPageStaticFileOptions = new StaticFileOptions
            {
                OnPrepareResponse = ctx =>
                {
                    // The entry page is sent with no-cache headers, so browsers refetch it every
                    // time while other static files may stay cached for an hour.
                    ctx.Context.Response.Headers.CacheControl = "no-cache, no-store, must-revalidate";
                }
            };
        });
    }
}
