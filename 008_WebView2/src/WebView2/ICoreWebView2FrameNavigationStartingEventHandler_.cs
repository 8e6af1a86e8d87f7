/*
 * Declares the callback that ICoreWebView2Frame2's add_NavigationStarting registers. Invoke
 * receives the frame and the navigation-starting args and answers with an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameNavigationStartingEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameNavigationStartingEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("e79908bf-2d5d-4968-83db-263fea2c1da3")]
internal unsafe partial interface ICoreWebView2FrameNavigationStartingEventHandler
{
   /// <summary>
   /// Returning the HRESULT through HRESULTMarshaller passes the handler's status straight back to
   /// the native caller.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2NavigationStartingEventArgs>))] ICoreWebView2NavigationStartingEventArgs args);
}
