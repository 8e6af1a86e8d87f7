using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Headers;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers
{
	/// <summary>
	/// Provides all the API calls for the website.
	/// </summary>
	/// <seealso cref="ControllerBase" />
	public partial class WebsiteController : ControllerBase
	{
		[SkipAudit]
		public async Task<ItemResponse> SavePluginSettings(string code, [FromBody] Dictionary<string, string>? values)
		{
			// The permission check runs before the body is checked, so a caller without
			// ChangePluginSettings gets the access error first.
			var user = await ValidateUser();
			if (!user.HasPermission(UserPermissions.ChangePluginSettings))
				throw new UnauthorizedAccessException();

			ArgumentNullException.ThrowIfNull(values);

			// Plugin codes match case-insensitively. An unknown code yields no secret keys, so the
			// posted values are saved exactly as sent.
			var status = PluginManager.GetStatuses().FirstOrDefault(p =>
				string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase));

			// Secret settings the page shows as a masked placeholder mean "keep the stored value" — put each one back
			// before anything is written out.
			var secretKeys = status?.Settings.Where(x => x.Secret).Select(x => x.Key).ToList() ?? new List<string>();
			if (secretKeys.Count > 0)
			{
				var existing = new Dictionary<string, string>();
				// If the stored settings are missing or unparsable, the dictionary stays empty, so
				// masked secrets have no prior value to restore. A failed read stops the save.
				var storedJson = await storageManager.GetInstalledPluginSettingsJson(code);
				try
				{
					if (!string.IsNullOrEmpty(storedJson))
						existing = JsonConvert.DeserializeObject<Dictionary<string, string>>(storedJson) ?? new Dictionary<string, string>();
				}
				catch
				{
					// Fall through with an empty bag.
				}
				foreach (var key in secretKeys)
				{
					// Only an exact placeholder match keeps the stored secret. Any other posted
					// value, including an empty one, replaces it. If nothing was stored, the value
					// becomes null.
					if (values.TryGetValue(key, out var posted) && posted == "••••••••")
						values[key] = existing.TryGetValue(key, out var prior) ? prior : null!;
				}
			}

			await storageManager.SaveInstalledPluginSettingsJson(code, JsonConvert.SerializeObject(values));
			return new ItemResponse(new { code });
		}

		[SkipAudit]
		public async Task<SaveResponse<bool>> SetDeviceRdmIdentify([FromBody] RdmIdentifyModel model, string key, CancellationToken cancellationToken)
		{
			await ValidateUser();

			// Resolve the UID from the string the browser sent.
			if (!WelvaLio.Contract.Rdm.RdmUid.TryParse(model.Uid, out var uid))
				return new SaveResponse<bool> { Success = false, Warnings = { $"Invalid RDM UID '{model.Uid}'." } };

			var device = HttpContext.RequestServices.GetService<IDeviceMonitorService>()?.DetectedDevices
				.FirstOrDefault(d => d.Key == key);
			// A device needs a known IP address, because the identify command is sent to that
			// address.
			if (device?.IPAddress == null)
				return new SaveResponse<bool> { Success = false, Warnings = { "Device is not currently detected." } };

			if (!outputManager.SupportsRdm)
				return new SaveResponse<bool> { Success = false, Warnings = { "RDM is not available (Art-Net output not active)." } };

			var acknowledged = await outputManager.SetRdmIdentifyAsync(device.IPAddress, model.Universe, uid, model.On, RdmIdentifyTimeout, cancellationToken);
			if (!acknowledged)
				return new SaveResponse<bool> { Success = false, Warnings = { "The fixture did not acknowledge the identify command." } };

			// Id echoes the requested state, so the caller can tell whether identify was turned on
			// or off.
			return new SaveResponse<bool> { Id = model.On };
		}
	}
}
