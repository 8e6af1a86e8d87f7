using System.Globalization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Device details for a DMXking Ethernet product. Reads the device's
/// per-port configuration (pixel counts, color order, starting universe)
/// through an Art-Net vendor request; when the device doesn't answer we fall
/// back to the catalog-derived skeleton (pixel ports then DMX ports, per
/// model).
/// </summary>
public class DmxKingDeviceDetailsProvider : IDeviceDetailsProvider
{
	private readonly ILogger<DmxKingDeviceDetailsProvider> log;
	private readonly DmxKingApiClient apiClient;
	private readonly RdmEnricher rdmEnricher;

	public DmxKingDeviceDetailsProvider(ILogger<DmxKingDeviceDetailsProvider> log,
		DmxKingApiClient apiClient, RdmEnricher rdmEnricher)
	{
		this.log = log;
		this.apiClient = apiClient;
		this.rdmEnricher = rdmEnricher;
	}

	public bool CanHandle(PeripheralDevice device) => DeviceFamily.IsDmxKing(device);

	public int Priority => 50;

	public async Task<DeviceDetailsModel> GetDetailsAsync(PeripheralDevice device,
		CancellationToken cancellationToken = default)
	{
		// Unknown models get generic ports and stay marked reachable. A known model whose live
		// read fails gets the skeleton and Reachable = false.
		var model = GenericDeviceDetailsProvider.BuildBaseModel(device);
		model.Kind = "dmxking";

		var mp = DmxKingModels.Resolve([device.ModelName, device.ProductName, device.Description]);
		if (mp == null)
		{
			this.log.LogDebug("Unknown DMXking model '{Model}'; using generic ports", device.ModelName ?? device.ProductName);
			model.Ports = GenericDeviceDetailsProvider.BuildPorts(device);
			await this.rdmEnricher.EnrichAsync(device, model, cancellationToken);
			return model;
		}

		var ports = await TryBuildVendorPorts(device, mp.Value, cancellationToken);
		if (ports != null)
		{
			model.Ports = ports;
		}
		else
		{
			model.Ports = BuildSkeletonPorts(device, mp.Value);
			model.Reachable = false;
		}

		await this.rdmEnricher.EnrichAsync(device, model, cancellationToken);
		return model;
	}

	/// <summary>
	/// Skeleton port list, used when the device doesn't answer the port-config
	/// request (or it can't be attempted): the model's pixel outputs first,
	/// then its DMX outputs, each marked as config unavailable.
	/// </summary>
	private static DevicePortModel[] BuildSkeletonPorts(PeripheralDevice device, DmxKingModels.ModelPorts mp)
	{
		// Only the first advertised protocol is shown on every port.
		var protocol = device.Protocols is { Length: > 0 } ? device.Protocols[0] : null;
		var list = new List<DevicePortModel>();
		for (var i = 0; i < mp.PixelPorts; i++)
		{
			var p = new DevicePortModel
			{
				Index = i,
				Selector = $"pixport:{i}",
				Label = $"Pixel Port {i + 1}",
				PortKind = "Pixel",
				Mode = "PixelOut",
				Protocol = protocol,
				StartUniverse = 0,
			};
			p.Extras["status"] = "config unavailable";
			list.Add(p);
		}
		for (var i = 0; i < mp.DmxPorts; i++)
		{
			var p = new DevicePortModel
			{
				Index = list.Count,
				Selector = $"dmxport:{i}",
				Label = mp.DmxPorts == 1 ? "DMX Port" : $"DMX Port {i + 1}",
				PortKind = "DmxOut",
				Mode = "DMX512Out",
				Protocol = protocol,
				StartUniverse = 0,
			};
			p.Extras["status"] = "config unavailable";
			list.Add(p);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Attempts to read the device's live per-port configuration through the
	/// Art-Net vendor request. Returns null when the device doesn't answer
	/// or we can't form the request.
	/// </summary>
	private async Task<DevicePortModel[]?> TryBuildVendorPorts(PeripheralDevice device,
		DmxKingModels.ModelPorts mp, CancellationToken cancellationToken)
	{
		if (device.IPAddress == null)
			return null;
		var mac = ParseMac(device.MacAddress);
		if (mac == null)
			return null;

		// Universe 0 is ignored as unbound; with no bound universes there is nothing to match the
		// config against.
		var bound = device.PortBindings.Select(b => b.Universe).Where(u => u > 0).ToHashSet();
		if (bound.Count == 0)
			return null;

		DmxKingPortConfig? config = null;
		// DMX-only models never send the vendor request, and config stays null, which is safe
		// because every loop below runs PixelPorts times.
		if (mp.PixelPorts > 0)
		{
			// config is only read for pixel ports; DMX ports are derived
			// from the remaining bound universes below
			config = await this.apiClient.ReadConfigAsync(device.IPAddress, mac, cancellationToken);
			if (config == null)
				return null;
		}

		var protocol = device.Protocols is { Length: > 0 } ? device.Protocols[0] : null;

		// pixel range between consecutive configured ports, clipped to bound universes
		var wire = new int[mp.PixelPorts];
		for (var i = 0; i < mp.PixelPorts; i++)
			wire[i] = config!.StartUniverseWire[i] + 1;

		var result = new List<DevicePortModel>();
		var claimed = new HashSet<int>();
		for (var p = 0; p < mp.PixelPorts; p++)
		{
			var start = wire[p];
			if (!bound.Contains(start))
			{
				// config doesn't match the bindings - give up
				this.log.LogDebug("DMXking pixel port {Port} start {Start} not in ArtPollReply bindings; falling back to generic", p + 1, start);
				// A single mismatched pixel port discards the whole live result, so the caller
				// shows the skeleton.
				return null;
			}
			var next = int.MaxValue;
			for (var q = p + 1; q < wire.Length; q++)
				if (wire[q] > start) { next = wire[q]; break; }

			var range = new List<int>();
			// The range also stops at the first unbound universe, so gaps truncate it.
			for (var u = start; u < next && bound.Contains(u); u++)
				range.Add(u);
			// With no later pixel start above it, leave the trailing universes of the run to the
			// DMX ports that have no bound universe above the run.
			if (next == int.MaxValue && mp.DmxPorts > 0)
			{
				var end = range[^1];
				var above = bound.Count(u => u > end);
				var reserve = Math.Min(Math.Max(0, mp.DmxPorts - above), range.Count - 1);
				range.RemoveRange(range.Count - reserve, reserve);
			}
			var arr = range.ToArray();
			foreach (var u in arr)
				claimed.Add(u);

			var pm = new DevicePortModel
			{
				Index = p,
				Selector = $"pixport:{p}",
				Label = $"Pixel Port {p + 1}",
				PortKind = "Pixel",
				Mode = "PixelOut",
				Protocol = protocol,
				StartUniverse = start,
				Universes = DataFormatting.FormatUniverseRange(arr),
				UniverseCount = arr.Length,
			};
			pm.Extras["pixelCount"] = config!.LengthPixels[p].ToString(CultureInfo.InvariantCulture);
			pm.Extras["colorOrder"] = DmxKingModels.ColorOrderName(config.ColorOrder[p]);
			result.Add(pm);
		}

		if (mp.DmxPorts > 0)
		{
			// any bound universe not claimed by a pixel port and not below the
			// lowest pixel start counts as a DMX start universe, in ascending order
			var claimedMax = wire.Length > 0 ? wire.Min() : 1;
			var dmxStarts = bound.Where(u => !claimed.Contains(u) && u >= claimedMax)
				.OrderBy(u => u).ToArray();
			// Extra bound universes beyond the DMX port count are dropped, and with fewer
			// universes some DMX ports are not listed.
			var dmxCount = Math.Min(mp.DmxPorts, dmxStarts.Length);
			for (var i = 0; i < dmxCount; i++)
			{
				var start = dmxStarts[i];
				result.Add(new DevicePortModel
				{
					Index = result.Count,
					Selector = $"dmxport:{i}",
					Label = mp.DmxPorts == 1 ? "DMX Port" : $"DMX Port {i + 1}",
					PortKind = "DmxOut",
					Mode = "DMX512Out",
					Protocol = protocol,
					StartUniverse = start,
					Universes = DataFormatting.FormatUniverseRange([start]),
					UniverseCount = 1,
				});
			}
		}

		// An empty result counts as failure, so the skeleton is used.
		return result.Count > 0 ? result.ToArray() : null;
	}

	private static byte[]? ParseMac(string? mac)
	{
		if (string.IsNullOrWhiteSpace(mac))
			return null;
		// Accepts colon- or dash-separated hex, e.g. "00:1A:2B:3C:4D:5E"; each part is parsed as a
		// hex byte.
		var parts = mac.Split(':', '-');
		if (parts.Length != 6)
			return null;

		var b = new byte[6];
		for (var i = 0; i < 6; i++)
		{
			if (!byte.TryParse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b[i]))
				return null;
		}
		return b;
	}
}
