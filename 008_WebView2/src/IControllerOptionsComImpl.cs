#pragma warning disable 1591

#pragma warning disable 0649 // Some interface fields are never set by generated code

using WebView2;
using DirectN;
using System;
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
internal interface IControllerOptionsComImpl : ICoreWebView2ControllerOptions
{
	[FixedAddressValueType]
	public static readonly ControllerOptionsVtable Vtable;

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_ProfileName(ComInterfaceDispatch* __this_native, DirectN.PWSTR value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2ControllerOptions>(__this_native).put_ProfileName(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_IsInPrivateModeEnabled(ComInterfaceDispatch* __this_native, DirectN.BOOL value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2ControllerOptions>(__this_native).put_IsInPrivateModeEnabled(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}
}

internal class ControllerOptions2VtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in IControllerOptions2ComImpl.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[216, 145, 201, 6, 126, 158, 237, 17, 168, 252, 2, 66, 172, 18, 0, 2]);
}
