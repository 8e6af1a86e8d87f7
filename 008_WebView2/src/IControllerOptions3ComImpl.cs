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
internal interface IControllerOptions3ComImpl : ICoreWebView2ControllerOptions3
{
	HRESULT global::WebView2.ICoreWebView2ControllerOptions.get_ProfileName(out DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.put_ProfileName(DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.get_IsInPrivateModeEnabled(ref DirectN.BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions.put_IsInPrivateModeEnabled(DirectN.BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions2.get_ScriptLocale(out DirectN.PWSTR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2ControllerOptions2.put_ScriptLocale(DirectN.PWSTR value) => throw new UnreachableException();

	[FixedAddressValueType]
	public static readonly ControllerOptions3Vtable Vtable;

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_DefaultBackgroundColor(ComInterfaceDispatch* __this_native, WebView2.COREWEBVIEW2_COLOR value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2ControllerOptions3>(__this_native).put_DefaultBackgroundColor(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}
}

internal class ControllerOptions4VtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in IControllerOptions4ComImpl.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[47, 5, 235, 33, 57, 173, 94, 85, 130, 74, 200, 123, 9, 29, 77, 54]);
}
