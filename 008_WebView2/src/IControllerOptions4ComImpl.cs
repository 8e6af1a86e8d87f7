#pragma warning disable 1591

#pragma warning disable 0649 // Some interface fields are never set by generated code

using WebView2;
using DirectN;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;
using static System.Runtime.InteropServices.ComWrappers;
using HANDLE = DirectN.HANDLE;
#if NET8_0_OR_GREATER
using System.Runtime.InteropServices.Marshalling;
#endif

[DynamicInterfaceCastableImplementationAttribute]
internal interface IControllerOptions4ComImpl : ICoreWebView2ControllerOptions4
{
	HRESULT global::WebView2.ICoreWebView2ControllerOptions.get_ProfileName(out DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.put_ProfileName(DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.get_IsInPrivateModeEnabled(ref DirectN.BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.put_IsInPrivateModeEnabled(DirectN.BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions2.get_ScriptLocale(out DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions2.put_ScriptLocale(DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions3.get_DefaultBackgroundColor(ref WebView2.COREWEBVIEW2_COLOR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions3.put_DefaultBackgroundColor(WebView2.COREWEBVIEW2_COLOR value) => throw new UnreachableException();

	[FixedAddressValueType]
	public static readonly ControllerOptions4Vtable Vtable;

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_AllowHostInputProcessing(ComInterfaceDispatch* __this_native, DirectN.BOOL value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2ControllerOptions4>(__this_native).put_AllowHostInputProcessing(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}
}

internal class CookieVtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in ICookieComImpl.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[190, 214, 38, 173, 134, 20, 230, 67, 191, 135, 162, 3, 64, 6, 202, 33]);
}
