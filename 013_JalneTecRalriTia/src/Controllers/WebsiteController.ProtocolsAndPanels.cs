/*
 * Serves the output-setup and control-panel endpoints of the website API. The output endpoints
 * list the two built-in protocols followed by each plugin-registered one, list a protocol's
 * destinations and the port types the host configuration shows, and create an output from a
 * discovered device after a duplicate check on its device key and selector. Each panel endpoint
 * first resolves the panel through GetVisiblePanel, then checks the demo blackout where needed,
 * then calls the panel state service. A single-use code carries a sign-in from the HTTP listener
 * to the HTTPS listener. Sample panels are read from a folder under the application base
 * directory.
 */
using JalneTec.RalriTia.BusinessObject;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using JalneTec.PluginSdk;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        [HttpGet("/api/[controller]/outputprotocols")]
        [AnyAuthenticatedUser]
        public ListResponse GetOutputProtocols()
        {
            // The built-in entries come first and set no mapping fields or discovery flag, so
            // those keep the model defaults.
            List<OutputProtocolModel> result = new()
            {
                new OutputProtocolModel { Value = "KINETV1DMXOUT", Name = "KiNet V1 (DMXOUT)", OutputTypes = ["KINET"] },
                new OutputProtocolModel { Value = "KINETV2PORTOUT", Name = "KiNet V2 (PORTOUT)", OutputTypes = ["KINET"] }
            };

            // Plugin entries follow in ListProtocols order, with id and port type upper-cased like
            // the built-in values.
            foreach (PluginOutputRegistry.RegisteredProtocol protocol in pluginOutputRegistry.ListProtocols())
            {
                result.Add(new OutputProtocolModel
                {
                    Value = protocol.Descriptor.Id.ToUpper(),
                    Name = protocol.Descriptor.DisplayName,
                    OutputTypes = [protocol.Descriptor.PortType.ToUpper()],
                    SupportsDiscovery = protocol.Descriptor.SupportsDestinationDiscovery,
                    MappingFields = protocol.Descriptor.MappingFields.Select(field => new OutputProtocolFieldModel
                    {
                        Key = field.Key,
                        Label = field.Label,
                        Type = field.Type.ToString().ToUpper(),
                        Description = field.Description,
                        DefaultValue = field.DefaultValue,
                        Choices = field.Choices.Select(choice => new PluginSettingChoiceModel
                        {
                            Value = choice.Value,
                            Label = choice.Label
                        }).ToList()
                    }).ToList()
                });
            }

            // The total equals the list length, because nothing is paged here.
            return new ListResponse(result, result.Count);
        }

        [HttpGet("/api/[controller]/outputprotocols/{id}/destinations")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> GetOutputProtocolDestinations([FromRoute] string id, [FromQuery] bool refresh = false, CancellationToken cancellationToken = default)
        {
            // The refresh flag is passed straight to the registry, and a null result is treated as
            // an empty list.
            IReadOnlyList<PluginOutputDestinationOption> destinations = await pluginOutputRegistry.GetDestinationOptionsAsync(id, refresh, cancellationToken);
            List<OutputProtocolDestinationModel> result = (destinations ?? Array.Empty<PluginOutputDestinationOption>())
                .Select(x => new OutputProtocolDestinationModel
                {
                    Value = x.Value,
                    Name = x.Label,
                    Options = x.Options != null && x.Options.Count > 0
                        ? new Dictionary<string, string>(x.Options)
                        : null
                })
                .ToList();
            return new ListResponse(result, result.Count);
        }

        [HttpGet("/api/[controller]/porttypes")]
        [AnyAuthenticatedUser]
        public ListResponse GetPortTypes()
        {
            // Port types hidden under the current host configuration are dropped. MaxUniverseCount
            // is 1000 for every type, and a null universe-id answer becomes false.
            List<PortTypeModel> result = outputManager.ListPortTypes().Where(x => !SigNetFeature.IsHiddenFromConfiguration(x.Key, configManager.CurrentHostConfig)).Select(x => new PortTypeModel
            {
                MaxUniverseCount = 1000,
                MaxUniverseId = StreamPortOutput.GetMaxUniverseId(x.Key),
                OutputType = x.Key.ToString().ToUpper(),
                SupportsUniverseId = outputManager.SupportsUniverseId(x.Key).GetValueOrDefault()
            }).ToList();
            return new ListResponse(result, result.Count);
        }

        [HttpPost("/api/[controller]/output/createfromdevice")]
        [RequiresPermission(UserPermissions.EditOutput)]
        public async Task<ActionResult<CreateOutputFromDeviceResponse>> CreateOutputFromDevice([FromBody] CreateOutputFromDeviceModel model)
        {
            // Guests are rejected, and the permission is checked again here beyond the attribute;
            // a failure throws rather than returning a status code.
            User user = await ValidateUser(guestIsOk: false);
            if (!user.HasPermission(UserPermissions.EditOutput))
                throw new UnauthorizedAccessException();

            // A null body or a blank DeviceKey gives 400 before any storage access.
            if (model == null || string.IsNullOrWhiteSpace(model.DeviceKey))
                return BadRequest("DeviceKey is required.");

            if (string.IsNullOrWhiteSpace(model.OutputType))
                return BadRequest("OutputType is required.");

            // Duplicate check: same physical device (by key + selector).
            if (!model.Force)
            {
                // Unless Force is set, every stored output is loaded and compared by ordinal,
                // case-sensitive match. A null selector counts as empty, so a stored null selector
                // matches a request with "" and the reverse.
                var existing = await storageManager.ListOutputs();
                string selector = model.Selector ?? string.Empty;
                var duplicate = existing.FirstOrDefault(o =>
                    string.Equals(o.SourceDeviceKey, model.DeviceKey, StringComparison.Ordinal) &&
                    string.Equals(o.SourceSelector ?? string.Empty, selector, StringComparison.Ordinal));
                if (duplicate != null)
                {
                    // 409 carries the id of the existing output, and OutputId stays 0 because
                    // nothing was saved; the same request with Force set skips this check.
                    return Conflict(new CreateOutputFromDeviceResponse
                    {
                        OutputId = 0,
                        DuplicateDetected = true,
                        ExistingOutputId = duplicate.OutputId
                    });
                }
            }

            // The type is parsed case-insensitively only after the duplicate check, so a duplicate
            // is reported even when OutputType would not parse.
            if (!Enum.TryParse<StreamPortTypes>(model.OutputType, true, out StreamPortTypes portType))
                return BadRequest("Unsupported OutputType: " + model.OutputType);

            // An empty OutputProtocol leaves the protocol null; a non-empty one must parse or the
            // request fails.
            OutputProtocols? protocol = null;
            if (!string.IsNullOrEmpty(model.OutputProtocol))
            {
                if (!Enum.TryParse<OutputProtocols>(model.OutputProtocol, true, out OutputProtocols parsed))
                    return BadRequest("Unsupported OutputProtocol: " + model.OutputProtocol);
                protocol = parsed;
            }

            // For example, DeviceKey "A1" with Selector "2" gives "Output A1 2", and a blank
            // selector gives "Output A1". This default is used only when model.Name is blank.
            string defaultName = string.IsNullOrWhiteSpace(model.Selector)
                ? "Output " + model.DeviceKey
                : "Output " + model.DeviceKey + " " + model.Selector;

            // Zero or negative counts become 1, so 0 → 1 and 4 stays 4.
            int universeCount = model.UniverseCount > 0 ? model.UniverseCount : 1;

            // StartCosmosId falls back to StartUniverseId, and the stored SourceDeviceKey and
            // SourceSelector are what later duplicate checks compare.
            BusinessObject.Output output = new BusinessObject.Output
            {
                Code = await storageManager.GetNextOutputCode(),
                Name = string.IsNullOrWhiteSpace(model.Name) ? defaultName : model.Name,
                OutputType = portType,
                OutputProtocol = protocol,
                Destination = model.Destination,
                DestinationAddress = model.DestinationAddress,
                StartUniverseId = model.StartUniverseId,
                UniverseCount = universeCount,
                StartCosmosId = model.StartCosmosId ?? model.StartUniverseId,
                SendSync = model.SendSync,
                Enabled = true,
                SourceDeviceKey = model.DeviceKey,
                SourceSelector = model.Selector,
                SourceCreatedUtc = DateTimeOffset.UtcNow
            };

            // The OutputId returned is read from the output object after SaveOutput completes.
            await storageManager.SaveOutput(output);
            return Ok(new CreateOutputFromDeviceResponse
            {
                OutputId = output.OutputId,
                DuplicateDetected = false,
                ExistingOutputId = null
            });
        }

        /// <summary>
        /// Rebuilt on each access from the application base directory, not the working directory.
        /// </summary>
        private static string PanelSampleFolder => Path.Combine(AppContext.BaseDirectory, "Assets", "Panels", "Samples");

        /// <summary>The panel service that keeps the panel states, injected lazily.</summary>
        private IPanelStateService PanelStates => HttpContext.RequestServices.GetRequiredService<IPanelStateService>();

        /// <summary>
        /// Refuses a panel action while the controls are paused for a scheduled blackout.
        /// </summary>
        private void ThrowIfDemoControlsPaused()
        {
            // The blackout flag lives on the output manager, so every panel endpoint that calls
            // this sees the same pause state.
            if (outputManager.IsInDemoBlackoutPeriod)
                throw new DemoControlsPausedException();
        }

        /// <summary>Resolves a panel the caller is allowed to see by its code.</summary>
        private async Task<Panel> GetVisiblePanel(string code)
        {
            // Guests are allowed. The code must be non-empty and pass IsValidCode before storage
            // is queried, and an invalid code, a missing panel or a panel the user can't see all
            // throw the same exception, so callers can't tell these apart.
            User user = await ValidateUser(guestIsOk: true);
            Panel? panel = string.IsNullOrEmpty(code) || !PanelDocumentValidator.IsValidCode(code)
                ? null
                : await storageManager.GetPanelByCode(code);
            if (panel == null || !panel.IsVisibleTo(user))
                throw new UnauthorizedAccessException();
            return panel;
        }

        /// <summary>
        /// The panel's definition merged with its live states.
        /// </summary>
        [HttpGet("/api/[controller]/panel/runtime")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<IActionResult> GetPanelRuntime([FromQuery] string code)
        {
            // A null state map becomes empty, and otherwise it is copied with an ordinal comparer.
            // The result goes out through PanelDocumentSerializer rather than the default MVC
            // serializer.
            Panel panel = await GetVisiblePanel(code);
            IReadOnlyDictionary<string, PanelWidgetState> states = await PanelStates.GetStatesAsync(panel.Code);
            PanelRuntimeData runtime = new()
            {
                Code = panel.Code,
                Name = panel.Name,
                ContentHash = panel.ContentHash,
                Document = panel.Document,
                States = states == null
                    ? new Dictionary<string, PanelWidgetState>()
                    : new Dictionary<string, PanelWidgetState>(states, StringComparer.Ordinal)
            };
            return Content(PanelDocumentSerializer.Serialize(runtime), "application/json");
        }

        /// <summary>
        /// Runs a tap or sets a part on a panel the caller can see.
        /// </summary>
        [HttpPost("/api/[controller]/panel/execute")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        public async Task<EmptyResponse> ExecutePanel([FromBody] PanelInvokeRequest request)
        {
            // Visibility is checked before the pause, so an unknown or hidden panel reports
            // unauthorized even during a blackout.
            Panel panel = await GetVisiblePanel(request.Code);
            ThrowIfDemoControlsPaused();
            // Only Tap and SetPart are run here, and any other kind raises ArgumentException;
            // press kinds go through PressPanel.
            switch (request.Kind)
            {
                case PanelInvocationKind.Tap:
                case PanelInvocationKind.SetPart:
                    // InvokeAsync returns false when the panel has no widget with that id, which
                    // becomes KeyNotFoundException; "WEB" tags the source of the invocation.
                    bool found = await PanelStates.InvokeAsync(panel.Code, request.WidgetId,
                        new PanelInvocation(request.Kind, request.Argument), "WEB");
                    if (!found)
                        throw new KeyNotFoundException("Panel widget not found");
                    break;
                default:
                    throw new ArgumentException("Only a tap or a part is executed here");
            }
            return new EmptyResponse();
        }

        /// <summary>
        /// Starts or ends a press on a panel part the caller can see.
        /// Starting a press is refused while the controls are paused.
        /// </summary>
        [HttpPost("/api/[controller]/panel/press")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<EmptyResponse> PressPanel([FromBody] PanelInvokeRequest request)
        {
            Panel panel = await GetVisiblePanel(request.Code);
            // The kind is validated before the pause check. Only PressStart is refused during a
            // blackout, so a press started before the pause can still be ended.
            if (request.Kind != PanelInvocationKind.PressStart && request.Kind != PanelInvocationKind.PressEnd)
                throw new ArgumentException("Only a press start or end is taken here");
            if (request.Kind == PanelInvocationKind.PressStart)
                ThrowIfDemoControlsPaused();
            // No argument is passed for presses, only the kind.
            bool found = await PanelStates.InvokeAsync(panel.Code, request.WidgetId,
                new PanelInvocation(request.Kind), "WEB");
            if (!found)
                throw new KeyNotFoundException("Panel widget not found");
            return new EmptyResponse();
        }

        /// <summary>
        /// Sets a panel part's color, or its value when no color is given.
        /// The panel must be visible to whoever asks.
        /// </summary>
        [HttpPost("/api/[controller]/panel/value")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<EmptyResponse> SetPanelValue([FromBody] PanelValueRequest request)
        {
            Panel panel = await GetVisiblePanel(request.Code);
            ThrowIfDemoControlsPaused();

            // A non-empty Color wins and Value is ignored; with no color, a null Value is sent as
            // 0.
            bool found = !string.IsNullOrEmpty(request.Color)
                ? await PanelStates.SetColorAsync(panel.Code, request.WidgetId, request.Color!, "WEB")
                : await PanelStates.SetValueAsync(panel.Code, request.WidgetId, request.Value ?? 0, "WEB");
            if (!found)
                throw new KeyNotFoundException("Panel widget not found");
            return new EmptyResponse();
        }

        /// <summary>
        /// The port of the HTTPS listener, or null when it is not known.
        /// </summary>
        [HttpGet("/api/[controller]/panel/https")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        [NoUserActivity]
        public IActionResult GetPanelHttps()
        {
            // GetService rather than GetRequiredService, so a missing IWebServerInfo gives a null
            // port instead of an exception.
            IWebServerInfo? info = HttpContext.RequestServices.GetService<IWebServerInfo>();
            return Ok(new { HttpsPort = info?.HttpsPort });
        }

        /// <summary>
        /// Issues a single-use code for handing the caller's sign-in over to the HTTPS listener.
        /// It redeems to a token for the user signed in here.
        /// </summary>
        [HttpPost("/api/[controller]/panel/signin/handover")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<IActionResult> CreatePanelSignInHandOver()
        {
            // The session is created with the local-only flag taken from the current principal,
            // and only the short code leaves this call, not the session.
            User user = await ValidateUser(guestIsOk: false);
            string code = PanelSignInHandOvers.Issue(CreateSession(user, LocalSession.IsLocalOnly(User)));
            return Ok(new ItemResponse(new { Code = code }));
        }

        /// <summary>
        /// Redeems a sign-in handed over on the HTTP listener for a token on the HTTPS listener.
        /// Accepted over HTTPS only.
        /// </summary>
        /// <remarks>
        /// Anonymous on purpose - nobody holds a token yet. The code is the credential here, and
        /// <c>Request.IsHttps</c> keeps it off the HTTP listener.
        /// </remarks>
        [HttpPost("/api/[controller]/panel/signin/redeem")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AllowAnonymous]
        [NoUserActivity]
        public IActionResult RedeemPanelSignInHandOver([FromBody] PanelSignInRedeemRequest request)
        {
            // A plain-HTTP request and a failed redeem both get a 200 response whose body is an
            // ErrorResponse with 401, not an HTTP 401 status. Because the HTTPS check comes first,
            // a code sent over HTTP is not passed to TryRedeem.
            if (!Request.IsHttps || !PanelSignInHandOvers.TryRedeem(request?.Code, out LoginResponse? response))
                return Ok(new ErrorResponse(401, "Authentication failure"));

            // Expiry reported from the moment of redeeming.
            response!.TokenExpiresSec = (int)(response.TokenExpires - DateTimeOffset.UtcNow).TotalSeconds;
            // Logged at debug level with the user id and the client's remote address, which is
            // null-safe when no address is known.
            log.LogDebug("Panel sign-in of user {UserId} carried over to HTTPS for {Client}",
                response.User.UserId, HttpContext.Connection.RemoteIpAddress?.ToString());
            return Ok(new ItemResponse(response));
        }

        /// <summary>The sample panels shipped with this instance, by name.</summary>
        [HttpGet("/api/[controller]/panel/samples")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public IActionResult ListPanelSamples()
        {
            // A missing folder gives an empty list. Each name loses its ".panel.json" suffix, so
            // "Stage.panel.json" becomes "Stage", and an ordinal sort puts uppercase names before
            // lowercase ones.
            string folder = PanelSampleFolder;
            List<string> codes = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.panel.json")
                    .Select(path => Path.GetFileName(path)[..^".panel.json".Length])
                    .Order(StringComparer.Ordinal)
                    .ToList()
                : new List<string>();
            return new JsonResult(codes);
        }

        [HttpGet("/api/[controller]/panel/sample")]
        [RequiresLicense(BusinessObject.LicensedFeature.controlModule)]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<IActionResult> GetPanelSample([FromQuery] string name)
        {
            // A name that SafeFileName rejects (null result) gives 404, the same as a missing
            // file, before any path is built.
            if (string.IsNullOrEmpty(name) || PanelBundle.SafeFileName(name) == null)
                return NotFound();

            string path = Path.Combine(PanelSampleFolder, name + ".panel.json");
            if (!System.IO.File.Exists(path))
                return NotFound();

            // The file is parsed and serialized again rather than sent as raw text, so only
            // content the deserializer accepts reaches the client; reading stops if the request is
            // aborted.
            PanelDocument document = PanelDocumentSerializer.Deserialize(await System.IO.File.ReadAllTextAsync(path, HttpContext.RequestAborted));
            return Content(PanelDocumentSerializer.Serialize(document, false), "application/json");
        }
    }
}
