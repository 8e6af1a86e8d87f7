/*
 * Website sign-in, session renewal, credential changes, offline PIN reset, remote-screen password
 * access and Channel Tester control, all exposed as JSON endpoints on one controller. Each sign-in
 * path loads a User through storageManager, writes an audit entry, issues a JWT through jwtManager
 * and returns a LoginResponse whose permission names are upper-cased. KeepAlive and the PIN and
 * password changes reuse CreateSession, so a renewed token stays local-only when the current one
 * is. Channel Tester calls share a token returned by ActivateChannelTester, which must be called
 * first. The SignalR connection id header ties that token's session to a live connection.
 */
using JalneTec.RalriTia.BusinessLogic;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Extensions;
using JalneTec.WelvaLio;
using System.IO.Compression;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using JalneTec.RalriTia.UserActivities;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Anonymous, so a caller holding no token can fetch the user list.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("/api/[controller]/login-users")]
        public async Task<ListResponse> ListLoginUsers()
        {
            // The count passed to ListResponse is the number of users returned, so it always
            // equals the list length.
            var oUsers = await storageManager.ListLoginUsers();
            // Auto-login is only advertised on an empty database for users that still hold the default PIN.
            var fEmptyDatabase = storageManager.EmptyDatabase;
            return new ListResponse(oUsers
                .Select(x =>
                {
                    var oUser = Transform.SearchUserToWeb(x);
                    // AutoLogin needs both flags; for example, a user on the default PIN in a
                    // populated database gets false.
                    oUser.AutoLogin = oUser.DefaultPin && fEmptyDatabase;
                    return oUser;
                })
                .ToList(), oUsers.Count);
        }

        /// <summary>
        /// Every failure is sent with HTTP 200 and an ErrorResponse carrying 401, so clients must
        /// read the status from the body.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("/api/[controller]/login")]
        public async Task<IActionResult> Login(LoginPinRequest request)
        {
            var authUser = await storageManager.GetUser(request.UserId);

            // An unknown user id fails with the generic message and writes no audit entry; only
            // wrong password or PIN attempts are audited.
            if (authUser == null)
                return Ok(new ErrorResponse(401, "Authentication failure"));

            // A null submitted password is verified as an empty string rather than passed through
            // as null.
            if (authUser.WebAuthMethod == WebAuthMethods.Password)
            {
                // Password users sign in with their password; the PIN is ignored.
                if (!PasswordHasher.Verify(request.Password ?? string.Empty, authUser.PasswordHash))
                {
                    await storageManager.AddAudit(AuditTypes.LoginFailure);
                    return Ok(new ErrorResponse(401, "Password authentication failure"));
                }
            }
            // When the user has a PIN set, it must match the supplied PIN.
            else if (!string.IsNullOrEmpty(authUser.Pin) && authUser.Pin != request.Pin)
            {
                // A user whose stored PIN is null or empty skips the PIN check and signs in with
                // whatever PIN is sent.
                await storageManager.AddAudit(AuditTypes.LoginFailure);
                return Ok(new ErrorResponse(401, "PIN authentication failure"));
            }

            // The success audit records source, user id and remote IP; the IP is null when the
            // connection has none.
            await storageManager.AddAudit(AuditTypes.LoginSuccess, AuditSources.Website, authUser.UserId,  HttpContext.Connection.RemoteIpAddress?.ToString());

            // The token is built from the user id, name and role name; the role name is null when
            // the user has no role.
            var oUser = new AuthUserModel()
            {
                UserId = authUser.UserId,
                Name = authUser.Name,
                RoleName = authUser.Role?.Name
            };
            // The returned token carries both the token string and its expiry, both used in the
            // response.
            var token = jwtManager.Authenticate(oUser);

            // Outside a Host deployment, with HideLinkedUnits set, EditLinkedUnits is removed from
            // the loaded role's permission list, so it never appears in the returned permissions.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Host && configManager.CurrentHostConfig.HideLinkedUnits)
            {
                authUser.Role.Permissions.Remove(UserPermissions.EditLinkedUnits);
            }
            // TokenExpiresSec is measured when the response is built and truncated by the int
            // cast; an expiry 3599.7 seconds away gives 3599. Permission names are upper-cased, so
            // EditLinkedUnits becomes "EDITLINKEDUNITS".
            return Ok(new ItemResponse(new LoginResponse()
            {
                Token = token.Token,
                User = oUser,
                TokenExpires = token.TokenExpires,
                TokenExpiresSec = (int) (token.TokenExpires - DateTime.UtcNow).TotalSeconds,
                Permissions = authUser.Role.Permissions
                    .Select(x => x.ToString().ToUpper())
                    .ToList(),
                AutoLogOffMinutes = authUser.AutoLogOffMinutes,
                AuthMethod = authUser.WebAuthMethod.ToString().ToUpper()
            }));
        }

        /// <summary>
        /// Same response shape as Login, but the user comes from a token and no PIN or password is
        /// checked.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("/api/[controller]/logintoken")]
        [UserActivity(null, "Login With Token")]
        public async Task<IActionResult> LoginToken(LoginTokenRequest request)
        {
            // A null result means the token did not resolve to a user.
            var authUser = await storageManager.GetUserFromToken(request.Token);

            if (authUser == null)
                return Ok(new ErrorResponse(401, "Authentication failure"));

            // Unlike Login, this success audit passes no user id, source or IP.
            await storageManager.AddAudit(AuditTypes.LoginSuccess);

            var oUser = new AuthUserModel()
            {
                UserId = authUser.UserId,
                Name = authUser.Name,
                RoleName = authUser.Role?.Name
            };
            var token = jwtManager.Authenticate(oUser);

            // Same linked-units hiding rule as Login, applied before permissions are serialised.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Host && configManager.CurrentHostConfig.HideLinkedUnits)
            {
                authUser.Role.Permissions.Remove(UserPermissions.EditLinkedUnits);
            }

            return Ok(new ItemResponse(new LoginResponse()
            {
                Token = token.Token,
                User = oUser,
                TokenExpires = token.TokenExpires,
                TokenExpiresSec = (int)(token.TokenExpires - DateTime.UtcNow).TotalSeconds,
                Permissions = authUser.Role.Permissions
                    .Select(x => x.ToString().ToUpper())
                    .ToList(),
                AutoLogOffMinutes = authUser.AutoLogOffMinutes,
                AuthMethod = authUser.WebAuthMethod.ToString().ToUpper()
            }));
        }

        /// <summary>
        /// Refresh the current session token and return the up-to-date user settings.
        /// This is the lightweight "keep-alive" heartbeat: it issues a new token and
        /// returns the current permissions and auto log-off minutes.
        /// </summary>
        [HttpPost("/api/[controller]/keepalive")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<IActionResult> KeepAlive(string recorderToken)
        {
            // ValidateUser supplies the caller's User record, which is the source of the renewed
            // token and settings.
            var authenticatedUser = await ValidateUser();

            // The recorder token is optional; it is touched only when a non-empty value is sent.
            if (!string.IsNullOrEmpty(recorderToken))
            {
                storageManager.TouchWebRecorderToken(recorderToken);
            }

            // The local-only flag comes from the current principal, so renewal issues the same
            // kind of token as before.
            var localOnly = LocalSession.IsLocalOnly(User);
            return Ok(new ItemResponse(CreateSession(authenticatedUser, localOnly)));
        }

        /// <summary>
        /// Builds the rolled session token and user summary. A local-only session gets
        /// a local-only token instead of the regular one.
        /// </summary>
        private LoginResponse CreateSession(User authenticatedUser, bool localOnly)
        {
            // Both branches build the token from the user id alone, unlike Login, which passes an
            // AuthUserModel.
            var token = localOnly
                ? jwtManager.AuthenticateLocalOnly(authenticatedUser.UserId)
                : jwtManager.Authenticate(authenticatedUser.UserId);

            var user = new AuthUserModel()
            {
                UserId = authenticatedUser.UserId,
                Name = authenticatedUser.Name,
                RoleName = authenticatedUser.Role?.Name
            };

            // LocalOnly is echoed so the client knows which kind of session it holds.
            return new LoginResponse()
            {
                Token = token.Token,
                User = user,
                TokenExpires = token.TokenExpires,
                TokenExpiresSec = (int)(token.TokenExpires - DateTime.UtcNow).TotalSeconds,
                Permissions = authenticatedUser.Role.Permissions
                    .Select(x => x.ToString().ToUpper())
                    .ToList(),
                AutoLogOffMinutes = authenticatedUser.AutoLogOffMinutes,
                AuthMethod = authenticatedUser.WebAuthMethod.ToString().ToUpper(),
                LocalOnly = localOnly
            };
        }

        /// <summary>
        /// Anonymous, so sign-off is audited and answered with an empty response even when no valid
        /// token is sent.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("/api/[controller]/logoff")]
        public async Task<EmptyResponse> Logoff()
        {
            // A local-only session records its sign-off through the local operations.
            if (LocalSession.IsLocalOnly(User))
            {
                // The local operations service is resolved from the request's services at call
                // time.
                var localOps = HttpContext.RequestServices.GetRequiredService<ILocalOperations>();
                // When no authenticated user is found, the audit is written with a null user id.
                var signOffUser = HttpContext.TryGetAuthenticatedUser();
                await localOps.AddAudit(AuditTypes.LogOff, AuditSources.Website,
                    signOffUser?.UserId, HttpContext.Connection.RemoteIpAddress?.ToString(),
                    "local sign-in");
            }
            else
            {
                // A regular session's sign-off is audited with no user id or IP.
                await storageManager.AddAudit(AuditTypes.LogOff);
            }
            return new EmptyResponse();
        }

        // ---------------------------------------------------------------------
        // Offline PIN reset
        //
        // Both endpoints are anonymous because nobody can sign in when this is needed.
        // ---------------------------------------------------------------------

        /// <summary>Create (or reuse) the device reset challenge shown on the PIN pad.</summary>
        [AllowAnonymous]
        [HttpPost("/api/[controller]/pin-reset/challenge")]
        [UserActivity("PIN Reset", "Challenge")]
        public async Task<ItemResponse> PinResetChallenge()
        {
            // The serial may be empty; the portal link is built only when it is present.
            var serial = recoveryManager.DeviceSerial;
            var portalUrl = string.IsNullOrEmpty(serial)
                ? null
                : ShortlinkUrlHelper.BuildShortlinkUrl("r/device", serial, "qr");

            // When reset is unavailable, the response still carries the device identifiers and
            // link, but no challenge is requested.
            if (!recoveryManager.IsAvailable)
            {
                return new ItemResponse(new PinResetChallengeResponse
                {
                    Available = false,
                    Serial = serial,
                    MachineName = ApplicationPaths.MachineName,
                    BalenaUuid = PlatformEnvironment.GetDeviceUUID(),
                    PortalUrl = portalUrl
                });
            }

            // The challenge is fetched only on the available path, after the unavailable case has
            // returned.
            return new ItemResponse(new PinResetChallengeResponse
            {
                Available = true,
                Serial = serial,
                Challenge = await recoveryManager.GetOrCreateChallenge(),
                MachineName = ApplicationPaths.MachineName,
                BalenaUuid = PlatformEnvironment.GetDeviceUUID(),
                PortalUrl = portalUrl
            });
        }

        /// <summary>Validate the response code and set the new PIN.</summary>
        [AllowAnonymous]
        [HttpPost("/api/[controller]/pin-reset/complete")]
        [UserActivity("PIN Reset", "Complete")]
        public async Task<IActionResult> PinResetComplete(PinResetCompleteRequest request)
        {
            // Non-digits are stripped first, so "123-456-789" becomes "123456789" and passes; a
            // null code becomes empty and fails the length check.
            var code = new string((request.ResponseCode ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
            if (code.Length != 9)
                return Ok(new ErrorResponse(400, "The response code must be 9 digits"));

            // The new PIN must be exactly four ASCII digits; "12a4" and "12345" are both rejected
            // before the recovery manager is called.
            if (string.IsNullOrEmpty(request.NewPin) || request.NewPin.Length != 4 || !request.NewPin.All(char.IsAsciiDigit))
                return Ok(new ErrorResponse(400, "The new PIN must be 4 digits"));

            // The result is mapped to a response code below; neither format check above reaches
            // this call when it fails.
            var result = await recoveryManager.CompleteReset(code, request.NewPin);

            // Each known result gets its own code in an HTTP 200 body: 401 bad response, 410
            // expired challenge, 409 unavailable; any other value maps to 500.
            return result switch
            {
                PinResetResults.Success => Ok(new EmptyResponse()),
                PinResetResults.InvalidResponse => Ok(new ErrorResponse(401, "The response code is not valid")),
                PinResetResults.ChallengeExpired => Ok(new ErrorResponse(410, "The challenge is no longer valid, generate a new challenge and try again")),
                PinResetResults.Unavailable => Ok(new ErrorResponse(409, "Offline PIN reset is not available on this device")),
                _ => Ok(new ErrorResponse(500, "The reset could not be completed"))
            };
        }

        /// <summary>
        /// Changes the caller's own PIN; the caller must prove the current PIN first.
        /// </summary>
        [HttpPost("/api/[controller]/changepin")]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> ChangeUserPin([FromBody] ChangePinRequest request)
        {
            var authenticatedUser = await ValidateUser();

            // Only the id and name are logged, never PIN values.
            log.LogDebug("Change PIN for user id {UserId}   name {Username}", authenticatedUser.UserId,
                authenticatedUser.Name);

            // Verify the current PIN
            if (authenticatedUser.Pin != request.CurrentPin)
            {
                // The current PIN is compared as an exact string before the new PIN's format is
                // checked.
                return Ok(new ErrorResponse(400, "The current PIN is incorrect."));
            }

            // Validate new PIN (must be exactly 4 digits)
            if (string.IsNullOrEmpty(request.NewPin) || request.NewPin.Length != 4 || !request.NewPin.All(char.IsAsciiDigit))
            {
                return Ok(new ErrorResponse(400, "The new PIN must be 4 digits."));
            }

            // Update the PIN
            await storageManager.SetNewPin(authenticatedUser.UserId, request.NewPin);

            // A fresh token and settings are returned after the change, keeping the session's
            // local-only kind.
            return Ok(new ItemResponse(IssueRefreshedToken(authenticatedUser)));
        }

        /// <summary>
        /// Only for users whose web sign-in method is Password; the others are refused before any
        /// password is checked.
        /// </summary>
        [HttpPost("/api/[controller]/changepassword")]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> ChangeUserPassword([FromBody] ChangePasswordRequest request)
        {
            var authenticatedUser = await ValidateUser();

            if(authenticatedUser.WebAuthMethod != WebAuthMethods.Password)
            {
                return Ok(new ErrorResponse(400, "This user does not log in with a password."));
            }   

            // The submitted current password is verified against the stored hash, not compared as
            // text.
            if (!PasswordHasher.Verify(request.CurrentPassword, authenticatedUser.PasswordHash))
            {
                return Ok(new ErrorResponse(400, "The current password is incorrect."));
            }

            // Length is the only rule: "1234567" is refused and "12345678" is accepted.
            if (string.IsNullOrEmpty(request.NewPassword) || request.NewPassword.Length < 8)
            {
                return Ok(new ErrorResponse(400, "The new password must be at least 8 characters."));
            }   

            // Only the hash of the new password is handed to storage.
            await storageManager.SetNewPassword(authenticatedUser.UserId, PasswordHasher.Hash(request.NewPassword));

            return Ok(new ItemResponse(IssueRefreshedToken(authenticatedUser)));
        }

        /// <summary>
        /// Reissues the session for the same user, keeping the current principal's local-only flag.
        /// </summary>
        private LoginResponse IssueRefreshedToken(User authenticatedUser)
        {
            return CreateSession(authenticatedUser, LocalSession.IsLocalOnly(User));
        }

        [HttpGet("/api/[controller]/vncpassword")]
        [RequiresPermission(UserPermissions.RemoteScreen)]
        public Task<ItemResponse> GetVncPassword()
        {
            // The password is read synchronously and wrapped in a completed task.
            return Task.FromResult(new ItemResponse(storageManager.VncPassword));
        }

        [HttpPost("/api/[controller]/vncpassword/regenerate")]
        [RequiresPermission(UserPermissions.RemoteScreen)]
        public async Task<ItemResponse> RegenerateVncPassword()
        {
            // The RemoteScreen permission is checked again on the loaded user, and an
            // UnauthorizedAccessException is thrown when it is missing.
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.RemoteScreen))
            {
                throw new UnauthorizedAccessException();
            }

            // A new password is generated and returned in the same response.
            return new ItemResponse(storageManager.GenerateNewVncPassword());
        }

        /// <summary>
        /// Reserve the Channel Tester for this client.
        /// Returns the active token to the reserving client.
        /// </summary>
        [HttpPut("/api/[controller]/channeltester")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        public ItemResponse ActivateChannelTester()
        {
            // The SignalR connection id header ties the reservation to a live connection; without
            // it the call throws instead of reserving.
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];
            if (string.IsNullOrEmpty(connectionId))
            {
                throw new ArgumentNullException("SignalR-ConnectionId");
            }

            // The returned value is the session token the client must send on every later Channel
            // Tester call.
            var result = storageManager.ActivateChannelTester(connectionId);

            return new ItemResponse { Data = result };
        }

        /// <summary>Release a Channel Tester session.</summary>
        [HttpDelete("/api/[controller]/channeltester")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        public EmptyResponse ReleaseChannelTester(string token)
        {
            // The release is keyed only by the token passed in the query.
            storageManager.ReleaseChannelTester(token);
            return new EmptyResponse();
        }

        /// <summary>Select the Cosmos (or none) the Channel Tester drives.</summary>
        [HttpPut("/api/[controller]/channeltester/select")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        public BaseResponse SelectChannelTesterCosmos(int? cosmosId, string token)
        {
            // Move the session to the calling connection.
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];
            // The header is optional here; when present, the session is moved to this connection
            // before the selection is made.
            if (!string.IsNullOrEmpty(connectionId))
            {
                storageManager.UpdateChannelTesterConnectionId(token, connectionId);
            }

            // A null cosmos id selects none.
            storageManager.SelectChannelTesterCosmos(token, cosmosId);
            return new BaseResponse();
        }

        /// <summary>Set channel levels; a null value is passed on without a level.</summary>
        [HttpPut("/api/[controller]/channeltester/levels")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        [NoUserActivity]
        public BaseResponse SetChannelTesterLevels([FromBody] ChannelTesterLevelsRequest request)
        {
            // Levels are converted into a presized list of channel and optional byte pairs.
            var levels = new List<(int Channel, byte? Value)>(request.Levels.Count);
            foreach (var level in request.Levels)
            {
                // Range is 0 to 255 inclusive; 300 or -1 throws at the first bad entry, before
                // anything reaches storage, so no level in the request is applied.
                if (level.Value.HasValue && (level.Value.Value < 0 || level.Value.Value > 255))
                {
                    throw new ArgumentOutOfRangeException(nameof(request),
                        $"Channel {level.Channel} value {level.Value} is outside 0-255");
                }

                // For example, channel 5 with value 128 becomes (5, 128), and a null value stays
                // null.
                levels.Add((level.Channel, level.Value.HasValue ? (byte)level.Value.Value : null));
            }

            // Success carries whatever the storage call reports for this token and these levels.
            return new BaseResponse { Success = storageManager.SetChannelTesterLevels(request.Token, levels) };
        }

        /// <summary>Reset the Channel Tester levels.</summary>
        [HttpPost("/api/[controller]/channeltester/reset")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        [UserActivity("Channel Tester Levels", "Reset")]
        public BaseResponse ResetChannelTesterLevels(string token)
        {
            // Success reflects the storage result for the given token.
            return new BaseResponse { Success = storageManager.ResetChannelTesterLevels(token) };
        }

        /// <summary>
        /// Get the fixtures that occupy footprints on a Cosmos, as rows for the
        /// Channel Tester's fixture selector. Footprints are copy-aware, so each copy
        /// of a fixture appears separately.
        /// </summary>
        [HttpGet("/api/[controller]/channeltester/fixtures")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        [NoUserActivity]
        public ListResponse ListChannelTesterFixtures(int cosmosId)
        {
            // Rows are collected across every fixture instance, then filtered to the requested
            // cosmos per footprint slot.
            var rows = new List<ChannelTesterFixtureModel>();

            foreach (var (instance, controlData) in fixtureManager.GetAllFixtureControlDataWithInstances())
            {
                var personality = controlData.Personality;
                // PopulateFunctions is called before Channels are read for the name lookup.
                personality.PopulateFunctions();
                // The copy count shown is at least 1, so zero or negative copies display as 1.
                var copies = Math.Max(1, instance.Copies);

                // Channel → name of the channel or its functions.
                var channelNames = new string[personality.MaxChannels];
                // The names array has MaxChannels entries; channels outside that range are
                // skipped, unnamed entries stay null, and one array is shared by every copy's row.
                foreach (var channel in personality.Channels ?? new List<FixtureChannel>())
                {
                    if (channel.Channel >= 0 && channel.Channel < channelNames.Length)
                    {
                        channelNames[channel.Channel] = ChannelName(channel);
                    }
                }

                // Each footprint slot is one copy's placement; slots on other cosmos ids are
                // skipped.
                foreach (var slot in FixtureFootprint.Enumerate(instance, personality))
                {
                    if (slot.CosmosId != cosmosId)
                    {
                        continue;
                    }

                    // CopyIndex is made 1-based, and EndChannel is capped at 512, so an end of 515
                    // becomes 512.
                    rows.Add(new ChannelTesterFixtureModel
                    {
                        FixtureInstanceId = instance.FixtureInstanceId,
                        Code = instance.Code,
                        Name = instance.Name,
                        CopyIndex = slot.CopyIndex + 1,
                        Copies = copies,
                        StartChannel = slot.StartChannel,
                        EndChannel = Math.Min(512, slot.EndChannel),
                        ChannelNames = channelNames.ToList()
                    });
                }
            }

            // Rows are ordered by start channel; rows with equal start channels are ordered by
            // code using an ordinal comparison.
            rows.Sort((a, b) => a.StartChannel == b.StartChannel
                ? string.CompareOrdinal(a.Code, b.Code)
                : a.StartChannel.CompareTo(b.StartChannel));

            return new ListResponse(rows, rows.Count);
        }

        /// <summary>
        /// Human-readable role of a fixture channel: its name when it has one, otherwise
        /// the functions behind it (e.g. "Pan/Pan fine"). Null when there are none.
        /// </summary>
        private static string ChannelName(FixtureChannel channel)
        {
            // A name that is not blank wins over the range functions.
            if (!string.IsNullOrWhiteSpace(channel.Name))
            {
                return channel.Name;
            }

            // Each range gives its humanized function plus " fine" when IsFine is set; duplicates
            // are dropped in first-seen order.
            var names = (channel.Ranges ?? new List<FixtureChannelRangeInt>())
                .Select(r => r.Function.Humanize() + (r.IsFine ? " fine" : string.Empty))
                .Distinct()
                .ToList();

            // Names are joined with "/"; a channel with no ranges gives null.
            return names.Count > 0 ? string.Join("/", names) : null;
        }

        /// <summary>
        /// Check whether a tester token is still the active session.
        /// </summary>
        [HttpGet("/api/[controller]/channeltester/status")]
        [RequiresPermission(UserPermissions.ChannelTester)]
        [NoUserActivity]
        public BaseResponse GetChannelTesterStatus(string token)
        {
            // As in the cosmos selection, a present header moves the session to this connection
            // before the check.
            var connectionId = (string)Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(connectionId))
            {
                storageManager.UpdateChannelTesterConnectionId(token, connectionId);
            }

            // Success is true only when storage reports this token as the active session.
            return new BaseResponse { Success = storageManager.IsChannelTesterActive(token) };
        }
    }
}
