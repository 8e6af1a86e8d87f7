using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// Approval and management of the satellite units (Satellite Units are Api records flagged IsSatelliteUnit).
    /// </summary>
    public sealed class SatelliteUnitAdmin
    {
        private readonly ILogger log;
        private readonly IStorageManager storageManager;
        private readonly LinkedUnitRegistry registry;
        private readonly IHubContext<LinkedUnitHub> hubContext;
        private readonly LinkedUnitRoleProvider roleProvider;

        public SatelliteUnitAdmin(ILogger<SatelliteUnitAdmin> logger, IStorageManager storageManager, LinkedUnitRegistry registry, IHubContext<LinkedUnitHub> hubContext, LinkedUnitRoleProvider roleProvider)
        {
            this.roleProvider = roleProvider;
            log = logger;
            this.storageManager = storageManager;
            this.registry = registry;
            this.hubContext = hubContext;
        }

        /// <summary>
        /// The record for a satellite unit, failing with a user facing message when the id names no satellite unit.
        /// </summary>
        public async Task<Api> Get(int apiId)
        {
            var unit = await storageManager.GetApi(apiId);
            // A record that exists but is not a satellite unit is treated the same as a missing
            // one.
            if (unit == null || !unit.IsSatelliteUnit)
            {
                throw new UserFacingException("No such Satellite Unit.");
            }
            return unit;
        }

        /// <summary>
        /// Approves a satellite unit so its link may log in. Returns the unit.
        /// </summary>
        public async Task<Api> Approve(int apiId)
        {
            var unit = await Get(apiId);
            unit.Approved = true;
            await storageManager.SaveApi(unit);
            log.LogInformation("Satellite Unit {Name} ({ApiId}) approved", unit.Name, apiId);
            await roleProvider.RefreshAsync();
            // Re-read after saving so the caller gets the stored record.
            return await Get(apiId);
        }

        /// <summary>
        /// Removes a satellite unit's approval, dropping its link if connected. The record stays.
        /// </summary>
        public async Task<Api> Revoke(int apiId)
        {
            var unit = await Get(apiId);
            // Approval is saved as removed before the link is dropped, so a reconnect attempt
            // after the drop no longer finds the unit approved.
            unit.Approved = false;
            await storageManager.SaveApi(unit);
            await DropLink(apiId);
            log.LogInformation("Satellite Unit {Name} ({ApiId}) approval removed", unit.Name, apiId);
            await roleProvider.RefreshAsync();
            return await Get(apiId);
        }

        /// <summary>
        /// Gives a satellite unit a new name. Returns the unit.
        /// </summary>
        public async Task<Api> Rename(int apiId, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new UserFacingException("A name is required.");
            }
            var unit = await Get(apiId);
            // The name is stored trimmed; a name of only spaces was refused above.
            unit.Name = name.Trim();
            await storageManager.SaveApi(unit);
            return await Get(apiId);
        }

        /// <summary>
        /// Deletes a satellite unit and drops its link.
        /// Its links in the custom menus and panels go too.
        /// </summary>
        public async Task Remove(int apiId)
        {
            var unit = await Get(apiId);
            // The link is dropped before the record is deleted, and the registry forgets the id
            // afterwards.
            await DropLink(apiId);
            await storageManager.DeleteApi(apiId);
            registry.Forget(apiId);
            // Null means no menu named the unit, and the menus are then not saved at all.
            var menus = SatelliteUnitMenuAccess.WithoutSatelliteUnit(await storageManager.GetCustomMenus(), apiId);
            if (menus != null)
            {
                await storageManager.SaveCustomMenus(menus);
            }
            foreach (var panel in SatelliteUnitMenuAccess.PanelsNaming(await storageManager.GetPanels(), apiId))
            {
                SatelliteUnitMenuAccess.RemoveSatelliteUnit(panel, apiId);
                await storageManager.SavePanel(panel);
            }
            log.LogInformation("Satellite Unit {Name} ({ApiId}) removed", unit.Name, apiId);
            await roleProvider.RefreshAsync();
        }

        private async Task DropLink(int apiId)
        {
            // The connection is taken out of the registry before notifying, so no further state is
            // pushed to it even if the notice fails.
            var connection = registry.RemoveByApiId(apiId);
            if (connection == null)
            {
                return;
            }
            try
            {
                await hubContext.Clients.Client(connection.ConnectionId).SendAsync("Revoked");
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Could not notify Satellite Unit {ApiId} that its link was dropped: {Message}", apiId, ex.Message);
            }
        }
    }
}
