/*
 * Supplies the managed side of a COM interface built on ICoreWebView2 and ICoreWebView2_2: a
 * static vtable plus unmanaged entry points that forward native calls to a managed object. Each
 * ABI_ method receives the native dispatch pointer, recovers the managed instance behind it, calls
 * the matching ICoreWebView2_2 member and returns that member's HRESULT as a plain int. Any
 * exception thrown on the way is turned into a failure HRESULT. The explicit ICoreWebView2 members
 * only give the inherited interface members bodies, and each of them throws if it is reached.
 */
using global::System;
using global::System.Diagnostics;
using global::DirectN;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.InteropServices.Marshalling;

/// <summary>
/// The attribute lets the runtime use this interface's member bodies for objects that implement
/// IDynamicInterfaceCastable and report this type for a requested interface. The explicit members
/// below are the bodies it supplies for the inherited interface members.
/// </summary>
[DynamicInterfaceCastableImplementation]
unsafe interface ICoreWebView2DynamicImplementation : WebView2.ICoreWebView2_2, WebView2.ICoreWebView2
{
    /// <summary>
    /// Keeps this static struct at an address that does not move.
    /// CoreWebView2InterfaceMarshaller4.ManagedVirtualMethodTable hands a raw pointer to it to
    /// native code, and without this attribute the garbage collector could relocate the storage and
    /// leave that pointer dangling.
    /// </summary>
    [FixedAddressValueType]
    static readonly CoreWebView2Vtable5 Vtable;

    /// <summary>
    /// These explicit ICoreWebView2 members carry no managed behaviour. A managed call that
    /// resolves to one of them throws UnreachableException instead of returning an HRESULT.
    /// </summary>
    HRESULT global::WebView2.ICoreWebView2.get_Settings(out WebView2.ICoreWebView2Settings settings) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_Source(out PWSTR uri) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.Navigate(PWSTR uri) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.NavigateToString(PWSTR htmlContent) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_NavigationStarting(WebView2.ICoreWebView2NavigationStartingEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_NavigationStarting(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_ContentLoading(WebView2.ICoreWebView2ContentLoadingEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_ContentLoading(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_SourceChanged(WebView2.ICoreWebView2SourceChangedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_SourceChanged(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_HistoryChanged(WebView2.ICoreWebView2HistoryChangedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_HistoryChanged(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_NavigationCompleted(WebView2.ICoreWebView2NavigationCompletedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_NavigationCompleted(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_FrameNavigationStarting(WebView2.ICoreWebView2NavigationStartingEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_FrameNavigationStarting(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_FrameNavigationCompleted(WebView2.ICoreWebView2NavigationCompletedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_FrameNavigationCompleted(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_ScriptDialogOpening(WebView2.ICoreWebView2ScriptDialogOpeningEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_ScriptDialogOpening(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_PermissionRequested(WebView2.ICoreWebView2PermissionRequestedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_PermissionRequested(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_ProcessFailed(WebView2.ICoreWebView2ProcessFailedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_ProcessFailed(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.AddScriptToExecuteOnDocumentCreated(PWSTR javaScript, WebView2.ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler handler) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.RemoveScriptToExecuteOnDocumentCreated(PWSTR id) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.ExecuteScript(PWSTR javaScript, WebView2.ICoreWebView2ExecuteScriptCompletedHandler handler) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.CapturePreview(WebView2.COREWEBVIEW2_CAPTURE_PREVIEW_IMAGE_FORMAT imageFormat, IStream imageStream, WebView2.ICoreWebView2CapturePreviewCompletedHandler handler) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.Reload() => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.PostWebMessageAsJson(PWSTR webMessageAsJson) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.PostWebMessageAsString(PWSTR webMessageAsString) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_WebMessageReceived(WebView2.ICoreWebView2WebMessageReceivedEventHandler handler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_WebMessageReceived(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.CallDevToolsProtocolMethod(PWSTR methodName, PWSTR parametersAsJson, WebView2.ICoreWebView2CallDevToolsProtocolMethodCompletedHandler handler) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_BrowserProcessId(ref uint value) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_CanGoBack(ref BOOL canGoBack) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_CanGoForward(ref BOOL canGoForward) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.GoBack() => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.GoForward() => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.GetDevToolsProtocolEventReceiver(PWSTR eventName, out WebView2.ICoreWebView2DevToolsProtocolEventReceiver receiver) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.Stop() => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_NewWindowRequested(WebView2.ICoreWebView2NewWindowRequestedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_NewWindowRequested(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_DocumentTitleChanged(WebView2.ICoreWebView2DocumentTitleChangedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_DocumentTitleChanged(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_DocumentTitle(out PWSTR title) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.AddHostObjectToScript(PWSTR name, ref VARIANT @object) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.RemoveHostObjectFromScript(PWSTR name) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.OpenDevToolsWindow() => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_ContainsFullScreenElementChanged(WebView2.ICoreWebView2ContainsFullScreenElementChangedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_ContainsFullScreenElementChanged(WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.get_ContainsFullScreenElement(ref BOOL containsFullScreenElement) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_WebResourceRequested(WebView2.ICoreWebView2WebResourceRequestedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_WebResourceRequested(WebView2.EventRegistrationToken token) => throw new UnreachableException();

    /// <summary>
    /// The resource-filter and window-close members follow the same throwing pattern as those
    /// above.
    /// </summary>
    HRESULT global::WebView2.ICoreWebView2.AddWebResourceRequestedFilter(PWSTR uri, WebView2.COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.RemoveWebResourceRequestedFilter(PWSTR uri, WebView2.COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.add_WindowCloseRequested(WebView2.ICoreWebView2WindowCloseRequestedEventHandler eventHandler, ref WebView2.EventRegistrationToken token) => throw new UnreachableException();
    HRESULT global::WebView2.ICoreWebView2.remove_WindowCloseRequested(WebView2.EventRegistrationToken token) => throw new UnreachableException();

    /// <summary>
    /// UnmanagedCallersOnly means the method can only be entered through a native function pointer,
    /// and CallConvMemberFunction passes the COM "this" pointer as the first argument. An exception
    /// must not escape such a method, which is why the body catches everything and reports it as an
    /// HRESULT.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_WebResourceResponseReceived(ComWrappers.ComInterfaceDispatch* __this_native, WebView2.EventRegistrationToken token)
    {
        // Both the try and the catch paths overwrite this value before it is returned.
        var ____return__ = default(int);

        try
        {
            // GetInstance maps the dispatch pointer back to the managed object that ComWrappers
            // exposed and views it as ICoreWebView2_2. Unsafe.BitCast then reinterprets the
            // HRESULT's bits as an int without any numeric conversion, which needs both types to
            // be the same size.
            ____return__ = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2_2>(__this_native).remove_WebResourceResponseReceived(token));
        }
        catch (Exception __exception__)
        {
            // Turns any thrown exception into an int failure code based on the exception's
            // HResult, so the native caller sees an error result instead of an unwinding
            // exception.
            ____return__ = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        // The native caller receives either the managed method's own HRESULT or the code produced
        // from the exception.
        return ____return__;
    }

    /// <summary>
    /// Native entry point for NavigateWithWebResourceRequest, with the same shape as the method
    /// above plus one COM interface argument that has to be turned into a managed object first.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static unsafe int ABI_NavigateWithWebResourceRequest(ComWrappers.ComInterfaceDispatch* __this_native, void* __request_native)
    {
        var ____return__ = default(int);
        // Declared outside the try so the variable has a defined value even if the conversion
        // below throws.
        global::WebView2.ICoreWebView2WebResourceRequest request = default(global::WebView2.ICoreWebView2WebResourceRequest);

        try
        {
            // Wraps the incoming native interface pointer in a managed
            // ICoreWebView2WebResourceRequest. The unique marshaller gives this call a wrapper of
            // its own rather than a shared, cached one.
            request = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2WebResourceRequest>.ConvertToManaged(__request_native);
            // The conversion sits inside the same try as the call, so a failure while converting
            // the argument is reported through the catch as an HRESULT, just like a failure in the
            // navigation call itself.
            ____return__ = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2_2>(__this_native).NavigateWithWebResourceRequest(request));
        }
        catch (Exception __exception__)
        {
            // Covers exceptions from both the argument conversion and the forwarded call.
            ____return__ = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return ____return__;
    }

    /// <summary>
    /// Native entry point for removing a DOMContentLoaded handler. The registration token arrives
    /// by value and is passed unchanged to the managed remove_DOMContentLoaded.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_DOMContentLoaded(ComWrappers.ComInterfaceDispatch* __this_native, WebView2.EventRegistrationToken token)
    {
        var ____return__ = default(int);

        try
        {
            // Forwards to the managed ICoreWebView2_2 implementation behind the dispatch pointer
            // and reinterprets its HRESULT as an int.
            ____return__ = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<WebView2.ICoreWebView2_2>(__this_native).remove_DOMContentLoaded(token));
        }
        catch (Exception __exception__)
        {
            // Keeps the exception inside this native-callable method and hands the caller an error
            // code instead.
            ____return__ = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return ____return__;
    }
}
