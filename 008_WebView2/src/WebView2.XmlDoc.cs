/// <summary>
/// Lets native code report completion of a find start to a managed handler: ABI_Invoke reinterprets
/// the native int error code bit for bit as an HRESULT, so a value of -1 arrives with all 32 bits
/// set, then calls the managed Invoke found through the dispatch pointer. That call's result, or
/// the HResult of any exception, is returned.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFindStartCompletedHandlerImpl : global::WebView2.ICoreWebView2FindStartCompletedHandler
{
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly FindStartCompletedHandlerVtable Vtable;

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_Invoke(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, int __errorCode_native)
  {
    global::DirectN.HRESULT errorCode = default;
    var __result = default(DirectN.HRESULT);
    try
    {
      errorCode = global::System.Runtime.CompilerServices.Unsafe.BitCast<int, global::DirectN.HRESULT>(__errorCode_native);
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2FindStartCompletedHandler>(__this_native).Invoke(errorCode);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
