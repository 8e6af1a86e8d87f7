/*
 * Handles native calls on the third frame interface: its one entry point,
 * ABI_remove_PermissionRequested, resolves the managed object behind the dispatch pointer,
 * forwards the event token and returns the resulting HRESULT. Every member inherited from
 * ICoreWebView2Frame and ICoreWebView2Frame2 is given an explicit body that throws
 * UnreachableException, so none of them is served through this interface's default
 * implementations. Exceptions in the entry point become HRESULTs before control returns to native
 * code.
 */
#pragma warning disable CS8981, SYSLIB1054

[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface IFrame3Impl : global::WebView2.ICoreWebView2Frame3
{
  /// <summary>
  /// Fixed-address static table whose address Frame3InterfaceType gives to ComWrappers; moving it
  /// would invalidate that pointer.
  /// </summary>
  [global::System.Runtime.CompilerServices.FixedAddressValueType]
  public static readonly Frame3Vtable Vtable;

  /// <summary>
  /// First of the ICoreWebView2Frame members; the out parameter is never assigned because the body
  /// throws before returning.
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
  /// Throws without reading the VARIANT or the origins, so nothing is added to script.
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

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame.IsDestroyed(ref global::DirectN.BOOL destroyed)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// From here down the ICoreWebView2Frame2 members follow the same pattern, including add_ methods
  /// whose ref token is left unchanged.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.add_NavigationStarting(global::WebView2.ICoreWebView2FrameNavigationStartingEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.remove_NavigationStarting(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.add_ContentLoading(global::WebView2.ICoreWebView2FrameContentLoadingEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.remove_ContentLoading(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.add_NavigationCompleted(global::WebView2.ICoreWebView2FrameNavigationCompletedEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.remove_NavigationCompleted(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.add_DOMContentLoaded(global::WebView2.ICoreWebView2FrameDOMContentLoadedEventHandler eventHandler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.remove_DOMContentLoaded(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// Throws for managed calls through this interface; forwarding of native ExecuteScript calls is
  /// done by static ABI_ methods such as IFrame2Impl.ABI_ExecuteScript, not by these bodies.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.ExecuteScript(DirectN.PWSTR javaScript, global::WebView2.ICoreWebView2ExecuteScriptCompletedHandler handler)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.PostWebMessageAsJson(DirectN.PWSTR webMessageAsJson)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.PostWebMessageAsString(DirectN.PWSTR webMessageAsString)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// Last inherited member; like every body above it, it throws UnreachableException.
  /// </summary>
  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.add_WebMessageReceived(global::WebView2.ICoreWebView2FrameWebMessageReceivedEventHandler handler, ref global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  DirectN.HRESULT global::WebView2.ICoreWebView2Frame2.remove_WebMessageReceived(global::WebView2.EventRegistrationToken token)
  {
    throw new global::System.Diagnostics.UnreachableException();
  }

  /// <summary>
  /// Only native entry point here: native code reaches it through a function pointer, and the token
  /// is passed by value to the managed remove_PermissionRequested.
  /// </summary>
  [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
  internal static int ABI_remove_PermissionRequested(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
  {
    var __result = default(DirectN.HRESULT);
    try
    {
      // GetInstance looks up the managed object ComWrappers stored for this dispatch pointer and
      // views it as ICoreWebView2Frame3.
      __result = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2Frame3>(__this_native).remove_PermissionRequested(token);
    }
    catch (global::System.Exception __exception)
    {
      // Turns any exception into its HResult so the native caller sees a failure code instead of
      // the process going down.
      __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
    }
    // Either the managed method's own HRESULT or the converted one is returned as an int across
    // the boundary.
    return __result;
  }
}
