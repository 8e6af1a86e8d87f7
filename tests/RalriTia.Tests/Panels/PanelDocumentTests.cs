/*
 * Exercises the panel document model, starting with serialization to JSON and back and the upgrade
 * of version-one documents. It also checks that malformed documents are refused. It covers the
 * layout engine, which either scales the designed canvas or stacks widgets into rows on a phone.
 * Deltas must report how much a client has to redo, and bundles must carry the document together
 * with its images. A last test covers the icon name resolver. Most tests start from one sample
 * document whose records are kept in a dictionary by id and linked into a tree through parent ids
 * and order keys.
 */
using System.Text;
using System.Text.Json;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Panels.Icons;
using JalneTec.RalriTia.Panels.Layout;

namespace RalriTia.Tests.Panels;

public class PanelDocumentTests
{
    /// <summary>A page holding a button and a group with a label, and a popup layer with a button.</summary>
    private static PanelDocument Sample()
    {
        // The layout tests scale from this 1000 by 500 canvas.
        var document = new PanelDocument { Code = "D1", Name = "Lounge", Canvas = new PanelCanvasSize(1000, 500) };
        // The page background refers to this asset by its id, and the asset maps that id to the
        // file name a bundle looks up.
        document.Assets.Add(new PanelAsset { Id = "bg", FileName = "lounge.png" });
        Add(document, new PanelPage { Id = "p1", Order = "V", Name = "Main", Background = new PanelBackground(PanelBackgroundKind.Image, "bg") });
        Add(document, new PanelLayer { Id = "l1", ParentId = "p1", Order = "V", Name = "scenes", Popup = new PanelPopup { Dock = PanelDock.Bottom } });
        // w2 is anchored right and top, has a hold-to-confirm binding, and keeps its label as a
        // JSON element in Props.
        Add(document, new PanelWidget
        {
            Id = "w2", ParentId = "p1", Order = "k", Type = "button", Frame = new PanelFrame(100, 100, 200, 100),
            Constraints = new PanelConstraints(HorizontalConstraint.Right, VerticalConstraint.Top),
            Binding = new PanelBinding { Confirm = new PanelConfirm { Kind = PanelConfirmKind.Hold } },
            Props = { ["label"] = JsonSerializer.SerializeToElement("Off") },
        });
        // w1's order key F sorts before w2's k in ordinal order, so w1 comes first among the
        // page's widgets even though it is added later.
        Add(document, new PanelWidget { Id = "w1", ParentId = "p1", Order = "F", Type = "group", Frame = new PanelFrame(0, 0, 400, 300) });
        Add(document, new PanelWidget { Id = "w3", ParentId = "w1", Order = "V", Type = "label", Frame = new PanelFrame(10, 10, 100, 50) });
        // w4 belongs to the popup layer, not directly to the page.
        Add(document, new PanelWidget { Id = "w4", ParentId = "l1", Order = "V", Type = "button", Frame = new PanelFrame(0, 400, 1000, 100) });
        return document;
    }

    /// <summary>
    /// The indexer replaces any record with the same id instead of throwing.
    /// </summary>
    private static void Add(PanelDocument document, PanelRecord record) => document.Records[record.Id] = record;

    [Fact]
    public void ADocumentReadsBackWithItsRecordKindsAndTree()
    {
        var json = PanelDocumentSerializer.Serialize(Sample(), false);
        var document = PanelDocumentSerializer.Deserialize(json);

        // Each record is written with a kind field, which tells the reader which record type to
        // create.
        Assert.Contains("\"kind\":\"widget\"", json);
        Assert.Equal("p1", Assert.Single(document.Pages).Id);
        var layer = Assert.Single(document.LayersOf(document.Find<PanelPage>("p1")!));
        Assert.Equal(PanelDock.Bottom, layer.Popup!.Dock);
        // Only the page's direct widgets are returned, in order-key order; w3 sits under the group
        // and w4 under the layer.
        Assert.Equal(["w1", "w2"], document.WidgetsOf("p1").Select(x => x.Id));
        var button = document.Find<PanelWidget>("w2")!;
        Assert.Equal(new PanelFrame(100, 100, 200, 100), button.Frame);
        Assert.Equal(HorizontalConstraint.Right, button.Constraints.H);
        Assert.Equal(PanelConfirmKind.Hold, button.Binding!.Confirm!.Kind);
        Assert.Equal("Off", button.GetString("label"));
        // Find filters by type, so asking for a layer with a widget's id gives null.
        Assert.Null(document.Find<PanelLayer>("w2"));
        Assert.Empty(PanelDocumentValidator.Validate(document));
        // Serializing the read document gives exactly the same JSON, so the round trip loses
        // nothing and the output is stable.
        Assert.Equal(json, PanelDocumentSerializer.Serialize(document, false));
    }

    [Fact]
    public void AVersionOneDocumentIsUpgradedOnRead()
    {
        // The literal contains a // comment, so the reader has to accept comments in JSON.
        const string json = """
            { "code": "D2", "canvas": { "width": 800, "height": 480 }, // written by an older unit
              "records": {
                "p1": { "kind": "page", "order": "V", "transition": "slide-up" },
                "l1": { "kind": "layer", "parentId": "p1", "order": "V", "popup": true, "visibleWhen": "x" },
                "w1": { "kind": "widget", "parentId": "p1", "order": "V", "type": "button",
                        "binding": { "action": "PRESET" } } } }
            """;

        var document = PanelDocumentSerializer.Deserialize(json);

        // Reading sets the version to 2 in memory.
        Assert.Equal(2, document.Version);
        // The old transition string becomes a transition object of kind SlideUp.
        Assert.Equal(PanelTransitionKind.SlideUp, document.Find<PanelPage>("p1")!.Transition!.Kind);
        var popup = document.Find<PanelLayer>("l1")!.Popup!;
        // A popup given as true becomes a popup object with both the scrim and close-on-scrim-tap
        // set.
        Assert.True(popup.Scrim && popup.CloseOnScrimTap);
        var widget = document.Find<PanelWidget>("w1")!;
        Assert.Null(widget.Binding);
        // The old binding is not converted; it is kept as it was under the legacyBinding prop, and
        // the widget's own binding stays null.
        Assert.Equal("PRESET", widget.Props["legacyBinding"].GetProperty("action").GetString());
        // The id comes from the record's key in the records map, because the old record has no id
        // field.
        Assert.Equal("w1", widget.Id);
    }

    /// <summary>
    /// Covers truncated JSON, a non-object root, null, an unsupported version, an unknown kind, a
    /// null record and a canvas that is not an object, each of which must raise this exception type
    /// and nothing else.
    /// </summary>
    [Theory]
    [InlineData("{ \"records\": ")]
    [InlineData("[1, 2]")]
    [InlineData("null")]
    [InlineData("{ \"version\": 3 }")]
    [InlineData("{ \"records\": { \"x\": { \"kind\": \"gadget\", \"order\": \"V\" } } }")]
    [InlineData("{ \"records\": { \"x\": null } }")]
    [InlineData("{ \"canvas\": \"wide\" }")]
    public void AMalformedDocumentIsRefused(string json)
    {
        Assert.Throws<PanelDocumentException>(() => PanelDocumentSerializer.Deserialize(json));
    }

    [Fact]
    public void ScaledLayoutFollowsEachWidgetsConstraints()
    {
        var document = Sample();

        // The 1000 x 500 canvas in a 800 x 800 tablet viewport scales by 0.8 into a box at y 200.
        var layout = PanelLayoutEngine.ResolveFrames(document, 800, 800, PanelSizeClass.Tablet);

        // For w2, the canvas right gap is 1000 - 100 - 200 = 700, which scales to 560, so x = 800
        // - 560 - 160 = 80; its top of 100 becomes 80 from the viewport top, above the box that
        // starts at 200.
        Assert.Equal(PanelLayoutMode.Scaled, layout.Mode);
        // 800 / 1000 gives the 0.8 scale, and 500 * 0.8 = 400 leaves 400 of spare height, half of
        // it above the box.
        Assert.Equal(0.8, layout.Scale, 6);
        // Right-anchored: keeps its scaled distance to the viewport's right edge; top-anchored: its
        // scaled distance to the viewport's top.
        AssertFrame(new PanelFrame(800 - 700 * 0.8 - 160, 80, 160, 80), layout["w2"]);
        // Default constraints scale with the canvas box, and children follow their group.
        AssertFrame(new PanelFrame(0, 200, 320, 240), layout["w1"]);
        // w3's frame stays relative to its group: 10, 10, 100 and 50 scale to 8, 8, 80 and 40.
        AssertFrame(new PanelFrame(8, 8, 80, 40), layout["w3"]);
        // The order is depth first: the group w1, its child w3, then w2, then w4 from the popup
        // layer after the page's own widgets.
        Assert.Equal(["w1", "w3", "w2", "w4"], layout.Order);
    }

    [Fact]
    public void APhoneWithoutItsOwnCanvasGetsStackedRows()
    {
        var document = Sample();
        // This variant hides w2 on portrait phones only.
        document.Find<PanelWidget>("w2")!.Variants = new() { [PanelSizeClass.PhonePortrait] = new PanelWidgetVariant { Hidden = true } };

        // A 400 by 800 viewport that is not the unit's display classifies as phone portrait, as
        // the hidden w2 confirms, and that class has no canvas of its own.
        var layout = PanelLayoutEngine.ResolveFrames(document, 400, 800,
            PanelLayoutEngine.Classify(400, 800, isUnitDisplay: false));

        Assert.Equal(PanelLayoutMode.Stacked, layout.Mode);
        Assert.False(layout.Frames.ContainsKey("w2"));
        // The group wraps its one label row (no taller than designed) in padding; the popup
        // layer's widget is left out.
        AssertFrame(new PanelFrame(16, 16, 368, 12 + 50 + 12), layout["w1"]);
        // The group is inset 16 each side, so 400 - 32 = 368; its label sits 12 inside that, so
        // 368 - 24 = 344 wide, with its designed height of 50.
        AssertFrame(new PanelFrame(12, 12, 344, 50), layout["w3"]);
        Assert.Equal(["w1", "w3"], layout.Order);

        // Once the portrait class has its own canvas, the same viewport is scaled instead of
        // stacked.
        document.CanvasVariants = new() { [PanelSizeClass.PhonePortrait] = new PanelCanvasSize(400, 800) };
        Assert.Equal(PanelLayoutMode.Scaled, PanelLayoutEngine.ResolveFrames(document, 400, 800, PanelSizeClass.PhonePortrait).Mode);
    }

    [Fact]
    public void AChangeReportsItsCostliestEffect()
    {
        var document = Sample();
        // A serialize and deserialize round trip yields a separate copy, so editing it leaves the
        // document alone until a delta applies the change.
        var moved = PanelDocumentSerializer.Deserialize(PanelDocumentSerializer.Serialize(document)).Find<PanelWidget>("w3")!;
        moved.Frame = moved.Frame with { X = 50 };
        var relabelled = PanelDocumentSerializer.Deserialize(PanelDocumentSerializer.Serialize(document)).Find<PanelWidget>("w2")!;
        relabelled.Props["label"] = JsonSerializer.SerializeToElement("On");

        // Moving w3 changes only geometry, which the delta reports as Layout.
        var layout = new PanelDocumentDelta { Records = new() { ["w3"] = moved } }.Apply(document);
        // A prop change together with a theme change needs a rebuild, and only w2 is listed as a
        // widget to rebuild.
        var rebuild = new PanelDocumentDelta { Records = new() { ["w2"] = relabelled }, Theme = new PanelThemeRef { Id = "light" } }.Apply(document);
        // A null record removes w4, and the removal is reported as Reload, the costliest kind.
        var removal = new PanelDocumentDelta { Records = new() { ["w4"] = null! } }.Apply(document);

        Assert.Equal(PanelDeltaKind.Layout, layout.Kind);
        Assert.Equal(PanelDeltaKind.Rebuild, rebuild.Kind);
        Assert.Equal(["w2"], rebuild.RebuildIds);
        Assert.Equal(PanelDeltaKind.Reload, removal.Kind);
        Assert.Null(document.Find<PanelWidget>("w4"));
    }

    [Fact]
    public async Task ABundleCarriesTheDocumentAndItsImages()
    {
        var document = Sample();
        // This asset's file cannot be supplied by the reader below, so the export must report it
        // as missing.
        document.Assets.Add(new PanelAsset { Id = "gone", FileName = "gone.png" });
        var images = new Dictionary<string, byte[]> { ["lounge.png"] = [1, 2, 3] };
        using var bundle = new MemoryStream();

        // The reader returns null for names it does not hold, and the export lists those names as
        // missing instead of failing.
        var result = await PanelBundle.ExportAsync(document,
            (name, _) => Task.FromResult<Stream?>(images.TryGetValue(name, out var bytes) ? new MemoryStream(bytes) : null), bundle);
        // Rewinds the stream so that the import reads the bundle from its first byte.
        bundle.Position = 0;
        var content = await PanelBundle.ImportAsync(bundle);

        Assert.Equal(["gone.png"], result.Missing);
        var image = Assert.Single(content.Assets);
        Assert.Equal("lounge.png", image.FileName);
        Assert.Equal([1, 2, 3], image.Content);
        // The document inside the bundle serializes to the same JSON as the original, including
        // the entry of the asset whose image was missing.
        Assert.Equal(PanelDocumentSerializer.Serialize(document), PanelDocumentSerializer.Serialize(content.Document));

        // A bare document, as the shipped samples are, imports without images.
        var bare = await PanelBundle.ImportAsync(new MemoryStream(Encoding.UTF8.GetBytes(PanelDocumentSerializer.Serialize(document))));
        // The bare document is detected without any archive and still yields the full document.
        Assert.Equal("D1", bare.Document.Code);
        Assert.Empty(bare.Assets);
        // These bytes begin with the zip signature but stop short of a full archive, so the import
        // refuses them with the panel exception.
        await Assert.ThrowsAsync<PanelDocumentException>(() => PanelBundle.ImportAsync(new MemoryStream([(byte)'P', (byte)'K', 3, 4, 0])));
    }

    /// <summary>
    /// Only a bare file name passes; a path separator of either kind, a parent reference, or
    /// whitespace alone gives null.
    /// </summary>
    [Theory]
    [InlineData("logo.png", true)]
    [InlineData("../logo.png", false)]
    [InlineData("sub/logo.png", false)]
    [InlineData("sub\\logo.png", false)]
    [InlineData("..", false)]
    [InlineData(" ", false)]
    public void OnlyPlainFileNamesAreSafe(string name, bool safe)
    {
        Assert.Equal(safe ? name : null, PanelBundle.SafeFileName(name));
    }

    [Fact]
    public void EveryNameAppIconsResolvesHasGeometry()
    {
        // Every alias the icon table knows, plus one file-style name and one icon-set-style name,
        // has to resolve to a name that has geometry.
        foreach (var alias in AppIcons.StreamDeckNames.Append("presets.png").Append("cilMediaPlay"))
        {
            var name = AppIcons.ResolveName(alias);
            Assert.True(name is not null && LucideIcons.Geometry.ContainsKey(name), alias);
        }
        // The geometry is SVG path data, which opens with a move command.
        Assert.StartsWith("M", LucideIcons.Geometry[AppIcons.ScenePanel]);
        // A path to an uploaded picture is not an icon alias, so it resolves to null.
        Assert.Null(AppIcons.ResolveName("uploads/photo.png"));
    }

    /// <summary>
    /// Compares each coordinate to six decimal places, because scaled frames come from
    /// floating-point arithmetic.
    /// </summary>
    private static void AssertFrame(PanelFrame expected, PanelFrame actual)
    {
        Assert.Equal(expected.X, actual.X, 6);
        Assert.Equal(expected.Y, actual.Y, 6);
        Assert.Equal(expected.W, actual.W, 6);
        Assert.Equal(expected.H, actual.H, 6);
    }
}
