/*
 * Declares the callback that ICoreWebView2Frame2's add_NavigationCompleted registers. Invoke
 * receives the frame and the navigation-completed args and answers with an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameNavigationCompletedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameNavigationCompletedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("609302ad-0e36-4f9a-a210-6a45272842a9")]
internal unsafe partial interface ICoreWebView2FrameNavigationCompletedEventHandler
{
   /// <summary>
   /// Both pointers are wrapped by UniqueComInterfaceMarshaller, so a new managed wrapper is
   /// created per call.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2NavigationCompletedEventArgs>))] ICoreWebView2NavigationCompletedEventArgs args);
}
