using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

using DirectN;
using DirectN.Extensions.Com;
using DirectN.Extensions.Utilities;

using WebView2;

using static DirectN.Constants;

// needs to be DynamicInterfaceCastableImplementation because it will be AOT compiled
// and needs to implement everything so the IID will match
// This needs to be internal, otherwise we will hit a bug in nativeaot when queried

[DynamicInterfaceCastableImplementation]
internal interface ICoreWebView2Combined : 
    ICoreWebView2_13,
    ICoreWebView2_12,
    ICoreWebView2_11,
    ICoreWebView2_10,
    ICoreWebView2_9,
    ICoreWebView2_8,
    ICoreWebView2_7,
    ICoreWebView2_6,
    ICoreWebView2_5,
    ICoreWebView2_4,
    ICoreWebView2_3,
    ICoreWebView2_2,
    ICoreWebView2
{
    /// <summary>
    /// FixedAddressValueType gives this static struct a storage location that the garbage collector
    /// never relocates. Native callers can then keep a raw pointer to the vtable layout for the
    /// life of the process. The field has no initializer here, so what it holds depends on code
    /// outside this interface.
    /// </summary>
    [FixedAddressValueType]
    public static readonly CoreWebView2VtableLayout Vtable;
    /// <summary>
    /// Each member is an explicit implementation qualified by the interface version that declares
    /// it, so the combined interface can satisfy all inherited contracts at once. The out parameter
    /// is never assigned because the body throws before returning.
    /// </summary>
    HRESULT ICoreWebView2.get_Settings(out ICoreWebView2Settings settings) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_Source(out PWSTR uri) => throw new UnreachableException();
    HRESULT ICoreWebView2.Navigate(PWSTR uri) => throw new UnreachableException();
    HRESULT ICoreWebView2.NavigateToString(PWSTR htmlContent) => throw new UnreachableException();
    /// <summary>
    /// Event members come in add_/remove_ pairs. The add_ method takes a handler and a ref
    /// EventRegistrationToken that a real implementation fills in, and the matching remove_ method
    /// takes that token back by value to unregister. Here neither half ever runs, because both
    /// throw.
    /// </summary>
    HRESULT ICoreWebView2.add_NavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NavigationStarting(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_ContentLoading(ICoreWebView2ContentLoadingEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ContentLoading(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_SourceChanged(ICoreWebView2SourceChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_SourceChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_HistoryChanged(ICoreWebView2HistoryChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_HistoryChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_NavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NavigationCompleted(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_FrameNavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_FrameNavigationStarting(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_FrameNavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_FrameNavigationCompleted(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_ScriptDialogOpening(ICoreWebView2ScriptDialogOpeningEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ScriptDialogOpening(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_PermissionRequested(ICoreWebView2PermissionRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_PermissionRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_ProcessFailed(ICoreWebView2ProcessFailedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ProcessFailed(EventRegistrationToken token) => throw new UnreachableException();
    /// <summary>
    /// Asynchronous WebView2 calls such as this one take a completion handler object instead of
    /// returning the result directly. No handler is invoked here, because the exception is thrown
    /// first.
    /// </summary>
    HRESULT ICoreWebView2.AddScriptToExecuteOnDocumentCreated(PWSTR javaScript, ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2.RemoveScriptToExecuteOnDocumentCreated(PWSTR id) => throw new UnreachableException();
    /// <summary>
    /// ExecuteScript follows the same completion-handler pattern as the script registration above.
    /// The PWSTR argument is a native wide-string pointer, and this body never reads it.
    /// </summary>
    HRESULT ICoreWebView2.ExecuteScript(PWSTR javaScript, ICoreWebView2ExecuteScriptCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2.CapturePreview(COREWEBVIEW2_CAPTURE_PREVIEW_IMAGE_FORMAT imageFormat, IStream imageStream, ICoreWebView2CapturePreviewCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2.Reload() => throw new UnreachableException();
    HRESULT ICoreWebView2.PostWebMessageAsJson(PWSTR webMessageAsJson) => throw new UnreachableException();
    HRESULT ICoreWebView2.PostWebMessageAsString(PWSTR webMessageAsString) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_WebMessageReceived(ICoreWebView2WebMessageReceivedEventHandler handler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WebMessageReceived(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.CallDevToolsProtocolMethod(PWSTR methodName, PWSTR parametersAsJson, ICoreWebView2CallDevToolsProtocolMethodCompletedHandler handler) => throw new UnreachableException();
    /// <summary>
    /// Scalar getters such as this one use ref parameters, which refer to storage the caller
    /// already owns. Getters that hand back strings or interfaces use out parameters instead, as
    /// get_Source and get_Settings do.
    /// </summary>
    HRESULT ICoreWebView2.get_BrowserProcessId(ref uint value) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_CanGoBack(ref BOOL canGoBack) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_CanGoForward(ref BOOL canGoForward) => throw new UnreachableException();
    HRESULT ICoreWebView2.GoBack() => throw new UnreachableException();
    HRESULT ICoreWebView2.GoForward() => throw new UnreachableException();
    HRESULT ICoreWebView2.GetDevToolsProtocolEventReceiver(PWSTR eventName, out ICoreWebView2DevToolsProtocolEventReceiver receiver) => throw new UnreachableException();
    HRESULT ICoreWebView2.Stop() => throw new UnreachableException();
    HRESULT ICoreWebView2.add_NewWindowRequested(ICoreWebView2NewWindowRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_NewWindowRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_DocumentTitleChanged(ICoreWebView2DocumentTitleChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_DocumentTitleChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_DocumentTitle(out PWSTR title) => throw new UnreachableException();
    /// <summary>
    /// The @ prefix escapes the C# keyword object so it can be used as a parameter name. The
    /// VARIANT is passed by ref, matching a by-pointer native argument.
    /// </summary>
    HRESULT ICoreWebView2.AddHostObjectToScript(PWSTR name, ref VARIANT @object) => throw new UnreachableException();
    HRESULT ICoreWebView2.RemoveHostObjectFromScript(PWSTR name) => throw new UnreachableException();
    HRESULT ICoreWebView2.OpenDevToolsWindow() => throw new UnreachableException();
    HRESULT ICoreWebView2.add_ContainsFullScreenElementChanged(ICoreWebView2ContainsFullScreenElementChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_ContainsFullScreenElementChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.get_ContainsFullScreenElement(ref BOOL containsFullScreenElement) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_WebResourceRequested(ICoreWebView2WebResourceRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WebResourceRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.AddWebResourceRequestedFilter(PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();
    HRESULT ICoreWebView2.RemoveWebResourceRequestedFilter(PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext) => throw new UnreachableException();
    HRESULT ICoreWebView2.add_WindowCloseRequested(ICoreWebView2WindowCloseRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2.remove_WindowCloseRequested(EventRegistrationToken token) => throw new UnreachableException();
    /// <summary>
    /// From here on the explicit implementations belong to the newer interface versions, grouped in
    /// ascending order from ICoreWebView2_2 to ICoreWebView2_12. Each version adds only its own
    /// members on top of those above.
    /// </summary>
    HRESULT ICoreWebView2_2.add_WebResourceResponseReceived(ICoreWebView2WebResourceResponseReceivedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.remove_WebResourceResponseReceived(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.NavigateWithWebResourceRequest(ICoreWebView2WebResourceRequest request) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.add_DOMContentLoaded(ICoreWebView2DOMContentLoadedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.remove_DOMContentLoaded(EventRegistrationToken token) => throw new UnreachableException();
    /// <summary>
    /// Getters that return COM objects, such as the cookie manager and the environment, use out
    /// parameters of the managed interface type. Marshalling of those interfaces is left to the COM
    /// interop layer, and this body never produces a value.
    /// </summary>
    HRESULT ICoreWebView2_2.get_CookieManager(out ICoreWebView2CookieManager cookieManager) => throw new UnreachableException();
    HRESULT ICoreWebView2_2.get_Environment(out ICoreWebView2Environment environment) => throw new UnreachableException();
    /// <summary>
    /// TrySuspend reports its result through a completion handler. Resume and get_IsSuspended on
    /// the next lines are synchronous.
    /// </summary>
    HRESULT ICoreWebView2_3.TrySuspend(ICoreWebView2TrySuspendCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2_3.Resume() => throw new UnreachableException();
    HRESULT ICoreWebView2_3.get_IsSuspended(ref BOOL isSuspended) => throw new UnreachableException();
    /// <summary>
    /// The host name and folder path both arrive as native wide-string pointers. The access kind is
    /// a WebView2 enum passed by value.
    /// </summary>
    HRESULT ICoreWebView2_3.SetVirtualHostNameToFolderMapping(PWSTR hostName, PWSTR folderPath, COREWEBVIEW2_HOST_RESOURCE_ACCESS_KIND accessKind) => throw new UnreachableException();
    HRESULT ICoreWebView2_3.ClearVirtualHostNameToFolderMapping(PWSTR hostName) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.add_FrameCreated(ICoreWebView2FrameCreatedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.remove_FrameCreated(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.add_DownloadStarting(ICoreWebView2DownloadStartingEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_4.remove_DownloadStarting(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_5.add_ClientCertificateRequested(ICoreWebView2ClientCertificateRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_5.remove_ClientCertificateRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_6.OpenTaskManagerWindow() => throw new UnreachableException();
    /// <summary>
    /// PrintToPdf combines an output path, a settings object and a completion handler. As with
    /// every other member here, none of them is touched before the exception is thrown.
    /// </summary>
    HRESULT ICoreWebView2_7.PrintToPdf(PWSTR ResultFilePath, ICoreWebView2PrintSettings printSettings, ICoreWebView2PrintToPdfCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.add_IsMutedChanged(ICoreWebView2IsMutedChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.remove_IsMutedChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.get_IsMuted(ref BOOL value) => throw new UnreachableException();
    /// <summary>
    /// Setters named put_ take their value by value, while the matching get_ on the previous line
    /// takes a ref. A BOOL is a native-sized boolean rather than a C# bool.
    /// </summary>
    HRESULT ICoreWebView2_8.put_IsMuted(BOOL value) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.add_IsDocumentPlayingAudioChanged(ICoreWebView2IsDocumentPlayingAudioChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.remove_IsDocumentPlayingAudioChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_8.get_IsDocumentPlayingAudio(ref BOOL value) => throw new UnreachableException();
    /// <summary>
    /// In this version's event pair the handler parameter is named handler, not eventHandler. The
    /// name has no effect on explicit implementation matching, which depends only on the parameter
    /// types.
    /// </summary>
    HRESULT ICoreWebView2_9.add_IsDefaultDownloadDialogOpenChanged(ICoreWebView2IsDefaultDownloadDialogOpenChangedEventHandler handler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.remove_IsDefaultDownloadDialogOpenChanged(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.get_IsDefaultDownloadDialogOpen(ref BOOL value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.OpenDefaultDownloadDialog() => throw new UnreachableException();
    HRESULT ICoreWebView2_9.CloseDefaultDownloadDialog() => throw new UnreachableException();
    HRESULT ICoreWebView2_9.get_DefaultDownloadDialogCornerAlignment(ref COREWEBVIEW2_DEFAULT_DOWNLOAD_DIALOG_CORNER_ALIGNMENT value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.put_DefaultDownloadDialogCornerAlignment(COREWEBVIEW2_DEFAULT_DOWNLOAD_DIALOG_CORNER_ALIGNMENT value) => throw new UnreachableException();
    /// <summary>
    /// POINT is passed by ref for the getter and by value for the setter on the next line. The two
    /// follow the same get/put convention as the scalar properties above.
    /// </summary>
    HRESULT ICoreWebView2_9.get_DefaultDownloadDialogMargin(ref POINT value) => throw new UnreachableException();
    HRESULT ICoreWebView2_9.put_DefaultDownloadDialogMargin(POINT value) => throw new UnreachableException();
    HRESULT ICoreWebView2_10.add_BasicAuthenticationRequested(ICoreWebView2BasicAuthenticationRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_10.remove_BasicAuthenticationRequested(EventRegistrationToken token) => throw new UnreachableException();
    /// <summary>
    /// This method extends the DevTools call of the base interface with a leading session id
    /// argument. It reuses the same completion handler type as CallDevToolsProtocolMethod.
    /// </summary>
    HRESULT ICoreWebView2_11.CallDevToolsProtocolMethodForSession(PWSTR sessionId, PWSTR methodName, PWSTR parametersAsJson, ICoreWebView2CallDevToolsProtocolMethodCompletedHandler handler) => throw new UnreachableException();
    HRESULT ICoreWebView2_11.add_ContextMenuRequested(ICoreWebView2ContextMenuRequestedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_11.remove_ContextMenuRequested(EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_12.add_StatusBarTextChanged(ICoreWebView2StatusBarTextChangedEventHandler eventHandler, ref EventRegistrationToken token) => throw new UnreachableException();
    HRESULT ICoreWebView2_12.remove_StatusBarTextChanged(EventRegistrationToken token) => throw new UnreachableException();
    /// <summary>
    /// The status bar text is returned through an out PWSTR, the same shape as get_Source and
    /// get_DocumentTitle.
    /// </summary>
    HRESULT ICoreWebView2_12.get_StatusBarText(out PWSTR value) => throw new UnreachableException();
}

/// <summary>
/// Implementing IIUnknownInterfaceType lets the source-generated COM marshalling find this type's
/// static Iid and ManagedVirtualMethodTable through the interface's static abstract members. No
/// instance of the class is needed, since both members are static.
/// </summary>
internal class CoreWebView2VtableMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Unsafe.AsPointer takes the field's address by readonly reference through the in modifier and
    /// reinterprets it as a pointer to function pointers. The result is only usable while that
    /// field's storage stays put, which is what FixedAddressValueType on a vtable field provides.
    /// The pointer refers to the field itself, not to a copy, so it must not be written through.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ICoreWebView2Castable.Vtable);
    /// <summary>
    /// The Guid byte-array constructor reads the first four bytes as a little-endian int, the next
    /// two pairs as little-endian shorts, and the last eight bytes as they stand. The value is
    /// built once, when the property initializer runs, and every later read returns that same Guid.
    /// </summary>
    public static Guid Iid { get; } = new([0x10, 0x4f, 0xaa, 0x6d, 0x90, 0x4a, 0x53, 0x47, 0x88, 0x98, 0x77, 0xc5, 0xdf, 0x53, 0x41, 0x65]);
}
