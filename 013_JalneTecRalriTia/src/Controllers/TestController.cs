/*
 * Provides diagnostic actions gated on the DeviceOperations permission, which read the board
 * temperature and run a test through the injected I/O manager.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.BusinessObject.Interfaces;

namespace JalneTec.RalriTia.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class TestController : ControllerBase
    {
        private readonly ILogger log;
        private readonly IIoManager ioManager;
        private readonly IStorageManager storageManager;

        public TestController(ILogger<TestController> logger, IIoManager ioManager, IStorageManager storageManager)
        {
            this.log = logger;
            this.ioManager = ioManager;
            this.storageManager = storageManager;
        }

        private Task<User> ValidateUser()
        {
            // GetAuthenticatedUser is synchronous, so its result is wrapped in a completed task to
            // let callers await it.
            var authUser = HttpContext.GetAuthenticatedUser();
            return Task.FromResult(authUser);
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [NoUserActivity]
        public async Task<IActionResult> Temperature()
        {
            var user = await ValidateUser();
            // The user is fetched only so the log records who asked for the reading.
            log.LogInformation("Authenticated user id {UserId}   name {Username}", user.UserId, user.Name);

            var temp = ioManager.ReadBoardTemperature();
            // A board that reports no temperature gets the text "Unavailable" with HTTP 200 rather
            // than an error status.
            if (temp == null)
            {
                return Ok("Unavailable");
            }

            // N2 formats with two decimals in the current culture, so 41.256 becomes "41.26" under
            // an English culture.
            return Ok(temp?.Value.ToString("N2"));
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [NoUserActivity]
        public IActionResult PushButton(int? index)
        {
            return Ok();
        }

        [HttpPost]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        public IActionResult SetLed(int led, bool value)
        {
            return Ok();
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [NoUserActivity]
        public async Task<IActionResult> Test()
        {
            // The test is awaited before the fixed reply is sent, so an exception from it surfaces
            // as a failed request.
            await ioManager.Test(false);
            return Ok("Test/Test");
        }
    }
}
