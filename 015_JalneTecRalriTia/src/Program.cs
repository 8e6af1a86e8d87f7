/*
 * Hosting hooks for the app: the unhandled-exception handler logs the error and, when the process
 * is ending, flushes Serilog. Ctrl+C and assembly-context unloading both route to App.Shutdown
 * with a reason string. A user's render-backend choice is mapped onto the X11 or Win32 host
 * builder. A screenshot helper renders the whole visual tree to PNG bytes.
 */
namespace JalneTec.RalriTia;

using System;
using System.Runtime.Loader;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using BusinessObject;

using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml;

public class Program
{
	private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		App.LogFatalException(e.IsTerminating ? "Unhandled AppDomain exception (terminating)" : "Unhandled AppDomain exception", e.ExceptionObject as Exception);
		// Flush only when terminating, because buffered log events, including the fatal one just
		// written, would otherwise be lost when the process dies.
		if (e.IsTerminating)
		{
			try
			{
				// Any failure while flushing is swallowed so the handler itself never throws
				// during termination.
				Serilog.Log.CloseAndFlush();
			}
			catch
			{
			}
		}
	}

	private static Application CreateApp()
	{
		return new App();
	}

	private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
	{
		// Cancelling stops the runtime from killing the process at once, leaving App.Shutdown to
		// end it in order.
		e.Cancel = true;
		((App)Application.Current)?.Shutdown("console cancel (Ctrl+C)");
	}

	private static void OnUnloading(AssemblyLoadContext context)
	{
		Console.WriteLine("Shutting down via Loader Unloading");
		((App)Application.Current)?.Shutdown("AssemblyLoadContext unloading");
	}

	private static void ConfigureX11RenderingBackend(Common.RenderBackendChoice renderBackend, Uno.UI.Hosting.X11HostBuilder builder)
	{
		switch (renderBackend.Backend)
		{
			case Common.RenderBackend.GLES_EGL:
				builder.ForceRenderingBackend(Uno.UI.Hosting.X11RenderingBackend.OpenGL);
				return;
			case Common.RenderBackend.GLES_EGL_DMABUF:
				builder.ForceRenderingBackend(Uno.UI.Hosting.X11RenderingBackend.OpenGLDmaBuf);
				return;
			case Common.RenderBackend.Software_XRENDER:
				builder.ForceRenderingBackend(Uno.UI.Hosting.X11RenderingBackend.Software);
				return;
			case Common.RenderBackend.Software_DEPRECATED:
				builder.ForceRenderingBackend(Uno.UI.Hosting.X11RenderingBackend.LegacySoftware);
				return;
			// Unmatched choices leave the builder's own backend selection untouched.
			default:
				return;
		}
	}

	private static void ConfigureWin32RenderingBackend(Common.RenderBackendChoice renderBackend, Uno.UI.Hosting.Win32HostBuilder builder)
	{
		// There is no DMABUF case here, so GLES_EGL_DMABUF falls to the default on Win32.
		switch (renderBackend.Backend)
		{
			case Common.RenderBackend.GLES_EGL:
				builder.ForceRenderingBackend(Uno.UI.Hosting.Win32RenderingBackend.OpenGL);
				return;
			case Common.RenderBackend.Software_XRENDER:
				builder.ForceRenderingBackend(Uno.UI.Hosting.Win32RenderingBackend.Software);
				return;
			case Common.RenderBackend.Software_DEPRECATED:
				builder.ForceRenderingBackend(Uno.UI.Hosting.Win32RenderingBackend.LegacySoftware);
				return;
			default:
				return;
		}
	}

	private static async Task<byte[]> GetPngData(UIElement uiElement)
	{
		try
		{
			UIElement root = uiElement;
			// Climb to the topmost UIElement so the render covers the whole tree, not just the
			// given element.
			while (VisualTreeHelper.GetParent(root) is UIElement parent)
			{
				root = parent;
			}
			var renderTargetBitmap = new RenderTargetBitmap();
			await renderTargetBitmap.RenderAsync(root);
			RawBitmap bitmap = await RawBitmap.From(renderTargetBitmap, uiElement);
			return await bitmap.Save();
		}
		catch (Exception ex)
		{
			Console.WriteLine("Error when taking screenshot: " + ex.Message);
			// Null signals failure, so callers must check it rather than expect an exception.
			return null;
		}
	}
}
