/// <summary>
/// Carries native focus-change notifications into managed code: ABI_Invoke wraps the raw args
/// pointer with ComInterfaceMarshaller and the controller sender with UniqueComInterfaceMarshaller,
/// which gives a wrapper of its own rather than a cached one. It then finds the managed handler
/// behind the dispatch pointer and returns that handler's HRESULT. Args are converted before the
/// sender, so a failing args conversion skips the rest, and any exception becomes the returned
/// HRESULT.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFocusChangedHandlerImpl : global::WebView2.ICoreWebView2FocusChangedEventHandler
{
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly FocusChangedHandlerVtable Vtable;

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_Invoke(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
  {
    global::WebView2.ICoreWebView2Controller sender = default;
    global::DirectN.IUnknown args = default;
    var __result = default(DirectN.HRESULT);
    try
    {
      args = (global::DirectN.IUnknown)global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::DirectN.IUnknown>.ConvertToManaged(__args_native);
      sender = global::System.Runtime.InteropServices.Marshalling.UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Controller>.ConvertToManaged(__sender_native);
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FocusChangedEventHandler>(__this_native).Invoke(sender, args);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
