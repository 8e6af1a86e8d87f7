using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using JalneTec.RalriTia.Services.Discovery;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using Haukcode.Network;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace JalneTec.RalriTia.Controllers;

[ApiController]
[Route("api/[controller]/[action]")]
public class DiscoveryController : ControllerBase
{
    private readonly NetworkDiscoveryService discovery;

    public DiscoveryController(NetworkDiscoveryService discovery)
    {
        this.discovery = discovery;
    }

    // What this node is, what it linked to as its Main Unit and how to reach it over HTTP. Anonymous, so it can be
    // queried without logging on.
    [HttpGet("/api/discovery/info")]
    [AllowAnonymous]
    [NoUserActivity]
    public ActionResult<DiscoveryInfoModel> Info()
    {
        var info = discovery.Current;
        // While discovery has no current info, the endpoint answers 503 instead of returning
        // partial data.
        if (info is null)
            return StatusCode(StatusCodes.Status503ServiceUnavailable);

        return new DiscoveryInfoModel
        {
            Product = info.ProductName,
            Name = info.FriendlyName,
            Serial = info.Serial,
            Host = info.HostLabel,
            Model = info.Model,
            Version = info.FirmwareVersion,
            HaRole = info.HaRole,
            Uuid = info.Uuid.ToString("D"),
            HttpPort = info.HttpPort,
            HttpsPort = info.HttpsPort,
            LinkedUnitRole = info.LinkedUnitRole,
            MainUnitUuid = info.MainUnitUuid?.ToString("D"),
            MainUnitName = info.MainUnitName
        };
    }

    // The "find me" light.
    // Anonymous so a unit can be located before anyone has logged on; requests are rate limited per caller.
    [HttpPost("/api/discovery/identify")]
    [AllowAnonymous]
    [UserActivity("Unit", "Identify")]
    public IActionResult Identify([FromQuery] bool on = true)
    {
        var remote = HttpContext.Connection.RemoteIpAddress;
        if (remote is not null && remote.IsIPv4MappedToIPv6)
            remote = remote.MapToIPv4();
        // All callers without a known remote address share a single "unknown" limiter key.
        var caller = remote?.ToString() ?? "unknown";

        // The limit is checked before Identify, so a rejected request never switches the light.
        if (!discovery.IdentifyLimiter.TryAccept(caller, DateTime.UtcNow))
            return StatusCode(StatusCodes.Status429TooManyRequests);

        discovery.Identify(on, "discovery API from " + caller);
        return NoContent();
    }

    // The UPnP device description. Anonymous: a UPnP client fetches it unauthenticated, to find the
    // device's web service.
    [HttpGet("/upnp/device.xml")]
    [AllowAnonymous]
    [NoUserActivity]
    public IActionResult DeviceDescription()
    {
        var info = discovery.Current;
        if (info is null)
            return StatusCode(StatusCodes.Status503ServiceUnavailable);

        // URL base: the address this request came in on, so a client reaches the device the same way
        // it discovered it. If that is not an IPv4 address or is a loopback address, prefer a real NIC's address.
        var baseAddress = HttpContext.Connection.LocalIpAddress ?? IPAddress.Loopback;
        if (baseAddress.IsIPv4MappedToIPv6)
            baseAddress = baseAddress.MapToIPv4();
        if (baseAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork
            || IPAddress.IsLoopback(baseAddress))
        {
            // The first common interface with a non-null address wins. If there is none, the base
            // address stays as it was, which may still be loopback or IPv6.
            var nic = Utils.GetCommonInterfaces(true)
                .Select(i => i.Item3)
                .FirstOrDefault(a => a is not null);
            if (nic is not null)
                baseAddress = nic;
        }

        return Content(UpnpDeviceDescription.Build(info, baseAddress), "text/xml; charset=utf-8");
    }
}
