using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
///    The render-ready snapshot of the outputs side bar, shaped by the fixture's capabilities.
/// </summary>
public class FixtureControlModel
{
   public int FixtureInstanceId { get; set; }

   public bool HasColor { get; set; }

   public bool CanBeDimmed { get; set; }

   public string Name { get; set; }

   public string Code { get; set; }

   public int CosmosId { get; set; }

   public int StartChannel { get; set; }

   public int Copies { get; set; }

   /// <summary>
   /// No default here: null unless set, unlike CopyAddresses.
   /// </summary>
   public List<double> IntensityTrims { get; set; }

   /// <summary>
   /// Starts empty; never null unless assigned.
   /// </summary>
   public List<string> CopyAddresses { get; set; } = new List<string>();

   public string DimmerCurve { get; set; }

   public string Personality { get; set; }

   public int FixtureProfileId { get; set; }

   public int? ZoneId { get; set; }

   public string ZoneName { get; set; }

   /// <summary>
   /// Null unless set; there is no empty-list default.
   /// </summary>
   public List<FixtureModifierModel> Modifiers { get; set; }

   /// <summary>
   /// Null unless set; there is no empty-list default.
   /// </summary>
   public List<MultiFixtureFunctionModel> MultiFunctions { get; set; }

   // The five stackable control Origins.
   public string ModifierControlledBy { get; set; }

   public string ModifierPresetCode { get; set; }

   /// <summary>
   /// Each origin pairs a ControlledBy with a PresetCode, and the two are set independently.
   /// </summary>
   public string IntensityControlledBy { get; set; }

   public string IntensityPresetCode { get; set; }

   public string ColorControlledBy { get; set; }

   public string ColorPresetCode { get; set; }

   // A cue layer (fixture subset) that overwrites the CUSTOM-marked functions
   // — shown as the "Custom" row in the control viewer.
   public string CustomControlledBy { get; set; }

   public string CustomPresetCode { get; set; }

   // The effect is one of the five stackable origins.
   public string EffectControlledBy { get; set; }

   public string EffectPresetCode { get; set; }

   /// <summary>
   ///    The effect currently applied when the effect origin is FIXTURE.
   /// </summary>
   public int? SelectedEffectId { get; set; }
}

/// <summary>
///    Mode-only outcome of a batch effect change: the winning effect origin (or null when
///    nothing stays in effect). Streamed on Event.FixtureControlModeChange.
/// </summary>
public class FixtureControlModeResult
{
   /// <summary>
   /// Carries only the modifier and effect origins; intensity, color and custom origins are not
   /// part of this result.
   /// </summary>
   public int FixtureInstanceId { get; set; }

   public string ModifierControlledBy { get; set; }

   public string ModifierPresetCode { get; set; }

   public string EffectControlledBy { get; set; }

   public string EffectPresetCode { get; set; }
}

/// <summary>
///    One modifier target and its raw DMX target value.
/// </summary>
public class FixtureControlModifierModel
{
   /// <summary>
   /// Value is a raw DMX target, not a normalised fraction.
   /// </summary>
   public string Id { get; set; }

   public double Value { get; set; }
}

/// <summary>
///    A modifier-target change for one fixture instance.
/// </summary>
public class FixtureControlRequest
{
   public int FixtureInstanceId { get; set; }

   /// <summary>
   /// Null unless sent; there is no empty-list default.
   /// </summary>
   public IList<FixtureControlModifierModel> Modifiers { get; set; }

   /// <summary>
   /// Nullable, so a request may leave the fade unspecified. The batch request carries its own
   /// FadeMs as well.
   /// </summary>
   public int? FadeMs { get; set; }
}

/// <summary>
///    A batch of modifier-target changes across the fixture set.
/// </summary>
public class FixtureControlBatchRequest
{
   /// <summary>
   /// Null unless sent; there is no empty-list default.
   /// </summary>
   public IList<FixtureControlRequest> Fixtures { get; set; }

   public int? FadeMs { get; set; }
}

/// <summary>
///    A release of fixtures' FIXTURE control override; lower layers reassert.
/// </summary>
public class FixtureControlReleaseRequest
{
   /// <summary>
   /// Takes both a single id and a list; the list is null unless sent.
   /// </summary>
   public int FixtureInstanceId { get; set; }

   public IList<int> FixtureInstanceIds { get; set; }
}
