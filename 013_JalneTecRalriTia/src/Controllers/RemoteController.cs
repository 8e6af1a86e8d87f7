/*
 * Lets an API key be exchanged for a JWT, and lets callers holding such a token test their access
 * and search cues. Authenticate is the only anonymous action. The token it issues carries an
 * identity name that ValidateApi later reads back, expecting "API" followed by the numeric api id.
 */
using System;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.BusinessObject.Interfaces;

namespace JalneTec.RalriTia.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class RemoteController : ControllerBase
    {
        private readonly IJWTManagerRepository jwtManager;
        private readonly ILogger log;
        private readonly IIoManager ioManager;
        private readonly IStorageManager storageManager;
        private readonly IConfigManager configManager;

        public RemoteController(ILogger<RemoteController> logger, IJWTManagerRepository jwtManager,
            IIoManager ioManager, IConfigManager configManager, IStorageManager storageManager)
        {
            this.log = logger;
            this.jwtManager = jwtManager;
            this.ioManager = ioManager;
            this.configManager = configManager;
            this.storageManager = storageManager;
        }

        /// <summary>
        /// When called with JWT, returns the Api type object
        /// </summary>
        /// <returns></returns>
        private async Task<Api> ValidateApi()
        {
            // Only an authenticated identity named "API" plus an integer passes: "API42" loads api
            // 42, while a name without the prefix throws UnauthorizedAccessException. The prefix
            // followed by non-digits makes int.Parse throw FormatException instead.
            if (HttpContext.User.Identity?.IsAuthenticated != true)
            {
                throw new UnauthorizedAccessException();
            }

            var text = HttpContext.User.Identity.Name;
            if (text.StartsWith("API"))
            {
                var apiId = int.Parse(text[3..]);
                return await storageManager.GetApi(apiId);
            }

            throw new UnauthorizedAccessException();
        }

        [AllowAnonymous]
        [HttpPost]
        public async Task<IActionResult> Authenticate(LoginApiRequest login)
        {
            var authUser = await storageManager.TryAuthenticateApi(login.ApiKey);
            if (authUser == null)
            {
                // Refusals go out with HTTP 200 and the 401 carried inside the ErrorResponse body,
                // so callers must inspect the body, not the status.
                return Ok(new ErrorResponse(401, "Authentication failure"));
            }

            if (authUser.Type == ApiTypes.McpReadOnly)
            {
                // MCP keys are not exchangeable for JWT; they are used directly on /mcp.
                return Ok(new ErrorResponse(401, "MCP API keys cannot be exchanged for JWT. Use the key directly on /mcp."));
            }

            if (authUser.Type == ApiTypes.Integration)
            {
                // Integration keys are used directly on /api/integration/v1 and must not be
                // exchangeable for a broader JWT.
                return Ok(new ErrorResponse(401, "Integration API keys cannot be exchanged for JWT. Use the key directly on /api/integration/v1."));
            }

            // Use is recorded only after the type checks, so refused MCP and integration keys are
            // not recorded as used.
            await storageManager.RecordApiKeyUse(authUser.ApiId);

            var api = new AuthApiModel { ApiId = authUser.ApiId, Name = authUser.Name };
            // The token is built from only the api id and name.
            var tokenData = jwtManager.Authenticate(api);

            return Ok(new ItemResponse(new LoginApiResponse
            {
                Token = tokenData.Token,
                Api = api,
            }));
        }

        [AnyAuthenticatedUser]
        [AllowApiKey]
        [NoUserActivity]
        [HttpGet]
        public async Task<IActionResult> Test()
        {
            // The loaded Api is discarded; the call matters only because it throws for callers
            // that are not an API identity.
            await ValidateApi();

            return Ok("Test ok");
        }

        [AnyAuthenticatedUser]
        [AllowApiKey]
        [HttpPost]
        public async Task<IList<SearchCueModel>> ListCues(string searchPattern)
        {
            // Under [ApiController], the simple searchPattern parameter binds from the query
            // string even on this POST, and each result is mapped to its web model by
            // Transform.SearchCueToWeb.
            var cues = await storageManager.ListCues(true, searchPattern);
            return cues.Select(x =>
            {
                return Transform.SearchCueToWeb(x);
            }).ToList();
        }
    }
}
