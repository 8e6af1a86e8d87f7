using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Device details for any detected device, from what discovery reported: the identity fields and
/// one DMX port per advertised universe, with the RDM devices found on each. It takes the lowest
/// priority, so a vendor provider wins where one handles the device.
/// </summary>
public class GenericDeviceDetailsProvider : IDeviceDetailsProvider
{
	private readonly RdmEnricher rdmEnricher;

	public GenericDeviceDetailsProvider(RdmEnricher rdmEnricher)
	{
		this.rdmEnricher = rdmEnricher;
	}

	public bool CanHandle(PeripheralDevice device) => true;

	public int Priority => 0;

	public async Task<DeviceDetailsModel> GetDetailsAsync(PeripheralDevice device, CancellationToken cancellationToken = default)
	{
		var model = BuildBaseModel(device);
		model.Ports = BuildPorts(device);
		await rdmEnricher.EnrichAsync(device, model, cancellationToken);
		return model;
	}

	public static DeviceDetailsModel BuildBaseModel(PeripheralDevice device) => new()
	{
		DeviceKey = device.Key,
		Name = device.DisplayName,
		Manufacturer = device.Manufacturer,
		ModelName = device.ModelName ?? device.ProductName,
		FirmwareVersion = device.FirmwareVersion,
		IPAddress = device.IPAddress?.ToString(),
		MacAddress = device.MacAddress,
		SerialNumber = device.SerialNumber,
		Protocols = device.Protocols ?? [],
		UniverseIds = device.UniverseIds ?? [],
		Status = device.Status.ToString(),
	};

	/// <summary>One DMX output port per universe the device advertises, in its order.</summary>
	public static DevicePortModel[] BuildPorts(PeripheralDevice device)
	{
		var protocol = device.Protocols is { Length: > 0 } ? device.Protocols[0] : null;
		var universes = device.UniverseIds ?? [];
		return universes.Select((universe, i) => new DevicePortModel
		{
			Index = i,
			Selector = $"port:{i}",
			Label = universes.Length == 1 ? "DMX Port" : $"DMX Port {i + 1}",
			PortKind = "DmxOut",
			Mode = "DMX512Out",
			Protocol = protocol,
			StartUniverse = universe,
			Universes = universe.ToString(),
			UniverseCount = 1,
		}).ToArray();
	}
}
