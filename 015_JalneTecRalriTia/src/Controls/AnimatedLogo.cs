using System.Diagnostics;
using System.IO;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using SkiaSharp;
using Uno.WinUI.Graphics2DSK;

namespace JalneTec.RalriTia.Controls;

/// <summary>
/// Draws a GIF with SkiaSharp. Frames are decoded on the thread pool, but frame and still change
/// only on the UI thread.
/// </summary>
public sealed class AnimatedLogo : SKCanvasElement
{
	// Path of the GIF to show; changing it reopens the file.
	public static readonly DependencyProperty SourceProperty =
		DependencyProperty.Register(
			nameof(Source),
			typeof(string),
			typeof(AnimatedLogo),
			new PropertyMetadata(null, (d, _) => ((AnimatedLogo)d).Reopen()));

	public string? Source
	{
		get => (string?)GetValue(SourceProperty);
		set => SetValue(SourceProperty, value);
	}

	// The decoded GIF.
	// still = the first frame, shown when there's nothing to animate.
	private SKCodec? codec;
	private SKImage? still;

	// The frame currently being painted. It is read and replaced on the UI thread only.
	private SKImage? frame;

	// Cancelling playCts stops the worker, also while it waits out a pause or a frame delay.
	private CancellationTokenSource? playCts;
	private bool playing;
	private int? pendingPauseMS;

	// Guards codec, playCts, playing and pendingPauseMS, which Reopen and Close (UI thread)
	// and Start, Stop and the worker (thread pool) all touch.
	private readonly object lockObject = new();

	public AnimatedLogo()
	{
		// Nothing is decoded until the element loads, and unloading frees the codec and the
		// images.
		Loaded += (_, _) => Reopen();
		Unloaded += (_, _) => Close();
	}

	// Exact length of one pass in milliseconds, for the caller to pass as Start's pauseMS.
	public static int GetAnimationDurationMS(string? path)
	{
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return 0;
		}

		try
		{
			using SKCodec? codec = OpenCodec(path);

			// A single-frame file has nothing to animate, so its pass lasts 0, just as the worker
			// stops at once.
			if (codec is null || codec.FrameCount < 2)
			{
				return 0;
			}

			// Uses playback's 10 ms minimum. For example, delays of 0, 50 and 120 ms give 10 + 50
			// + 120 = 180.
			return codec.FrameInfo.Sum(f => FrameDurationMS(f.Duration));
		}
		catch (Exception ex)
		{
			Serilog.Log.Warning(ex, "AnimatedLogo: unable to read {Path}", path);
			return 0;
		}
	}

	// Plays the GIF in a loop until Stop or Close, showing the first frame for pauseMS
	// before each pass. A Start while a playback is running does nothing.
	public void Start(int pauseMS)
	{
		SKCodec playCodec;
		CancellationToken token;

		lock (lockObject)
		{
			if (codec is null || (playing && playCts is { IsCancellationRequested: true }))
			{
				// Reopen has not decoded the GIF yet, or a cancelled worker has not finished:
				// the pause is saved here and Reopen or that worker starts the playback.
				pendingPauseMS = pauseMS;
			}

			// No decoded GIF means nothing to animate; or a playback is already running.
			if (playing || codec is null)
			{
				return;
			}

			// playing is cleared only in the worker's finally block, so any Start before then
			// returns without starting; after a cancel, that block starts the saved request.
			playing = true;

			playCts = new CancellationTokenSource();
			token = playCts.Token;
			playCodec = codec;
		}

		_ = Task.Run(() => RunCycle(playCodec, pauseMS, token));
	}

	// Abandons the current playback and shows the first frame still. A no-op when there
	// is no playback.
	public void Stop()
	{
		lock (lockObject)
		{
			// A pause saved for a later Reopen is discarded as well.
			pendingPauseMS = null;
			playCts?.Cancel();
		}
	}

	// Draws the current frame, scaled to fit and centred. Runs on the UI thread.
	protected override void RenderOverride(SKCanvas canvas, Windows.Foundation.Size area)
	{
		SKImage? image = frame ?? still;

		if (image is null || area.Width <= 0 || area.Height <= 0)
		{
			return;
		}

		// The whole frame at its own proportions, largest that fits area.
		float scale = (float)Math.Min(area.Width / image.Width, area.Height / image.Height);

		float width = image.Width * scale;
		float height = image.Height * scale;

		// Centred on the canvas; the leftover space is not drawn.
		SKRect dest = SKRect.Create(
			((float)area.Width - width) / 2,
			((float)area.Height - height) / 2,
			width,
			height);

		canvas.DrawImage(image, dest, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear), null);
	}

	// Closes the previous codec, decodes the current Source and shows its first frame
	// without animating. Runs when Source changes and when the element loads; a Start
	// that arrived before the GIF was decoded is carried out here.
	private void Reopen()
	{
		Close();

		string? path = Source;

		// Before load nothing is decoded, and the Loaded handler calls Reopen again.
		if (string.IsNullOrEmpty(path) || !IsLoaded)
		{
			return;
		}

		try
		{
			SKCodec? codec = OpenCodec(path);

			if (codec is null)
			{
				Serilog.Log.Warning("AnimatedLogo: unable to decode {Path}", path);
				return;
			}

			SKImageInfo info = FrameInfo(codec);

			using SKBitmap bitmap = new(info);

			SKCodecResult result = codec.GetPixels(info, bitmap.GetPixels(), new SKCodecOptions(0));

			// IncompleteInput is accepted, so a truncated file still shows the part that decoded.
			if (result is not (SKCodecResult.Success or SKCodecResult.IncompleteInput))
			{
				Serilog.Log.Warning("AnimatedLogo: frame 0 of {Path} failed: {Result}", path, result);
				codec.Dispose();
				return;
			}

			int? pause;

			lock (lockObject)
			{
				this.codec = codec;
			}

			// Copied because the bitmap is disposed when this scope ends.
			still = SKImage.FromPixelCopy(info, bitmap.GetPixels(), info.RowBytes);
			Invalidate();

			// Start may have arrived before the GIF was decoded.
			lock (lockObject)
			{
				// Read only after codec is published, so a Start arriving in between starts
				// playback itself.
				pause = pendingPauseMS;
				pendingPauseMS = null;
			}

			if (pause is { } pauseMSUsed)
			{
				Start(pauseMSUsed);
			}
		}
		catch (Exception ex)
		{
			Serilog.Log.Warning(ex, "AnimatedLogo: unable to open {Path}", path);
		}
	}

	// Stops playback, frees the codec and drops every image.
	private void Close()
	{
		lock (lockObject)
		{
			playCts?.Cancel();

			if (!playing)
			{
				// The worker owns the codec it started with and disposes it only when Close has
				// already replaced it, so the current codec is disposed here only when no worker
				// is running.
				codec?.Dispose();
			}

			codec = null;
		}

		frame?.Dispose();
		frame = null;

		still?.Dispose();
		still = null;
	}

	// The worker. Decodes and schedules frames on the thread pool until cancelled. Before each
	// pass it shows the first frame still for pauseMS. The token is captured in Start: Reopen
	// may have replaced playCts by the time control gets back here.
	private async Task RunCycle(SKCodec playCodec, int pauseMS, CancellationToken token)
	{
		try
		{
			SKImageInfo info = FrameInfo(playCodec);
			SKCodecFrameInfo[] frames = playCodec.FrameInfo;
			using SKBitmap bitmap = new(info);

			Stopwatch clock = Stopwatch.StartNew();
			long dueMS = 0;

			if (frames.Length < 2)
			{
				return;
			}

			for (int i = 0; !token.IsCancellationRequested; i = (i + 1) % frames.Length)
			{
				if (i == 0 && pauseMS > 0)
				{
					// Lets the last frame of the pass stay up for its full duration before the
					// still replaces it.
					long remainingMS = dueMS - clock.ElapsedMilliseconds;

					if (remainingMS > 0)
					{
						await Task.Delay((int)remainingMS, token);
					}

					DispatcherQueue.TryEnqueue(() => ShowFrame(null));

					await Task.Delay(pauseMS, token);
					// The pass is timed from the end of the pause, so frame 0 is shown at once.
					clock.Restart();
					dueMS = 0;
				}

				// Frame 0 decodes whole; every other frame decodes over the one before it.
				SKCodecOptions options = i == 0
					? new SKCodecOptions(0)
					: new SKCodecOptions(i, i - 1);

				SKCodecResult result = playCodec.GetPixels(info, bitmap.GetPixels(), options);

				if (result is not (SKCodecResult.Success or SKCodecResult.IncompleteInput))
				{
					Serilog.Log.Warning("AnimatedLogo: frame {Frame} failed: {Result}", i, result);
					return;
				}

				// Copied because the next frame's decode overwrites the bitmap.
				SKImage image = SKImage.FromPixelCopy(info, bitmap.GetPixels(), info.RowBytes);

				// Due times come from summed durations rather than decode time, so slow decoding
				// does not drift. With 100 ms frames, frame 2 is due at 200 ms.
				long waitMS = dueMS - clock.ElapsedMilliseconds;

				if (waitMS > 0)
				{
					// Cancelled while waiting: the image is never shown.
					try
					{
						await Task.Delay((int)waitMS, token);
					}
					catch (OperationCanceledException)
					{
						image.Dispose();
						throw;
					}
				}

				dueMS += FrameDurationMS(frames[i].Duration);

				// ShowFrame takes over the image; if it cannot be queued, it is disposed here.
				if (!DispatcherQueue.TryEnqueue(() => ShowFrame(image)))
				{
					image.Dispose();
				}
			}
		}
		catch (OperationCanceledException)
		{
			// Stop cancels the delays above; the finally block shows the first frame.
		}
		catch (Exception ex)
		{
			Serilog.Log.Warning(ex, "AnimatedLogo: playback failed");
		}
		finally
		{
			int? restartPauseMS = null;

			lock (lockObject)
			{
				playing = false;

				// A Start that arrived after the cancel but before this point is carried out here.
				if (codec is not null && pendingPauseMS is { } pendingMS)
				{
					restartPauseMS = pendingMS;
					pendingPauseMS = null;
				}

				// Close nulls codec without disposing one in use, so the worker disposes it here.
				if (codec != playCodec)
				{
					// Reopen closed or replaced the codec this worker was decoding with
					// while it was running: that codec is the worker's to dispose.
					playCodec.Dispose();
				}
			}

			// Queued last so it runs after any ShowFrame already in flight.
			DispatcherQueue.TryEnqueue(() => ShowFrame(null));

			if (restartPauseMS is { } restartMS)
			{
				Start(restartMS);
			}
		}
	}

	// Replaces the shown frame, disposing the one it displaces.
	private void ShowFrame(SKImage? image)
	{
		// The displaced image is disposed only after frame no longer refers to it.
		SKImage? previous = frame;
		frame = image;
		previous?.Dispose();

		Invalidate();
	}

	// Reads the whole file into memory and opens a codec over it.
	private static SKCodec? OpenCodec(string path)
	{
		// File.ReadAllBytes closes the file, so the codec never holds it open.
		return SKCodec.Create(new SKMemoryStream(File.ReadAllBytes(path)));
	}

	// A frame's duration in milliseconds, at least 10 ms.
	private static int FrameDurationMS(int duration)
	{
		// For example, 0 ms becomes 10 ms, so zero delays never make the loop spin.
		return Math.Max(duration, 10);
	}

	// The codec's size as RGBA 8888 with premultiplied alpha.
	private static SKImageInfo FrameInfo(SKCodec codec)
	{
		return new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Premul);
	}
}
