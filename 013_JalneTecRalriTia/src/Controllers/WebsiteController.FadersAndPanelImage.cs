using System.Drawing;
using System.Dynamic;
using System.Net.WebSockets;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.Models;
using JalneTec.Network;
using JalneTec.WelvaLio.Contract.Models;
using JalneTec.RalriTia.Hubs;
using JalneTec.RalriTia.Meadow.Models;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Oscilloscope;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Programmer;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Tasking;
using JalneTec.RalriTia.WebModel;
using JalneTec.Security;
using JalneTec.RalriTia.System;
using JalneTec.RalriTia.Transforms;
using JalneTec.RalriTia.Utilities;
using JalneTec.RalriTia.WebModel.Objects;
using Haukcode.HighResolutionTimer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using SkiaSharp;

namespace JalneTec.RalriTia.Controllers;

[Authorize]
[ApiController]
[Route("api/[controller]/[action]")]
[TypeFilter(typeof(AuditInfoFilter), Arguments = new object[] {
    AuditSources.Ui
})]
public partial class WebsiteController : ControllerBase
{
    public async Task<ItemResponse> GetCustomMenuFaders(CustomMenuFadersRequest request)
    {
        var html = new CustomMenuFadersModel();

        var ( item, resolution ) = await ResolveFadersPage( request );

        var controlSurfaces = HttpContext.RequestServices.GetRequiredService<IControlSurfaceManager>();

        // Index the known fixtures by id
        var fixturesById = fixtureManager.GetAllFixtureControlDataWithInstances( )
                                         .ToDictionary( x => x.Fixture.FixtureInstanceId, x => x );
        var zones = await storageManager.ListZones( );
        html.Name = item.Name ?? "Faders";

        foreach ( var strip in resolution.Strips )
        {
            var s = new CustomMenuFaderStripModel
            {
                ItemPath         = [ ..request.ItemPath, strip.ItemIndex ],
                Kind             = strip.Kind.ToString( ).ToUpperInvariant( ),
                Name             = strip.Name,
                Color            = ColorHelper.GetColor( strip.Color ) is { } c ? ColorTranslator.ToHtml( c ) : null,
                Value            = controlSurfaces.ReadContinuousTargetNormalized( strip.Continuous ),
                MinValue         = strip.Continuous.MinValue,
                MaxValue         = strip.Continuous.MaxValue,
                Inverted         = strip.Continuous.Inverted,
                FixtureInstanceId = strip.FixtureInstanceId,
                Channel          = strip.Continuous.Target switch
                                   {
                                       ContinuousActionTarget.RedDimmer   => "RED",
                                       ContinuousActionTarget.GreenDimmer => "GREEN",
                                       ContinuousActionTarget.BlueDimmer  => "BLUE",
                                       _                                  => null
                                   },
                ControlValueCode = strip.Kind == FaderStripKinds.ControlValue ? strip.Continuous.TargetCode : null,
                ZoneId           = strip.Kind != FaderStripKinds.Zone
                                       ? null
                                       : zones.FirstOrDefault( z => string.Equals( z.Code, strip.Continuous.TargetCode, StringComparison.OrdinalIgnoreCase ) )?.ZoneId
            };

            // Preset, cue and sound strips get a preview chip and a play/stop control
            if (strip.Kind is FaderStripKinds.Preset or FaderStripKinds.Cue or FaderStripKinds.Sound
                && strip.Continuous.TargetCode is { } playbackCode)
            {
                s.PlaybackKey = PlaybackFaderKeys.For( strip.Continuous.Target, playbackCode );
                s.Running     = playbackFaderController.IsRunning( strip.Continuous.Target, playbackCode );
                s.ChipColor   = ColorHelper.GetColor( strip.PlaybackColor ) is { } playbackColor
                                    ? ColorTranslator.ToHtml( playbackColor )
                                    : null;
                s.HasSound    = strip.HasSound;
            }

            // Fixture strips bound to a known fixture arrive with its full control definition
            if (strip.Kind == FaderStripKinds.Fixture
                && strip.FixtureInstanceId is { } fixtureId
                && fixturesById.TryGetValue( fixtureId, out var fixture ))
            {
                // Functions are populated before the transform, which reads them to build the web
                // control definition.
                fixture.Control.Personality.PopulateFunctions( );
                s.Fixture = Transform.FixtureControlToWeb( fixture.Fixture, fixture.Control );
            }

            html.Strips.Add( s );
        }

        return new ItemResponse( html );
    }

    /// <summary>
    ///     Serves an image from the image folder. A logged-in user may load any permitted image; without a login, the
    ///     image must be an asset of a visible panel whose access key is given as <paramref name="code"/>.
    ///     The file name must be a plain file name with one of the permitted image extensions.
    ///     Passing <paramref name="w"/> / <paramref name="h"/> (bounding box, aspect ratio preserved) returns a thumbnail
    ///     downscaled on demand and cached in the system temp folder; GIF and SVG images, and boxes at least as large
    ///     as the image, get the original file.
    /// </summary>
    public async Task<IActionResult> GetPanelImage(string name, string? code, int? w = null, int? h = null)
    {
        // Only a plain file name is accepted
        var fileName = PanelBundle.SafeFileName( name );

        if (fileName == null || !PanelImageTypes.TryGetValue( Path.GetExtension( fileName ), out var contentType ))
            return NotFound( );

        // Passing true lets the request continue without a login; a null user then takes the
        // code-based path below.
        var user = await ValidateUser( true );

        if (user == null)
        {
            // An empty code skips the lookup and is treated as no panel.
            var panel = string.IsNullOrEmpty( code ) ? null : await storageManager.GetPanelByCode( code );
            // Without a login, only an image attached to a visible panel may be served
            if (panel?.IsVisibleTo( null ) != true
                || !panel.Document.Assets.Any( a => a.Internal != true
                                                    && string.Equals( a.FileName, fileName, StringComparison.OrdinalIgnoreCase ) ))
                return Unauthorized( );
        }

        var folder = configManager.CurrentHostConfig.ImageFolder;
        var imagePath = Path.Combine( folder, fileName );

        if (!System.IO.File.Exists( imagePath ))
            return NotFound( );

        // Let the browser keep the image for an hour
        Response.Headers.CacheControl = "private, max-age=3600";

        // A negative bounding box is served as 0 (unconstrained); anything larger is capped
        var boxW = Math.Clamp( w ?? 0, 0, MaxPanelImageEdge );
        var boxH = Math.Clamp( h ?? 0, 0, MaxPanelImageEdge );

        // GIF is returned unscaled since decoding keeps only one frame, and SVG cannot be decoded
        // into a bitmap here.
        if (contentType == "image/svg+xml" || contentType == "image/gif" || (boxW == 0 && boxH == 0))
            return PhysicalFile( imagePath, contentType );

        var file = new FileInfo( imagePath );
        var cacheFolder = Path.Combine( Path.GetTempPath( ), "img_cache", "panel" );
        var jpeg = contentType == "image/jpeg";

        // Size and write time are part of the key, so an edited source gets a fresh thumbnail
        var cachePath = Path.Combine( cacheFolder,
                                      $"{Path.GetFileNameWithoutExtension( fileName )}_{file.Length}_{file.LastWriteTimeUtc.Ticks}" +
                                      $"_{boxW}x{boxH}{( jpeg ? ".jpg" : ".png" )}" );

        if (!System.IO.File.Exists( cachePath ))
        {
            Directory.CreateDirectory( cacheFolder );

            try
            {
                var bytes = await System.IO.File.ReadAllBytesAsync( imagePath, HttpContext.RequestAborted );

                using var source = SKBitmap.Decode( bytes );

                // Undecodable file contents are reported as missing rather than as a server error.
                if (source == null)
                    return NotFound( );

                // Downscale-only: a target at least as large as the source gets the original bytes
                var factor = Math.Min( 1d, Math.Min( boxW > 0 ? (double) boxW / source.Width : 1,
                                                     boxH > 0 ? (double) boxH / source.Height : 1 ) );

                // Returning the original here writes nothing to the cache, so the same request
                // decodes the source again next time.
                if (factor >= 1)
                    return PhysicalFile( imagePath, contentType );

                // Each side is rounded and kept at least 1 pixel, so a very small factor on a thin
                // image still yields a valid bitmap size.
                var size = new SKImageInfo( Math.Max( 1, (int) Math.Round( source.Width * factor ) ),
                                            Math.Max( 1, (int) Math.Round( source.Height * factor ) ) );

                using var scaled = source.Resize( size, new SKSamplingOptions( SKCubicResampler.Mitchell ) );
                // JPEG sources stay JPEG at quality 85; every other permitted type is re-encoded
                // as PNG, where the quality value has no effect on the lossless output.
                using var encoded = scaled.Encode( jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, jpeg ? 85 : 100 );

                // Write completely before publishing, so concurrent requests never see a partial thumbnail
                var tempPath = $"{cachePath}.{Guid.NewGuid( ):N}.tmp";

                await using (var output = new FileStream( tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None,
                                                          bufferSize: 81920, useAsync: true ))
                {
                    await output.WriteAsync( encoded.AsSpan( ).ToArray( ), HttpContext.RequestAborted );
                }

                // The move replaces any thumbnail another request published meanwhile; both were
                // built from the same source and box, so either result is equal.
                System.IO.File.Move( tempPath, cachePath, overwrite: true );
            }
            catch (Exception caught) when (caught is IOException or UnauthorizedAccessException)
            {
                // Disk-full or access-denied must not fail the request — fall back to the original image
                log.LogDebug( caught, "Panel image {FileName} could not be scaled: {Message}", fileName, caught.Message );
                return PhysicalFile( imagePath, contentType );
            }
        }

        // The content type follows the cache file's extension, which only depends on whether the
        // source was JPEG.
        return PhysicalFile( cachePath, jpeg ? "image/jpeg" : "image/png" );
    }

    /// <summary>
    ///     Returns the current enabled status for an AddToAssistantPanel menu item.
    ///     Returns Success=false when the menu item is not found.
    /// </summary>
    public async Task<ItemResponse> GetCustomMenuStatus(GetCustomMenuStatusRequest request)
    {
        var user = await ValidateUser( );
        await AuthorizeCustomMenuInteraction(user, request.MenuId);

        var item = await ResolveMenuItem( request.MenuId, request.ItemPath );

        if (item == null)
            return new ItemResponse { Success = false };

        // Items other than schedule-playing items report success with no data, since they carry no
        // enabled state.
        if (item is not { Type: CustomMenuItemTypes.PlayItem, Action.Type: TriggerActionTypes.Schedule })
            return new ItemResponse { Success = true };

        var schedule = await storageManager.GetScheduleByCode( item.Action!.PlayCode );

        return new ItemResponse
        {
            Data = new SingleValue<string>( schedule == null ? "Not found" : $"Current: {( schedule.Enabled ? "Enabled" : "Disabled" )}" )
        };
    }
}
