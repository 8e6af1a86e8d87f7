using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController
    {
        #region Control Surface
        [HttpDelete("/api/[controller]/controlsurface/{id}")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        public async Task<EmptyResponse> DeleteControlSurface([FromRoute] int id)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            // The row is deleted before the rescan so the manager releases the ports and panels
            // this surface held. SnapConfigIssueHelper.RefreshAsync then re-evaluates
            // configuration issues that may have pointed at the removed surface. The broadcast
            // goes last, once the server state already reflects the deletion.
            await storageManager.DeleteControlSurface(id);
            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            await csm.ScanDevices();
            await SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);
            await csm.BroadcastSurfaceUpdated(id);

            return new EmptyResponse();
        }

        /// <summary>
        /// Exports a control surface as a portable JSON file. Row IDs and runtime fields are
        /// stripped so the file can be imported into a different JalneTec instance without
        /// colliding with this instance's row IDs or live runtime state. Downloaded as
        /// "{name}.json", where {name} is the surface's sanitized Name.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/{id}/export")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        public async Task<IActionResult> ExportControlSurface([FromRoute] int id)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            BusinessObject.ControlSurface surface = await storageManager.GetControlSurface(id);
            WebModel.ControlSurfaceModel dto = Transform.ControlSurfaceToWeb(surface, null);
            StripSurfaceIdsAndRuntime(dto);

            JsonSerializerOptions options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };

            // The envelope's version field is 1. Import reads only the surface field, so name and
            // description are informational. Description is always null, and WhenWritingNull
            // leaves it out of the file.
            var envelope = new
            {
                version = 1,
                name = dto.Name,
                description = (string)null,
                surface = dto,
            };

            string json = JsonSerializer.Serialize(envelope, options);
            // Example: a name of "Desk: A/B" becomes "Desk_ A_B.json" on a platform where ':' and
            // '/' are invalid. The set of invalid characters comes from
            // Path.GetInvalidFileNameChars, so it depends on the host OS.
            string fileName = SanitizeFileName(dto.Name) + ".json";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
            return File(bytes, "application/json", fileName);
        }

        /// <summary>
        /// Imports a control surface previously produced by <see cref="ExportControlSurface"/>
        /// (or a hand-built payload using the same shape). Always creates a new surface row
        /// regardless of any ControlSurfaceId in the payload; row IDs and runtime state are
        /// cleared before saving.
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/import")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        public async Task<SaveResponse<int>> ImportControlSurface([FromBody] ImportControlSurfaceRequest request)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }
            if (request.Surface == null)
            {
                throw new ArgumentException("Import payload is missing the 'surface' field.");
            }

            // Stripping runs before the transform, so any ControlSurfaceId, child row IDs or
            // runtime state in the payload never reach the business object. The import always
            // inserts a new surface and never overwrites an existing one.
            StripSurfaceIdsAndRuntime(request.Surface);

            // IsSaved = false marks this as a fresh row for SaveControlSurface. Only result.Id
            // returned by the save identifies the new surface afterwards.
            BusinessObject.ControlSurface businessModel = new BusinessObject.ControlSurface { IsSaved = false };
            Transform.ControlSurface(request.Surface, businessModel);

            SaveData result = await storageManager.SaveControlSurface(businessModel);

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            // The device rescan runs before the broadcast so the new surface is already bound to
            // its port or panel when editors receive the update and reload it.
            await csm.ScanDevices();
            await csm.BroadcastSurfaceUpdated(result.Id);

            return new SaveResponse<int>(result.Id);
        }

        /// <summary>
        /// Clears the row IDs and runtime fields on a surface DTO so it lands cleanly
        /// when imported into a different JalneTec instance. Row IDs (surface, banks, sections,
        /// assignments) are zeroed so the storage layer inserts fresh rows instead of colliding
        /// with rows on the source instance. MIDI port connection state, RTP-MIDI / Network MIDI 2
        /// session state, the active bank and live continuous-control snapshots are cleared.
        /// </summary>
        private static void StripSurfaceIdsAndRuntime(ControlSurfaceModel dto)
        {
            // Zeroing the surface ID makes the save insert a new row on import, and an exported
            // file carries no ID from this instance. Zero must stay the "new row" marker that the
            // storage layer uses.
            dto.ControlSurfaceId = 0;
            dto.MidiPortConnected = false;
            dto.MidiPortShadowedByName = null;
            dto.MidiPortShadowedById = null;
            dto.RtpMidiSessionConnected = null;
            dto.RtpMidiRemoteName = null;
            dto.NetworkMidi2SessionConnected = null;
            dto.NetworkMidi2RemoteName = null;
            dto.ActiveBankIndex = null;
            dto.ContinuousSnapshots = null;
            dto.CreatedLastModifiedText = null;

            // Banks, Sections and Assignments are enumerated without a null check, so a payload
            // that omits any of these lists fails here before anything is saved.
            foreach (ControlSurfaceBankModel bank in dto.Banks)
            {
                bank.ControlSurfaceBankId = 0;
            }
            foreach (ControlSurfaceSectionModel section in dto.Sections)
            {
                section.ControlSurfaceSectionId = 0;
            }
            foreach (ControlSurfaceAssignmentModel assignment in dto.Assignments)
            {
                assignment.ControlSurfaceAssignmentId = 0;
            }
        }

        /// <summary>
        /// Replaces every invalid filename character with an underscore and trims whitespace.
        /// Returns "controlsurface" when the result would otherwise be empty so the browser
        /// still gets a sensible default filename.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return "controlsurface";
            }

            char[] invalid = Path.GetInvalidFileNameChars();
            char[] cleaned = name.Select(c => invalid.Contains(c) ? '_' : c).ToArray();
            // Trim runs after replacement, so a name made only of spaces and invalid characters
            // still yields underscores. Only an all-whitespace result falls back to the default
            // name.
            string sanitized = new string(cleaned).Trim();

            return string.IsNullOrWhiteSpace(sanitized) ? "controlsurface" : sanitized;
        }

        /// <summary>
        /// Returns a trimmed Stream Deck serial for binding/filtering, or <c>null</c> when the
        /// caller wants "first unclaimed panel" semantics (empty input, <c>"any"</c>, or a label
        /// starting with <c>"(any"</c>).
        /// </summary>
        private static string NormalizeStreamDeckSerial(string serial)
        {
            if (string.IsNullOrWhiteSpace(serial))
            {
                return null;
            }
            string trimmed = serial.Trim();
            // Both "any" and any label beginning with "(any", such as a dropdown placeholder, map
            // to null. That means "first unclaimed panel", so no real serial starting with "(any"
            // can be bound.
            if (trimmed.StartsWith("(any", StringComparison.OrdinalIgnoreCase) ||
                trimmed.Equals("any", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return trimmed;
        }

        private static HashSet<IPAddress> GetLocalAddresses()
        {
            // Includes loopback and every unicast address on every interface, IPv4 and IPv6, so
            // this host's own mDNS advertisements can be recognised and dropped.
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
                .Select(ua => ua.Address)
                .ToHashSet();
        }

        /// <summary>
        /// Browses the LAN for <c>_apple-midi._udp</c> Bonjour services and returns the routable
        /// network-MIDI peers (Apple's RTP-MIDI session protocol). Interface-local addresses are
        /// filtered out so the operator doesn't see JalneTec itself listed alongside real remote peers.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/rtpmidi/discover")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> DiscoverRtpMidiPeers()
        {
            MdnsService mdns = HttpContext.RequestServices.GetRequiredService<MdnsService>();
            System.Collections.Generic.IReadOnlyList<Haukcode.Mdns.ServiceProfile> profiles =
                await mdns.GetDiscoveredServicesAsync("_apple-midi._udp");

            HashSet<IPAddress> localAddresses = GetLocalAddresses();

            List<RtpMidiPeerModel> peers = profiles
                .Where(p => p.Address is null || !localAddresses.Contains(p.Address))
                .Select(p => new RtpMidiPeerModel
                {
                    Name = p.InstanceName,
                    Address = p.Address?.ToString(),
                    Port = p.Port,
                })
                .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();

            return new ListResponse(peers, peers.Count);
        }

        /// <summary>
        /// Browses the LAN for <c>_midi2._udp</c> Bonjour services and returns the routable
        /// Network MIDI 2.0 peers. Same local-address filter as <see cref="DiscoverRtpMidiPeers"/>.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/networkmidi2/discover")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> DiscoverNetworkMidi2Peers()
        {
            MdnsService mdns = HttpContext.RequestServices.GetRequiredService<MdnsService>();
            IReadOnlyList<Haukcode.Mdns.ServiceProfile> profiles =
                await mdns.GetDiscoveredServicesAsync("_midi2._udp");

            HashSet<IPAddress> localAddresses = GetLocalAddresses();

            List<RtpMidiPeerModel> peers = profiles
                .Where(p => p.Address is null || !localAddresses.Contains(p.Address))
                .Select(p => new RtpMidiPeerModel
                {
                    Name = p.InstanceName,
                    Address = p.Address?.ToString(),
                    Port = p.Port,
                })
                .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();

            return new ListResponse(peers, peers.Count);
        }

        /// <summary>
        /// Browses the LAN for Stream Deck Network Docks via the mDNS service type
        /// <c>_elg._tcp</c>. Filters by the <c>dt=215</c> TXT key so other devices advertising
        /// the same service type are dropped. Each result carries the dock's serial number
        /// ("sn"), MAC ("id"), firmware, and hardware revision so the surface-edit dropdown can
        /// disambiguate multiple docks by something other than the IP address.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/streamdecknetwork/discover")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> DiscoverStreamDeckNetworkDocks([FromQuery] bool refresh = false)
        {
            MdnsService mdns = HttpContext.RequestServices.GetRequiredService<MdnsService>();
            // An explicit refresh forces a fresh sweep; otherwise the already discovered
            // services are returned.
            IReadOnlyList<Haukcode.Mdns.ServiceProfile> profiles =
                refresh
                    ? await mdns.RefreshDiscoveredServicesAsync("_elg._tcp")
                    : await mdns.GetDiscoveredServicesAsync("_elg._tcp");

            HashSet<IPAddress> localAddresses = GetLocalAddresses();

            // dt=215 identifies Network Docks; filter on it to drop unrelated _elg._tcp hosts
            // on the same network.
            List<StreamDeckNetworkDockModel> docks = profiles
                .Where(p => p.Address is null || !localAddresses.Contains(p.Address))
                .Where(p => p.Properties.TryGetValue("dt", out string dt) && dt == "215")
                .Select(p =>
                {
                    // The TXT keys sn, id, fw and hwrev are optional. When a key is missing,
                    // TryGetValue leaves its field null, and the dock is still listed.
                    p.Properties.TryGetValue("sn", out string serial);
                    p.Properties.TryGetValue("id", out string mac);
                    p.Properties.TryGetValue("fw", out string fw);
                    p.Properties.TryGetValue("hwrev", out string hwRev);
                    p.Properties.TryGetValue("dt", out string dt);
                    return new StreamDeckNetworkDockModel
                    {
                        Name = p.InstanceName,
                        Address = p.Address?.ToString(),
                        Port = p.Port,
                        SerialNumber = serial,
                        MacAddress = mac,
                        FirmwareVersion = fw,
                        HardwareRevision = hwRev,
                        DeviceType = dt,
                    };
                })
                .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();

            return new ListResponse(docks, docks.Count);
        }

        /// <summary>
        /// Scans the network for Key Digital keypads and returns each device's name, address,
        /// port and MAC address so the operator can pick a keypad instead of typing the address
        /// manually. Each request runs a fresh scan; a failed or cancelled scan returns an empty list.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/keydigital/discover")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> DiscoverKeyDigitalKeypads(CancellationToken cancellationToken)
        {
            KeyDigitalScanner scanner = HttpContext.RequestServices.GetRequiredService<KeyDigitalScanner>();

            IReadOnlyList<KeyDigitalDiscoveredKeypad> discovered;
            try
            {
                // A scan error never fails the request. Both cancellation and other exceptions
                // yield an empty list, and only the non-cancellation errors are logged.
                discovered = await scanner.ScanAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Client navigated away mid-scan; treat as empty.
                discovered = Array.Empty<KeyDigitalDiscoveredKeypad>();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Key Digital keypad discovery failed");
                discovered = Array.Empty<KeyDigitalDiscoveredKeypad>();
            }

            List<KeyDigitalKeypadModel> keypads = discovered
                .Select(k => new KeyDigitalKeypadModel
                {
                    Name = k.Name,
                    Address = k.Address,
                    Port = k.Port,
                    MacAddress = k.MacAddress,
                })
                .ToList();

            return new ListResponse(keypads, keypads.Count);
        }

        /// <summary>Returns every MIDI input port the control surface manager lists, for the surface-edit dropdown.</summary>
        [HttpGet("/api/[controller]/controlsurface/ports")]
        [AnyAuthenticatedUser]
        public ListResponse ListMidiPorts()
        {
            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            List<MidiPortModel> ports = csm.ListMidiInputPorts()
                .Select(p => new MidiPortModel
                {
                    Id = p.Id,
                    Name = p.Name,
                    Manufacturer = p.Manufacturer,
                    Version = p.Version,
                    BoundControlSurfaceId = p.BoundControlSurfaceId,
                    BoundControlSurfaceName = p.BoundControlSurfaceName,
                })
                .ToList();
            return new ListResponse(ports, ports.Count);
        }

        /// <summary>
        /// Enumerates the connected Stream Deck panels and returns their serial numbers,
        /// model names and in-use flags. Used by the surface-edit dropdown for Stream Deck
        /// surfaces. The list is a best-effort snapshot - other applications may grab the
        /// device between scan and connect.
        /// </summary>
        [HttpGet("/api/[controller]/controlsurface/streamdeckdevices")]
        [AnyAuthenticatedUser]
        public ListResponse ListStreamDeckDevices()
        {
            List<StreamDeckDeviceModel> result = new();
            // The list is filled from the Subscribe callback and then returned straight away. It
            // only holds the devices the scan emitted synchronously during Subscribe; anything
            // emitted later is not included.
            StreamDeckServer.ScanPeripheralDevices(log)
                .Subscribe(device =>
                {
                    result.Add(new StreamDeckDeviceModel
                    {
                        SerialNumber = device.SerialNumber ?? string.Empty,
                        ModelName = device.ModelName ?? string.Empty,
                        InUse = device.InUse,
                    });
                });
            return new ListResponse(result, result.Count);
        }

        /// <summary>
        /// Waits for the next MIDI input event on the given control surface and returns a
        /// pre-shaped <see cref="MidiLearnModel"/> the assignment-edit dialog can use to
        /// pre-populate MIDI message type / channel / number / value fields. Returns an empty
        /// item when the timeout fires without an event.
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/learn")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        [UserActivity("Control Surface", "MIDI Learn")]
        public async Task<ItemResponse> MidiLearn([FromBody] MidiLearnRequest request, CancellationToken cancellationToken)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();

            // Clamp the timeout to 1-120 seconds so a misbehaving client can't hold the request forever.
            TimeSpan timeout = TimeSpan.FromSeconds(Math.Clamp(request.TimeoutSeconds ?? 30, 1, 120));

            // A null result means the timeout passed with no input, and it is returned as an empty
            // item rather than an error.
            MidiLearnResult result = await csm.LearnNext(request.ControlSurfaceId, timeout, cancellationToken);
            if (result is null)
            {
                return new ItemResponse(null);
            }

            return new ItemResponse(new MidiLearnModel
            {
                MessageType = result.MessageType.ToString().ToUpper(),
                Channel = result.Channel,
                Number = result.Number,
                Value = result.Value,
            });
        }

        /// <summary>
        /// Waits for the next OSC message on the given OSC client and returns a
        /// pre-shaped <see cref="OscLearnModel"/> the assignment-edit dialog uses to populate
        /// its address path / argument index / value fields. Returns an empty item when the
        /// timeout fires without an event.
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/osclearn")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        [UserActivity("Control Surface", "OSC Learn")]
        public async Task<ItemResponse> OscLearn([FromBody] OscLearnRequest request, CancellationToken cancellationToken)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();

            // Clamp the timeout to 1-120 seconds so a misbehaving client can't hold the request forever.
            TimeSpan timeout = TimeSpan.FromSeconds(Math.Clamp(request.TimeoutSeconds ?? 30, 1, 120));

            OscLearnResult result = await csm.LearnOscNext(request.OscClientId, timeout, cancellationToken);
            if (result is null)
            {
                return new ItemResponse(null);
            }

            return new ItemResponse(new OscLearnModel
            {
                AddressPath = result.AddressPath,
                ArgIndex = result.ArgIndex,
                ArgValueText = result.ArgValueText,
            });
        }

        /// <summary>
        /// Puts the control surface into test mode. Throws when the surface cannot enter test
        /// mode (for example when it is not bound to a connected MIDI port).
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/test/start")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        public async Task<EmptyResponse> StartControlSurfaceTest([FromBody] TestStartRequest request)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            // StartTest reports failure by returning false, which is turned into an exception
            // here. The exception message assumes the only cause is a missing MIDI port binding.
            bool ok = csm.StartTest(request.ControlSurfaceId);
            if (!ok)
            {
                throw new InvalidOperationException("Surface is not currently bound to a connected MIDI port - cannot enter test mode.");
            }

            return new EmptyResponse();
        }

        /// <summary>
        /// Leaves test mode for the surface.
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/test/stop")]
        [RequiresPermission(UserPermissions.EditControlSurfaces)]
        public async Task<EmptyResponse> StopControlSurfaceTest([FromBody] TestStartRequest request)
        {
            User user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditControlSurfaces))
            {
                throw new UnauthorizedAccessException();
            }

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            // No result is checked, so stopping a surface that is not in test mode still returns
            // success.
            csm.StopTest(request.ControlSurfaceId);
            return new EmptyResponse();
        }

        /// <summary>
        /// Manually triggers an assignment: runs its trigger action as if it came from the
        /// surface, then broadcasts a button-pressed event so connected editors can see which
        /// control fired.
        /// </summary>
        [HttpPost("/api/[controller]/controlsurface/trigger")]
        [AnyAuthenticatedUser]
        public async Task<EmptyResponse> TriggerControlSurfaceAssignment([FromBody] TriggerAssignmentRequest request)
        {
            // Only authentication is required here, not EditControlSurfaces, so any signed-in
            // user can fire an assignment. The returned user is not used.
            await ValidateUser(false);
            BusinessObject.ControlSurface surface = await storageManager.GetControlSurface(request.ControlSurfaceId);
            // The assignment must belong to the requested surface. An ID from another surface
            // gives KeyNotFoundException rather than triggering that other surface's action.
            ControlSurfaceAssignment assignment = surface.Assignments.FirstOrDefault(a => a.ControlSurfaceAssignmentId == request.AssignmentId)
                ?? throw new KeyNotFoundException($"Assignment {request.AssignmentId} not found on surface {request.ControlSurfaceId}.");

            if (assignment.Action is null)
            {
                throw new InvalidOperationException("Assignment has no trigger action configured.");
            }

            // The origin is set to this surface, so the action is processed as if the press came
            // from the hardware. The broadcast is sent only after the action completes, and a
            // failing action means no broadcast.
            await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(request.ControlSurfaceId), request.ControlSurfaceId);

            IControlSurfaceManager csm = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();
            await csm.BroadcastButtonPressed(
                request.ControlSurfaceId,
                assignment.ControlSurfaceAssignmentId,
                assignment.Label,
                assignment.Bank?.BankIndex);

            return new EmptyResponse();
        }
        #endregion
    }
}
