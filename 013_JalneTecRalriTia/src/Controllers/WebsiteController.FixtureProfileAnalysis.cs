using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.FixtureProfiles;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    /// <summary>
    /// This class contains methods that support the web portal serving JSON
    /// </summary>
    public partial class WebsiteController : ControllerBase
    {
        #region Support Members

        /// <summary>
        /// Validates a fixture profile save request and analyzes its impact on the fixtures,
        /// presets and profiles that already use the stored profile.
        /// Returns the analysis together with the stored profile (null for a new profile).
        /// </summary>
        async Task<(FixtureProfileValidationModel, FixtureProfile)> AnalyzeFixtureProfileSave(FixtureProfileSaveRequest request, int fixtureProfileId)
        {
            if (request?.Document == null)
            {
                throw new UserFacingException("The profile is missing from the request.");
            }
            // Negative ids are reserved for plugin profiles, so they are rejected before any
            // storage lookup.
            if (fixtureProfileId < 0)
            {
                throw new UserFacingException("Plugin profiles are provided by their plugin and cannot be edited.");
            }

            // Warnings on the incoming document are cleared so that only warnings produced by this
            // analysis reach the response.
            request.Document.Warnings = null;

            // Zero means a new profile, so there is nothing stored to compare against and existing
            // stays null.
            FixtureProfile existing = fixtureProfileId > 0 ? await storageManager.GetFixtureProfile(fixtureProfileId) : null;

            FixtureProfileImpactAnalyzer.Context context = new FixtureProfileImpactAnalyzer.Context
            {
                Existing = existing
            };

            if (existing != null)
            {
                IList<FixtureInstance> fixtures = await storageManager.ListFixtureInstances();
                // Fixtures, presets and all profiles are loaded only when some fixture uses this
                // profile; otherwise the analyzer gets a context holding just the stored profile.
                if (fixtures.Any(f => f.FixtureProfileId == existing.FixtureProfileId))
                {
                    context = new FixtureProfileImpactAnalyzer.Context
                    {
                        Existing = existing,
                        Fixtures = fixtures.ToList(),
                        Presets = (await storageManager.ListPresets(false, null, true)).ToList(),
                        Profiles = (await storageManager.ListFixtureProfiles()).ToDictionary(p => p.FixtureProfileId)
                    };
                }
            }

            // Mode renames from the request are passed so the analyzer can map the modes that
            // fixtures reference to their new names.
            return (FixtureProfileImpactAnalyzer.Analyze(request.Document, GetModeRenames(request), context), existing);
        }

        #endregion
    }
}
