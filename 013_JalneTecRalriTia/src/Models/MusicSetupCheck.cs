/*
 * Turns a snapshot of the unit's music setup into an ordered pass/fail checklist and reduces that
 * checklist to one status line. Evaluate builds five steps from a MusicSetupFacts record, each
 * through its own private method. Each step reads only the facts record and carries a Problem text
 * only when it fails. StatusLine then takes the list that Evaluate returns and picks out the first
 * failing step's Problem.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Models;

/// <summary>Raw facts about the unit's music setup.</summary>
public sealed record MusicSetupFacts(AudioAnalysisSources Source, AudioTriggerStates AudioState, int InputDeviceCount,
        bool InputLevelSet, bool SilenceFloorSet, int ZonesWithFixtures, int ShowCount);

/// <summary>One step of the setup check, in the order a musician does it in.</summary>
public sealed record MusicSetupStep(MusicSetupSteps Step, bool Ok, string Title, string Detail, string? Problem);

/// <summary>
/// The setup check as a checklist: a first night should not be a debugging session.
/// </summary>
public static class MusicSetupCheck
{
	/// <summary>The checklist for these facts.</summary>
	public static IReadOnlyList<MusicSetupStep> Evaluate(MusicSetupFacts facts)
	{
		// The order of these steps decides which problem StatusLine reports. With no input device
		// and no zones, for example, the status reads "No audio input", not "No zones yet".
		return
		[
			AudioInput(facts),
			Level(facts),
			Floor(facts),
			Zones(facts),
			Styles(facts),
		];
	}

	/// <summary>The single line shown in the top bar: the first step that is not right, or null when all is well.</summary>
	public static string? StatusLine(IReadOnlyList<MusicSetupStep> steps)
	{
		// Passing steps always carry a null Problem, so an empty list or an all-passing list gives
		// null.
		return steps.FirstOrDefault(s => !s.Ok)?.Problem;
	}

	private static MusicSetupStep AudioInput(MusicSetupFacts facts)
	{
		// Playback returns before the device count is checked, so a unit with zero input devices
		// still passes this step.
		if (facts.Source == AudioAnalysisSources.Playback)
			return new MusicSetupStep(MusicSetupSteps.AudioInput, true,
					"Audio input", "Following sounds played on this unit (Playback). Pick an audio input to follow live music.", null);

		// The device count is checked before AudioState, so the state is ignored whenever no
		// device exists.
		if (facts.InputDeviceCount == 0)
			return new MusicSetupStep(MusicSetupSteps.AudioInput, false,
					"Audio input", "No audio input device found. Plug in the line input (a USB audio interface) and pick it.",
					"No audio input");

		// Listening and any state not listed here pass. Lost and WidnowFail fail, and WidnowFail
		// reports the same "No audio input" problem as having zero devices.
		return facts.AudioState switch
		{
			AudioTriggerStates.Listening => new MusicSetupStep(MusicSetupSteps.AudioInput, true,
					"Audio input", "Listening.", null),
			AudioTriggerStates.Lost => new MusicSetupStep(MusicSetupSteps.AudioInput, false,
					"Audio input", "The audio input stopped delivering sound (unplugged?). Check the cable, or pick another input.",
					"Audio input lost"),
			AudioTriggerStates.WidnowFail => new MusicSetupStep(MusicSetupSteps.AudioInput, false,
					"Audio input", "The selected audio input cannot be opened. Pick another input.",
					"No audio input"),
			_ => new MusicSetupStep(MusicSetupSteps.AudioInput, true,
					"Audio input", "Selected; listening starts when something needs it.", null),
		};
	}

	private static MusicSetupStep Level(MusicSetupFacts facts)
	{
		// On Playback this step passes whether or not InputLevelSet is true.
		if (facts.Source == AudioAnalysisSources.Playback)
			return new MusicSetupStep(MusicSetupSteps.Level, true, "Input level", "Nothing to set on the Playback source.", null);

		return facts.InputLevelSet
			? new MusicSetupStep(MusicSetupSteps.Level, true,
					"Input level", "Set. Run Auto gain again if the venue's level changes.", null)
			: new MusicSetupStep(MusicSetupSteps.Level, false,
					"Input level", "Play a typical song at the venue's normal level and press Auto gain.", "Input level not set");
	}

	private static MusicSetupStep Floor(MusicSetupFacts facts)
	{
		// Unlike the first two steps, this one ignores Source, so it can fail even on Playback.
		return facts.SilenceFloorSet
			? new MusicSetupStep(MusicSetupSteps.Floor, true,
					"Silence floor", "Measured. Below it the room reads as silence.", null)
			: new MusicSetupStep(MusicSetupSteps.Floor, false,
					"Silence floor", "Turn the music off and press Measure Room, so an empty room reads as silence.",
					"Silence floor not measured");
	}

	private static MusicSetupStep Zones(MusicSetupFacts facts)
	{
		// Any count of zero or below fails. Exactly 1 gets singular wording, and 3 gives "3 zones
		// with fixtures."
		return facts.ZonesWithFixtures > 0
			? new MusicSetupStep(MusicSetupSteps.Zones, true, "Zones",
					facts.ZonesWithFixtures == 1 ? "1 zone with fixtures." : $"{facts.ZonesWithFixtures} zones with fixtures.", null)
			: new MusicSetupStep(MusicSetupSteps.Zones, false, "Zones",
					"Group the fixtures into zones (bar, dance floor, stage): Music Mode drives zones.", "No zones yet");
	}

	private static MusicSetupStep Styles(MusicSetupFacts facts)
	{
		// Styles follows the same rule as Zones, based on ShowCount: 1 gives "1 style." and 0
		// fails.
		return facts.ShowCount > 0
			? new MusicSetupStep(MusicSetupSteps.Styles, true, "Styles",
					facts.ShowCount == 1 ? "1 style." : $"{facts.ShowCount} styles.", null)
			: new MusicSetupStep(MusicSetupSteps.Styles, false, "Styles",
					"Create the starter styles (Chill, Dance and Party) from your zones.", "No styles yet");
	}
}
