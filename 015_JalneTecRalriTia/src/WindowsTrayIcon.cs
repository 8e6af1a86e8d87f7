using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using H.NotifyIcon.Core;

namespace JalneTec.RalriTia;

/// <summary>
/// Minimal system tray icon for the Windows host:
/// left-click restores the main window; right-click offers a minimal Open / Exit menu.
/// </summary>
[SupportedOSPlatform("windows")]
internal sealed class WindowsTrayIcon : IDisposable
{
	private const string AppName = "DMX Core 100";
	private readonly Action onOpen;
	private readonly Action onExit;
	private readonly Action? onOpenWebUi;
	private TrayIconWithContextMenu? trayIcon;
	// Owned HICON handle loaded from the file; destroyed on Dispose.
	private nint iconHandle;
	private bool notificationShown;

	public WindowsTrayIcon(Action onOpen, Action onExit, Action? onOpenWebUi = null)
	{
		this.onOpen = onOpen;
		this.onExit = onExit;
		this.onOpenWebUi = onOpenWebUi;
	}

	public void Show()
	{
		// The icon and its menu are built only on the first Show. Later calls reuse them and only
		// call Create again.
		if (this.trayIcon is null)
		{
			var contextMenu = new PopupMenu
			{
				Items =
				{
					new PopupMenuItem("Open", (_, _) => this.onOpen()),
				}
			};
			if (this.onOpenWebUi is not null)
			{
				contextMenu.Items.Add(new PopupMenuItem("Open Web UI", (_, _) => this.onOpenWebUi()));
			}
			contextMenu.Items.Add(new PopupMenuSeparator());
			contextMenu.Items.Add(new PopupMenuItem("Exit", (_, _) => this.onExit()));

#pragma warning disable CA1416 // TrayIconWithContextMenu is Windows-only (H.NotifyIcon.Win32)
			var icon = new TrayIconWithContextMenu
			{
				ToolTip = AppName,
				ContextMenu = contextMenu,
			};
			this.iconHandle = LoadAppIcon();
			if (this.iconHandle != nint.Zero)
			{
				icon.Icon = this.iconHandle;
			}
#pragma warning restore CA1416
			icon.MessageWindow.MouseEventReceived += (_, args) =>
			{
				if (args.MouseEvent is MouseEvent.IconLeftMouseUp
					or MouseEvent.IconDoubleClick)
				{
					this.onOpen();
				}
			};
			// Announce (once) that the app lives on in the tray.
			icon.Created += (_, _) =>
			{
				// Created can fire again when Show re-creates the icon after Hide. The flag limits
				// the notification to the first creation for each instance.
				if (this.notificationShown)
				{
					return;
				}
				this.notificationShown = true;
				try
				{
					icon.ShowNotification(AppName, "Still running in the background. Right-click the tray icon to exit.");
				}
				catch
				{
					// The notification is optional.
				}
			};
			this.trayIcon = icon;
		}

		// Runs on every Show, so the icon comes back after Hide removed it with TryRemove.
		this.trayIcon.Create();
	}

	public void Hide()
	{
		this.trayIcon?.TryRemove();
	}

	public void Dispose()
	{
		// The tray icon is disposed before the HICON it displays is destroyed. Zeroing the fields
		// makes a second Dispose do nothing.
		this.trayIcon?.Dispose();
		this.trayIcon = null;
		if (this.iconHandle != nint.Zero)
		{
			_ = DestroyIcon(this.iconHandle);
			this.iconHandle = nint.Zero;
		}
	}

	// Looks for the .ico under Assets next to the executable, then directly next to it.
	// Returns zero when no icon file is found.
	private static nint LoadAppIcon()
	{
		string iconPath = Path.Combine(AppContext.BaseDirectory, "Assets", "jalnetec.ico");
		if (!File.Exists(iconPath))
		{
			iconPath = Path.Combine(AppContext.BaseDirectory, "jalnetec.ico");
		}
		if (!File.Exists(iconPath))
		{
			return nint.Zero;
		}
		// With a size of 0,0, LR_DEFAULTSIZE loads the system default icon size. LoadImage returns
		// zero on failure, which Show treats the same as a missing file.
		nint hIcon = LoadImage(nint.Zero, iconPath, IMAGE_ICON, 0, 0, LR_LOADFROMFILE | LR_DEFAULTSIZE);
		return hIcon;
	}

	[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern nint LoadImage(nint hInstance, string name, uint type, int cx, int cy, uint fuLoad);

	[DllImport("user32.dll", SetLastError = true)]
	private static extern bool DestroyIcon(nint hIcon);

	/// <summary>Hide a window.</summary>
	public static void HideWindow(nint hwnd)
	{
		_ = ShowWindow(hwnd, SW_HIDE);
	}

	/// <summary>Un-hide and focus a window from its tray icon.</summary>
	public static void RestoreWindow(nint hwnd)
	{
		// SW_SHOW alone does not un-minimize a window, so SW_RESTORE is also sent when the window
		// is iconic.
		_ = ShowWindow(hwnd, SW_SHOW);
		if (IsIconic(hwnd))
		{
			_ = ShowWindow(hwnd, SW_RESTORE);
		}
		_ = SetForegroundWindow(hwnd);
	}

	[DllImport("user32.dll")]
	private static extern bool ShowWindow(nint hWnd, int nCmdShow);

	[DllImport("user32.dll")]
	private static extern bool IsIconic(nint hWnd);

	[DllImport("user32.dll")]
	private static extern bool SetForegroundWindow(nint hWnd);

	private const uint IMAGE_ICON = 1;
	private const uint LR_LOADFROMFILE = 0x00000010;
	private const uint LR_DEFAULTSIZE = 0x00000040;
	private const int SW_HIDE = 0;
	private const int SW_SHOW = 5;
	private const int SW_RESTORE = 9;
}
