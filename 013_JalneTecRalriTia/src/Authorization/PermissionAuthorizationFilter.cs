using System.Reflection;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Global authorization filter. Every controller action must carry [RequiresPermission],
/// [AnyAuthenticatedUser] or <see cref="AllowAnonymousAttribute"/>, its user principals are authorized
/// against the live <see cref="User"/> record, API-key principals against the live
/// <see cref="Api"/> record (principal "API{id}"), and session timestamps are validated.
/// Everything else is denied.
/// </summary>
public sealed class PermissionAuthorizationFilter : IAsyncAuthorizationFilter
{
    private const string UserIdentityPrefix = "USR";
    private const string ApiIdentityPrefix = "API";

    private readonly IStorageManager storageManager;
    private readonly ILogger log;
    private readonly IUserActivityLog? activityLog;
    private readonly ILocalOperations localOperations;
    private readonly IConfigManager? configManager;

    public PermissionAuthorizationFilter(IStorageManager storageManager, ILocalOperations localOperations, ILogger<PermissionAuthorizationFilter> logger, IUserActivityLog? activityLog = null, IConfigManager? configManager = null)
    {
        this.storageManager = storageManager;
        this.localOperations = localOperations;
        this.configManager = configManager;
        log = logger;
        this.activityLog = activityLog;
    }

    public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        // Only MVC controller actions are checked; other endpoints pass through untouched.
        if (context.ActionDescriptor is not ControllerActionDescriptor action)
        {
            return;
        }

        // On a Satellite Unit only the device's own pages and APIs are served.
        if (configManager?.RunsAsSatellite == true && !SatelliteUnitApi.IsServedOnSatellite(action.ControllerName, context.HttpContext.Request.Path))
        {
            log.LogDebug("{Controller}.{Action} refused on a Satellite Unit: not a device page", action.ControllerName, action.ActionName);
            // The satellite restriction is checked before anonymous access, so even
            // [AllowAnonymous] endpoints outside the device set are refused on a satellite.
            context.Result = new ObjectResult(new ErrorResponse(new NotSupportedException(SatelliteUnitApi.RefusedText(configManager.MainUnitWebUrl))));
            return;
        }

        // A licensed feature is served only while the unit's licence includes it; anonymous
        // actions are no exception, and without a config manager to ask the action is refused.
        var license = action.MethodInfo.GetCustomAttribute<RequiresLicenseAttribute>() ?? action.ControllerTypeInfo.GetCustomAttribute<RequiresLicenseAttribute>();
        if (license != null && (configManager == null || !configManager.IsLicensed(license.Feature)))
        {
            log.LogDebug("{Controller}.{Action} refused: the licence does not include {Feature}", action.ControllerName, action.ActionName, license.Feature);
            context.Result = new ObjectResult(new ErrorResponse(new LicenseNotIncludedException()));
            return;
        }

        // Anonymous access declared anywhere on the endpoint wins.
        if (context.ActionDescriptor.EndpointMetadata.OfType<IAllowAnonymous>().Any())
        {
            return;
        }

        // Runs after the anonymous check, so an anonymous endpoint needs no declaration.
        var declaration = GetDeclaration(action.MethodInfo, action.ControllerTypeInfo);
        if (declaration == null)
        {
            // Fail closed: an action that declares no rule is denied to everyone rather than left
            // open.
            log.LogError("Controller action {Controller}.{Action} declares no authorization rule ([RequiresPermission], [AnyAuthenticatedUser] or [AllowAnonymous]); request denied", action.ControllerName, action.ActionName);
            Deny(context, action);
            return;
        }

        var principal = context.HttpContext.User;
        if (principal.Identity?.IsAuthenticated != true)
        {
            // Conventional 401 so ASP.NET Core skips the login-page redirect.
            context.Result = new UnauthorizedResult();
            return;
        }

        // The name prefix decides the kind of principal; an empty name matches neither prefix and
        // ends at the final denial.
        var name = principal.Identity.Name ?? string.Empty;

        // Checked before the user and API-key branches, so a satellite-only action admits no
        // ordinary user or key whatever their permissions.
        if (declaration.SatelliteUnitOnly)
        {
            // [SatelliteUnitOnly]: only a Satellite Unit's own API credential is admitted.
            if (principal.HasClaim("api_type", ApiTypes.Satellite.ToString()))
            {
                return;
            }

            log.LogDebug("Principal {Identity} is not a Satellite Unit; denied for {Controller}.{Action}", name, action.ControllerName, action.ActionName);
            Deny(context, action);
            return;
        }

        if (name.StartsWith(UserIdentityPrefix, StringComparison.Ordinal))
        {
            // Local-only session: admitted only on a Satellite Unit and only to device pages; see LocalSession.
            var localOnly = LocalSession.IsLocalOnly(principal);
            // Compares with == false, so when no config manager is present the unit is not treated
            // as non-satellite and this check does not deny.
            if (localOnly && configManager?.RunsAsSatellite == false)
            {
                log.LogDebug("Local-only session {Identity} denied for {Controller}.{Action}: this unit is not a Satellite Unit", name, action.ControllerName, action.ActionName);
                Deny(context, action);
                return;
            }
            // The path limit applies even to a user holding every permission.
            if (localOnly && !LocalSession.IsAllowedPath(context.HttpContext.Request.Path))
            {
                log.LogDebug("Local-only session {Identity} denied for {Controller}.{Action}: not a device page", name, action.ControllerName, action.ActionName);
                Deny(context, action);
                return;
            }

            // Re-reads the user on every request, so a deleted user or changed credentials take
            // effect without waiting for the session to expire.
            var user = await ResolveUser(context, name, localOnly);
            if (user == null)
            {
                Deny(context, action);
                return;
            }

            // A null requirement means [AnyAuthenticatedUser]: any resolved user passes. Otherwise
            // one of the listed permissions is enough.
            if (declaration.RequiredAnyOf != null && !user.HasAnyPermissions(declaration.RequiredAnyOf))
            {
                log.LogDebug("User {UserId} lacks {Permissions} for {Controller}.{Action}", user.UserId, string.Join("/", declaration.RequiredAnyOf), action.ControllerName, action.ActionName);
                Deny(context, action, user);
                return;
            }

            // Stored for later stages of the request so the user record need not be loaded again.
            context.HttpContext.Items["JalneTec.AuthenticatedUser"] = user;
            return;
        }

        if (name.StartsWith(ApiIdentityPrefix, StringComparison.Ordinal))
        {
            // API keys are admitted only where [AllowApiKey] is declared on the method or the
            // controller.
            if (!declaration.AllowApiKey)
            {
                log.LogDebug("API key principal {Identity} is not admitted to {Controller}.{Action}", name, action.ControllerName, action.ActionName);
                Deny(context, action);
                return;
            }

            // A key that was deleted, whose record fails to load, or whose id does not parse is
            // denied.
            if (!await ApiKeyIsCurrent(name))
            {
                Deny(context, action);
                return;
            }

            return;
        }

        // Anything neither USR- nor API-prefixed is denied.
        log.LogDebug("Unrecognized principal {Identity} denied for {Controller}.{Action}", name, action.ControllerName, action.ActionName);
        Deny(context, action);
    }

    /// <summary>Resolves the combined authorization requirements for the action, method level over class level.</summary>
    public static AuthorizationDeclaration? GetDeclaration(MethodInfo method, Type controllerType)
    {
        // Method attributes are read separately so a method can override the class rule.
        var methodRequires = method.GetCustomAttribute<RequiresPermissionAttribute>();
        var methodAnyAuthenticated = method.GetCustomAttribute<AnyAuthenticatedUserAttribute>();
        // AllowApiKey is additive: a class-level attribute still applies when the method declares
        // its own rule.
        var allowApiKey = method.GetCustomAttribute<AllowApiKeyAttribute>() != null
            || controllerType.GetCustomAttribute<AllowApiKeyAttribute>() != null;

        // [SatelliteUnitOnly] on the method admits only a Satellite Unit's own credential.
        if (method.GetCustomAttribute<SatelliteUnitOnlyAttribute>() != null)
        {
            // Overrides every other attribute; API keys are never admitted here.
            return new AuthorizationDeclaration(null, AllowApiKey: false, SatelliteUnitOnly: true);
        }
        RequiresPermissionAttribute? requires;
        bool anyAuthenticated;
        // Any rule on the method replaces the class rule completely, so a method-level
        // [AnyAuthenticatedUser] lifts a class-level permission requirement.
        if (methodRequires != null || methodAnyAuthenticated != null)
        {
            requires = methodRequires;
            anyAuthenticated = methodAnyAuthenticated != null;
        }
        else
        {
            requires = controllerType.GetCustomAttribute<RequiresPermissionAttribute>();
            anyAuthenticated = controllerType.GetCustomAttribute<AnyAuthenticatedUserAttribute>() != null;
        }

        // Returning null makes the caller deny the request.
        if (requires == null && anyAuthenticated == false)
        {
            return null;
        }

        return new AuthorizationDeclaration(requires?.AnyOf.ToArray(), allowApiKey);
    }

    /// <summary>
    /// Resolves the live user record for a principal and applies the session-timestamp
    /// check. Null means the principal no longer maps to a valid user.
    /// </summary>
    private async Task<User?> ResolveUser(AuthorizationFilterContext context, string identityName, bool localOnly = false)
    {
        // Example: "USR42" gives user id 42. A non-numeric suffix yields null, which denies the
        // request.
        if (!int.TryParse(identityName.AsSpan(UserIdentityPrefix.Length), out var userId))
        {
            return null;
        }

        User user;
        try
        {
            // A local-only session verifies against the local database only (ILocalOperations).
            user = localOnly ? await localOperations.GetLocalUser(userId) : await storageManager.GetUser(userId);
        }
        catch (Exception ex)
        {
            // A storage failure denies the request instead of raising an error.
            log.LogWarning(ex, "Failed to load user {UserId} for authorization", userId);
            return null;
        }

        // Credentials changed after the session was issued invalidate the session.
        if (user == null
            || context.HttpContext.User.HasValidCredentialTimestamp(user.CredentialsChanged) == false)
        {
            return null;
        }

        return user;
    }

    private async Task<bool> ApiKeyIsCurrent(string identityName)
    {
        if (!int.TryParse(identityName.AsSpan(ApiIdentityPrefix.Length), out var apiId))
        {
            return false;
        }

        try
        {
            var api = await storageManager.GetApi(apiId);
            // A key counts as current only when it exists and has no deletion mark.
            return api is { Deleted: null };
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "API key {ApiId} no longer exists; request denied", apiId);
            return false;
        }
    }

    /// <summary>
    /// Denies the request and records one user activity entry, since a denied request never
    /// reaches the logging middleware. Excluded routes and actions without an activity name are skipped.
    /// </summary>
    private void Deny(AuthorizationFilterContext context, ControllerActionDescriptor action, User? user = null)
    {
        // Every denial, whatever its cause, returns the same error, so the response does not
        // reveal why access was refused.
        context.Result = new ObjectResult(new ErrorResponse(new UnauthorizedAccessException()));
        RecordDenied(context, action, user);
    }

    private void RecordDenied(AuthorizationFilterContext context, ControllerActionDescriptor action, User? user)
    {
        // Denials are logged here because a denied request never reaches the activity middleware.
        if (activityLog == null || UserActivityNaming.IsExcluded(action.MethodInfo, action.ControllerTypeInfo))
        {
            return;
        }
        var naming = UserActivityNaming.Resolve(action.MethodInfo, context.HttpContext.Request.Method);
        if (naming == null)
        {
            return;
        }

        var evt = UserActivityFilter.Create(context.HttpContext, naming.Value.entity, naming.Value.verb, ActivityOutcomes.Denied);
        // When a user was resolved, their name replaces the one taken from the request.
        activityLog.Write(evt with
        {
            EntityId = UserActivityFilter.FindEntityId(context.RouteData.Values),
            UserName = user?.Name ?? evt.UserName
        });
    }
}
