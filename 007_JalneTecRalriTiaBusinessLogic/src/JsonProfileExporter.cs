using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.BusinessLogic;

public static class JsonProfileExporter
{
	private static readonly JsonSerializerSettings SerializerSettings = new()
	{
		ContractResolver = new CamelCasePropertyNamesContractResolver(),
		NullValueHandling = NullValueHandling.Ignore,
		Formatting = Formatting.Indented,
	};

	// Serializes a profile using the project's JSON conventions: camelCase
	// names, nulls omitted and indented output.
	public static string Export(BusinessObject.FixtureProfile profile)
	{
		return JsonConvert.SerializeObject(ToDocument(profile), SerializerSettings);
	}

	/// <summary>
	/// forEditor only suppresses the pan/tilt warning; the produced document is otherwise
	/// identical.
	/// </summary>
	public static BusinessObject.JsonProfile.JsonProfileDocument ToDocument(BusinessObject.FixtureProfile profile, bool forEditor = false)
	{
		ArgumentNullException.ThrowIfNull(profile);

		var warnings = new List<string>();

		if (!forEditor && (profile.TiltCenter != null || profile.PanTime != null || profile.TiltTime != null))
		{
			warnings.Add("Pan/tilt timing and tilt center are not part of this format and were not exported.");
		}

		// With no beams the count is 0, so every beam reference later in the export is treated as
		// out of range.
		var beamCount = profile.Beams?.Count ?? 0;
		// Names are compared case-insensitively, so "Basic" and "basic" count as the same mode.
		var usedModeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		var modes = new List<BusinessObject.JsonProfile.JsonProfileMode>();

		foreach (var personality in profile.Personalities ?? [])
		{
			var sourceName = string.IsNullOrWhiteSpace(personality.Name) ? "Default" : personality.Name.Trim();
			var modeName = sourceName;

			// HashSet.Add returns false for a taken name, so three personalities called "Basic"
			// become "Basic", "Basic (2)" and "Basic (3)"; blank names all start from "Default".
			for (var suffix = 2; !usedModeNames.Add(modeName); suffix++)
			{
				modeName = $"{sourceName} ({suffix})";
			}

			if (modeName != sourceName)
			{
				warnings.Add($"Mode \"{sourceName}\" appears more than once; exported as \"{modeName}\".");
			}

			modes.Add(GetMode(personality, modeName, beamCount, warnings));
		}

		var beams = GetBeams(profile.Beams, warnings);

		// DimmerCurve is left out when linear, and beam angle (1–360) and pan/tilt ranges (1–1080)
		// are silently dropped when out of range.
		return new BusinessObject.JsonProfile.JsonProfileDocument
		{
			Format = "jalnetec-fixture-profile",
			Version = 1,
			Manufacturer = string.IsNullOrWhiteSpace(profile.Manufacturer) ? "Unknown" : profile.Manufacturer,
			Name = profile.Name,
			Comments = string.IsNullOrWhiteSpace(profile.Comments) ? null : profile.Comments,
			ExternalId = string.IsNullOrWhiteSpace(profile.ExternalId) ? null : profile.ExternalId,
			Warnings = warnings.Count > 0 ? warnings : null,
			FixtureType = profile.FixtureType is { } fixtureType ? BusinessObject.FixtureTypeExtensions.ToWireName(fixtureType) : null,
			Beams = beams,
			DimmerCurve = profile.DimmerCurve == BusinessObject.DimmerCurve.Linear ? null : BusinessObject.DimmerCurves.ToWireName(profile.DimmerCurve),
			BeamAngle = profile.BeamSpread is > 0 and <= 360 ? profile.BeamSpread : null,
			PanRange = profile.PanRange is > 0 and <= 1080 ? profile.PanRange : null,
			TiltRange = profile.TiltRange is > 0 and <= 1080 ? profile.TiltRange : null,
			Modes = modes,
		};
	}

	private static BusinessObject.JsonProfile.JsonProfileBeams? GetBeams(BusinessObject.FixtureBeams? beams, List<string> warnings)
	{
		// A missing or non-positive beam count produces no beams block, which also leaves per-beam
		// data unchecked against a layout.
		if (beams is null || beams.Count <= 0)
		{
			return null;
		}

		var result = new BusinessObject.JsonProfile.JsonProfileBeams
		{
			Count = beams.Count,
			Layout = BusinessObject.FixtureTypeExtensions.ToWireName(beams.Layout),
		};

		// Every layout other than Rows reads its segments from BeamsByRing.
		var segments = beams.Layout == BusinessObject.BeamLayout.Rows ? beams.RowSegments : beams.BeamsByRing;
		// Segments must sum to the beam count; rings in a Circle layout may be empty but rows need
		// at least one beam, so 12 beams as [4,4,4] pass while [4,4] fails.
		var valid = segments is { Count: > 0 } && segments.Sum() == beams.Count && segments.All(x => beams.Layout == BusinessObject.BeamLayout.Circle ? x >= 0 : x >= 1);

		// When segments is null no warning is added and the matching list is set to null.
		if (segments is not null && !valid)
		{
			warnings.Add($"The beam layout does not add up to {beams.Count} beams; exported without the per-row or per-ring counts.");
		}
		else if (beams.Layout == BusinessObject.BeamLayout.Rows)
		{
			result.RowSegments = segments?.ToList();
		}
		else
		{
			result.BeamsByRing = segments?.ToList();
		}

		return result;
	}

	private static BusinessObject.JsonProfile.JsonProfileMode GetMode(BusinessObject.Personality personality, string modeName, int beamCount, List<string> warnings)
	{
		var entriesByChannel = (personality.Channels ?? [])
			.GroupBy(x => x.Channel)
			.OrderBy(g => g.Key)
			.ToDictionary(g => g.Key, g => g.ToList());
		// The count runs to the highest index plus one, so indexes 0, 1 and 3 give four channels
		// and index 2 becomes an "Unused" placeholder.
		var channelCount = entriesByChannel.Count == 0 ? 0 : entriesByChannel.Keys.Max() + 1;
		var channels = new List<BusinessObject.JsonProfile.JsonProfileChannel>();

		for (var index = 0; index < channelCount; index++)
		{
			if (!entriesByChannel.TryGetValue(index, out var entries))
			{
				warnings.Add($"{modeName} CH{index + 1}: not defined in the profile; exported as an unused custom channel.");
				channels.Add(new BusinessObject.JsonProfile.JsonProfileChannel
				{
					Channel = index + 1,
					Name = "Unused",
					Function = FunctionName(BusinessObject.FixtureFunctions.Custom),
				});
				continue;
			}

			channels.Add(GetChannel(entries, modeName, beamCount, warnings));
		}

		return new BusinessObject.JsonProfile.JsonProfileMode
		{
			Name = modeName,
			ChannelCount = channels.Count,
			Channels = channels,
		};
	}

	private static BusinessObject.JsonProfile.JsonProfileChannel GetChannel(List<BusinessObject.FixtureChannel> entries, string modeName, int beamCount, List<string> warnings)
	{
		// Every entry in the group shares this zero-based index; the output is one-based.
		var channel = entries[0].Channel + 1;
		var path = $"{modeName} CH{channel}";
		// The first non-blank name and the first non-null fallback across all entries are used.
		var name = entries.Select(x => x.Name).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
		var fallback = entries.Select(x => x.FallbackValue).FirstOrDefault(x => x != null);
		var ranges = entries.SelectMany(x => x.Ranges ?? []).ToList();
		var result = new BusinessObject.JsonProfile.JsonProfileChannel
		{
			Channel = channel,
			Name = name,
		};

		if (ranges.Count == 0)
		{
			result.Function = FunctionName(BusinessObject.FixtureFunctions.Custom);
			result.Fallback = fallback == null ? null : (int)fallback.Value;
			warnings.Add($"{path}: no function defined; exported as custom.");
			return result;
		}

		var first = ranges[0];
		// Several ranges count as one function only when each has a beam and they differ in
		// nothing but the beam.
		var oneFunction = ranges.Count > 1 && ranges.All(x => x.Beam != null && x.IsSameExceptBeam(first));

		// Folding into channel fields needs the first range to span 0–255 with no name; anything
		// else is written as an explicit range list.
		if ((ranges.Count == 1 || oneFunction) && first.Range is { Start: 0, End: 255 } && string.IsNullOrWhiteSpace(first.Range.Name))
		{
			result.Function = FunctionName(first.Function);
			result.Fine = first.IsFine ? true : null;
			result.Continuous = first.Range.Continuous == true ? true : null;
			result.Inverted = first.Range.Inverted ? true : null;
			result.Fallback = fallback == null ? null : (int)fallback.Value;

			// Beams become one-based, are deduplicated and sorted; with 4 beams, zero-based beams
			// 0 and 5 become 1 and 6, 6 is dropped and warned about.
			var beams = ranges.Where(x => x.Beam != null).Select(x => x.Beam!.Value + 1).Distinct().OrderBy(x => x).ToList();
			var validBeams = beams.Where(x => x <= beamCount).ToList();

			if (validBeams.Count < beams.Count)
			{
				warnings.Add($"{path}: beam(s) {string.Join(", ", beams.Except(validBeams))} are outside the profile's {beamCount} beams; exported without them.");
			}

			result.Beam = validBeams.Count > 0 ? validBeams : null;
			return result;
		}

		// Fine and fallback exist only at channel level, so a channel written as ranges loses
		// them.
		if (ranges.Any(x => x.IsFine))
		{
			warnings.Add($"{path}: fine (16-bit) is only supported on single-function channels; exported without it.");
		}

		if (fallback != null)
		{
			warnings.Add($"{path}: a fallback value is only supported on single-function channels; exported without it.");
		}

		result.Ranges = GetRanges(ranges, path, beamCount, warnings);
		return result;
	}

	private static List<BusinessObject.JsonProfile.JsonProfileRange> GetRanges(List<BusinessObject.FixtureChannelRangeInt> ranges, string path, int beamCount, List<string> warnings)
	{
		var result = new List<BusinessObject.JsonProfile.JsonProfileRange>();
		var defaultRange = false;

		// Whole-fixture ranges (null beam) sort first through the -1 key.
		foreach (var group in ranges.GroupBy(x => x.Beam).OrderBy(g => g.Key ?? -1))
		{
			int? beam = group.Key is null ? null : group.Key + 1;

			// A null beam compares false here, so whole-fixture ranges never trigger this warning.
			if (beam > beamCount)
			{
				warnings.Add($"{path}: beam {beam} is outside the profile's {beamCount} beams; its ranges were exported for the whole fixture.");
				beam = null;
			}

			// The overlap check restarts for each beam group, so different beams may reuse the
			// same DMX values.
			var nextStart = 0;

			foreach (var item in group.OrderBy(x => x.Range.Start).ThenBy(x => x.Range.End))
			{
				int start = item.Range.Start;
				int end = item.Range.End;

				// After 0–127 the next start is 128, so 100–200 is written as 128–200, and a
				// following 130–150 is dropped because the next start is then 201.
				if (start < nextStart)
				{
					if (nextStart > end)
					{
						warnings.Add($"{path}: range {start}-{end} \"{item.Range.Name}\" lies inside the previous range; not exported.");
						continue;
					}

					warnings.Add($"{path}: range {start}-{end} overlaps the previous range; exported as {nextStart}-{end}.");
					start = nextStart;
				}

				// defaultRange is shared across all groups, so only the first range flagged as
				// default in the whole channel keeps the flag.
				var isDefault = item.Range.Default == true && !defaultRange;
				defaultRange |= isDefault;

				result.Add(new BusinessObject.JsonProfile.JsonProfileRange
				{
					From = start,
					To = end,
					Name = string.IsNullOrWhiteSpace(item.Range.Name) ? $"{FunctionName(item.Function)} {start}-{end}" : item.Range.Name,
					Function = FunctionName(item.Function),
					Default = isDefault ? true : null,
					Continuous = item.Range.Continuous == true ? true : null,
					Inverted = item.Range.Inverted == true ? true : null,
					Color = GetColor(item.Range.Color),
					Beam = beam,
				});

				nextStart = end + 1;
			}
		}

		return result;
	}

	private static string? GetColor(string? color)
	{
		if (string.IsNullOrWhiteSpace(color))
		{
			return null;
		}

		var value = color.Trim();

		// Only "#" followed by six hex digits passes, so " #a1b2c3 " becomes "#A1B2C3" while
		// three-digit or named colors are dropped.
		if (value is ['#', _, _, _, _, _, _] && value.Skip(1).All(Uri.IsHexDigit))
		{
			return value.ToUpperInvariant();
		}

		return null;
	}

	private static string FunctionName(BusinessObject.FixtureFunctions function)
	{
		// None is written as "Custom"; every other value uses its enum member name.
		return function == BusinessObject.FixtureFunctions.None ? "Custom" : function.ToString();
	}
}
