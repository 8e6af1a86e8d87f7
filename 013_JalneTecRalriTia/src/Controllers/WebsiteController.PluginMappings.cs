/*
 * Handles part of the web API: matching stored outputs to registered plugin protocols, checking a
 * fixture's plugin mapping, building the live status snapshot, and PIN sign-in on a satellite
 * unit. Both plugin helpers build a case-insensitive lookup of registered protocols keyed by
 * descriptor id. They then join that lookup against the stored outputs by each output's protocol
 * string. Local sign-in audits each attempt that passes the satellite check, delays failures, and
 * issues a local-only token only after a non-default PIN matches.
 */
namespace JalneTec.RalriTia.Controllers
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Microsoft.AspNetCore.Mvc;
  using Microsoft.Extensions.DependencyInjection;

  public partial class WebsiteController : ControllerBase
  {
    /// <summary>
    /// A negative profile id is looked up in the plugin profile catalog and a positive one in
    /// storage. A zero id, a catalog miss or a storage exception leaves the profile null, and
    /// without a personality an empty list comes back. Otherwise the stored outputs and registered
    /// protocols go to PluginMappingWarnings.
    /// </summary>
    private async System.Threading.Tasks.Task<List<string>> ListFixturePluginWarnings(BusinessObject.FixtureInstance fixture)
    {
      var warnings = new List<string>();
      BusinessObject.FixtureProfile? profile = null;
      if (fixture.FixtureProfileId < 0)
      {
        BusinessObject.PluginProfileCatalog.TryGetById(fixture.FixtureProfileId, out profile);
      }
      else if (fixture.FixtureProfileId > 0)
      {
        try
        {
          profile = await this.storageManager.GetFixtureProfile(fixture.FixtureProfileId);
        }
        catch { }
      }
      var personality = profile?.GetPersonality(fixture.Personality);
      if (personality == null) return warnings;
      // Descriptor ids that repeat, even if they differ only in case, make ToDictionary throw.
      var enabledByProtocol = this.pluginOutputRegistry.ListProtocols().ToDictionary(x => x.Descriptor.Id, StringComparer.OrdinalIgnoreCase);
      var ourOutputs = await this.storageManager.ListOutputs();
      return WebsiteController.PluginMappingWarnings(fixture, personality, ourOutputs, enabledByProtocol);
    }

    /// <summary>
    /// Gets the server's current operational status: port operation, output type, schedule, recorder state, playback position, ...
    /// </summary>
    private async System.Threading.Tasks.Task<WebModel.WebStatusModel> GetStatusModel()
    {
      var status = this.portOperationManager.OperationStatus.Value;
      var resultStatusModel = new WebModel.WebStatusModel();
      var deviceStatus = await this.ioManager.GetDeviceStatus();
      // Also returns the playing data through the out parameter; the host setting chooses display
      // names over codes in the message.
      var outputMainMessage = status.GetOutputDetails(this.configManager.CurrentHostConfig.DisplayNameInsteadOfCode, out var playingData);
      // The music mode show code is passed only while music mode is on, otherwise null.
      resultStatusModel.Populate(status, this.audioManager.Available, portOperationManager.OutputType.Value,
          storageManager.ScheduleInfo.Value, this.recordManager.IsRecorderActive, this.storageManager.CurrentRecorderToken,
          this.configManager, deviceStatus, outputMainMessage, playingData,
          this.portOperationManager.GetPlayerPositionMS, null,
          storageManager.CurrentServerState.MasterMute, storageManager.CurrentServerState.OutputMute, storageManager.CurrentServerState.Blackout, outputManager.IsInDemoBlackoutPeriod,
          storageManager.CurrentServerState.MasterDimmer,
          musicModeManager.IsOn ? musicModeManager.ShowCode : null,
          fixtureManager.IsBlinderActive, fixtureManager.IsStrobeActive);

      return resultStatusModel;
    }

    /// <summary>
    /// Lists every enabled plugin output together with its suggested fixture profile and personality.
    /// </summary>
    private async System.Threading.Tasks.Task<WebModel.ListResponse> ListPluginMappings()
    {
      var outputs = await this.storageManager.ListOutputs();
      var enabledByProtocol = this.pluginOutputRegistry.ListProtocols().ToDictionary(x => x.Descriptor.Id, StringComparer.OrdinalIgnoreCase);
      var rows = new List<WebModel.PluginMappingModel>();
      foreach (var output in outputs)
      {
        // Disabled outputs, outputs with no protocol, and outputs whose protocol matches no
        // registered descriptor id (ignoring case) get no row.
        if (!output.Enabled || string.IsNullOrEmpty(output.PluginProtocol)) continue;
        if (!enabledByProtocol.TryGetValue(output.PluginProtocol, out var protocol)) continue;
        int? profileId = null;
        // The suggested code is scoped by the plugin code before the catalog lookup. With no
        // suggestion or no catalog hit the row keeps a null profile id.
        if (!string.IsNullOrEmpty(protocol.Descriptor.SuggestedProfileCode)
            && BusinessObject.PluginProfileCatalog.TryGetByCode(
                 JalneTec.RalriTia.Services.PluginOutputRegistry.ScopedProfileCode(
                   protocol.PluginCode, protocol.Descriptor.SuggestedProfileCode), out var profile))
        {
          profileId = profile.FixtureProfileId;
        }
        // StartChannel turns the zero-based offset into a one-based channel, so offset 0 gives
        // channel 1, and the protocol is shown upper-cased.
        rows.Add(new WebModel.PluginMappingModel
        {
          OutputId = output.OutputId,
          Name = $"{output.Name} ({output.DestinationAddress})",
          Protocol = output.PluginProtocol!.ToUpper(),
          CosmosId = output.StartCosmosId,
          StartChannel = output.ChannelOffset + 1,
          FixtureProfileId = profileId,
          Personality = protocol.Descriptor.SuggestedPersonality
        });
      }
      // The count is simply the number of rows built; nothing is paged.
      return new WebModel.ListResponse(rows, rows.Count);
    }

    /// <summary>
    /// Local PIN sign-in against this unit's own users. Only available on a Satellite unit.
    /// </summary>
    private async System.Threading.Tasks.Task<IActionResult> LoginLocal(WebModel.LoginPinRequest request)
    {
      // This check returns HTTP 200 with an error payload coded 400, and makes no audit entry and
      // no delay.
      if (!this.configManager.RunsAsSatellite)
        return Ok(new WebModel.ErrorResponse(400, "Local sign-in is only for a Satellite Unit."));

      var local = this.HttpContext.RequestServices.GetRequiredService<Interfaces.ILocalOperations>();
      var clientIp = this.HttpContext.Connection.RemoteIpAddress?.ToString();
      // A null or empty PIN is never sent for authentication and is treated as a failed attempt.
      var user = string.IsNullOrEmpty(request.Pin) ? null : await local.AuthenticateLocalPin(request.Pin);
      // Add a delay on failure to make brute forcing less efficient
      if (user == null || user.UsesDefaultPin)
      {
        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2));
        // Both an unknown PIN and a default-PIN user are logged as a login attempt with no user
        // id.
        await local.AddAudit(BusinessObject.AuditTypes.Login, BusinessObject.AuditSources.Web, null, clientIp, "local sign-in");
        // The unit's own admin PIN is the factory default - local sign-in is
        // disabled until it's changed.
        return Ok(new WebModel.ErrorResponse(401, user == null ? "PIN authentication failure" : "Local sign-in is disabled because this unit's admin PIN is the factory default. Set this unit's own admin PIN under Users, or use Forgot PIN, then sign in locally."));
      }

      await local.AddAudit(BusinessObject.AuditTypes.Authenticated, BusinessObject.AuditSources.Web, user.UserId, clientIp, "local sign-in");

      var tokenData = this.jwtManager.AuthenticateLocalOnly(user.UserId);
      var userModel = new WebModel.AuthUserModel
      {
        UserId = user.UserId,
        Name = user.Name,
        RoleName = user.Role?.Name
      };
      // TokenExpiresSec is the time left until expiry, truncated to whole seconds, so an expiry
      // 90.7 seconds away gives 90. A user without a role gets an empty permission list.
      return Ok(new WebModel.ItemResponse(new WebModel.LoginResponse
      {
        Token = tokenData.Token,
        User = userModel,
        TokenExpires = tokenData.TokenExpires,
        TokenExpiresSec = (int)(tokenData.TokenExpires - DateTime.UtcNow).TotalSeconds,
        Permissions = user.Role?.Permissions.Select(x => x.ToString().ToUpper()).ToList() ?? new List<string>(),
        AutoLogOffMinutes = user.AutoLogOffMinutes,
        AuthMethod = user.WebAuthMethod.ToString().ToUpper(),
        LocalOnly = true,
      }));
    }
  }
}
