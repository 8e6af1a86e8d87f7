/*
 * Serves the HTTP API for reading and saving the host and output configuration, and for looking up
 * outputs. Each config has a GET and a POST sharing one action name. The GET returns the config
 * manager's current object, and the POST applies the request body and then persists it. Output
 * lookups read from the storage manager and map each record to a web model through Transform.
 */
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Authorization;

namespace JalneTec.RalriTia.Controllers
{
    /// <summary>
    /// Every action needs a logged-on user, and each action's own attribute sets the permission it
    /// needs. Routes follow api/config/{action}, except the output routes, which declare absolute
    /// templates.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class ConfigController : ControllerBase
    {
        private readonly ILogger log;
        private readonly IIoManager ioManager;
        private readonly IConfigManager configManager;
        private readonly IStorageManager storageManager;

        private readonly JsonSerializerSettings jsonSettings = new()
        {
            Converters = new List<JsonConverter>
            {
                new StringEnumConverter(new UpperCaseNamingStrategy(), allowIntegerValues: true)
            },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public ConfigController(ILogger<ConfigController> logger, IIoManager ioManager, IConfigManager configManager, IStorageManager storageManager)
        {
            this.log = logger;
            this.ioManager = ioManager;
            this.configManager = configManager;
            this.storageManager = storageManager;
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.ChangeSystemSettings)]
        [UserActivity("Host Config", null)]
        public HostConfig HostConfig()
        {
            // The config manager's current host config is returned as is, and the framework
            // serializes it.
            return configManager.CurrentHostConfig;
        }

        [HttpPost]
        [RequiresPermission(UserPermissions.ChangeSystemSettings)]
        [UserActivity("Host Config", null)]
        public IActionResult HostConfig([FromBody] HostConfig hostConfig)
        {
            // The update must come before the save, because SaveHostConfig takes no argument and
            // writes whatever the manager then holds; in the other order the previous config would
            // be persisted.
            configManager.UpdateHostConfig(hostConfig);
            configManager.SaveHostConfig();
            return Ok();
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.ChangeOutputSettings)]
        [UserActivity("Output Config", null)]
        public OutputConfig OutputConfig()
        {
            return configManager.CurrentOutputConfig;
        }

        [HttpPost]
        [RequiresPermission(UserPermissions.ChangeOutputSettings)]
        [UserActivity("Output Config", null)]
        public IActionResult OutputConfig([FromBody] OutputConfig outputConfig)
        {
            // The same update-then-save order applies here as for the host config.
            configManager.UpdateOutputConfig(outputConfig);
            configManager.SaveOutputConfig();
            return Ok();
        }

        /// <summary>
        /// The template starts with a slash, so it is not combined with the controller's route,
        /// giving GET /api/config/output.
        /// </summary>
        [HttpGet("/api/[controller]/output")]
        [AnyAuthenticatedUser]
        public async Task<IList<SearchOutputModel>> ListOutputs()
        {
            // Each listed output is reported with OutputStatuses.Operational; no per-output status
            // is looked up here.
            var ret = (await storageManager.ListOutputs())
                .Select(x => Transform.SearchOutputToWeb(x, OutputStatuses.Operational))
                .ToList();
            return ret;
        }

        [HttpGet("/api/[controller]/output/{id}")]
        [AnyAuthenticatedUser]
        public async Task<OutputModel> GetOutput(int id)
        {
            var output = await storageManager.GetOutput(id);
            return Transform.OutputToWeb(output);
        }

        [HttpGet("/api/[controller]/output/code/{code}")]
        [AnyAuthenticatedUser]
        public async Task<OutputModel> GetOutputByCode(string code)
        {
            // The code comes from the last route segment and is passed unchanged to the storage
            // lookup.
            var output = await storageManager.GetOutputByCode(code);
            return Transform.OutputToWeb(output);
        }
    }
}
