/*
 * Holds an action's resolved authorization rule; a null RequiredAnyOf skips the user permission
 * check.
 */
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Authorization;

public sealed record AuthorizationDeclaration(
    UserPermissions[]? RequiredAnyOf,
    bool AllowApiKey,
    bool SatelliteUnitOnly = false);
