/*
 * Exposes fixture instances and fixture profiles over HTTP by passing each request to the storage
 * manager and converting storage objects to web models through Transform. Reads are open to any
 * signed-in user, while saving, importing and deleting require the fixture-editing permission.
 * Profile export and import go through files: export serializes one profile to a JSON download,
 * and import writes each uploaded file to a temporary path before handing that path to storage.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Text;

namespace JalneTec.RalriTia.Controllers
{
    /// <summary>
    /// The class-level route only applies to actions without their own absolute route, so the two
    /// delete actions resolve to api/Fixture/DeleteFixture and api/Fixture/DeleteFixtureProfile and
    /// take their id from the query string.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class FixtureController : ControllerBase
    {
        private readonly Microsoft.Extensions.Logging.ILogger log;
        private readonly IStorageManager storageManager;

        public FixtureController(Microsoft.Extensions.Logging.ILogger<FixtureController> logger, IStorageManager storageManager)
        {
            this.log = logger;
            this.storageManager = storageManager;
        }

        #region Fixtures
        [HttpGet]
        [Route("/api/[controller]")]
        [AnyAuthenticatedUser]
        public async Task<IList<FixtureInstanceModel>> ListFixtures()
        {
            var instances = await this.storageManager.ListFixtureInstances();
            // Storage objects are mapped one by one and materialized, so the response is a
            // complete list and not a deferred query.
            return instances.Select(x => Transform.FixtureInstanceToWeb(x)).ToList();
        }

        [HttpGet]
        [Route("/api/[controller]/{fixtureInstanceId}")]
        [AnyAuthenticatedUser]
        public async Task<FixtureInstanceModel> GetFixture(int fixtureInstanceId)
        {
            var fixtureInstance = await this.storageManager.GetFixtureInstance(fixtureInstanceId);

            return Transform.FixtureInstanceToWeb(fixtureInstance);
        }

        /// <summary>
        /// The storage object is built fresh with only the posted id set, and Transform copies the
        /// remaining fields from the model onto it before saving.
        /// </summary>
        [HttpPost("/api/[controller]")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<FixtureInstanceModel> SaveFixture(FixtureInstanceModel model)
        {
            // The instance is read back by its id so the response reflects what storage holds,
            // not the posted model.
            var instance = await this.storageManager.SaveFixtureInstance(Transform.FixtureInstance(model, new FixtureInstance { FixtureInstanceId = model.FixtureInstanceId }));
            // The saved entity's Id is used here, so a new fixture posted with no id is read back
            // under whatever id storage assigned.
            var savedInstance = await this.storageManager.GetFixtureInstance(instance.Id);

            return Transform.FixtureInstanceToWeb(savedInstance);
        }

        [HttpDelete]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<IActionResult> DeleteFixture(int fixtureInstanceId)
        {
            await this.storageManager.DeleteFixtureInstance(fixtureInstanceId);
            return Ok();
        }
        #endregion #region Fixtures

        #region FixtureProfiles
        [HttpGet]
        [Route("/api/[controller]/profile")]
        [AnyAuthenticatedUser]
        public async Task<IList<FixtureProfileModel>> ListFixtureProfiles()
        {
            var profiles = await this.storageManager.ListFixtureProfiles();
            return profiles.Select(x => Transform.FixtureProfileToWeb(x)).ToList();
        }

        [HttpGet]
        [Route("/api/[controller]/profile/{fixtureProfileId}")]
        [AnyAuthenticatedUser]
        public async Task<FixtureProfileModel> GetFixtureProfile(int fixtureProfileId)
        {
            var fixtureProfile = await this.storageManager.GetFixtureProfile(fixtureProfileId);

            return Transform.FixtureProfileToWeb(fixtureProfile);
        }

        [HttpGet]
        [Route("/api/[controller]/profile/{fixtureProfileId}/export")]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> ExportFixtureProfile(int fixtureProfileId)
        {
            var fixtureProfile = await this.storageManager.GetFixtureProfile(fixtureProfileId);
            if (fixtureProfile == null)
            {
                return NotFound();
            }

            string json = JsonProfileExporter.Export(fixtureProfile);
            // Characters that are invalid in a file name become underscores before trimming and
            // adding the extension, so a profile from "Acme" named "Par/64" downloads as "Acme -
            // Par_64.json".
            string fileName = string.Concat((fixtureProfile.Manufacturer + " - " + fixtureProfile.Name).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)).Trim() + ".json";

            // The JSON text is encoded as UTF-8 bytes and sent as an attachment under the
            // sanitized name.
            return File(Encoding.UTF8.GetBytes(json), "application/json", fileName);
        }

        [HttpPost]
        [Route("/api/[controller]/profile/import")]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<IActionResult> ImportFixtureProfile()
        {
            var fileCollection = this.Request.Form.Files;
            this.log.LogInformation("{FileCount} files in upload request", fileCollection.Count);

            // This stays null when the request has no files, which produces an empty 200 response
            // below.
            FixtureProfileImportResult result = null;

            foreach (var formFile in fileCollection)
            {
                // A random name avoids clashes between concurrent uploads, and the uploaded file's
                // extension is kept on the temporary file.
                string tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(formFile.FileName));
                try
                {
                    // The stream is disposed before the import runs, so the storage manager reads
                    // a fully written and closed file.
                    await using (var fs = System.IO.File.Create(tempFileName))
                    {
                        await formFile.CopyToAsync(fs);
                        await fs.FlushAsync();
                    }

                    // Each file is imported in turn and overwrites result, so the response
                    // describes only the last file. An exception stops the loop after earlier
                    // files have already been imported.
                    result = await this.storageManager.ImportFixtureProfileFromFile(tempFileName);
                    this.log.LogInformation("Saved fixture profile id {FixtureProfileId}, imported {Manufacturer} - {Name}", result.Profile.FixtureProfileId, result.Profile.Manufacturer, result.Profile.Name);
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot replace an import exception or
                    // fail a successful request. The temporary file is removed whether or not the
                    // import succeeded.
                    try
                    {
                        if (System.IO.File.Exists(tempFileName))
                        {
                            System.IO.File.Delete(tempFileName);
                        }
                    }
                    catch { }
                }
            }

            if (result == null)
            {
                return Ok();
            }

            return Ok(new { Id = result.Profile.FixtureProfileId, Manufacturer = result.Profile.Manufacturer, Name = result.Profile.Name, Updated = result.Updated });
        }

        [HttpDelete]
        [RequiresPermission(UserPermissions.EditFixtures)]
        public async Task<IActionResult> DeleteFixtureProfile(int fixtureProfileId)
        {
            await this.storageManager.DeleteFixtureProfile(fixtureProfileId);

            return Ok();
        }
        #endregion #region FixtureProfiles
    }
}
