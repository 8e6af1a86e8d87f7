/*
 * Forwards native calls on the base frame interface to the managed object ComWrappers exposes,
 * through three entry points: two event removals and host-object removal. Each looks up the
 * managed instance from the dispatch pointer, passes its argument on unchanged and returns the
 * resulting HRESULT, with any exception converted to an HRESULT.
 */
#pragma warning disable CS8981, SYSLIB1054

[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFrameImpl : global::WebView2.ICoreWebView2Frame
{
  /// <summary>
  /// Static table kept at a fixed address because FrameInterfaceType publishes a raw pointer to it.
  /// </summary>
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly FrameVtable Vtable;

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_NameChanged(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame>(__this_native).remove_NameChanged(token);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// The name is a caller-owned PWSTR passed without copying, so the managed side must finish with
  /// it before returning or copy it.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_RemoveHostObjectFromScript(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.PWSTR name)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame>(__this_native).RemoveHostObjectFromScript(name);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// Removal for the destroyed event, same shape as remove_NameChanged.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_Destroyed(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame>(__this_native).remove_Destroyed(token);
    }
    catch (global::System.Exception __exception)
    {
      // Catching here keeps the exception from unwinding into native code, which an
      // UnmanagedCallersOnly method cannot allow.
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
