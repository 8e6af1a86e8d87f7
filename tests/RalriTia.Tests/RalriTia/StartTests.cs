using System.Net.Http.Json;
using System.Text.Json;
using JalneTec.RalriTia;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace RalriTia.Tests.RalriTia;

public class StartTests
{
    [Fact]
    public async Task ANewDataFolderStartsAnswersItsStatusLogsInTheFirstUserAndShutsDown()
    {
        var dataFolder = Path.Combine(Path.GetTempPath(), "ralritia-start-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable(ApplicationPaths.DataFolderVariable, dataFolder);
        Assert.Equal(dataFolder, ApplicationPaths.DataFolder);
        try
        {
            using var host = Program.CreateHostBuilder(["--urls", "http://127.0.0.1:0"]).Build();
            await host.StartAsync();
            var address = host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
            using var client = new HttpClient { BaseAddress = new Uri(address) };

            var status = await client.GetAsync("/api/status");
            Assert.True(status.IsSuccessStatusCode, $"GET /api/status answered {status.StatusCode}");

            // The first start creates the default user, who logs in with the factory PIN.
            using var users = JsonDocument.Parse(await client.GetStringAsync("/api/website/login-users"));
            var userId = users.RootElement.GetProperty("data")[0].GetProperty("userId").GetInt32();
            var login = await client.PostAsJsonAsync("/api/website/login", new { userId, pin = "1111", password = "" });
            using var loginReply = JsonDocument.Parse(await login.Content.ReadAsStringAsync());
            Assert.False(string.IsNullOrEmpty(loginReply.RootElement.GetProperty("data").GetProperty("token").GetString()), loginReply.RootElement.ToString());

            var lifetime = host.Services.GetRequiredService<HeadlessLifetime>();
            lifetime.Shutdown("test");
            Assert.True(lifetime.WaitForShutdownEvent(TimeSpan.FromSeconds(30)));
            Assert.Equal(ILifetimeControl.RunningStates.Shutdown, lifetime.CurrentRunningState);
            Assert.True(File.Exists(Path.Combine(dataFolder, "_system", "CleanShutdown.txt")));
            await host.StopAsync();
        }
        finally
        {
            SqliteConnection.ClearAllPools();
            // Background writers of a failed start may still be finishing; the temp folder can stay then.
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        }
    }
}
