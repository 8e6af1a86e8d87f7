#pragma warning disable

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.InteropServices.Swift;
using DirectN;
using DirectN.Extensions.Com;
using WebView2.Extensions;

namespace WebView2;

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("f1131a5e-9ba9-11eb-a8b3-0242ac130003")]
internal unsafe partial interface ICoreWebView2Frame
{
   /// <summary>
   /// This is slot 3, right after IUnknown's QueryInterface, AddRef and Release. The name comes
   /// back as a raw PWSTR rather than a managed string, so Utf16 string marshalling does not apply
   /// and converting it is left to the caller.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT get_Name(out PWSTR name);
   /// <summary>
   /// The token is passed by ref, so the caller supplies an initialized variable for the native
   /// side to overwrite. Keep it to hand to remove_NameChanged.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT add_NameChanged(   
         ICoreWebView2FrameNameChangedEventHandler eventHandler, ref EventRegistrationToken token);
   /// <summary>
   /// Unregisters whichever handler is tied to the token from add_NameChanged.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT remove_NameChanged(
         EventRegistrationToken token);
   /// <summary>
   /// origins is a reference to the first element of a contiguous array holding originsCount string
   /// pointers. For two origins, pass 2 and the array's first element. The VARIANT holding the
   /// object is also passed by ref, as a pointer.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT AddHostObjectToScriptWithOrigins(
         PWSTR name, ref VARIANT @object,
         uint originsCount,
         in PWSTR origins);
   /// <summary>
   /// Takes the same name that was given to AddHostObjectToScriptWithOrigins.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT RemoveHostObjectFromScript(
         PWSTR name);
   /// <summary>
   /// Follows the same add/remove token pattern as NameChanged.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT add_Destroyed(
         ICoreWebView2FrameDestroyedEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT remove_Destroyed(
         EventRegistrationToken token);
   /// <summary>
   /// This is slot 10, the last in this interface. The Win32 BOOL is filled through ref, so read it
   /// only after a success HRESULT.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT IsDestroyed(
         ref BOOL destroyed);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame2"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("7a6a5834-d185-4dbf-b63f-4a9bc43107d4")]
internal unsafe partial interface ICoreWebView2Frame2 : WebView2.ICoreWebView2Frame
{
   /// <summary>
   /// ICoreWebView2Frame's eight methods fill slots 3 to 10, so this first Frame2 method is slot
   /// 11, and the thirteen Frame2 methods end at slot 23. The new modifier matches no base member
   /// here, so each method adds a slot.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_NavigationStarting(
       ICoreWebView2FrameNavigationStartingEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_NavigationStarting(
         EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_ContentLoading(
      ICoreWebView2FrameContentLoadingEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_ContentLoading(
         EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_NavigationCompleted(
       ICoreWebView2FrameNavigationCompletedEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_NavigationCompleted(
         EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_DOMContentLoaded(
       ICoreWebView2FrameDOMContentLoadedEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_DOMContentLoaded(
         EventRegistrationToken token);
   /// <summary>
   /// The script's result is delivered through handler rather than through the return value.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT ExecuteScript(
         PWSTR javaScript,
         ICoreWebView2ExecuteScriptCompletedHandler handler);
   /// <summary>
   /// The message arrives as text already in JSON form, while PostWebMessageAsString next to it
   /// takes plain text.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT PostWebMessageAsJson(
         PWSTR webMessageAsJson);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT PostWebMessageAsString(
         PWSTR webMessageAsString);
   /// <summary>
   /// Pairs with remove_WebMessageReceived through the token, like the other events.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_WebMessageReceived(
       ICoreWebView2FrameWebMessageReceivedEventHandler handler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_WebMessageReceived(
         EventRegistrationToken token);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame3"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("4d7b2eab-9fdc-468d-b998-a9260b5ed651")]
internal unsafe partial interface ICoreWebView2Frame3 : WebView2.ICoreWebView2Frame2
{
   /// <summary>
   /// Takes slots 24 and 25, after Frame2's thirteen methods.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_PermissionRequested(
       ICoreWebView2FramePermissionRequestedEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_PermissionRequested(
         EventRegistrationToken token);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame4"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("b4bc1926-7305-11ee-b962-0242ac120002")]
internal unsafe partial interface ICoreWebView2Frame4 : WebView2.ICoreWebView2Frame3
{
   /// <summary>
   /// Slot 26. The shared buffer, its access mode and extra JSON text are passed together in one
   /// call.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT PostSharedBufferToScript(
         ICoreWebView2SharedBuffer sharedBuffer,
         COREWEBVIEW2_SHARED_BUFFER_ACCESS access,
         PWSTR additionalDataAsJson);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame5"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("9d6638c4-3e30-11ef-8964-a54c42acbaea")]
internal unsafe partial interface ICoreWebView2Frame5 : WebView2.ICoreWebView2Frame4
{
   /// <summary>
   /// Slot 27. The identifier is written through ref into a caller-owned uint. It shares its name
   /// with ICoreWebView2FrameInfo2's get_FrameId, but it is a separate slot on a different
   /// interface.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT get_FrameId(
         ref uint value);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame6"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("b64e1fe3-7b2b-4670-9cc3-451d8c6f77eb")]
internal unsafe partial interface ICoreWebView2Frame6 : WebView2.ICoreWebView2Frame5
{
   /// <summary>
   /// Takes slots 28 and 29.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_ScreenCaptureStarting(
         ICoreWebView2FrameScreenCaptureStartingEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_ScreenCaptureStarting(
         EventRegistrationToken token);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame7"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("57f92236-556b-44bd-bf4c-9e3b44ce13d4")]
internal unsafe partial interface ICoreWebView2Frame7 : WebView2.ICoreWebView2Frame6
{
   /// <summary>
   /// Takes slots 30 and 31. The handler receives the parent frame as sender, unlike
   /// ICoreWebView2FrameCreatedEventHandler, whose sender is the ICoreWebView2.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_FrameCreated(
         ICoreWebView2FrameChildFrameCreatedEventHandler eventHandler, ref EventRegistrationToken token);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_FrameCreated(
         EventRegistrationToken token);
}

/// <include file='ICoreWebView2Frame_Comments.xml' path='comments/comment[@name="ICoreWebView2Frame8"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("496b30e5-69e4-46e5-8ab2-25b7ac016f46")]
internal unsafe partial interface ICoreWebView2Frame8 : WebView2.ICoreWebView2Frame7
{
   /// <summary>
   /// Takes slots 32 and 33. Here the token is out rather than ref, so the caller need not
   /// initialize it and the generated stub treats it as output only.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT add_DedicatedWorkerCreated(
         ICoreWebView2FrameDedicatedWorkerCreatedEventHandler eventHandler,
         out EventRegistrationToken token);
   /// <summary>
   /// Pass the token returned by add_DedicatedWorkerCreated to detach that handler.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT remove_DedicatedWorkerCreated(
         EventRegistrationToken token);
}
