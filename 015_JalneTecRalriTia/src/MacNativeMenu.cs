/*
 * Builds a macOS main menu through raw Objective-C runtime calls, with one application submenu
 * holding About, a separator and Quit with Command+Q. Install creates a runtime NSObject subclass
 * whose two action selectors both point at one managed callback. That callback finds the managed
 * Action by the (instance, selector) pair stored in a shared dictionary. Each objc_msgSend
 * signature gets its own P/Invoke entry with exact argument types, as arm64 requires. Once
 * installed, later Install calls return early.
 */
namespace JalneTec.RalriTia;

using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Installs a native macOS application menu using arm64-safe Objective-C message sends.
/// </summary>
internal static class MacNativeMenu
{
	private const string ObjCLibrary = "/usr/lib/libobjc.A.dylib";
	/// <summary>
	/// Bit 20 is the Command modifier flag.
	/// </summary>
	private const ulong CommandModifierMask = 1UL << 20;

	/// <summary>
	/// Receives both menu actions and forms the first half of each Actions key.
	/// </summary>
	private static nint targetInstance;
	/// <summary>
	/// Set only after the whole menu is built, so a throw partway leaves it false.
	/// </summary>
	private static bool isInstalled;
	private static readonly ConcurrentDictionary<(nint, nint), Action> Actions = new();
	/// <summary>
	/// Kept in a static field so the delegate outlives every native call made through the function
	/// pointer taken from it.
	/// </summary>
	private static readonly ObjCMethodCallback ActionCallback = HandleAction;
	private static readonly nint AboutSelector = sel_registerName("showAbout:");
	private static readonly nint QuitSelector = sel_registerName("quitApplication:");

	public static void Install(string appName, Action onAbout, Action onQuit)
	{
		if (!OperatingSystem.IsMacOS() || isInstalled)
		{
			return;
		}

		var application = SendIntPtr(objc_getClass("NSApplication"), "sharedApplication");
		var mainMenu = SendAllocInit(objc_getClass("NSMenu"));
		var appMenuItem = SendAllocInit(objc_getClass("NSMenuItem"));
		SendVoid(mainMenu, "addItem:", appMenuItem);
		// The main menu is set while still empty; the filled submenu is attached at the end.
		SendVoid(application, "setMainMenu:", mainMenu);

		var appMenu = SendAllocInit(objc_getClass("NSMenu"));
		targetInstance = CreateTargetInstance();
		Actions[(targetInstance, AboutSelector)] = onAbout;
		Actions[(targetInstance, QuitSelector)] = onQuit;

		// An empty key equivalent gives About no shortcut.
		var aboutItem = CreateMenuItem($"About {appName}", AboutSelector, string.Empty);
		// An explicit target sends the action to this instance instead of up the responder chain.
		SendVoid(aboutItem, "setTarget:", targetInstance);
		SendVoid(appMenu, "addItem:", aboutItem);

		var separator = SendIntPtr(objc_getClass("NSMenuItem"), "separatorItem");
		SendVoid(appMenu, "addItem:", separator);

		var quitItem = CreateMenuItem($"Quit {appName}", QuitSelector, "q");
		SendVoid(quitItem, "setTarget:", targetInstance);
		// The UIntPtr cast selects the unsigned overload, matching the NSUInteger parameter.
		SendVoid(quitItem, "setKeyEquivalentModifierMask:", (UIntPtr)CommandModifierMask);
		SendVoid(appMenu, "addItem:", quitItem);

		SendVoid(appMenuItem, "setSubmenu:", appMenu);
		isInstalled = true;
	}

	private static nint CreateTargetInstance()
	{
		// Class names are global to the runtime, so an existing registration is reused, since
		// allocating a pair under a taken name fails.
		var targetClass = objc_getClass("JalneTecNativeMenuTarget");
		if (targetClass == nint.Zero)
		{
			targetClass = objc_allocateClassPair(objc_getClass("NSObject"), "JalneTecNativeMenuTarget", nint.Zero);
			if (targetClass == nint.Zero)
			{
				throw new InvalidOperationException("Failed to allocate native menu target class.");
			}

			var callback = Marshal.GetFunctionPointerForDelegate(ActionCallback);
			// "v@:@" means void return, id self, SEL _cmd and one id sender, matching
			// ObjCMethodCallback.
			if (!class_addMethod(targetClass, AboutSelector, callback, "v@:@"))
			{
				throw new InvalidOperationException("Failed to add About action method.");
			}
			if (!class_addMethod(targetClass, QuitSelector, callback, "v@:@"))
			{
				throw new InvalidOperationException("Failed to add Quit action method.");
			}

			// Methods must be added before the class pair is registered.
			objc_registerClassPair(targetClass);
		}

		return SendInit(SendAlloc(targetClass));
	}

	private static nint CreateMenuItem(string title, nint actionSelector, string keyEquivalent)
	{
		var item = SendAlloc(objc_getClass("NSMenuItem"));
		var titleString = CreateNSString(title);
		var keyString = CreateNSString(keyEquivalent);
		return SendIntPtr(item, "initWithTitle:action:keyEquivalent:", titleString, actionSelector, keyString);
	}

	private static nint CreateNSString(string value)
	{
		var stringClass = objc_getClass("NSString");
		// stringWithUTF8String: copies the bytes, so the unmanaged buffer can be freed straight
		// after.
		var utf8Value = Marshal.StringToCoTaskMemUTF8(value);
		try
		{
			return SendIntPtr(stringClass, "stringWithUTF8String:", utf8Value);
		}
		finally
		{
			Marshal.FreeCoTaskMem(utf8Value);
		}
	}

	/// <summary>
	/// Native code calls this with self as the target and command as the chosen selector; unknown
	/// pairs are ignored.
	/// </summary>
	private static void HandleAction(nint self, nint command, nint sender)
	{
		if (Actions.TryGetValue((self, command), out var action))
		{
			action();
		}
	}

	private static nint SendAlloc(nint receiver) => SendIntPtr(receiver, "alloc");

	private static nint SendInit(nint receiver) => SendIntPtr(receiver, "init");

	private static nint SendAllocInit(nint receiver) => SendInit(SendAlloc(receiver));

	/// <summary>
	/// sel_registerName returns the same selector for the same name, so looking it up on each call
	/// is consistent.
	/// </summary>
	private static nint SendIntPtr(nint receiver, string selector)
	{
		return objc_msgSend_IntPtr(receiver, sel_registerName(selector));
	}

	private static nint SendIntPtr(nint receiver, string selector, nint arg1)
	{
		return objc_msgSend_IntPtr_IntPtr(receiver, sel_registerName(selector), arg1);
	}

	private static nint SendIntPtr(nint receiver, string selector, nint arg1, nint arg2, nint arg3)
	{
		return objc_msgSend_IntPtr_IntPtr_IntPtr_IntPtr(receiver, sel_registerName(selector), arg1, arg2, arg3);
	}

	private static void SendVoid(nint receiver, string selector, nint arg1)
	{
		objc_msgSend_Void_IntPtr(receiver, sel_registerName(selector), arg1);
	}

	private static void SendVoid(nint receiver, string selector, UIntPtr arg1)
	{
		objc_msgSend_Void_UIntPtr(receiver, sel_registerName(selector), arg1);
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void ObjCMethodCallback(nint self, nint command, nint sender);

	[DllImport(ObjCLibrary)]
	private static extern nint objc_getClass(string name);

	[DllImport(ObjCLibrary)]
	private static extern nint objc_allocateClassPair(nint superclass, string name, nint extraBytes);

	[DllImport(ObjCLibrary)]
	private static extern void objc_registerClassPair(nint cls);

	[DllImport(ObjCLibrary)]
	private static extern bool class_addMethod(nint cls, nint name, nint imp, string types);

	[DllImport(ObjCLibrary)]
	private static extern nint sel_registerName(string name);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern nint objc_msgSend_IntPtr(nint receiver, nint selector);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern nint objc_msgSend_IntPtr_IntPtr(nint receiver, nint selector, nint arg1);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern nint objc_msgSend_IntPtr_IntPtr_IntPtr_IntPtr(
		nint receiver,
		nint selector,
		nint arg1,
		nint arg2,
		nint arg3);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern void objc_msgSend_Void_IntPtr(nint receiver, nint selector, nint arg1);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern void objc_msgSend_Void_UIntPtr(nint receiver, nint selector, nuint arg1);
}
