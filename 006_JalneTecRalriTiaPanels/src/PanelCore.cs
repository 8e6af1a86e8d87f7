using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JalneTec.RalriTia.Panels;

/* ==========================================================================
 * Page, layer and widget records.
 * ========================================================================== */

/// <summary>
/// One overlay on a page: a modal dialog or a positioned sheet.
/// </summary>
public sealed class PanelLayer : PanelRecord
{
   /// <summary>
   /// Identifies the layer to a widget's <c>open-layer</c> action.
   /// </summary>
   public string Name { get; set; } = "";

   /// <summary>
   /// Whether the layer is part of presentation.
   /// </summary>
   public bool Visible { get; set; } = true;

   /// <summary>
   /// Set for a popup, which an action toggles open and which can close
   /// on a tap outside it; <c>null</c> for an ordinary layer.
   /// </summary>
   public PanelPopup? Popup { get; set; }
}

/// <summary>
/// A widget in the page tree.  Its visual, its action and the state it
/// mirrors are independent: any widget may carry any of the three.
/// </summary>
public sealed class PanelWidget : PanelRecord
{
   /// <summary>
   /// The widget's room in its parent container.
   /// </summary>
   public PanelFrame Frame { get; set; }

   /// <summary>
   /// Size-class-specific geometry, keyed by <see cref="PanelSizeClass"/>.
   /// A widget need only override the geometry or constraints that differ.
   /// </summary>
   public Dictionary<PanelSizeClass, PanelWidgetVariant>? Variants { get; set; }

   public string Type { get; set; } = "";
   public PanelConstraints Constraints { get; set; } = PanelConstraints.Default;
   public PanelWidgetStyle Style { get; set; } = new PanelWidgetStyle();
   public PanelBinding? Binding { get; set; }

   /// <summary>
   /// Everything the widget's model has to say about itself beyond the
   /// fixed vocabulary — a label, an icon, a fader comment — so new
   /// widgets carry their own properties without a schema change.
   /// </summary>
   public Dictionary<string, JsonElement> Props { get; set; } = new Dictionary<string, JsonElement>(System.StringComparer.Ordinal);

   /// <summary>
   /// The string held under <paramref name="key"/>, or null.
   /// </summary>
   public string? GetString(string key) => Props.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

   /// <summary>
   /// The number held under <paramref name="key"/>, or the fallback.
   /// </summary>
   public double GetDouble(string key, double fallback) => Props.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Number ? value.GetDouble() : fallback;

   /// <summary>
   /// The boolean held under <paramref name="key"/>, or the fallback.
   /// </summary>
   public bool GetBool(string key, bool fallback) => Props.TryGetValue(key, out var value) && value.ValueKind is JsonValueKind.True or JsonValueKind.False ? value.GetBoolean() : fallback;

   /// <summary>
   /// The strings held under <paramref name="key"/>, skipping anything
   /// that is not a string.
   /// </summary>
   public IReadOnlyList<string> GetStrings(string key) => Props.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Array
      ? value.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.String).Select(e => e.GetString()!).ToList()
      : [];
}

/// <summary>
/// Differences applied at one size class.  Each member overrides the
/// widget's base; the effective value for a class is the base with
/// every override the class carries applied in turn.
/// </summary>
public sealed class PanelWidgetVariant
{
   /// <summary>
   /// An alternative room, for when the stacked layout moves a widget
   /// without resizing it.
   /// </summary>
   public PanelFrame? Frame { get; set; }

   /// <summary>
   /// Alternative limits, for when an orientation changes how wide a
   /// widget can usefully be.
   /// </summary>
   public PanelConstraints? Constraints { get; set; }

   /// <summary>
   /// Removes the widget from the layout that applies this variant.
   /// </summary>
   public bool Hidden { get; set; }
}

/// <summary>
/// How a widget is drawn.  Every property has a fallback so a widget
/// with none of them renders the same as one with an empty style.
/// </summary>
public sealed class PanelWidgetStyle
{
   /// <summary>
   /// Picks one of the surface's button shapes.
   /// </summary>
   public PanelWidgetSize Size { get; set; } = PanelWidgetSize.Md;

   /// <summary>
   /// Names the theme slot the widget is tinted with when active —
   /// "primary", "secondary", "error" and the rest.
   /// </summary>
   public string Accent { get; set; } = "primary";

   /// <summary>
   /// Shapes the widget differently from the theme's button shape, for
   /// a panel that is one designer's deliberate choice.
   /// </summary>
   public PanelSurfaceVariant? Variant { get; set; }

   /// <summary>
   /// Names an entry in the theme's typography scale.
   /// </summary>
   public string? Typography { get; set; }

   /// <summary>
   /// Overrides the shape's corner rounding.
   /// </summary>
   public PanelCorner? Corner { get; set; }

   /// <summary>
   /// In density-independent pixels, for the few labels that need a
   /// size the scale does not offer.
   /// </summary>
   public double? FontSize { get; set; }

   /// <summary>
   /// The weight a symbol or glyph is drawn at.
   /// </summary>
   public PanelFontWeight? FontWeight { get; set; }

   public string? TextColor { get; set; }
}

/// <summary>
/// A background of a given kind, with the value that kind interprets.
/// </summary>
public sealed record PanelBackground(PanelBackgroundKind Kind, string Value);

/// <summary>
/// Where a popup layer is shown.  Ignored for ordinary layers, which
/// fill their page.
/// </summary>
public sealed class PanelPopup
{
   public PanelDock Dock { get; set; }

   /// <summary>
   /// Dims the page behind a popup.  A sheet usually wants the dimming;
   /// a HUD corner readout does not.
   /// </summary>
   public bool Scrim { get; set; } = true;

   /// <summary>
   /// Whether a tap on the dimmed area closes the popup.  Off for
   /// anything that must not dismiss silently, such as an alarm notice.
   /// </summary>
   public bool CloseOnScrimTap { get; set; } = true;

   public PanelTransition? Transition { get; set; }
}

/// <summary>
/// Wipes between two frames when the user pages a page layer.
/// </summary>
public sealed class PanelTransition
{
   public PanelTransitionKind Kind { get; set; } = PanelTransitionKind.Fade;

   /// <summary>
   /// A <c>60ms</c>-style duration.
   /// </summary>
   public string? Duration { get; set; }

   /// <summary>
   /// A CSS easing such as <c>ease-out</c>.
   /// </summary>
   public string? Easing { get; set; }
}

/// <summary>
/// Returns to a page after the panel has been untouched for a while.
/// </summary>
public sealed class PanelIdleReturn
{
   public int Seconds { get; set; } = 120;

   /// <summary>
   /// The page to return to, or null to return to the page the panel
   /// opened on.
   /// </summary>
   public string? PageId { get; set; }
}

/* ==========================================================================
 * Bindings.
 * ========================================================================== */

/// <summary>
/// What a widget does and what it displays.
/// </summary>
public sealed class PanelBinding
{
   /// <summary>
   /// The output a press sends.  Null for a widget that only mirrors
   /// state or navigates locally.
   /// </summary>
   public JsonElement? Tap { get; set; }

   /// <summary>
   /// The output a drag or hold sends continuously.
   /// </summary>
   public JsonElement? Continuous { get; set; }

   /// <summary>
   /// What the widget displays.
   /// </summary>
   public PanelStateBinding? State { get; set; }

   /// <summary>
   /// A navigation that never enters a control.
   /// </summary>
   public PanelLocalAction? Local { get; set; }

   /// <summary>
   /// Named auxiliary output templates.
   /// </summary>
   public Dictionary<string, JsonElement>? Parts { get; set; }

   /// <summary>
   /// Asks for confirmation before the tap output is sent.
   /// </summary>
   public PanelConfirm? Confirm { get; set; }

   /// <summary>
   /// Lets a held widget send <see cref="Continuous"/> repeatedly rather
   /// than once.
   /// </summary>
   public bool Repeat { get; set; }
}

/// <summary>
/// A confirmation asked for before a binding's tap output is sent.
/// </summary>
public sealed class PanelConfirm
{
   public PanelConfirmKind Kind { get; set; }

   /// <summary>
   /// The prompt shown before anything is executed.
   /// </summary>
   public string? Text { get; set; }

   /// <summary>
   /// Replaces the dialog's default confirm label when set.
   /// </summary>
   public string? ConfirmLabel { get; set; }
}

/// <summary>
/// The source a widget's displayed state comes from.
/// </summary>
public sealed class PanelStateBinding
{
   /// <summary>
   /// An output versus its sent value (a select, a dial, a gradient
   /// stop).
   /// </summary>
   public string? ControlValue { get; set; }

   /// <summary>
   /// A literal text path whose value names the shown option.
   /// </summary>
   public string? Value { get; set; }

   /// <summary>
   /// An entity whose current option is shown.
   /// </summary>
   public string? Entity { get; set; }

   /// <summary>
   /// Indexes the option list for a <c>value-code</c> binding.
   /// </summary>
   public string? Code { get; set; }
}

/// <summary>
/// A navigation widgets execute without a control, entity or external
/// message.
/// </summary>
public sealed class PanelLocalAction
{
   public PanelLocalActionKind Kind { get; set; }

   /// <summary>
   /// A page, group or layer name depending on <see cref="Kind"/>.
   /// </summary>
   public string? Target { get; set; }
}

/* ==========================================================================
 * Mutations.
 * ========================================================================== */

/// <summary>
/// The editor's unit of change: every record a mutation creates, edits
/// or removes.
/// </summary>
public sealed class PanelDocumentDelta
{
   /// <summary>
   /// Keyed by record id; a null value removes that record.
   /// </summary>
   public Dictionary<string, PanelRecord>? Records { get; set; }

   public string? Name { get; set; }
   public PanelCanvasSize? Canvas { get; set; }
   public Dictionary<PanelSizeClass, PanelCanvasSize>? CanvasVariants { get; set; }
   public PanelThemeRef? Theme { get; set; }

   /// <summary>
   /// Replaces the document's asset list wholesale; null leaves it
   /// untouched.
   /// </summary>
   public List<PanelAsset>? Assets { get; set; }

   /// <summary>
   /// Applies the delta and reports what the client must do about it,
   /// the highest <see cref="PanelDeltaKind"/> in the delta.
   /// </summary>
   public PanelDeltaEffect Apply(PanelDocument document)
   {
      // Each change below can only raise the kind, never lower it, so the result is the costliest
      // effect in the delta.
      var kind = PanelDeltaKind.None;
      var rebuild = new List<string>();

      // A rename changes nothing the client draws, so it raises no kind.
      if (Name is not null)
      {
         document.Name = Name;
      }

      // A canvas equal to the current one is not reassigned and raises no layout effect.
      if (Canvas is not null && Canvas != document.Canvas)
      {
         document.Canvas = Canvas;
         kind = Max(kind, PanelDeltaKind.Layout);
      }

      if (CanvasVariants is not null)
      {
         // An empty map clears the variants to null rather than storing an empty dictionary. A
         // non-empty one is copied into a new dictionary.
         document.CanvasVariants = CanvasVariants.Count == 0 ? null : new Dictionary<PanelSizeClass, PanelCanvasSize>(CanvasVariants);
         kind = Max(kind, PanelDeltaKind.Layout);
      }

      if (Theme is not null)
      {
         document.Theme = Theme;
         kind = Max(kind, PanelDeltaKind.Theme);
      }

      if (Assets is not null)
      {
         document.Assets = Assets;
         kind = Max(kind, PanelDeltaKind.Reload);
      }

      // Records are applied in dictionary order, and each is classified against the record it
      // replaces.
      foreach (var (id, record) in Records ?? [])
      {
         document.Records.TryGetValue(id, out var existing);

         if (record is null)
         {
            // Removing an id the document does not hold is a no-op and leaves the kind unchanged.
            if (existing is not null)
            {
               document.Records.Remove(id);
               kind = Max(kind, PanelDeltaKind.Reload);
            }
         }
         else
         {
            // A record sent without an id takes its key, so the key and the stored id always agree
            // after this.
            if (string.IsNullOrEmpty(record.Id))
            {
               record.Id = id;
            }
            else if (!string.Equals(record.Id, id, System.StringComparison.Ordinal))
            {
               // By this point the name, canvas, theme, assets and any earlier records are already
               // written to the document, so a caller catching this holds a partly applied delta.
               throw new PanelDocumentException($"The record under '{id}' has the id '{record.Id}'.");
            }

            document.Records[id] = record;
            kind = Max(kind, Classify(existing, record, rebuild));
         }
      }

      // Rebuild ids are reported only when Rebuild is the highest kind. A Reload or a layout-only
      // change returns an empty list even if some widgets were collected.
      return new PanelDeltaEffect(kind, kind == PanelDeltaKind.Rebuild ? rebuild : []);
   }

   /// <summary>
   /// The effect an edit to one record has.  <paramref name="rebuild"/>
   /// collects the ids of widgets that changed in more than geometry.
   /// </summary>
   public static PanelDeltaKind Classify(PanelRecord? old, PanelRecord updated, List<string>? rebuild = null)
   {
      // A new record, or one whose type changed, cannot be patched in place.
      if (old is null || old.GetType() != updated.GetType())
      {
         return PanelDeltaKind.Reload;
      }

      if (updated is PanelPage pageNext && old is PanelPage pagePrev)
      {
         // Guides never move a visual and may be the only thing a guided
         // layout edit changes, so they must not force an editor reload.
         return Without(pagePrev, "guides") == Without(pageNext, "guides") ? PanelDeltaKind.None : PanelDeltaKind.Reload;
      }

      // Records other than pages and widgets have no finer effect than all or nothing.
      if (updated is not PanelWidget widget || old is not PanelWidget previous)
      {
         return Same(old, updated) ? PanelDeltaKind.None : PanelDeltaKind.Reload;
      }

      // Moving a widget to another parent or position in the order changes the tree, which a
      // rebuild of the widget alone cannot express.
      if (!string.Equals(previous.ParentId, widget.ParentId, System.StringComparison.Ordinal)
         || !string.Equals(previous.Order, widget.Order, System.StringComparison.Ordinal))
      {
         return PanelDeltaKind.Reload;
      }

      // Any change beyond geometry, such as style, binding or props, means the widget itself must
      // be rebuilt.
      if (WithoutGeometry(previous) != WithoutGeometry(widget))
      {
         rebuild?.Add(widget.Id);
         return PanelDeltaKind.Rebuild;
      }

      // Only geometry can differ here, so any remaining difference is a layout change.
      return Same(old, updated) ? PanelDeltaKind.None : PanelDeltaKind.Layout;
   }

   /// <summary>
   /// A JSON "null" body deserializes to null and is refused here.
   /// </summary>
   public static PanelDocumentDelta Deserialize(string json) =>
      JsonSerializer.Deserialize(json, PanelJsonContext.Default.PanelDocumentDelta)
      ?? throw new PanelDocumentException("The document change is empty.");

   /// <summary>
   /// This relies on the numeric order of PanelDeltaKind running from cheapest to most costly
   /// effect.
   /// </summary>
   private static PanelDeltaKind Max(PanelDeltaKind a, PanelDeltaKind b) => (PanelDeltaKind)System.Math.Max((int)a, (int)b);

   /// <summary>
   /// Records compare by their serialized form, so two records are the same exactly when they
   /// serialize identically.
   /// </summary>
   private static bool Same(PanelRecord a, PanelRecord b) => Json(a) == Json(b);

   private static string Json(PanelRecord record) =>
      JsonSerializer.Serialize(record, PanelJsonContext.Default.PanelRecord);

   /// <summary>
   /// Frame, constraints and variants are the geometry; a widget that differs only in these needs a
   /// layout pass, not a rebuild.
   /// </summary>
   private static string WithoutGeometry(PanelWidget widget) => Without(widget, "frame", "constraints", "variants");

   /// <summary>
   /// Round-trips through JSON, so the names passed must match the serialized property names, not
   /// the C# member names.
   /// </summary>
   private static string Without(PanelRecord record, params string[] names)
   {
      var node = System.Text.Json.Nodes.JsonNode.Parse(Json(record))!.AsObject();
      foreach (var name in names)
      {
         node.Remove(name);
      }
      return node.ToJsonString();
   }
}

/// <summary>
/// The client-visible consequence of a delta, ordered by cost.
/// </summary>
public sealed record PanelDeltaEffect(PanelDeltaKind Kind, IReadOnlyList<string> RebuildIds);

/// <summary>
/// Brings panels written for older versions of the model up to the
/// current one.  Every document is stamped; this runs when one names an
/// older version and before it is otherwise read.
/// </summary>
public static class PanelDocumentUpgrader
{
   /// <summary>
   /// The version a document is stamped with; an unstamped document is
   /// version 1.
   /// </summary>
   public static int VersionOf(System.Text.Json.Nodes.JsonObject root) =>
      root.TryGetPropertyValue("version", out var node) && node is System.Text.Json.Nodes.JsonValue value && value.TryGetValue<int>(out var version)
         ? version
         : 1;

   /// <summary>
   /// Applies every step a document needs, in order, and returns it
   /// stamped current.  A document already current comes back
   /// unchanged.  Malformed JSON is refused with a
   /// <see cref="PanelDocumentException"/>, so a caller has one error
   /// type to handle.
   /// </summary>
   public static string Upgrade(string json)
   {
      System.Text.Json.Nodes.JsonNode? parsed;
      try
      {
         parsed = System.Text.Json.Nodes.JsonNode.Parse(
            json,
            documentOptions: new System.Text.Json.JsonDocumentOptions
            {
               CommentHandling = System.Text.Json.JsonCommentHandling.Skip,
               AllowTrailingCommas = true,
            });
      }
      catch (System.Text.Json.JsonException error)
      {
         throw new PanelDocumentException("The panel document is not valid JSON: " + error.Message, error);
      }

      if (parsed is not System.Text.Json.Nodes.JsonObject root)
      {
         throw new PanelDocumentException("The panel document must be a JSON object.");
      }

      // A version field that is missing or not an integer counts as 1.
      var version = VersionOf(root);
      // Raising the supported version means changing this bound, the early return, the loop bound,
      // and adding a step keyed by the old version.
      if (version > 2)
      {
         throw new PanelDocumentException(
            $"The panel document is version {version}; this software reads up to version 2. Update the unit to open it.");
      }
      if (version < 1)
      {
         throw new PanelDocumentException($"The panel document declares version {version}, which never existed.");
      }

      // A current document is returned as the caller's original text, comments and trailing commas
      // included, not re-serialized.
      if (version == 2)
      {
         return json;
      }

      // Steps run one version at a time, and the stamp is written after each, so every step sees
      // the version it upgrades from.
      while (version < 2)
      {
         // A version with no entry in Steps would throw KeyNotFoundException, so every version
         // below current needs a step.
         Steps[version](root);
         version++;
         root["version"] = version;
      }

      // Output is compact JSON, and comments from the input do not survive.
      return root.ToJsonString();
   }

   /* --------------------------------------------------------------
    * Upgrade steps, keyed by the version each one upgrades from.
    * -------------------------------------------------------------- */

   private static readonly IReadOnlyDictionary<int, System.Action<System.Text.Json.Nodes.JsonObject>> Steps =
      new Dictionary<int, System.Action<System.Text.Json.Nodes.JsonObject>>
      {
         [1] = UpgradeV1ToV2,
      };

   private static void UpgradeV1ToV2(System.Text.Json.Nodes.JsonObject root)
   {
      // A document without a records object has nothing to upgrade, but it is still stamped by the
      // caller.
      if (root["records"] is not System.Text.Json.Nodes.JsonObject records)
      {
         return;
      }

      foreach (var (id, node) in records)
      {
         if (node is not System.Text.Json.Nodes.JsonObject record)
         {
            continue;
         }

         switch (record["kind"]?.GetValue<string>())
         {
            case "page":
               // Only a string transition is converted. An object or a missing value is left for
               // the parser.
               if (record["transition"] is System.Text.Json.Nodes.JsonValue text && text.TryGetValue<string>(out var effect))
               {
                  record["transition"] = new System.Text.Json.Nodes.JsonObject
                  {
                     ["kind"] = MapTransition(effect),
                  };
               }
               break;

            case "layer":
               // A true popup becomes an object with the scrim and tap-to-close both on, the v2
               // defaults. A false one is dropped, so the layer becomes ordinary.
               if (record["popup"] is System.Text.Json.Nodes.JsonValue flag && flag.TryGetValue<bool>(out var isPopup))
               {
                  if (isPopup)
                  {
                     record["popup"] = new System.Text.Json.Nodes.JsonObject
                     {
                        ["scrim"] = true,
                        ["closeOnScrimTap"] = true,
                     };
                  }
                  else
                  {
                     record.Remove("popup");
                  }
               }
               // visibleWhen has no v2 counterpart and is dropped from every layer.
               record.Remove("visibleWhen");
               break;

            case "widget":
               // A v1 binding that still carries a legacy key is removed
               // and kept under props as legacyBinding, so the upgrade
               // loses none of it.
               if (record["binding"] is System.Text.Json.Nodes.JsonObject binding
                  && (binding.ContainsKey("action") || binding.ContainsKey("stateKey")))
               {
                  record.Remove("binding");

                  var props = record["props"] as System.Text.Json.Nodes.JsonObject;
                  if (props is null)
                  {
                     props = new System.Text.Json.Nodes.JsonObject();
                     record["props"] = props;
                  }
                  // An existing legacyBinding prop is overwritten by this one.
                  props["legacyBinding"] = binding;
               }
               break;
         }

         // Records that are not objects were skipped above. Every other record, whatever its kind,
         // gets its key as id when it has none, and an existing id is kept.
         if (record["id"] is null)
         {
            record["id"] = id;
         }
      }
   }

   /// <summary>
   /// v1 named transitions in kebab case and in a few spellings; v2 is
   /// one closed enum.  An unknown name falls back to the same neutral
   /// fade the parser defaults to, rather than failing the document.
   /// </summary>
   private static string MapTransition(string? name) => name?.ToLowerInvariant() switch
   {
      "none" or "cut" => "None",
      "slideleft" or "slide-left" => "SlideLeft",
      "slideright" or "slide-right" => "SlideRight",
      "slideup" or "slide-up" => "SlideUp",
      "slidedown" or "slide-down" => "SlideDown",
      "scale" => "Scale",
      _ => "Fade",
   };
}

/// <summary>
/// A problem found in a panel document, tied to the record it concerns.
/// </summary>
public sealed record PanelIssue(PanelIssueSeverity Severity, string RecordId, string Message);
