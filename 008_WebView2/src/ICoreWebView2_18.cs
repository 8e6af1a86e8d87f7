/*
 * Links the WebView2 COM interfaces to .NET's ComWrappers-based interop.
 * ICoreWebView2Implementation5 is a dynamic-interface-castable implementation that covers the
 * whole ICoreWebView2 to ICoreWebView2_18 chain. It holds a fixed-address static vtable struct and
 * provides a native-callable entry point that forwards remove_LaunchingExternalUriScheme to the
 * managed object behind a COM dispatch pointer. CoreWebView2Marshaller gives the generated
 * marshalling layer an interface ID and a pointer to ICoreWebView2Proxy.Vtable. A native call
 * enters through the UnmanagedCallersOnly method, reaches the managed object and returns as an int
 * HRESULT, and any exception is turned into an HRESULT before it leaves managed code.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using WebView2;

/// <summary>
/// The runtime can use this interface as the implementation for an object that implements
/// IDynamicInterfaceCastable and returns this type from GetInterfaceImplementation. Such a type
/// must be an interface and must give a body to every member it inherits. Listing ICoreWebView2_18
/// down to ICoreWebView2 lets one implementation type answer casts to every version.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ICoreWebView2Implementation5 : ICoreWebView2_18, ICoreWebView2_17, ICoreWebView2_16, ICoreWebView2_15, ICoreWebView2_14, ICoreWebView2_13, ICoreWebView2_12, ICoreWebView2_11,
    ICoreWebView2_10, ICoreWebView2_9, ICoreWebView2_8, ICoreWebView2_7, ICoreWebView2_6, ICoreWebView2_5, ICoreWebView2_4, ICoreWebView2_3, ICoreWebView2_2, ICoreWebView2
{
    /// <summary>
    /// Static storage for a vtable struct. FixedAddressValueType makes the runtime keep this
    /// value-type static at one address for the life of the process, so a raw pointer to it can be
    /// handed to native code without pinning and is never moved by the garbage collector. Being
    /// static readonly, it is shared by every object that is cast to this interface.
    /// </summary>
    [FixedAddressValueType]
    public static readonly CoreWebView2Vtable3 Vtable;

    // dummy implementations to satisfy the DynamicInterfaceCastableImplementation's implicit inheritance requirements

    HRESULT ICoreWebView2.get_Settings(out ICoreWebView2Settings settings) => throw new UnreachableException();

    /// <summary>
    /// Like every dummy here, this body throws UnreachableException instead of returning an
    /// HRESULT, so a call that ever lands on it fails at once in managed code rather than reporting
    /// success or a made-up error code.
    /// </summary>
    HRESULT ICoreWebView2.get_Source(out PWSTR uri) => throw new UnreachableException();

    HRESULT ICoreWebView2.Navigate(PWSTR uri) => throw new UnreachableException();

    HRESULT ICoreWebView2.NavigateToString(PWSTR htmlContent) => throw new UnreachableException();

    /// <summary>
    /// Event members come in pairs: add fills the token through a reference and remove takes that
    /// token back by value. The scoped modifier keeps the token reference from escaping the call,
    /// so an implementation can copy the token's value but cannot store the reference itself.
    /// </summary>
    HRESULT ICoreWebView2.add_NavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NavigationStarting(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_ContentLoading(ICoreWebView2ContentLoadingEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ContentLoading(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_SourceChanged(ICoreWebView2SourceChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_SourceChanged(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_HistoryChanged(ICoreWebView2HistoryChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_HistoryChanged(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_NavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NavigationCompleted(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_FrameNavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_FrameNavigationStarting(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_FrameNavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_FrameNavigationCompleted(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_ScriptDialogOpening(ICoreWebView2ScriptDialogOpeningEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ScriptDialogOpening(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_PermissionRequested(ICoreWebView2PermissionRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_PermissionRequested(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_ProcessFailed(ICoreWebView2ProcessFailedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ProcessFailed(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.AddScriptToExecuteOnDocumentCreated(PWSTR javaScript, ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2.RemoveScriptToExecuteOnDocumentCreated(PWSTR id) => throw new UnreachableException();

    HRESULT ICoreWebView2.ExecuteScript(PWSTR javaScript, ICoreWebView2ExecuteScriptCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2.CapturePreview(COREWEBVIEW2_CAPTURE_PREVIEW_IMAGE_FORMAT imageFormat, IStream imageStream, ICoreWebView2CapturePreviewCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2.Reload() => throw new UnreachableException();

    HRESULT ICoreWebView2.PostWebMessageAsJson(PWSTR webMessageAsJson) => throw new UnreachableException();

    HRESULT ICoreWebView2.PostWebMessageAsString(PWSTR webMessageAsString) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_WebMessageReceived(ICoreWebView2WebMessageReceivedEventHandler handler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WebMessageReceived(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.CallDevToolsProtocolMethod(PWSTR methodName, PWSTR parametersAsJson, ICoreWebView2CallDevToolsProtocolMethodCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2.get_BrowserProcessId(ref uint value) => throw new UnreachableException();

    HRESULT ICoreWebView2.get_CanGoBack(ref BOOL canGoBack) => throw new UnreachableException();

    HRESULT ICoreWebView2.get_CanGoForward(ref BOOL canGoForward) => throw new UnreachableException();

    HRESULT ICoreWebView2.GoBack() => throw new UnreachableException();

    HRESULT ICoreWebView2.GoForward() => throw new UnreachableException();

    HRESULT ICoreWebView2.GetDevToolsProtocolEventReceiver(PWSTR eventName, out ICoreWebView2DevToolsProtocolEventReceiver receiver) => throw new UnreachableException();

    HRESULT ICoreWebView2.Stop() => throw new UnreachableException();

    HRESULT ICoreWebView2.add_NewWindowRequested(ICoreWebView2NewWindowRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NewWindowRequested(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_DocumentTitleChanged(ICoreWebView2DocumentTitleChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_DocumentTitleChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_DocumentTitle(out PWSTR title) => throw new UnreachableException();

    HRESULT ICoreWebView2.AddHostObjectToScript(PWSTR name, scoped ref VARIANT @object) => throw new UnreachableException();

    HRESULT ICoreWebView2.RemoveHostObjectFromScript(PWSTR name) => throw new UnreachableException();

    HRESULT ICoreWebView2.OpenDevToolsWindow() => throw new UnreachableException();

    HRESULT ICoreWebView2.add_ContainsFullScreenElementChanged(ICoreWebView2ContainsFullScreenElementChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ContainsFullScreenElementChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_ContainsFullScreenElement(ref BOOL containsFullScreenElement) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_WebResourceRequested(ICoreWebView2WebResourceRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WebResourceRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.AddWebResourceRequestedFilter(PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();
    HRESULT ICoreWebView2.RemoveWebResourceRequestedFilter(PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();

    HRESULT ICoreWebView2.add_WindowCloseRequested(ICoreWebView2WindowCloseRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WindowCloseRequested(EventRegistrationToken token) => throw new UnreachableException();

    /// <summary>
    /// From here the bodies cover ICoreWebView2_2 through ICoreWebView2_17. Each is still qualified
    /// with the interface that declares the member, because explicit implementation is the only way
    /// an interface can give a body to a member it inherits.
    /// </summary>
    HRESULT ICoreWebView2_2.add_WebResourceResponseReceived(ICoreWebView2WebResourceResponseReceivedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.remove_WebResourceResponseReceived(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_2.NavigateWithWebResourceRequest(ICoreWebView2WebResourceRequest request) => throw new UnreachableException();

    HRESULT ICoreWebView2_2.add_DOMContentLoaded(ICoreWebView2DOMContentLoadedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.remove_DOMContentLoaded(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_2.get_CookieManager(out ICoreWebView2CookieManager cookieManager) => throw new UnreachableException();

    HRESULT ICoreWebView2_2.get_Environment(out ICoreWebView2Environment environment) => throw new UnreachableException();

    HRESULT ICoreWebView2_3.TrySuspend(ICoreWebView2TrySuspendCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2_3.Resume() => throw new UnreachableException();

    HRESULT ICoreWebView2_3.get_IsSuspended(ref BOOL isSuspended) => throw new UnreachableException();

    HRESULT ICoreWebView2_3.SetVirtualHostNameToFolderMapping(PWSTR hostName, PWSTR folderPath, COREWEBVIEW2_HOST_RESOURCE_ACCESS_KIND accessKind) => throw new UnreachableException();
    HRESULT ICoreWebView2_3.ClearVirtualHostNameToFolderMapping(PWSTR hostName) => throw new UnreachableException();

    HRESULT ICoreWebView2_4.add_FrameCreated(ICoreWebView2FrameCreatedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.remove_FrameCreated(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_4.add_DownloadStarting(ICoreWebView2DownloadStartingEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.remove_DownloadStarting(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_5.add_ClientCertificateRequested(ICoreWebView2ClientCertificateRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_5.remove_ClientCertificateRequested(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_6.OpenTaskManagerWindow() => throw new UnreachableException();

    HRESULT ICoreWebView2_7.PrintToPdf(PWSTR ResultFilePath, ICoreWebView2PrintSettings printSettings, ICoreWebView2PrintToPdfCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2_8.add_IsMutedChanged(ICoreWebView2IsMutedChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.remove_IsMutedChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.get_IsMuted(ref BOOL value) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.put_IsMuted(BOOL value) => throw new UnreachableException();

    HRESULT ICoreWebView2_8.add_IsDocumentPlayingAudioChanged(ICoreWebView2IsDocumentPlayingAudioChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.remove_IsDocumentPlayingAudioChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.get_IsDocumentPlayingAudio(ref BOOL value) => throw new UnreachableException();

    HRESULT ICoreWebView2_9.add_IsDefaultDownloadDialogOpenChanged(ICoreWebView2IsDefaultDownloadDialogOpenChangedEventHandler handler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.remove_IsDefaultDownloadDialogOpenChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.get_IsDefaultDownloadDialogOpen(ref BOOL value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.OpenDefaultDownloadDialog() => throw new UnreachableException();
    HRESULT ICoreWebView2_9.CloseDefaultDownloadDialog() => throw new UnreachableException();

    HRESULT ICoreWebView2_9.get_DefaultDownloadDialogCornerAlignment(ref COREWEBVIEW2_DEFAULT_DOWNLOAD_DIALOG_CORNER_ALIGNMENT value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.put_DefaultDownloadDialogCornerAlignment(COREWEBVIEW2_DEFAULT_DOWNLOAD_DIALOG_CORNER_ALIGNMENT value) => throw new UnreachableException();

    HRESULT ICoreWebView2_9.get_DefaultDownloadDialogMargin(ref POINT value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.put_DefaultDownloadDialogMargin(POINT value) => throw new UnreachableException();

    HRESULT ICoreWebView2_10.add_BasicAuthenticationRequested(ICoreWebView2BasicAuthenticationRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_10.remove_BasicAuthenticationRequested(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_11.CallDevToolsProtocolMethodForSession(PWSTR sessionId, PWSTR methodName, PWSTR parametersAsJson, ICoreWebView2CallDevToolsProtocolMethodCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2_11.add_ContextMenuRequested(ICoreWebView2ContextMenuRequestedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_11.remove_ContextMenuRequested(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_12.add_StatusBarTextChanged(ICoreWebView2StatusBarTextChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_12.remove_StatusBarTextChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_12.get_StatusBarText(out PWSTR value) => throw new UnreachableException();

    HRESULT ICoreWebView2_13.get_Profile(out ICoreWebView2Profile value) => throw new UnreachableException();

    HRESULT ICoreWebView2_14.add_ServerCertificateErrorDetected(ICoreWebView2ServerCertificateErrorDetectedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_14.remove_ServerCertificateErrorDetected(EventRegistrationToken token) => throw new UnreachableException();

    HRESULT ICoreWebView2_14.ClearServerCertificateErrorActions(ICoreWebView2ClearServerCertificateErrorActionsCompletedHandler handler) => throw new UnreachableException();
    
    HRESULT ICoreWebView2_15.add_FaviconChanged(ICoreWebView2FaviconChangedEventHandler eventHandler, scoped ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_15.remove_FaviconChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_15.get_FaviconUri(out PWSTR value) => throw new UnreachableException();
    HRESULT ICoreWebView2_15.GetFavicon(COREWEBVIEW2_FAVICON_IMAGE_FORMAT format, ICoreWebView2GetFaviconCompletedHandler completedHandler) => throw new UnreachableException();

    HRESULT ICoreWebView2_16.Print(ICoreWebView2PrintSettings printSettings, ICoreWebView2PrintCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2_16.ShowPrintUI(COREWEBVIEW2_PRINT_DIALOG_KIND printDialogKind) => throw new UnreachableException();
    HRESULT ICoreWebView2_16.PrintToPdfStream(ICoreWebView2PrintSettings printSettings, ICoreWebView2PrintToPdfStreamCompletedHandler handler) => throw new UnreachableException();

    HRESULT ICoreWebView2_17.PostSharedBufferToScript(ICoreWebView2SharedBuffer sharedBuffer, COREWEBVIEW2_SHARED_BUFFER_ACCESS access, PWSTR additionalDataAsJson) => throw new UnreachableException();

    /// <summary>
    /// Native entry point for remove_LaunchingExternalUriScheme. UnmanagedCallersOnly lets native
    /// code call it through a function pointer and forbids calls from managed code.
    /// CallConvMemberFunction selects the platform's member-function convention, in which the
    /// interface pointer arrives first, here as __this_native, followed by the token passed by
    /// value.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_LaunchingExternalUriScheme(ComWrappers.ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        // Starts as zero, which is S_OK. Both paths below replace it before it is returned, so the
        // initial value is never what the caller sees.
        int __retval = 0;

        // The try/catch is required because an exception must not propagate out of an
        // UnmanagedCallersOnly method into native frames; if one does, the process is terminated
        // rather than the error being reported.
        try
        {
            // Recovers the managed object that ComWrappers wrapped behind this dispatch pointer,
            // typed as ICoreWebView2_18. The call below then goes through ordinary interface
            // dispatch to that object's own implementation of remove_LaunchingExternalUriScheme.
            var __this = ComWrappers.ComInterfaceDispatch.GetInstance<ICoreWebView2_18>(__this_native);
            // Unsafe.BitCast reinterprets the bits of the returned HRESULT as an int, with no
            // range check or conversion, so a failure code leaves as the same negative value that
            // native code tests. BitCast requires the two types to be the same size.
            __retval = Unsafe.BitCast<HRESULT, int>(__this.remove_LaunchingExternalUriScheme(token));
        }
        catch (Exception __exception__)
        {
            // Maps the caught exception to an int HRESULT through the interop marshaller, which
            // uses the exception's HResult property. The native caller therefore sees a failure
            // code in place of the exception, and the exception object itself goes no further.
            __retval = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }

        // This int is the only result the native caller receives. The method has no out parameter,
        // so success or failure is carried entirely by the HRESULT.
        return __retval;
    }
}

/// <summary>
/// Describes one COM interface to the source-generated interop. IIUnknownInterfaceType asks for the
/// interface ID and a pointer to the managed vtable, and both are supplied as static members so the
/// generated code can read them without an instance.
/// </summary>
internal unsafe class CoreWebView2Marshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Takes the address of ICoreWebView2Proxy.Vtable directly and casts it to void**. Reading the
    /// field by in reference avoids copying the struct, so the pointer refers to the field itself
    /// and not to a temporary. No pinning is done, so the pointer stays valid only while that
    /// static field keeps a fixed address. The layout of its CoreWebView2Vtable4 type sets the slot
    /// order that callers of this pointer see.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer<CoreWebView2Vtable4>(in ICoreWebView2Proxy.Vtable);

    /// <summary>
    /// Interface ID handed to the interop layer. It is built with the Guid constructor that takes
    /// one 32-bit, two 16-bit and eight 8-bit parts in that order. The auto-property initializer
    /// runs once, when the class is initialized, and every read returns that same value.
    /// </summary>
    public static Guid Iid { get; } = new Guid(
        0x6921F954, 0x79B0, 0x437F,
        0xA9, 0x97, 0xC8, 0x58, 0x11, 0x89, 0x7C, 0x68
    );
}
