/*
 * Checks that the "IntegrationAccess" policy lets a bearer key through only when storage
 * authenticates it as an Integration-type API. Admitted builds a new service container with
 * everything WebStartup registers, adds fake storage and config on top, and then runs the policy
 * evaluator's two steps, authenticate and then authorize, on a request to the integration path.
 * Each call builds its own container, so calls share nothing except the process-wide data-folder
 * variable.
 */
using JalneTec.RalriTia;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Policy;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace RalriTia.Tests.Authorization;

/// <summary>API keys on the Integration path, through the authentication and policies WebStartup registers.</summary>
public class ApiKeyPolicyTests
{
    /// <summary>
    /// A minimal host environment, enough to construct WebStartup: both roots are the temp folder,
    /// both file providers are empty, and the environment name is Production.
    /// </summary>
    private sealed class Environment : IWebHostEnvironment
    {
        public string WebRootPath { get; set; } = Path.GetTempPath();
        public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
        public string ApplicationName { get; set; } = "RalriTia";
        public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
        public string ContentRootPath { get; set; } = Path.GetTempPath();
        public string EnvironmentName { get; set; } = "Production";
    }

    private static async Task<bool> Admitted(string key)
    {
        // Set before ConfigureServices runs, so the data folder it reads points into a temp
        // subfolder; the variable is process-wide and stays set after the test.
        System.Environment.SetEnvironmentVariable(ApplicationPaths.DataFolderVariable, Path.Combine(Path.GetTempPath(), "ralritia-tests"));
        var services = new ServiceCollection();
        services.AddLogging();
        // An empty configuration, so WebStartup uses whatever defaults it falls back on.
        new WebStartup(new ConfigurationBuilder().Build(), new Environment()).ConfigureServices(services);
        // Two stored keys: one of the Integration type, one for the assistant (MCP).
        services.AddSingleton(PermissionAuthorizationFilterTests.Fake<IStorageManager>.With(new()
        {
            ["TryAuthenticateApi"] = args => Task.FromResult<Api?>((string)args![0]! switch
            {
                "integration-key" => new Api { ApiId = 1, Name = "Home", Type = ApiTypes.Integration },
                "assistant-key" => new Api { ApiId = 2, Name = "Assistant", Type = ApiTypes.McpReadOnly },
                _ => null,
            }),
        }));
        // Added after ConfigureServices, so resolving a single IConfigManager returns this fake,
        // because the container hands out the last registration; with no answers, every member
        // returns its default.
        services.AddSingleton(PermissionAuthorizationFilterTests.Fake<IConfigManager>.With(new()));
        using var provider = services.BuildServiceProvider();

        var http = new DefaultHttpContext { RequestServices = provider };
        // The integration path; the key goes in as a Bearer token, the same form a client sends.
        http.Request.Path = "/api/integration/v1/entities";
        http.Request.Headers.Authorization = "Bearer " + key;
        // GetPolicyAsync returns null for an unknown name, so the null-forgiving operator relies
        // on WebStartup registering "IntegrationAccess".
        var policy = (await provider.GetRequiredService<IAuthorizationPolicyProvider>().GetPolicyAsync("IntegrationAccess"))!;
        var evaluator = provider.GetRequiredService<IPolicyEvaluator>();
        var authenticated = await evaluator.AuthenticateAsync(policy, http);
        // A null resource is passed; Succeeded is true only when the authenticated principal meets
        // every requirement of the policy.
        return (await evaluator.AuthorizeAsync(policy, authenticated, http, null)).Succeeded;
    }

    [Fact]
    public async Task Only_an_integration_key_passes_the_integration_policy()
    {
        Assert.True(await Admitted("integration-key"));
        // Storage knows this key, but its type is McpReadOnly, so the refusal comes from the type
        // and not from the lookup.
        Assert.False(await Admitted("assistant-key"));
        // An unknown key makes TryAuthenticateApi return null, so authentication fails.
        Assert.False(await Admitted("no-such-key"));
    }
}
