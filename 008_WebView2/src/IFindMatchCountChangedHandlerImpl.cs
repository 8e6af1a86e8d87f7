/*
 * Lets native code fire a managed find-match-count callback: ABI_Invoke turns the raw sender and
 * args pointers into managed wrappers, finds the managed handler behind the COM dispatch pointer
 * and calls its Invoke, returning that HRESULT or one made from a thrown exception.
 */
#pragma warning disable CS8981, SYSLIB1054

[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFindMatchCountChangedHandlerImpl : global::WebView2.ICoreWebView2FindMatchCountChangedEventHandler
{
  /// <summary>
  /// Static vtable kept at a fixed address so the pointer FindMatch callers are given to it stays
  /// valid.
  /// </summary>
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly FindMatchCountChangedHandlerVtable Vtable;

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_Invoke(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
  {
    global::WebView2.ICoreWebView2Find sender = default;
    global::DirectN.IUnknown args = default;
    var __result = default(DirectN.HRESULT);
    try
    {
      // Args are converted before sender; if either conversion throws, Invoke is skipped and the
      // catch supplies the HRESULT.
      args = (global::DirectN.IUnknown)global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::DirectN.IUnknown>.ConvertToManaged(__args_native);
      sender = global::System.Runtime.InteropServices.Marshalling.UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Find>.ConvertToManaged(__sender_native);
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindMatchCountChangedEventHandler>(__this_native).Invoke(sender, args);
    }
    catch (global::System.Exception __exception)
    {
      // An exception must not escape an UnmanagedCallersOnly method, so it becomes its HResult
      // here.
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
