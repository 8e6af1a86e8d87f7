/*
 * Serves native calls made on the second frame interface by forwarding them to a managed
 * implementation held behind a ComWrappers dispatch pointer. Its static ABI_ methods are entry
 * points for event removal, script execution and posting web messages; each resolves the managed
 * instance with GetInstance, calls the same-named method and returns its HRESULT, turning any
 * exception into an HRESULT instead. The explicit implementations of the inherited
 * ICoreWebView2Frame members all throw UnreachableException, so a managed call routed through this
 * interface to those members fails rather than reaching native code.
 */
#pragma warning disable CS8981, SYSLIB1054

[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFrame2Impl : global::WebView2.ICoreWebView2Frame2
{
  /// <summary>
  /// Static vtable at a fixed address; Frame2InterfaceType returns a raw pointer to it, which would
  /// dangle if the field could move.
  /// </summary>
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly Frame2Vtable Vtable;

  /// <summary>
  /// These bodies exist only to complete the inherited contract; any call lands in
  /// UnreachableException, so a base-frame member has to be reached some other way than through
  /// this interface's default bodies.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.get_Name(out DirectN.PWSTR name)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.add_NameChanged(global::WebView2.ICoreWebView2FrameNameChangedEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.remove_NameChanged(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// The by-ref VARIANT and the origins are never read: the method throws before touching any
  /// argument.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.AddHostObjectToScriptWithOrigins(DirectN.PWSTR name, ref global::DirectN.VARIANT @object, uint originsCount, in DirectN.PWSTR origins)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.RemoveHostObjectFromScript(DirectN.PWSTR name)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.add_Destroyed(global::WebView2.ICoreWebView2FrameDestroyedEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.remove_Destroyed(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// Last inherited member; like the rest, it throws instead of reporting whether the frame was
  /// destroyed.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.IsDestroyed(ref global::DirectN.BOOL destroyed)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// The token arrives by value and is handed to the managed remove_NavigationStarting unchanged;
  /// whatever HRESULT that returns, success or failure, goes straight back.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_NavigationStarting(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // GetInstance recovers the managed object that ComWrappers bound to this dispatch pointer
      // when it created the COM wrapper.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).remove_NavigationStarting(token);
    }
    catch (global::System.Exception __exception)
    {
      // Exceptions must not cross an UnmanagedCallersOnly boundary, so they end here as the
      // exception's HResult value.
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_ContentLoading(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).remove_ContentLoading(token);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_NavigationCompleted(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).remove_NavigationCompleted(token);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_DOMContentLoaded(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // Same shape as the other removal entries; only the managed method differs.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).remove_DOMContentLoaded(token);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// Takes the script as a raw PWSTR and the completion handler as a raw COM pointer; only the
  /// handler needs converting before the call.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_ExecuteScript(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.PWSTR javaScript, void* __handler_native)
  {
    global::WebView2.ICoreWebView2ExecuteScriptCompletedHandler handler = default;
    var __result = default(DirectN.HRESULT);
    try
    {
      // UniqueComInterfaceMarshaller builds a wrapper for this handler alone rather than reusing a
      // cached wrapper for the same native object, so the managed implementation can keep or
      // release it independently.
      handler = global::System.Runtime.InteropServices.Marshalling.UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2ExecuteScriptCompletedHandler>.ConvertToManaged(__handler_native);
      // If handler conversion throws, ExecuteScript is never called and the catch block returns
      // the failure code.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).ExecuteScript(javaScript, handler);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// The JSON text is passed as the caller's PWSTR with no copy; under COM in-parameter rules it is
  /// only valid during the call.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_PostWebMessageAsJson(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.PWSTR webMessageAsJson)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).PostWebMessageAsJson(webMessageAsJson);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// Same pass-through as the JSON variant, but for a plain string message.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_PostWebMessageAsString(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::DirectN.PWSTR webMessageAsString)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).PostWebMessageAsString(webMessageAsString);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }

  /// <summary>
  /// Removal for the web-message event; the token is forwarded as received.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_WebMessageReceived(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame2>(__this_native).remove_WebMessageReceived(token);
    }
    catch (global::System.Exception __exception)
    {
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    return __result;
  }
}
