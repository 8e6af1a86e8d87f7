/*
 * Applies a live preview of a preset's modifier values and effect settings to enabled fixtures,
 * and works out where an uploaded file should be written. ApplyPresetPreview loads the stored
 * preset by id to get its code. It then takes one of two paths: a list of entries, each with its
 * own scope, or a single Type that applies to a dictionary of modifiers keyed by scope code, plus
 * one effect code and dimmer. On both paths a fixture's modifiers change only when its control
 * data names this same preset as owner, and effects change only when the fixture manager reports
 * the preset as controlling the effect.
 */
using System.IO.Compression;
using System.Reflection;
using System.Net.Mime;
using JalneTec;
using JalneTec.Extensions;
using JalneTec.RalriTia.Attributes;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Extensions;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebLogic.Dmx;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Controller = JalneTec.RalriTia.Common.Controller;

// ReSharper disable CommentTypo

namespace JalneTec.RalriTia.Controllers
{
	[Authorize]
	[ApiController]
	[Route("api/[controller]/[action]")]
	[TypeFilter(typeof(AuditInfoFilter), Arguments = [AuditSources.WebApi])]
	public partial class WebsiteController : ControllerBase
	{
		public async Task<EmptyResponse> ApplyPresetPreview(int id, PresetPreviewRequest request)
		{
			// If no preset has this id, presetCode is null. Modifiers then change only on fixtures
			// whose ModifierPresetCode is also null, and effects never change because
			// isControllingEffect stays false.
			var oldPreset = await storageManager.GetPreset(id);
			var presetCode = oldPreset?.Code;
			// When Entries is non-null, the request's top-level Type, Modifiers, EffectCode and
			// EffectDimmer are ignored.
			if (request.Entries != null)
			{
				var isControllingEffect = presetCode != null && fixtureManager.IsPresetControllingEffect(presetCode);
				foreach (var entry in request.Entries)
				{
					// Upper-casing makes the match case-insensitive, so "zone" and "Zone" both
					// reach the ZONE case. A null or unknown scope skips the whole entry, effect
					// included.
					var scopeType = entry.ScopeType?.ToUpperInvariant();
					IList<FixtureInstance> allFix;
					switch (scopeType)
					{
						case "GLOBAL":
							allFix = await storageManager.ListFixtureInstances();
							break;
						case "ZONE":
						{
							var targetZone = storageManager.GetZoneFromCode(entry.ScopeCode ?? string.Empty);
							// An unknown zone code skips this entry, including its effect
							// settings.
							if (targetZone == null) continue;
							allFix = await storageManager.ListFixtureInstancesInZone(targetZone.ZoneId);
							break;
						}
						case "FIXTURE":
						{
							var fi = storageManager.GetFixtureInstanceFromCode(entry.ScopeCode ?? string.Empty);
							if (fi == null || !fi.Enabled) continue;
							allFix = [fi];
							break;
						}
						default:
							continue;
					}

					// This filter matters for GLOBAL and ZONE; the FIXTURE case has already
					// rejected a disabled fixture.
					allFix = allFix.Where(x => x.Enabled).ToList();

					// With null Modifiers the lifted comparison is false, so the modifier step is
					// skipped.
					if (entry.Modifiers?.Count > 0)
					{
						foreach (var fixtureInstance in allFix)
						{
							var control = await storageManager.GetFixtureControlData(fixtureInstance.FixtureInstanceId);

							// This filter means the preview never overwrites modifiers on fixtures
							// that are not owned by this preset.
							if (control?.Personality == null || control.ModifierControlledBy != ControlledBy.Preset ||
							    control.ModifierPresetCode != presetCode) continue;

							control.Personality.PopulateFunctions();
							PopulateModifier(entry.Modifiers.Select(m => new FixtureControlModifierModel { Id = m.Id, Value = m.Value }), control);
							storageManager.UpdateFixtureControl(fixtureInstance.FixtureInstanceId, control.Modifier, nameof(WebsiteController), true);
						}
					}

					// A null EffectCode leaves the effect as it is, while an empty string clears
					// it in the branch below.
					if (entry.EffectCode == null || !isControllingEffect) continue;
					if (string.IsNullOrEmpty(entry.EffectCode))
					{

						// A FIXTURE scope clears the global effect, since this method has no
						// per-fixture effect call.
						switch (scopeType)
						{
							case "GLOBAL":
							case "FIXTURE":
								fixtureManager.SetGlobalEffect(null, 0, presetCode, true);
								break;
							case "ZONE":
							{
								// The zone is looked up again from the scope code. A code that
								// does not resolve leaves the zone effect unchanged.
								var code = storageManager.GetZoneFromCode(entry.ScopeCode ?? string.Empty);
								if (code != null)
								{
									fixtureManager.SetZoneEffect(code.ZoneId, null, 0, presetCode, true);
								}
								break;
							}
						}
					}
					else
					{
						// An effect code that finds no stored effect changes nothing.
						var effect = await storageManager.GetEffectByCode(entry.EffectCode);
						if (effect != null)
						{
							var effectGen = fixtureManager.CreateEffectGenerator(effect);
							switch (scopeType)
							{
								case "GLOBAL":
								case "FIXTURE":
									fixtureManager.SetGlobalEffect(effectGen, effect.EffectId, presetCode, false);
									break;
								case "ZONE":
								{
									var code = storageManager.GetZoneFromCode(entry.ScopeCode ?? string.Empty);
									if (code != null)
									{
										fixtureManager.SetZoneEffect(code.ZoneId,effectGen, effect.EffectId, presetCode, false);
									}
									break;
								}
							}
						}
					}
				}
			}
			
			else
			{
				// On this path request.Type sets the scope for every key in Modifiers, and each
				// key is read as a scope code.
				if (request.Modifiers != null)
				{
					foreach (var item in request.Modifiers)
					{
						var scopeCode = item.Key;
						IList<FixtureInstance> fixtures;
						switch (request.Type?.ToUpperInvariant())
						{
							case "GLOBAL":
								// For GLOBAL the key is not used, so every key writes its values
								// to all enabled fixtures. With two keys, both sets are applied in
								// turn.
								fixtures = (await storageManager.ListFixtureInstances())
									.Where(x => x.Enabled)
									.ToList();
								break;
							case "ZONE":
								var zone = storageManager.GetZoneFromCode(scopeCode);
								if (zone == null) continue;
								fixtures = (await storageManager.ListFixtureInstancesInZone(zone.ZoneId))
									.Where(x => x.Enabled)
									.ToList();
								break;
							case "FIXTURE":
								var fi = storageManager.GetFixtureInstanceFromCode(scopeCode);
								if (fi == null || !fi.Enabled) continue;
								fixtures = [fi];
								break;
							default:
								continue;
						}

						foreach (var fixtureInstance in fixtures)
						{
							var control = await storageManager.GetFixtureControlData(fixtureInstance.FixtureInstanceId);

							if (control?.Personality == null || control.ModifierControlledBy != ControlledBy.Preset ||
							    control.ModifierPresetCode != presetCode) continue;

							control.Personality.PopulateFunctions();
							PopulateModifier(item.Value.Select(m => new FixtureControlModifierModel { Id = m.Id, Value = m.Value }), control);
							storageManager.UpdateFixtureControl(fixtureInstance.FixtureInstanceId, control.Modifier, nameof(WebsiteController), true);
						}
					}
				}

				// Computed only after the modifier loop, and only when the preset has a code.
				var isControllingEffect = presetCode != null && fixtureManager.IsPresetControllingEffect(presetCode);

				if (request.EffectCode != null && isControllingEffect)
				{
					if (string.IsNullOrEmpty(request.EffectCode))
					{
						switch (request.Type?.ToUpperInvariant())
						{
							case "GLOBAL":
							case "FIXTURE":
								fixtureManager.SetGlobalEffect(null, 0, presetCode, true);
								break;
							case "ZONE":
								// The zones come from the stored preset's Zone entries, not from
								// the request. Distinct ensures each zone is cleared once, and a
								// missing preset clears nothing.
								var z = oldPreset?.Entries.Where(e => e.ScopeType == PresetScopeType.Zone && e.ScopeCode != null).Select(e => e.ScopeCode).Distinct().ToList();
								if (z != null)
								{
									foreach (var code in z)
									{
										var zone = storageManager.GetZoneFromCode(code);
										if (zone != null)
										{
											fixtureManager.SetZoneEffect(zone.ZoneId, null, 0, presetCode, true);
										}
									}
								}
								break;
						}
					}
					else
					{
						var effect = await storageManager.GetEffectByCode(request.EffectCode);
						if (effect != null)
						{
							var effectGen = fixtureManager.CreateEffectGenerator(effect);
							switch (request.Type?.ToUpperInvariant())
							{
								case "GLOBAL":
								case "FIXTURE":
									fixtureManager.SetGlobalEffect(effectGen, effect.EffectId, presetCode, false);
									break;
								case "ZONE":
									// This uses the same zone list as the clearing branch, so the
									// new effect reaches only zones already named in the stored
									// preset.
									var z = oldPreset?.Entries.Where(e => e.ScopeType == PresetScopeType.Zone && e.ScopeCode != null).Select(e => e.ScopeCode).Distinct().ToList();
									if (z != null)
									{
										foreach (var code in z)
										{
											var zone = storageManager.GetZoneFromCode(code);
											if (zone != null)
											{
												fixtureManager.SetZoneEffect(zone.ZoneId, effectGen, effect.EffectId, presetCode, false);
											}
										}
									}

									break;
							}
						}
					}
				}

				// A null EffectDimmer leaves every dimmer unchanged.
				if (request.EffectDimmer != null && isControllingEffect)
				{
					switch (request.Type?.ToUpperInvariant())
					{
						case "GLOBAL":
						case "FIXTURE":
							fixtureManager.SetGlobalEffectDimmer(request.EffectDimmer.Value);
							break;
						case "ZONE":
							var z = oldPreset?.Entries.Where(e => e.ScopeType == PresetScopeType.Zone && e.ScopeCode != null).Select(e => e.ScopeCode).Distinct().ToList();
							if (z != null)
							{
								foreach (var code in z)
								{
									var zone = storageManager.GetZoneFromCode(code);
									if (zone != null)
									{
										fixtureManager.SetZoneEffectDimmer(zone.ZoneId, request.EffectDimmer.Value);
									}
								}
							}
							// Always set global dimmer for standalone zone previews so the effect is visible
							fixtureManager.SetGlobalEffectDimmer(request.EffectDimmer.Value);
							break;
					}
				}
			}

			return new EmptyResponse();
		}


		/// <summary>
		/// Returns the full target path for an upload and its containing directory, after checking
		/// the caller's upload permission.
		/// </summary>
		private async Task<(string FilePath, string DirPath)> GetUploadDestinationAsync(string type, string filename, string? subFolder)
		{
			var user = await ValidateUser(false);
			// The permission check runs before any path is resolved, so an unauthorised caller
			// gets an exception and no path.
			if (!user.HasPermission(UserPermissions.FileExplorerUpload))
			{
				throw new UnauthorizedAccessException();
			}

			// Hyphens are removed and case is ignored before parsing. A value that does not match
			// any folder falls back to Undefined instead of failing.
			if (!Enum.TryParse(type.Replace("-", string.Empty), true, out UserFolders userFolder))
			{
				userFolder = UserFolders.Undefined;
			}
			
			// Only the last path segment is kept, so a name like "a/b/c.txt" becomes "c.txt" and
			// any directory part is dropped before storage resolves the path.
			filename = Path.GetFileName(filename);

			var filePath = await storageManager.GetUserFilePath(userFolder, subFolder, filename);
			// The directory is taken from the resolved path, so it reflects any subFolder that the
			// storage manager applied.
			var dirPath = Path.GetDirectoryName(filePath);

			return (filePath, dirPath);
		}

	}
}
