using System;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32.SafeHandles;

// Remote control of the device's own touchscreen interface.
// Inspection routes (screens, state) need any logged-in user; control routes (logon, navigation, taps, drags)
// need the matching permission.
namespace JalneTec.RalriTia.Controllers;

/// <summary>
/// NoUserActivity keeps requests to this controller from counting as user activity. Only gestures
/// refresh the idle timer, and they do it explicitly in RunGesture.
/// </summary>
[Authorize]
[ApiController]
[Route("api/[controller]/[action]")]
[NoUserActivity]
public class DeviceUiController : ControllerBase
{
    private readonly ILogger log;
    private readonly IDeviceUiAutomation deviceUi;
    private readonly IIoManager ioManager;

    /// <summary>
    /// The services are fetched with GetService, so the controller can still be built when either
    /// one is not registered. A missing automation service makes every route return 404. A missing
    /// IO manager is skipped through the null-conditional call.
    /// </summary>
    public DeviceUiController(ILogger<DeviceUiController> logger, IServiceProvider serviceProvider)
    {
        this.log = logger;
        this.deviceUi = serviceProvider.GetService<IDeviceUiAutomation>();
        this.ioManager = serviceProvider.GetService<IIoManager>();
    }

    /// <summary>The screens currently shown in the device's menu tree - the valid values for the navigate endpoint.</summary>
    [HttpGet("/api/deviceui/screens")]
    [AnyAuthenticatedUser]
    public IActionResult Screens()
    {
        if (deviceUi == null) return NotFound();
        return Ok(deviceUi.AvailableScreens);
    }

    /// <summary>The current state of the device's own touchscreen interface.</summary>
    [HttpGet("/api/deviceui/state")]
    [AnyAuthenticatedUser]
    public async Task<IActionResult> State()
    {
        if (deviceUi == null) return NotFound();
        var state = await deviceUi.GetState();
        // A null state means the touchscreen UI has not started yet. That returns 503 instead of a
        // 200 with an empty body.
        return state == null ? StatusCode(503, new { error = "The touchscreen UI is not ready." }) : Ok(state);
    }

    /// <summary>Logs a user on to the device's own touchscreen interface.</summary>
    [HttpPost("/api/deviceui/logon")]
    [RequiresPermission(UserPermissions.RemoteScreen)]
    public async Task<IActionResult> LogOn(int userId)
    {
        if (deviceUi == null) return NotFound();
        try
        {
            // A false result means the user could not be logged on and becomes a 400. An exception
            // becomes a 500 carrying its message.
            if (!await deviceUi.LogOn(userId)) return BadRequest(new { error = $"Could not log on user {userId}." });
            return Ok(new { userId });
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Device UI logon for user {UserId} failed: {Message}", userId, e.Message);
            return StatusCode(500, new { error = e.Message });
        }
    }

    /// <summary>Navigates the device's own touchscreen interface to the named screen.</summary>
    [HttpPost("/api/deviceui/navigate")]
    [RequiresPermission(UserPermissions.RemoteScreen)]
    public async Task<IActionResult> Navigate(string screen)
    {
        if (deviceUi == null) return NotFound();
        // A blank or missing screen name is rejected before the automation is called.
        if (string.IsNullOrWhiteSpace(screen)) return BadRequest(new { error = "Missing 'screen' query parameter." });
        try
        {
            if (!await deviceUi.NavigateTo(screen)) return BadRequest(new { error = $"Unknown or unavailable screen '{screen}'." });
            return Ok(new { screen });
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Device UI navigation to {Screen} failed: {Message}", screen, e.Message);
            return StatusCode(500, new { error = e.Message });
        }
    }

    /// <summary>Taps the device's own touchscreen interface at a point.</summary>
    [HttpPost("/api/deviceui/tap")]
    [RequiresPermission(UserPermissions.RemoteScreen)]
    public Task<IActionResult> Tap(double x, double y, int ms = 60, double? w = null, double? h = null) =>
        RunGesture(() => deviceUi.Tap(x, y, ms, w, h), $"tap at ({x}, {y})", new { x, y, ms });

    /// <summary>Drags on the device's own touchscreen interface from one point to another.</summary>
    [HttpPost("/api/deviceui/drag")]
    [RequiresPermission(UserPermissions.RemoteScreen)]
    public Task<IActionResult> Drag(double x1, double y1, double x2, double y2, int ms = 300, double? w = null, double? h = null) =>
        RunGesture(() => deviceUi.Drag(x1, y1, x2, y2, ms, w, h), $"drag ({x1}, {y1}) to ({x2}, {y2})", new { x1, y1, x2, y2, ms });

    /// <summary>
    /// The deviceUi null check lives here rather than in Tap or Drag. This is safe because the
    /// gesture lambda is not invoked until after the check.
    /// </summary>
    private async Task<IActionResult> RunGesture(Func<Task<bool>> gesture, string description, object result)
    {
        if (deviceUi == null) return NotFound();
        try
        {
            // The pointer is in active use rather than sitting untouched, so refresh the idle shutdown timer. (NoUserActivity above
            // stops the controller from touching it on every other request.)
            ioManager?.UserActivity();
            // A false result from the gesture means the UI was not ready, so the call returns 400
            // rather than 500.
            if (!await gesture()) return BadRequest(new { error = "The touchscreen UI is not ready." });
            return Ok(result);
        }
        catch (ArgumentOutOfRangeException e)
        {
            return BadRequest(new { error = e.Message });
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Device UI {Gesture} failed: {Message}", description, e.Message);
            return StatusCode(500, new { error = e.Message });
        }
    }
}
