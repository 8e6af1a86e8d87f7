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
using EventRegistrationToken = WebView2.EventRegistrationToken;
#if NET8_0_OR_GREATER
using System.Runtime.InteropServices.Marshalling;
#endif

[DynamicInterfaceCastableImplementationAttribute]
internal interface ICoreControllerComImpl : ICoreWebView2Controller4
{
	HRESULT global::WebView2.ICoreWebView2Controller.get_IsVisible(ref BOOL isVisible) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.put_IsVisible(BOOL isVisible) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.get_Bounds(ref RECT bounds) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.put_Bounds(RECT bounds) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.get_ZoomFactor(ref double zoomFactor) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.put_ZoomFactor(double zoomFactor) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.add_ZoomFactorChanged(ICoreWebView2ZoomFactorChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.remove_ZoomFactorChanged(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.SetBoundsAndZoomFactor(RECT bounds, double zoomFactor) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.MoveFocus(COREWEBVIEW2_MOVE_FOCUS_REASON reason) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.add_MoveFocusRequested(ICoreWebView2MoveFocusRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.remove_MoveFocusRequested(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.add_GotFocus(ICoreWebView2FocusChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.remove_GotFocus(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.add_LostFocus(ICoreWebView2FocusChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.remove_LostFocus(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.add_AcceleratorKeyPressed(ICoreWebView2AcceleratorKeyPressedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.remove_AcceleratorKeyPressed(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.get_ParentWindow(ref HWND parentWindow) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.put_ParentWindow(HWND parentWindow) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.NotifyParentWindowPositionChanged() => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.Close() => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller.get_CoreWebView2(out ICoreWebView2 coreWebView2) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller2.get_DefaultBackgroundColor(ref COREWEBVIEW2_COLOR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller2.put_DefaultBackgroundColor(COREWEBVIEW2_COLOR value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.get_RasterizationScale(ref double scale) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.put_RasterizationScale(double scale) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.get_ShouldDetectMonitorScaleChanges(ref BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.put_ShouldDetectMonitorScaleChanges(BOOL value) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.add_RasterizationScaleChanged(ICoreWebView2RasterizationScaleChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.remove_RasterizationScaleChanged(EventRegistrationToken token) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.get_BoundsMode(ref COREWEBVIEW2_BOUNDS_MODE boundsMode) => throw new UnreachableException();

	HRESULT global::WebView2.ICoreWebView2Controller3.put_BoundsMode(COREWEBVIEW2_BOUNDS_MODE boundsMode) => throw new UnreachableException();

	[FixedAddressValueType]
	public static readonly ControllerVariantVtable Vtable;

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_AllowExternalDrop(ComInterfaceDispatch* __this_native, DirectN.BOOL value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Controller4>(__this_native).put_AllowExternalDrop(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}
}

internal class ControllerOptionsVtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in IControllerOptionsComImpl.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[22, 230, 170, 18, 203, 140, 236, 68, 188, 179, 235, 24, 49, 136, 22, 53]);
}
