using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using JalneTec.RalriTia.Services;
namespace JalneTec.RalriTia.Views
{
	public sealed partial class Shell : global::Microsoft.UI.Xaml.Controls.UserControl, global::Uno.Extensions.Hosting.IContentControlProvider, global::System.ComponentModel.INotifyPropertyChanged
	{
		static readonly global::System.TimeSpan SplashCoverLimit = global::System.TimeSpan.FromSeconds( 3 );

		private readonly string imageFolder;
		public string LogoPath800x300 { get; private set; }
		public global::Microsoft.UI.Xaml.Media.ImageSource LogoImage800x300 => JalneTec.RalriTia.Extensions.ImageSourceCache.Get(LogoPath800x300, 800);
		// Hide the spinner until the logo image has actually loaded. If there is no logo, ImageFailed fires instead and we
		// reveal the spinner anyway.
		public global::Microsoft.UI.Xaml.Visibility SpinnerVisibility       => logoShown ? global::Microsoft.UI.Xaml.Visibility.Visible : global::Microsoft.UI.Xaml.Visibility.Collapsed;
		// The "Starting…" text shows in the spinner's place until the logo has loaded or failed.
		public global::Microsoft.UI.Xaml.Visibility StartingVisibility      => logoShown ? global::Microsoft.UI.Xaml.Visibility.Collapsed : global::Microsoft.UI.Xaml.Visibility.Visible;

		// Frame whose first page the splash cover waits for. Null until RevealFirstPage arms the cover, and again once
		// the cover has been removed.
		private Microsoft.UI.Xaml.Controls.Frame coverFrame;
		private DateTime coverDeadline;
		private bool coverReady;
		private bool coverDone;

		private bool logoShown;

		public Shell()
		{
			this.InitializeComponent();
			imageFolder = System.IO.Path.Combine(ConfigManager.DataFolder, "images");

			// WhiteLabelActive may push from any thread, so ApplyLogo is marshalled to the UI
			// dispatcher.
			ConfigManager.WhiteLabelActive
				.DistinctUntilChanged()
				.Subscribe( active => DispatcherQueue.TryEnqueue(() => ApplyLogo(active)) );

			Loaded += (_, _) => LogSplashGeometry("Loaded");
			// ...and again on the first rendered frame. If the two disagree, the ExtendedSplashScreen is not the full-size
			// grid we think it is.
			Microsoft.UI.Xaml.Media.CompositionTarget.Rendering += OnCompositionTargetRendering;
		}

		private void OnCompositionTargetRendering(object sender, object e)
		{
			// One-shot handler: it unsubscribes on its first call so only the first rendered frame
			// is logged.
			Microsoft.UI.Xaml.Media.CompositionTarget.Rendering -= OnCompositionTargetRendering;
			LogSplashGeometry("Render#1");
		}

		// Geometry lines taken before Debug logging was enabled, held back until it is so they are still written.
		private readonly List< object[] > pendingGeometry = new List< object[] >();

		private void LogSplashGeometry( string reason )
		{
			try
			{
				object[] values = new object[]
				{
					reason,
					ActualWidth,
					ActualHeight,
					RootBackdrop.ActualWidth,		RootBackdrop.ActualHeight,		OffsetFromShell( RootBackdrop ),
					Splash.ActualWidth,				Splash.ActualHeight,			OffsetFromShell( Splash ),
					LoadingRoot.ActualWidth,		LoadingRoot.ActualHeight,		OffsetFromShell( LoadingRoot ),
					XamlRoot?.Size.Width,			XamlRoot?.Size.Height,			XamlRoot?.RasterizationScale
				};

				// Held back until Debug logging is switched on.
				if ( !Serilog.Log.Logger.IsEnabled( Serilog.Events.LogEventLevel.Debug ) )
				{
					// Rows collect for as long as Debug stays off; nothing here ever bounds the
					// list.
					pendingGeometry.Add( values );
					return;
				}

				// Held rows are written first, in the order they were taken, so the log keeps
				// Loaded before Render#1.
				foreach ( var row in pendingGeometry )
					WriteGeometry( row );

				pendingGeometry.Clear();
				WriteGeometry( values );
			}
			catch ( Exception ex )
			{
				// A failure while measuring is logged at Debug only and never propagates to the
				// caller.
				Serilog.Log.Debug( ex, "Splash geometry ({Reason}) failed: {Message}", reason, ex.Message );
			}
		}

		// A Serilog message template with the values passed as properties.
		private static void WriteGeometry( object[] values ) =>
			Serilog.Log.Debug(
				"Splash geometry ({Reason}): shell={ShellW}x{ShellH} backdrop={BackdropW}x{BackdropH}@{BackdropY} splash={SplashW}x{SplashH}@{SplashY} loading={LoadingW}x{LoadingH}@{LoadingY} xamlRoot={RootW}x{RootH}@{RootScale}",
				values );

		private double OffsetFromShell( Microsoft.UI.Xaml.FrameworkElement element )
		{
			try
			{
				var origin = element.TransformToVisual( this ).TransformPoint( new Windows.Foundation.Point( 0, 0 ) );
				return origin.Y;
			}
			catch
			{
				// NaN marks an element that could not be transformed, for example one not yet in
				// the visual tree, rather than failing the whole row.
				return double.NaN;
			}
		}

		private IDisposable remoteScreenSubscription;

		public void AttachRemoteScreenSessions( JalneTec.RalriTia.Vnc.IRemoteScreenSessions sessions )
		{
			// Re-attaching replaces the previous subscription so only one source drives the
			// banner.
			remoteScreenSubscription?.Dispose();

			remoteScreenSubscription = sessions.ActiveSessions
				.DistinctUntilChanged()
				.Subscribe( count => DispatcherQueue.TryEnqueue( () => ApplyRemoteScreenBanner( count ) ) );

			// Replay current state so the banner reflects sessions that started before the subscription attached
			int current = sessions.ActiveSessions.Value;
			// Both the replayed value and the subscription go through the dispatcher, so they may
			// apply the same count twice; that is harmless.
			DispatcherQueue.TryEnqueue( () => ApplyRemoteScreenBanner( current ) );
		}

		private void ApplyRemoteScreenBanner( int count )
		{
			RemoteScreenBanner.Visibility = count > 0 ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
		}

		// Banner that tells the user the output the software sends to the lighting has been zeroed for one
		// minute every 16 minutes, so the operator knows why no lighting is coming out.

		private DispatcherQueueTimer demoBlackoutTimer;

		public void AttachDemoBlackout( WelvaLio.Contract.IOutputManager outputManager )
		{
			// Re-attaching stops the old timer so only one polls the output manager.
			demoBlackoutTimer?.Stop();
			demoBlackoutTimer = DispatcherQueue.CreateTimer();
			demoBlackoutTimer.Interval = TimeSpan.FromSeconds( 1 );
			demoBlackoutTimer.Tick += ( _, _ ) =>
			{
				// Polled once a second, so the banner can lag the start or end of a blackout by up
				// to a second.
				var visibility = outputManager.IsInDemoBlackoutPeriod ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
				if ( DemoBlackoutBanner.Visibility != visibility )
					DemoBlackoutBanner.Visibility = visibility;
			};
			demoBlackoutTimer.Start();
		}

		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public global::Microsoft.UI.Xaml.Controls.ContentControl ContentControl => Splash;

		private void OnLogoShown(object sender, RoutedEventArgs e)
		{
			// Both images, in the loading content and in the cover, call this; only the first open
			// or failure raises the change notifications.
			if (logoShown)
				return;

			logoShown = true;
			PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(nameof(SpinnerVisibility)));
			PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(nameof(StartingVisibility)));
		}

		// The splash is hidden as soon as the route starts resolving, which leaves the window showing the empty page
		// background for as long as the first page's deferred loading takes. So the splash cover stays up until that
		// page is actually up, or until SplashCoverLimit has passed.
		public void RevealFirstPage( Microsoft.UI.Xaml.Controls.Frame frame )
		{
			// Once the cover has been removed, later navigations do nothing, so the cover can only
			// appear once per shell.
			if ( coverDone )
				return;

			// Navigation can be re-issued; once armed, the existing cover keeps waiting on whatever the latest
			// navigation delivers.
			bool alreadyCovering = coverFrame != null;
			coverFrame    = frame;
			if ( alreadyCovering )
				return;

			// The deadline is set only on first arming, so re-issued navigations do not extend the
			// 3 second limit.
			coverDeadline = DateTime.UtcNow + SplashCoverLimit;
			Microsoft.UI.Xaml.Media.CompositionTarget.Rendering += OnRevealRendering;
		}

		/// <summary>
		/// Runs every frame while the cover is armed. Once the page is ready, one more frame is
		/// allowed so the page renders under the cover before it is removed. After SplashCoverLimit
		/// the cover goes even if the page never became ready.
		/// </summary>
		private void OnRevealRendering( object sender, object e )
		{
			if ( !coverReady && IsFirstPageReady() )
			{
				coverReady = true;
				return;
			}

			if ( !coverReady && DateTime.UtcNow < coverDeadline )
				return;

			// Unsubscribe before touching the cover so no later frame repeats the removal.
			Microsoft.UI.Xaml.Media.CompositionTarget.Rendering -= OnRevealRendering;
			coverDone  = true;
			coverFrame = null;

			var cover = SplashCover;
			if ( cover == null )
				return;

			cover.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
			// Removing the cover from the tree, not only collapsing it, also drops its image and
			// x:Bind targets.
			RootBackdrop.Children.Remove( cover );
		}

		// True once the frame's page is loaded and has a DataContext of its own rather than none or the shell's.
		private bool IsFirstPageReady()
		{
			// A page that still inherits the shell's DataContext has not yet been given its own
			// view model, so it counts as not ready.
			return coverFrame?.Content is Microsoft.UI.Xaml.FrameworkElement { IsLoaded: true } page &&
				   page.DataContext is not null and not JalneTec.RalriTia.ViewModels.ShellViewModel;
		}

		private void ApplyLogo(bool whiteLabelActive)
		{
			// A null icon name leads IconHelper to the fallback file when white-label is off.
			var iconName = whiteLabelActive ? "home-logo" : null;
			var path = JalneTec.RalriTia.Extensions.IconHelper.GetIconName(
				Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance,
				iconName,
				imageFolder,
				width: 800,
				height: 300,
				fallbackFile: "jalnetec_logo_large.png");
			// Skipping an unchanged path avoids reloading the same image through the cache.
			if (path == LogoPath800x300)
				return;

			LogoPath800x300 = path;
			PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(nameof(LogoImage800x300)));
		}
	}
}
