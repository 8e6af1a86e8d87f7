/*
 * Builds a live device status snapshot and a slimmer report derived from it. BuildAsync awaits the
 * IO manager's device status, then reads operation status, config, audio availability and recorder
 * state synchronously and merges them into one StatusModel. Player duration and position are
 * filled only when the last non-fixture playing entry has a duration. ToReport copies a
 * StatusModel into a DeviceStatusReport stamped with a caller-supplied time, rounding temperatures
 * and CPU figures to one decimal and dropping host name, app version, nickname and uptimes.
 */
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using UnitsNet;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Holds no state of its own beyond the injected managers, so each BuildAsync call queries them
/// afresh.
/// </summary>
public sealed class DeviceStatusBuilder
{
	private readonly IIoManager ioManager;
	private readonly IConfigManager configManager;
	private readonly PortOperationManager portOperationManager;
	private readonly IAudioManager audioManager;
	private readonly IRecordManager recordManager;

	public DeviceStatusBuilder(IIoManager ioManager,
		IConfigManager configManager,
		PortOperationManager portOperationManager,
		IAudioManager audioManager,
		IRecordManager recordManager)
	{
		this.ioManager = ioManager;
		this.configManager = configManager;
		this.portOperationManager = portOperationManager;
		this.audioManager = audioManager;
		this.recordManager = recordManager;
	}

	/// <summary>
	/// Operation status is read once into a local, so PlayerActive, LightActive, SoundActive and
	/// the playing entry all come from the same value. Uptimes become hours rounded to one decimal,
	/// e.g. 90 minutes gives 1.5.
	/// </summary>
	public async Task<StatusModel> BuildAsync()
	{
		var deviceStatus = await this.ioManager.GetDeviceStatus();
		var operationStatus = this.portOperationManager.OperationStatus.Value;
		var playing = operationStatus.GetLastNonFixturePlayingData();

		var result = new StatusModel
		{
			HostName = deviceStatus.HostName,
			AppVersion = this.configManager.GetCurrentVersion(),
			DeviceNickname = this.configManager.CurrentHostConfig.DeviceNickname,
			CpuTemperatureC = deviceStatus.CpuTemperature?.DegreesCelsius,
			BoardTemperatureC = deviceStatus.BoardTemperature?.DegreesCelsius,
			SysCpuUsage = deviceStatus.SysCpuUsage,
			AppCpuUsage = deviceStatus.AppCpuUsage,
			AudioAvailable = this.audioManager.Available,
			SysMemoryTotalMB = deviceStatus.SysMemoryTotalMB,
			SysMemoryUsageMB = deviceStatus.SysMemoryUsageMB,
			AppMemoryUsageMB = deviceStatus.AppMemoryUsageMB,
			StorageTotalMB = deviceStatus.StorageTotalMB,
			StorageUsageMB = deviceStatus.StorageUsageMB,
			NetworkSpeedMbit = deviceStatus.NetworkSpeedMbit,
			PlayerCode = playing?.Code,
			PlayerName = playing?.Name,
			PlayerActive = operationStatus.IsAnyPlaying,
			LightActive = operationStatus.LightActive,
			SoundActive = operationStatus.SoundActive,
			AppUpTimeH = Math.Round(deviceStatus.AppUpTime.TotalHours, 1),
			SysUpTimeH = Math.Round(deviceStatus.SystemUpTime.TotalHours, 1),
			ShowName = this.configManager.CurrentHostConfig.ShowName,
			Recorder = GetRecorderStateString(this.recordManager.CurrentState.Value),
		};

		// Position is only looked up for an entry with a known duration; otherwise both fields are
		// explicitly null. If the position lookup yields no value, the duration is still reported
		// and only the position stays null.
		if (playing != null && playing.Duration != null)
		{
			result.PlayerDurationS = Math.Round(playing.Duration.Value.ToSeconds(), 2);
			// Only the first tuple element is used; the other two are discarded.
			var (position, _, _) = this.portOperationManager.GetPlayerPositionMS(playing.Type, playing.InternalId);
			result.PlayerPositionS = position.HasValue ? Math.Round(position.Value.ToSeconds(), 2) : null;
		}
		else
		{
			result.PlayerDurationS = null;
			result.PlayerPositionS = null;
		}

		return result;
	}

	/// <summary>
	/// A pure static mapping with no manager access, so it can be called on any StatusModel,
	/// including a stored one.
	/// </summary>
	public static DeviceStatusReport ToReport(StatusModel status, DateTimeOffset at) => new()
	{
		At = at,
		CpuTemperatureC = Round1(status.CpuTemperatureC),
		BoardTemperatureC = Round1(status.BoardTemperatureC),
		SysCpuUsage = Round1(status.SysCpuUsage),
		AppCpuUsage = Round1(status.AppCpuUsage),
		SysMemoryUsageMB = status.SysMemoryUsageMB,
		SysMemoryTotalMB = status.SysMemoryTotalMB,
		AppMemoryUsageMB = status.AppMemoryUsageMB,
		StorageUsageMB = status.StorageUsageMB,
		StorageTotalMB = status.StorageTotalMB,
		NetworkSpeedMbit = status.NetworkSpeedMbit,
		AudioAvailable = status.AudioAvailable,
		PlayerActive = status.PlayerActive,
		PlayerName = status.PlayerName,
		PlayerCode = status.PlayerCode,
		PlayerPositionS = status.PlayerPositionS,
		PlayerDurationS = status.PlayerDurationS,
		LightActive = status.LightActive,
		SoundActive = status.SoundActive,
		ShowName = status.ShowName,
		Recorder = status.Recorder,
	};

	/// <summary>
	/// Null passes through unchanged; 45.678 becomes 45.7. Math.Round defaults to rounding halves
	/// to even, so 0.25 becomes 0.2.
	/// </summary>
	private static double? Round1(double? value) => value == null ? null : Math.Round(value.Value, 1);

	/// <summary>
	/// PreviewActive is reported as "ACTIVE"; any other state is its enum name upper-cased with the
	/// current culture's rules.
	/// </summary>
	private static string GetRecorderStateString(RecordStates state)
	{
		if (state == RecordStates.PreviewActive)
			return "ACTIVE";
		return state.ToString().ToUpper();
	}
}

/// <summary>
/// All members are nullable so a report can carry missing readings; ToReport is the only place in
/// this document that fills it.
/// </summary>
public class DeviceStatusReport
{
	public DateTimeOffset? At { get; set; }
	public double? CpuTemperatureC { get; set; }
	public double? BoardTemperatureC { get; set; }
	public double? SysCpuUsage { get; set; }
	public double? AppCpuUsage { get; set; }
	public int? SysMemoryUsageMB { get; set; }
	public int? SysMemoryTotalMB { get; set; }
	public int? AppMemoryUsageMB { get; set; }
	public int? StorageUsageMB { get; set; }
	public int? StorageTotalMB { get; set; }
	public int? NetworkSpeedMbit { get; set; }
	public bool? AudioAvailable { get; set; }
	public bool? PlayerActive { get; set; }
	public string? PlayerName { get; set; }
	public string? PlayerCode { get; set; }
	public double? PlayerPositionS { get; set; }
	public double? PlayerDurationS { get; set; }
	public bool? LightActive { get; set; }
	public bool? SoundActive { get; set; }
	public string? ShowName { get; set; }
	public string? Recorder { get; set; }
}
