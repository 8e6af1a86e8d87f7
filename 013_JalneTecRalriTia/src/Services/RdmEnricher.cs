/*
 * Runs a single RDM discovery for all of a node's port universes, then reads each UID found, one
 * at a time, per port. Each port that has UIDs gets its RdmDevices replaced. Cancellation
 * propagates, and other failures are logged at debug level only.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.Contract.Rdm;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Adds the RDM devices found behind each port of a network node to its details, by running RDM
/// discovery on the ports' universes through the output manager. A node without an address, or
/// an output manager without RDM, is left as it is; a failed read only drops that device.
/// </summary>
public class RdmEnricher
{
	/// <summary>
	/// This timeout is given to the discovery call and to each device read. Reads are sequential,
	/// so a port with three devices can take up to 6 s after a 2 s discovery.
	/// </summary>
	private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(2);

	private readonly ILogger<RdmEnricher> log;
	private readonly IOutputManager outputManager;

	public RdmEnricher(ILogger<RdmEnricher> log, IOutputManager outputManager)
	{
		this.log = log;
		this.outputManager = outputManager;
	}

	public async Task EnrichAsync(PeripheralDevice device, DeviceDetailsModel model, CancellationToken cancellationToken = default)
	{
		if (device.IPAddress is null || !outputManager.SupportsRdm || model.Ports.Length == 0)
			return;

		try
		{
			// Ports sharing a start universe cause one discovery for that universe, but each of
			// those ports still reads the UIDs itself.
			var universes = model.Ports.Select(p => p.StartUniverse).Distinct().ToList();
			var found = await outputManager.DiscoverRdmAsync(device.IPAddress, universes, false, Timeout, cancellationToken);
			foreach (var port in model.Ports)
			{
				// A port with no UIDs keeps whatever RdmDevices it already had.
				if (!found.TryGetValue(port.StartUniverse, out var uids) || uids.Count == 0)
					continue;

				var devices = new List<RdmDeviceModel>();
				foreach (var uid in uids)
				{
					try
					{
						var info = await outputManager.ReadRdmDeviceAsync(device.IPAddress, port.StartUniverse, uid, Timeout, cancellationToken);
						devices.Add(ToModel(uid, info));
					}
					catch (Exception ex) when (ex is not OperationCanceledException)
					{
						log.LogDebug(ex, "RDM read of {Uid} on {Address} universe {Universe} failed", uid, device.IPAddress, port.StartUniverse);
					}
				}
				// Devices whose read failed are left out of the array.
				port.RdmDevices = devices.ToArray();
			}
		}
		catch (Exception ex) when (ex is not OperationCanceledException)
		{
			log.LogDebug(ex, "RDM discovery on {Address} failed: {Message}", device.IPAddress, ex.Message);
		}
	}

	/// <summary>
	/// A null info gives null fields and an empty Sensors array.
	/// </summary>
	private static RdmDeviceModel ToModel(RdmUid uid, RdmDeviceInfo? info) => new()
	{
		Uid = uid.ToString(),
		DeviceLabel = info?.DeviceLabel,
		Manufacturer = info?.ManufacturerLabel,
		ModelDescription = info?.ModelDescription,
		SoftwareVersion = info?.SoftwareVersionLabel,
		DmxStartAddress = info?.DmxStartAddress,
		DmxFootprint = info?.DmxFootprint,
		DeviceHours = info?.DeviceHours,
		Identifying = info?.IdentifyEnabled,
		Sensors = info?.Sensors.Select(s => new RdmSensorModel
		{
			Index = s.Index,
			Description = s.Description,
			Type = s.Type,
			Unit = s.Unit,
			Value = s.Value,
			RangeMin = s.RangeMin,
			RangeMax = s.RangeMax,
			NormalMin = s.NormalMin,
			NormalMax = s.NormalMax,
		}).ToArray() ?? [],
	};
}
