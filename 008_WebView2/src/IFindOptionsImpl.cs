/*
 * Receives native property-setter calls for find options and forwards each to the managed object
 * that ComWrappers exposed. Every ABI_put_ method follows the same path: look up the managed
 * instance from the dispatch pointer, call the matching setter with the raw value, and return its
 * HRESULT. None of them converts its argument, so BOOL and PWSTR values arrive exactly as native
 * code passed them. Exceptions thrown by a setter are caught and returned as HRESULTs, keeping the
 * native caller on the error-code protocol.
 */
#pragma warning disable CS8981, SYSLIB1054

[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFindOptionsImpl : global::WebView2.ICoreWebView2FindOptions
{
  /// <summary>
  /// Fixed-address static table; FindOptionsInterfaceType hands a raw pointer to it to ComWrappers,
  /// so it must not move.
  /// </summary>
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly FindOptionsVtable Vtable;

  /// <summary>
  /// CallConvMemberFunction makes this callable through a vtable slot like a C++ member function,
  /// and UnmanagedCallersOnly means managed code cannot call it directly.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_put_FindTerm(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.PWSTR value)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // Under COM rules an in-string belongs to the caller, so a setter that keeps the term must
      // copy it before returning.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindOptions>(__this_native).put_FindTerm(value);
    }
    catch (global::System.Exception __exception)
    {
      // Uses the exception's HResult value rather than letting the exception unwind into native
      // code.
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_put_IsCaseSensitive(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.BOOL value)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // BOOL is passed through unchanged, so any non-zero value reaches the setter with its
      // original bits rather than normalized to one.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindOptions>(__this_native).put_IsCaseSensitive(value);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_put_ShouldHighlightAllMatches(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.BOOL value)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindOptions>(__this_native).put_ShouldHighlightAllMatches(value);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_put_ShouldMatchWord(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.BOOL value)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindOptions>(__this_native).put_ShouldMatchWord(value);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_put_SuppressDefaultFindDialog(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.BOOL value)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // Same dispatch-and-catch shape as the other setters; a failing HRESULT from the setter is
      // returned as is, not thrown.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindOptions>(__this_native).put_SuppressDefaultFindDialog(value);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
