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
internal interface ICookieComImpl : ICoreWebView2Cookie
{
	[FixedAddressValueType]
	public static readonly CookieVtable Vtable;

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_Value(ComInterfaceDispatch* __this_native, DirectN.PWSTR value)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Cookie>(__this_native).put_Value(value));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_Expires(ComInterfaceDispatch* __this_native, double expires)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Cookie>(__this_native).put_Expires(expires));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_IsHttpOnly(ComInterfaceDispatch* __this_native, DirectN.BOOL isHttpOnly)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Cookie>(__this_native).put_IsHttpOnly(isHttpOnly));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_SameSite(ComInterfaceDispatch* __this_native, WebView2.COREWEBVIEW2_COOKIE_SAME_SITE_KIND sameSite)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Cookie>(__this_native).put_SameSite(sameSite));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}

	[UnmanagedCallersOnlyAttribute(CallConvs = [typeof(CallConvMemberFunction)])]
	unsafe internal static int ABI_put_IsSecure(ComInterfaceDispatch* __this_native, DirectN.BOOL isSecure)
	{
		var __result = default(int);
		try
		{
			__result = System.Runtime.CompilerServices.Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2Cookie>(__this_native).put_IsSecure(isSecure));
		}
		catch (Exception e)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
		}
		return __result;
	}
}

internal class ThirdComVtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in IThirdComInterface.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[20, 247, 246, 247, 42, 93, 198, 67, 149, 3, 52, 110, 206, 2, 209, 134]);
}
